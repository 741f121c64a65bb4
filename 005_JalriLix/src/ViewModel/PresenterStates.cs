/*
 * Enumerations for the presenter UI states, the settings sections and the timer choices.
 */
using FenroNo;

namespace JalriLix.ViewModel
{
    public enum PresenterUiStates
    {
        /// <summary>
        /// This enum mixes alert kinds, window modes and named view states in a single set of
        /// values.
        /// </summary>
        UnknownAlert,
        LowBatteryAlert,
        NormalAlert,
        OutOfRangeAlert,
        TimerAlert,
        ClockAlert,
        FullScreenWindow,
        NormalWindow,
        TimerSetupViewState,
        ClockAlertViewState,
        CountdownAlertViewState,
        MainMenuViewState,
        HighlightViewState,
        MaestroSleepingViewState,
        SpotlightSleepingViewState,
        BaffinSleepingViewState,
        MaestroNotConnectedViewState,
        OpenKirosViewState,
        DownloadKirosViewState
    }

    public enum SettingsChoices
    {
        Pointer,
        Highlight,
        Timer,
        ClockAlert,
        CountdownAlert,
        NextButton,
        BackButton,
        Advanced,
        /// <summary>
        /// None is declared last, so the default value 0 of a SettingsChoices is Pointer, not None.
        /// </summary>
        None,
    }

    /// <summary>
    /// None is 0 and is therefore the default; these values also key IMainViewModel's
    /// CountdownAlerts.
    /// </summary>
    public enum TimerEnum
    {
        None,
        Clock,
        min15,
        min30,
        min60,
        Custom
    }
}
