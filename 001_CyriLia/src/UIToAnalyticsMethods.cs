using FenleRix.Util;
using System;

namespace CyriLia
{
    public class UIToAnalyticsMethods
    {
        /// <summary>
        /// Stops the app and sends a close event to Analytics.
        /// </summary>
        public static void SendOnboardingClosing(string onboardingState)
        {
            // ToLower on a null onboardingState throws before anything is sent, so neither the
            // event nor the exit line goes out; the catch only logs.
            try
            {
                // Optional 1:  State Identifier
                // Else:       Error Reasop or information
                UIToAnalytics.Instance.InstanceAddEvent("app", "onboarding", onboardingState.ToLower(), "close", "", "", null);
                UIToAnalytics.Instance.InstanceApplicationExit();
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError($"[Analytics] Exception handled when Onboarding modal is closed. Probably a null value. Message: {ex.ToString()}");
            }
        }
    }
}
