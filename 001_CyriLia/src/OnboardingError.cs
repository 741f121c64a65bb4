using System;

namespace CyriLia
{
    /// <summary>
    /// An enum containing the onboarding error types.
    /// </summary>
    internal enum OnboardingError
    {
        /// <summary>
        /// None comes first and gets the value 0, so an unset error field reads as no error.
        /// </summary>
        None,
        ConnectTimeout,
        ConnectTimeoutDeviceProblem,
        PlugCableTimeout,
        PlugReceiverTimeout,
        PlugReceiverDeviceProblem,
        PairingTimeout,
        PairingTimeoutBlinking,
        PairingTimeoutDeviceProblem,
        PresenterDeparted,
        DeviceProblem
    }

    /// <summary>
    /// An enum containing the buttons on the Bosphorus.
    /// </summary>
    [Flags]
    internal enum BosphorusButton
    {
        /// <summary>
        /// Each button is its own bit, so several held buttons combine into one value, e.g. Cursor
        /// | Next = 3.
        /// </summary>
        Cursor = 1,
        Next = 2,
        Back = 4
    }

    /// <summary>
    /// All onboarding state change events.
    /// </summary>
    /// <param name="oldState">The previous state.</param>
    /// <param name="newState">The new state.</param>
    internal delegate void OnboardingStateChangedHandler(OnboardingState oldState, OnboardingState newState);

    /// <summary>
    /// All onboarding error events.
    /// </summary>
    /// <param name="state">The current onboarding state.</param>
    internal delegate void OnboardingErrorHandler(OnboardingState state, OnboardingError error);
}
