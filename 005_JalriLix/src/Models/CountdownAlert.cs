using System;

namespace JalriLix.Models
{
    /// <summary>
    /// One alert of a countdown timer: the time left at which it fires. Each timer choice keeps
    /// its own array of these in settings.json.
    /// </summary>
    public class CountdownAlert
    {
        public bool IsAlertEnabled { get; set; }

        public TimeSpan AlertTime { get; set; }
    }
}
