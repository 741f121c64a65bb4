using System;

namespace JalriLix.Models
{
    /// <summary>
    /// One alert of the clock timer: the time of day at which it fires. No time means the alert
    /// has not been set.
    /// </summary>
    public class ClockAlert
    {
        public bool IsAlertEnabled { get; set; }

        public DateTime? AlertTime { get; set; }
    }
}
