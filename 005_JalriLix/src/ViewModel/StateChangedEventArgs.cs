using System;

namespace JalriLix.ViewModel
{
    /// <summary>
    /// The visual state the timer window is asked to go to.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        public string StateName { get; set; }

        public bool UseTransitions { get; set; }
    }
}
