/*
 * A contract for the timer view model: the selected TimerEnum, the timer window and its title. It
 * also raises events for state changes, showing or hiding AM, and the AM and PM events.
 */
using JalriLix.Controls;
using System;
namespace JalriLix.ViewModel
{
    public interface ITimerViewModel
    {
        TimerEnum CurrentTimerSelection { get; set; }
        string TimerWindowTitle { get; set; }
        TimerDisplayControl TimerWindow { get; set; }

        event EventHandler<StateChangedEventArgs> StateChanged;
        event EventHandler ShowAM;
        event EventHandler HideAM;

        event EventHandler AM;
        event EventHandler PM;
    }
}
