/*
 * Turns user-interface, settings, device and presentation activity into analytics events, each
 * sent as one call to UIToAnalytics.Instance.InstanceAddEvent with a category, an action, a label,
 * usually the GetUDID device string, a value, the group id for presentation events, and an
 * optional details object. Most public senders wrap their work in try/catch, so a bad argument is
 * written to Logger and that one event is dropped without reaching the caller. Presentation
 * tracking shares static state: SendPresentation_StartEvent stamps Current_GroupId and zeroes the
 * counters, KeyDown and KeyUp count presses and time highlights, and SendPresentation_EndEvent
 * reports the totals. Device identity is sent as hex ids plus an MD5 hash of the unit id.
 */
using CyriLia;
using FenleRix.Util;
using JalriLix.ViewModel;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Text;

namespace JalriLix
{
    /// <summary>
    /// Every member is static, so the counters, the stored key-down id, the current highlight and
    /// the group id are shared by all callers for the life of the process; one presentation's state
    /// is visible to every sender until it is reset.
    /// </summary>
    public class UIToAnalyticsMethods
    {
        public const string PRESENTER_ID_REG_PATH = @"SOFTWARE\Calbelia\CalbeliaPresenter";
        public const string PRESENTER_ID_REG_KEY = "PrimaryUnitID";

        public static bool spotlight_on;
        public static bool circle_on;
        public static bool magnify_on;
        /// <summary>
        /// Acts as a once-per-presentation gate rather than a real count: it is 0 until
        /// SendPresentationWithDeviceEvent sends its event, then 1 until SendPresentation_EndEvent
        /// sets it back to 0.
        /// </summary>
        private static int presentation_deviceconnection_count;

        /// <summary>
        /// durations for a highlight
        /// </summary>
        public static double Spotlight_Duration { get; set; }
        /// <summary>
        /// Like Spotlight_Duration, these are written by KeyUp with the seconds of the latest
        /// pointer press made while that highlight was current; each holds only the last press, not
        /// a running total.
        /// </summary>
        public static double Magnify_Duration { get; set; }
        public static double Circle_Duration { get; set; }

        /// <summary>
        /// durations for laser
        /// </summary>
        public static double Laser_Duration { get; set; }

        /// <summary>
        /// Count presentation analytics
        /// </summary>
        public static int Cursor_Count { get; set; }
        /// <summary>
        /// The counters from here down are incremented by KeyDown, zeroed by
        /// SendPresentation_StartEvent and read by SendPresentation_EndEvent. They are not cleared
        /// at the end, so they keep the last presentation's totals until the next start.
        /// </summary>
        public static int LaserButton_Action_Count { get; set; }
        public static int LaserButton_LongPress_Action_Count { get; set; }
        public static int Next_Action_Count { get; set; }
        public static int Back_Action_Count { get; set; }
        public static int HoldNext_Action_Count { get; set; }
        public static int HoldBack_Action_Count { get; set; }
        public static int Left_Click_Count { get; set; }
        public static int Double_Left_Click_Count { get; set; }

        /// <summary>
        /// Holds track of the key down time for Laser Button
        /// </summary>
        private static DateTime _laserButton_keyDownTime { get; set; }

        /// <summary>
        /// if Message sent multple times with the same ID, the message is grouped as unique event.
        /// for us, a grouped id is session id. it will be used for presentation event
        /// </summary>
        public static string Current_GroupId { get; set; }
        /// <summary>
        /// Set only when a Pointer key goes down; KeyUp subtracts it from DateTime.Now to time
        /// whichever highlight _currHighlight names at release.
        /// </summary>
        private static DateTime _keyDownTime { get; set; }
        /// <summary>
        /// Last key-down id that KeyDown recognised. KeyUp branches on this value rather than on
        /// the id of the key being released, then sets it back to 0.
        /// </summary>
        private static FeatureControlId _keyDownID { get; set; }
        /// <summary>
        /// Highlight chosen through SendPresentationCursor_Event, with 0 meaning none. A Pointer
        /// release in KeyUp clears it, and while it is non-zero SendPresentationCursor_Event
        /// refuses to replace it.
        /// </summary>
        private static CursorEnumFromManager _currHighlight { get; set; }

        /// <summary>
        /// Accepts only the exact lower-case strings "open" and "close"; any other text, including
        /// null (a switch on a null string matches no case), sends nothing and logs nothing.
        /// </summary>
        public static void SendApp_Status(string openOrClose)
        {
            try
            {
                switch (openOrClose)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("app", "open", "", "", "", "", null);
                        break;
                    case "close":
                        // The close event is added before InstanceApplicationExit is called, so
                        // the event is handed to the analytics instance before that instance is
                        // told the application is leaving.
                        UIToAnalytics.Instance.InstanceAddEvent("app", "close", "", "", "", "", null);
                        UIToAnalytics.Instance.InstanceApplicationExit();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                // A failure is logged at debug level and swallowed, so an analytics problem never
                // propagates into the UI code that called this sender; the same pattern repeats in
                // the senders below.
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendApp_Status() with status of {1}. Probably a null value. Message: {0}",
                    exception.ToString(), openOrClose));
            }
        }

        /// <summary>
        /// Pane events use category "ui" and action "pane" with a fixed menu path as the label and
        /// the state in the value slot. Values other than "open" and "close" are ignored.
        /// </summary>
        public static void SendActiveSettings_Timer_PaneStatus(string paneStatus)
        {
            try
            {
                switch (paneStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Main menu:Timer", "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Main menu:Timer", "", "close", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Timer_PaneStatus() with paneStatus {1}. Probably a null value. Message: {0}",
                       exception.ToString(), paneStatus));
            }
        }

        /// <summary>
        /// Builds a "Timer menu:..." label from the timer choice; TimerEnum.None and any unlisted
        /// value leave the label as an empty string, and the event is still sent with that empty
        /// label.
        /// </summary>
        public static void SendActiveSettings_Individual_Timer_PaneStatus(TimerEnum timer, string paneStatus)
        {
            try
            {
                string timerStr = "";
                switch (timer)
                {
                    case TimerEnum.Clock:
                        timerStr = "Timer menu:Clock";
                        break;
                    case TimerEnum.min15:
                        timerStr = "Timer menu:15min";
                        break;
                    case TimerEnum.min30:
                        timerStr = "Timer menu:30min";
                        break;
                    case TimerEnum.min60:
                        timerStr = "Timer menu:60min";
                        break;
                    case TimerEnum.Custom:
                        timerStr = "Timer menu:Custom";
                        break;
                    default:
                        break;
                }
                switch (paneStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", timerStr, "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", timerStr, "", "close", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Individual_Timer_PaneStatus() with paneStatus {1}. Probably a null value. Message: {0}",
                       exception.ToString(), paneStatus));
            }
        }

        /// <summary>
        /// Sends the chosen timer and whether it is enabled as separate fields. Example: min15 with
        /// isTimerEnabled true gives label "15 min" and value "on"; None with false gives label
        /// "off" and value "off".
        /// </summary>
        public static void SendActiveSettings_CurrentTimerSelection(TimerEnum timerSelection, bool isTimerEnabled)
        {
            try
            {
                string status = isTimerEnabled ? "on" : "off";

                string timerStr = ConvertTimerEnumToString(timerSelection);

                UIToAnalytics.Instance.InstanceAddEvent("settings", "timer_value", timerStr, "", status, "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_CurrentTimerSelection(). Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }
        /// <summary>
        /// Mapping shared by three senders. An unlisted enum value returns string.Empty instead of
        /// throwing, so the caller still sends its event with an empty label.
        /// </summary>
        private static string ConvertTimerEnumToString(TimerEnum timerSelection)
        {
            switch (timerSelection)
            {
                case TimerEnum.None:
                    return "off";
                case TimerEnum.Clock:
                    return "clock";
                case TimerEnum.min15:
                    return "15 min";
                case TimerEnum.min30:
                    return "30 min";
                case TimerEnum.min60:
                    return "60 min";
                case TimerEnum.Custom:
                    return "custom";
                default:
                    return string.Empty;
            }
        }

        public static void SendActiveSettings_CustomTimer_Value(string timerValue)
        {
            try
            {
                // The text is lower-cased before sending; a null timerValue throws
                // NullReferenceException inside the try, so only the debug log line results.
                UIToAnalytics.Instance.InstanceAddEvent("settings", "timer_custom_value", timerValue.ToLower(),"", "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_CustomTimer_Value(). Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendCustomCountDown_Alert_Values(string customAlertValue, bool customAlertStatus, TimerEnum associatedTimer)
        {
            try
            {
                String status = customAlertStatus ? "on" : "off";
                String countDownTimerStr = ConvertTimerEnumToString(associatedTimer);
                // The alert value and its on/off state go in the usual label and value slots, and
                // the label of the timer this alert belongs to is passed as the final argument,
                // where other senders pass a details object or null.
                UIToAnalytics.Instance.InstanceAddEvent("settings", "countdown_timer_alert", customAlertValue, "", status, "", countDownTimerStr);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendCustomCountDown_Alert_Values(). Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendClockAlertValues(string clockAlertValue, bool clockAlertStatus)
        {
            try
            {
                string status = clockAlertStatus ? "on" : "off";
                // Same shape as the countdown alert sender, but no associated timer is attached,
                // so the final argument is null.
                UIToAnalytics.Instance.InstanceAddEvent("settings", "clock_alert", clockAlertValue, "", status, "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendClockAlertValues(). Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Pointer_PaneStatus(string paneStatus)
        {
            try
            {
                switch (paneStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Main menu:Pointer", "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Main menu:Pointer", "", "close", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Pointer_PaneStatus() with paneStatus {1}. Probably a null value. Message: {0}",
                       exception.ToString(), paneStatus));
            }
        }

        /// <summary>
        /// Highlight counterpart of the timer pane sender: only Spotlight, Magnify and Circle get a
        /// "Pointer menu:..." label, and any other value is sent with an empty label.
        /// </summary>
        public static void SendActiveSettings_Individual_Pointer_PaneStatus(HighlightEnum highlight, string paneStatus)
        {
            try
            {
                string highlightStr = "";
                switch (highlight)
                {
                    case HighlightEnum.Spotlight:
                        highlightStr = "Pointer menu:Spotlight";
                        break;
                    case HighlightEnum.Magnify:
                        highlightStr = "Pointer menu:Magnify";
                        break;
                    case HighlightEnum.Circle:
                        highlightStr = "Pointer menu:Circle";
                        break;
                    default:
                        break;
                }
                switch (paneStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", highlightStr, "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", highlightStr, "", "close", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Pointer_PaneStatus() with paneStatus {1}. Probably a null value. Message: {0}",
                       exception.ToString(), paneStatus));
            }
        }

        public static void SendActiveSettings_Spotlight_OnOff(bool isActive, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                // bool.ToString() returns "True" or "False", which is lower-cased to "true" or
                // "false". The device field comes from GetUDID, so a zero unitId still sends the
                // hex device id followed by a bare comma.
                UIToAnalytics.Instance.InstanceAddEvent("settings", "spotlight_on", isActive.ToString().ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Spotlight_OnOff. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Magnify_OnOff(bool isActive, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "magnifier_on", isActive.ToString().ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Magnify_OnOff. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Circle_OnOff(bool isActive, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "circle_on", isActive.ToString().ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Circle_OnOff. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Spotlight_Cursor_OnOff(string showSpotlightCursor, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                // The cursor and freeze senders receive the setting already as text and only
                // lower-case it, so "On" is sent as "on"; a null string throws and the event is
                // dropped.
                UIToAnalytics.Instance.InstanceAddEvent("settings", "spotlight_cursor_on", showSpotlightCursor.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Spotlight_Cursor_OnOff. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Magnify_Cursor_OnOff(string showMagnifyCursor, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "magnifier_cursor_on", showMagnifyCursor.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Magnify_Cursor_OnOff. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Circle_Cursor_OnOff(string showCircleCursor, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "circle_cursor_on", showCircleCursor.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Circle_Cursor_OnOff. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Spotlight_Freeze_OnOff(string showSpotlightFreeze, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "spotlight_freeze_on", showSpotlightFreeze.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Spotlight_Cursor_OnOff. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Magnify_Freeze_OnOff(string showMagnifyFreeze, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "magnifier_freeze_on", showMagnifyFreeze.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Magnify_Cursor_OnOff. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Circle_Freeze_OnOff(string showCircleFreeze, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "circle_freeze_on", showCircleFreeze.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Circle_Cursor_OnOff. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Spotlight_Size(int size, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                // Size is sent as its decimal text in the current culture, so 120 becomes "120".
                UIToAnalytics.Instance.InstanceAddEvent("settings", "spotlight_size", size.ToString(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Spotlight_Size. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Magnify_Size(int size, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "magnifier_size", size.ToString(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Magnify_Size. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Circle_Size(int size, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "circle_size", size.ToString(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Circle_Size. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Spotlight_Color(string color, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                // The colour is reordered by ConvertToRGBAColor before sending; an input too short
                // for that conversion throws inside the try and the event is dropped.
                UIToAnalytics.Instance.InstanceAddEvent("settings", "spotlight_color", ConvertToRGBAColor(color), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Spotlight_Color. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Magnify_Color(string color, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "magnifier_color", ConvertToRGBAColor(color), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Magnify_Color. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendActiveSettings_Circle_Color(string color, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "circle_color", ConvertToRGBAColor(color), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_Circle_Color. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        /// <summary>
        /// Convert color string from #AARRGGBB to #RRGGBBAA
        /// </summary>
        /// <param name="color">the string of the color</param>
        /// <returns>the converted string</returns>
        private static string ConvertToRGBAColor(string color)
        {
            // Reads fixed two-character slices after position 0, so the input needs at least nine
            // characters and anything shorter throws ArgumentOutOfRangeException. The first
            // character is skipped without being checked. Example: "#80FF0000" gives a "80", r
            // "FF", g "00", b "00", and the method returns "#FF000080".
            string a = color.Substring(1, 2); // AA
            string r = color.Substring(3, 2); // RR
            string g = color.Substring(5, 2); // GG
            string b = color.Substring(7, 2); // BB

            return "#" + r + g + b + a;
        }

        public static void SendActiveSettings_HoldNext_PaneStatus(string paneStatus)
        {
            try
            {
                switch (paneStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Main menu:Hold Next", "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Main menu:Hold Next", "", "close", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_HoldNext_PaneStatus() with paneStatus {1}. Probably a null value. Message: {0}",
                       exception.ToString(), paneStatus));
            }
        }

        public static void SendActiveSettings_HoldNext_Modified(string customAction, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                // The custom action name is lower-cased and paired with the GetUDID device string,
                // so the setting is recorded per device rather than application-wide.
                UIToAnalytics.Instance.InstanceAddEvent("settings", "holdnext_action", customAction.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_HoldNext_Modified() with action {0}. Probably a null value. Message: {1}",
                       exception.ToString(), customAction));
            }
        }

        public static void SendActiveSettings_HoldNext_CustomKey(string customKeyCode, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                // The custom key code is sent as lower-cased text under its own action name,
                // separate from the hold-next action itself.
                UIToAnalytics.Instance.InstanceAddEvent("settings", "holdnext_custom_key", customKeyCode.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_HoldNext_CustomKey() with action {0}. Probably a null value. Message: {1}",
                       exception.ToString(), customKeyCode));
            }
        }

        public static void SendActiveSettings_HoldBack_PaneStatus(string paneStatus)
        {
            try
            {
                switch (paneStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Main menu:Hold Back", "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Main menu:Hold Back", "", "close", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_HoldBack_PaneStatus() paneStatus is {1}. Probably a null value. Message: {0}",
                    exception.ToString(), paneStatus));
            }
        }

        public static void SendActiveSettings_HoldBack_Modified(string customAction, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "holdback_action", customAction.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_HoldBack_Modified() with action {0}. Probably a null value. Message: {1}",
                       exception.ToString(), customAction));
            }
        }

        public static void SendActiveSettings_HoldBack_CustomKey(string customKeyCode, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "holdback_custom_key", customKeyCode.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendActiveSettings_HoldBack_CustomKey() with action {0}. Probably a null value. Message: {1}",
                       exception.ToString(), customKeyCode));
            }
        }

        /// <summary>
        /// Window events share the "ui" category but use "window" instead of "pane"; only "open"
        /// and "close" are recognised here.
        /// </summary>
        public static void SendAdvancedSettings_WindowStatus(string windowStatus)
        {
            try
            {
                switch (windowStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "window", "Advanced Settings", "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "window", "Advanced Settings", "", "close", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvancedSettings_WindowStatus with window status{1}. Probably a null value. Message: {0}",
                        exception.ToString(), windowStatus));
            }
        }

        public static void SendAdvancedSettings_Pointer_PaneStatus(string paneStatus)
        {
            try
            {
                switch (paneStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Advanced Settings:Pointer", "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Advanced Settings:Pointer", "", "close", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvancedSettings_Pointer_PaneStatus with pane status {1}. Probably a null value. Message: {0}",
                      exception.ToString(), paneStatus));
            }
        }

        public static void SendAdvancedSettings_Cursor_Speed(double speed, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                // double.ToString() follows the current culture, so a speed of 1.5 is sent as
                // "1.5" under an English culture and as "1,5" under a culture that uses a decimal
                // comma.
                UIToAnalytics.Instance.InstanceAddEvent("settings", "cursor_speed", speed.ToString(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvancedSettings_Cursor_Speed. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendAdvancedSettings_Cursor_Centering(string onOff, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "cursor_centering", onOff.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvancedSettings_Cursor_Centering. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendAdvancedSettings_Alert_PaneStatus(string paneStatus)
        {
            try
            {
                switch (paneStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Advanced Settings:Alert", "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Advanced Settings:Alert", "", "close", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvancedSettings_Alert_PaneStatus with paneStatus {1}. Probably a null value. Message: {0}",
                       exception.ToString(), paneStatus));
            }
        }

        public static void SendAdvancedSettings_Vibration_Intensity(double intensity, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                // The intensity is formatted the same culture-dependent way as the cursor speed,
                // with no rounding, so a value like 0.3333 is sent with all its digits.
                UIToAnalytics.Instance.InstanceAddEvent("settings", "vibration_intensity", intensity.ToString(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvancedSettings_Vibration_Intensity. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendAdvancedSettings_Vibration_TimeManagement(string onOff, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "time_management_vibration", onOff.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvancedSettings_Vibration_TimeManagement. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendAdvancedSettings_Vibration_Battery_Alert(string onOff, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                UIToAnalytics.Instance.InstanceAddEvent("settings", "battery_alert_vibration", onOff.ToLower(), udid, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvancedSettings_Vibration_Battery_Alert. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendAdvancedSettings_Connectivity_PaneStatus(string paneStatus)
        {
            try
            {
                switch (paneStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Advanced Settings:Connectivity", "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Advanced Settings:Connectivity", "", "close", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvancedSettings_Connectivity_PaneStatus paneStatus of {1}. Probably a null value. Message: {0}",
                       exception.ToString(), paneStatus));
            }
        }

        public static void SendAdvancedSettings_Connection_Failure(string ConnectionFailureType)
        {
            try
            {
                // Uses the "status" category and an action name containing spaces; the failure
                // type is lower-cased and no device field is attached.
                UIToAnalytics.Instance.InstanceAddEvent("status", "connection failure type", ConnectionFailureType.ToLower(), "", "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in Connection_Failure(). Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendAdvancedSettings_About_PaneStatus(string paneStatus)
        {
            try
            {
                switch (paneStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Advanced Settings:About", "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "pane", "Advanced Settings:About", "", "close", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvancedSettings_About_PaneStatus with panestatus of {1}. Probably a null value. Message: {0}",
                       exception.ToString(), paneStatus));
            }
        }

        public static void SendAdvanceSettings_Software_AutoUpdate(string onOff)
        {
            try
            {
                // An application-wide setting, so the device slot stays empty and the lower-cased
                // on/off text is the label.
                UIToAnalytics.Instance.InstanceAddEvent("settings", "sw_auto_update", onOff.ToLower(), "", "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvanceSettings_Software_AutoUpdate(). Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendAdvanceSettings_Start_Sw_On_Startup(string onOff)
        {
            try
            {
                UIToAnalytics.Instance.InstanceAddEvent("settings", "start_sw_on_startup", onOff.ToLower(), "", "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvanceSettings_START_SW_ON_STARTUP(). Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        /// <summary>
        /// COLLECT ANONYMOUS DATA toggle switch changed.
        /// </summary>
        /// <param name="onOff">Toggle switch state</param>
        public static void SendAdvanceSettings_Collect_Anonymous_Data(bool onOff)
        {
            try
            {
                // The event always sits between an opt-in and an opt-out: turning on calls
                // OptInOut before adding the event, turning off adds the event before calling
                // OptInOut. The value is bool.ToString() without lower-casing, so it reads "True"
                // or "False", unlike the lower-cased booleans sent by other senders.
                if (onOff == true)
                {
                    UIToAnalytics.OptInOut(onOff);
                    UIToAnalytics.Instance.InstanceAddEvent("settings", "collect_anonymous_data", onOff.ToString(), "", "", "", null);
                }
                else
                {
                    UIToAnalytics.Instance.InstanceAddEvent("settings", "collect_anonymous_data", onOff.ToString(), "", "", "", null);
                    UIToAnalytics.OptInOut(onOff);
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendAdvanceSettings_COLLECT_ANONYMOUS_DATA(). Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendDevice_ConnectionEvent(string connectivityType, uint deviceId, uint unitId)
        {
            try
            {
                // Both identifiers derive from the same unitId: the serial is its MD5 hex string,
                // and the device string carries that same hash in Base64 after the hex device id.
                string serialId = GetSerialId(unitId);
                string udid = GetUDID(deviceId, unitId);

                // GetSerialId returns "0" exactly when unitId is 0, so an arrival is only reported
                // for a device with a unit id. Example: deviceId 45091 puts "B023" in the label,
                // and the hashed serial travels in ProductDetails.
                if(serialId != "0")
                {
                    //for the state its 'arrival'
                    UIToAnalytics.Instance.InstanceAddEvent("status", "arrival", deviceId.ToString("X"), udid, connectivityType, "", new ProductDetails(serialId));

                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendDevice_Connectivity_Type: {1}. Probably a null value. Message: {0}",
                      exception.ToString(), connectivityType));
            }
        }

        public static void SendDevice_BatteryStatus(string chargeLevel, string batteryStatus, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                // The charge level is passed through unchanged, while the battery status text is
                // lower-cased into the value slot.
                UIToAnalytics.Instance.InstanceAddEvent("status", "battery", chargeLevel, udid, batteryStatus.ToLower(), "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendDevice_BatteryStatus() with chargeLevel {1} and batteryStatus {2}. Probably a null value. Message: {0}",
                   exception.ToString(), chargeLevel, batteryStatus));
            }
        }

        public static void SendTimerWindow_Status(string windowStatus)
        {
            try
            {
                // Besides "open" and "close", the timer window also reports "full_screen" and
                // "restore", each passed through unchanged as the state.
                switch (windowStatus)
                {
                    case "open":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "window", "Timer", "", "open", "", null);
                        break;
                    case "close":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "window", "Timer", "", "close", "", null);
                        break;
                    case "full_screen":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "window", "Timer", "", "full_screen", "", null);
                        break;
                    case "restore":
                        UIToAnalytics.Instance.InstanceAddEvent("ui", "window", "Timer", "", "restore", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendPresentation_Timer_WindowStatus with window status of {1}. Probably a null value. Message: {0}",
                      exception.ToString(), windowStatus));
            }
        }

        public static void SendTimer_Reset(string timerValue)
        {
            try
            {
                // Only the first two characters are sent. Example: "15:00" gives "15"; a value
                // shorter than two characters throws and the event is dropped.
                UIToAnalytics.Instance.InstanceAddEvent("ui", "timer_reset", timerValue.Substring(0, 2), "", "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendPresentation_Timer_Reset. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendSoftwareUpdate_Start_Event(string current_version, string update_version)
        {
            try
            {
                // The update version goes in the label slot and the current version in the device
                // slot, both unchanged; SendDFUStart_Event, by contrast, trims both versions.
                UIToAnalytics.Instance.InstanceAddEvent("app", "software_update", update_version, current_version, "", "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendSoftwareUpdate_Start_Event(). Probably a null value. Message: {0}",
                      exception.ToString()));
            }
        }

        public static void SendDFUStart_Event(string current_version, string update_version, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                // Example: update "01.02.0003" and current "01.01.0000" are sent as "1.2.3" as the
                // label and "1.1.0" as the value, with the GetUDID device string between them.
                UIToAnalytics.Instance.InstanceAddEvent("app", "dfu_start", TrimmedVersion(update_version), udid, TrimmedVersion(current_version), "", null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendDFUStart_Event(). Probably a null value. Message: {0}",
                      exception.ToString()));
            }
        }
        /// <summary>
        /// Remove zeros from version
        /// </summary>
        /// <param name="version"> the version to be trimmed</param>
        /// <returns>the trimmed version</returns>
        private static string TrimmedVersion(string version)
        {
            string updatedVersion = "";
            string[] parts = version.Split('.');
            for (int i = 0; i < parts.Length; ++i)
            {
                // Each part loses its leading zeros, with a part of zeros only kept as "0". For
                // example, "001.00.010" becomes "1.0.10".
                parts[i] = parts[i].TrimStart('0').Length == 0 ? "0" : parts[i].TrimStart('0');
            }
            updatedVersion = string.Format("{0}.{1}.{2}", parts[0], parts[1], parts[2]);
            return updatedVersion;
        }

        public static void SendDFUCompletion_Event(string successOrFailure, uint deviceId, uint unitId)
        {
            try
            {
                string udid = GetUDID(deviceId, unitId);
                // Only "ok" and "failed" are sent. GetUDID runs first in every case, so its debug
                // log line appears even when the status string is ignored.
                switch (successOrFailure)
                {
                    case "ok":
                        UIToAnalytics.Instance.InstanceAddEvent("app", "dfu_completion", "ok",udid, "", "", null);
                        break;
                    case "failed":
                        UIToAnalytics.Instance.InstanceAddEvent("app", "dfu_completion", "failed", udid, "", "", null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendDFUCompletion_Event(). Probably a null value. Message: {0}",
                     exception.ToString()));
            }
        }

        public static void SendPresentationWithDeviceEvent(string connectivityType, uint deviceId, uint unitId)
        {
            try
            {
                // Sends at most one presentation_with_device event per presentation. A call with
                // unitId 0 sends nothing and leaves the gate open, so a later device with a unit
                // id can still be reported.
                if (presentation_deviceconnection_count == 0)
                {
                    string serialId = GetSerialId(unitId);
                    string udid = GetUDID(deviceId, unitId);

                    if(serialId != "0") { 
                        // Carries Current_GroupId so the event joins the current presentation's
                        // group; before any SendPresentation_StartEvent has run, that id is still
                        // null.
                        UIToAnalytics.Instance.InstanceAddEvent("status", "presentation_with_device", deviceId.ToString("X"), 
                                                                udid, connectivityType, Current_GroupId, 
                                                                new ProductDetails(serialId));
                        // Incremented only after a successful send, so a failed InstanceAddEvent
                        // leaves the gate open for the next call.
                        presentation_deviceconnection_count++;
                    }
                }
            }
            catch (Exception exception)
            {
                //using connectivity type as part of the tag to make the logs similar to the analytics logs
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendDevice_Connectivity_Type: {1}. Probably a null value. Message: {0}",
                        exception.ToString(), connectivityType));
            }
        }

        public static void SendPresentation_StartEvent(string applicationName, string applicationVersion, string browserName)
        {
            // Must run before the other presentation senders, because it creates the group id they
            // attach and clears the counters that KeyDown then increments.
            try
            {
                //setting group ID for all the events of this presentation
                DateTime currentTime = DateTime.UtcNow;
                DateTime seedTime = new DateTime(1970, 1, 1);
                // The group id is whole seconds since the Unix epoch in UTC, with the fraction
                // dropped by the int cast: an elapsed 1000000000.9 seconds gives "1000000000". Two
                // starts within the same second therefore share one id.
                Current_GroupId = ((int)(currentTime - seedTime).TotalSeconds).ToString();

                //reset counters here

                LaserButton_Action_Count = 0;
                LaserButton_LongPress_Action_Count = 0;
                Next_Action_Count = 0;
                Back_Action_Count = 0;
                HoldNext_Action_Count = 0;
                HoldBack_Action_Count = 0;
                Left_Click_Count = 0;
                Double_Left_Click_Count = 0;
             
                // Only an exact empty string takes the else branch; null is not equal to
                // string.Empty and goes into BrowserDetails. With a browser, the application
                // version travels inside BrowserDetails; without one, it is sent in the value
                // slot.
                if (browserName != string.Empty)
                {
                    UIToAnalytics.Instance.InstanceAddEvent("action", "presentation_start", applicationName, "", "", Current_GroupId, new BrowserDetails(browserName, applicationVersion));
                }
                else
                {
                    UIToAnalytics.Instance.InstanceAddEvent("action", "presentation_start", applicationName, "", applicationVersion, Current_GroupId, null);
                }

            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendPresentation_StartEvent() with application:{1}. Probably a null value. Message: {0}",
                   exception.ToString(), applicationName));
            }
        }
        public static void SendScreenCount(int screenCount)
        {
            try
            {
                // Tied to the current presentation only through Current_GroupId; the count is sent
                // as decimal text.
                UIToAnalytics.Instance.InstanceAddEvent("status", "screen_count", screenCount.ToString(), "", "", Current_GroupId, null);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendScreenCount() with screenCount:{1}. Probably a null value. Message: {0}",
                  exception.ToString(), screenCount));
            }
        }

        public static void SendPresentation_ScreenData(string screenType, double screenWidth, double screenHeight, double originX, double originY, string presentationMonitorLeft, string presentationMonitorTop, string screenLeft, string screenTop)
        {
            try
            {
                string screenTypeActual;
                
                // Labels the screen "Presentation" when both its left and top strings equal the
                // presentation monitor's, and otherwise keeps the caller's screenType. Example:
                // monitor ("1920","0") and screen ("1920","0") give "Presentation"; screen
                // ("0","0") keeps screenType. The comparison is ordinal string equality, so "0"
                // and "0.0" count as different.
                if (presentationMonitorLeft == screenLeft && presentationMonitorTop == screenTop)
                {
                        screenTypeActual = "Presentation";
                }
                else
                {
                        screenTypeActual = screenType;
                }
                
                // Width, height and origin travel as numbers in PresentationScreenStatistics
                // rather than as text fields.
                UIToAnalytics.Instance.InstanceAddEvent("status", "screen_size", screenTypeActual, "", "", Current_GroupId, new PresentationScreenStatistics(screenWidth, screenHeight, originX, originY));
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendPresentation_ScreenData(). Probably a null value. Message: {0}",
                      exception.ToString()));
            }
        }

        public static void SendPresentationTimerStatus(TimerEnum currentTimerSetting, bool isTimerEnabled, Models.CountdownAlert[] countdown_alerts, Models.ClockAlert[] clock_alerts)
        {
            try
            {
                string status = isTimerEnabled ? "on" : "off";
                string timerStr = ConvertTimerEnumToString(currentTimerSetting);

                // Only one of these two three-slot arrays is filled: clock alerts for the clock
                // timer, countdown alerts for every other setting including None. The other array
                // stays all null, and both are wrapped in TimerAlertDetails.
                string[] countdown_alert_times = new string[3];
                string[] clock_alert_times = new string[3];

                // Only the clock timer reaches this branch; every other label, including "off" and
                // the empty string, goes to the countdown branch.
                if (timerStr != "" && timerStr == "clock")
                {
                    //Clock Alert Times
                    if (clock_alerts != null)
                    {
                        // Each alert array must hold at least three entries, or indexing throws
                        // and nothing is sent. Times use the 12-hour "hh:mm tt" format, so 14:05
                        // becomes "02:05 PM" under an English culture; an alert without a time
                        // leaves its slot null.
                        clock_alert_times[0] = clock_alerts[0].AlertTime.HasValue ? clock_alerts[0].AlertTime.Value.ToString("hh:mm tt") : null;
                        clock_alert_times[1] = clock_alerts[1].AlertTime.HasValue ? clock_alerts[1].AlertTime.Value.ToString("hh:mm tt") : null;
                        clock_alert_times[2] = clock_alerts[2].AlertTime.HasValue ? clock_alerts[2].AlertTime.Value.ToString("hh:mm tt") : null;
                    }
                }
                else
                {
                    //Countdown Alert Times
                    if (countdown_alerts != null)
                    {
                        // Countdown alert times are converted with their own ToString as they are;
                        // this array also needs at least three entries.
                        countdown_alert_times[0] = countdown_alerts[0].AlertTime.ToString();
                        countdown_alert_times[1] = countdown_alerts[1].AlertTime.ToString();
                        countdown_alert_times[2] = countdown_alerts[2].AlertTime.ToString();
                    }
                }

                UIToAnalytics.Instance.InstanceAddEvent("status", "presentation_timer_status", timerStr, "", status, Current_GroupId, new TimerAlertDetails(countdown_alert_times, clock_alert_times));
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendClockAlertValues(). Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        public static void SendPresentation_EndEvent()
        {
            try
            {

                // Sends presentation_end first, then one key_usage_count event per non-zero total,
                // all under Current_GroupId, and finally reopens the device-event gate. The
                // counters and group id are left as they are until the next
                // SendPresentation_StartEvent.
                UIToAnalytics.Instance.InstanceAddEvent("action", "presentation_end", "", "", "", Current_GroupId, null);

                //sending total count analytics
                if (Double_Left_Click_Count != 0)
                {
                    // A zero counter produces no event at all, so a presentation without double
                    // clicks sends no pointer_double_click_count. Example: Double_Left_Click_Count
                    // 4 sends the value "4".
                    UIToAnalytics.Instance.InstanceAddEvent("action", "key_usage_count", "pointer_double_click_count", "", Convert.ToString(Double_Left_Click_Count), Current_GroupId, null);
                }
                if (Back_Action_Count != 0)
                {
                    UIToAnalytics.Instance.InstanceAddEvent("action", "key_usage_count", "back_key_click_count", "", Convert.ToString(Back_Action_Count), Current_GroupId, null);
                }
                if (Next_Action_Count != 0)
                {
                    UIToAnalytics.Instance.InstanceAddEvent("action", "key_usage_count", "next_key_click_count", "", Convert.ToString(Next_Action_Count), Current_GroupId, null);
                }
                if (HoldBack_Action_Count != 0)
                {
                    UIToAnalytics.Instance.InstanceAddEvent("action", "key_usage_count", "longpress_back_count", "", Convert.ToString(HoldBack_Action_Count), Current_GroupId, null);
                }

                Logger.Instance.LogDebug(string.Format("[Analytics] Presentation End->HoldNext_Action_Count : {0}", HoldNext_Action_Count));

                if (HoldNext_Action_Count != 0)
                {
                    // Hold-next is reported last, after its count has been logged, using the same
                    // skip-on-zero rule as the other totals.
                    UIToAnalytics.Instance.InstanceAddEvent("action", "key_usage_count", "longpress_next_count", "", Convert.ToString(HoldNext_Action_Count), Current_GroupId, null);
                }

                //Resetting deviceConnection counter 
                presentation_deviceconnection_count = 0;
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendPresentationEvent_Status(). Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        /// <summary>
        /// Record the key up/key down status, device usage and duration of highlights etc
        /// </summary>
        /// <param name="keyStrokeIdentifier"></param>
        /// <param name="keyStrokeStatus"></param>
        /// <param name="deviceId"></param>
        /// <param name="unitId"></param>
        public static void SendPresentation_KeyStroke_Event(int keyStrokeIdentifier, bool keyStrokeStatus, uint deviceId, uint unitId)
        {
            try
            {
                // Enum.Parse given a numeric string accepts any int, named member or not, so an
                // unknown id still parses and later falls to the default cases of KeyDown and
                // KeyUp.
                FeatureControlId keyStrokeEnum = (FeatureControlId)Enum.Parse(typeof(FeatureControlId), keyStrokeIdentifier.ToString());
                Logger.Instance.LogDebug(string.Format("SendPresentation_KeyStroke_Event keyStrokeIdentifier:{0}, keyStrokeStatus:{1}, deviceId:{2}, unitId:{3}", keyStrokeIdentifier, keyStrokeStatus, deviceId, unitId));

                // true means key down and false key up. The unitId is only needed on release,
                // where GetUDID builds the device field for the events KeyUp sends.
                if (keyStrokeStatus)
                {
                    KeyDown(keyStrokeEnum, deviceId);
                }
                else
                {
                    KeyUp(keyStrokeEnum, deviceId, unitId);
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendPresentation_KeyStroke_Event. Probably a null value. Message: {0}",
                    exception.ToString()));
            }
        }

        /// <summary>
        /// Adds events to management
        /// </summary>
        /// <param name="cursorId">The cursor Id.</param>
        public static void SendPresentationCursor_Event(int cursorId)
        {
            // Refuses to replace a highlight that has not been consumed. A value stays set until a
            // Pointer key-up in KeyUp clears it, so two cursor events without a release between
            // them keep the first and log the second.
            if (_currHighlight != 0)
            {
                Logger.Instance.LogDebug("[Error][Analytics] Error in the cursor setting. The curr highlight has a value. It should not!");
                return;
            }

            // The int is cast without a range check; a value with no CursorEnumFromManager member
            // is stored, and a later Pointer release hits KeyUp's default branch, which sends
            // nothing but still clears it.
            _currHighlight = (CursorEnumFromManager)cursorId;
        }


        /// <summary>
        /// method to build a string representing an eol page entry event
        /// this kind of UI event will update the event page name property being set in the EOL framework.
        /// </summary>
        /// <param name="pg_name"></param>
        /// <param name="pid"></param>
        /// <param name="serial"></param>
        /// <param name="extid"></param>
        /// <returns>string representing result.</returns>
        private static string build_pg_enter_event_JSON_data_payload(string pg_name, string pid, string serial, string extid)
        {
            EOLPageEventDataMessageBase modelObject = 
                            new EOLPageEventDataMessageBase(pg_name, pid, serial, extid, null);

            // The returned JSON text is sent as the label of a pg_enter event rather than as a
            // details object.
            return JsonConvert.SerializeObject(modelObject);
        }


        /// <summary>
        /// method to build a string representing a UI event Json data payload.
        /// </summary>
        /// <param name="pg_name"></param>
        /// <param name="elemname"></param>
        /// <param name="elemid"></param>
        /// <param name="pid"></param>
        /// <param name="serial"></param>
        /// <param name="extid"></param>
        /// <returns>string representing result.</returns>
        private static string build_click_event_JSON_data_payload(string pg_name, string elemname, int elemid, string pid, string serial, string extid)
        {
            EOLClickEventDataMessageBase modelObject =
                            new EOLClickEventDataMessageBase(pg_name, elemname, elemid.ToString(), pid, serial, extid, null);

            // The element id arrives as an int and is stored as decimal text in the model; the
            // resulting JSON is sent as the label of a click event.
            return JsonConvert.SerializeObject(modelObject);
        }
        
        /// <summary>
        /// Send an EOL event that means the download Kiros message dialog has been shown. The framework will note this,
        /// and update the EOL page name which will be returned if asked for.
        /// Called when the download kiros dialog is shown.
        /// </summary>
        public static void SendDownloadKirosMessageShown(uint deviceId, uint unitId, int extid)
        {
            try
            {
                // deviceId and extid are written as uppercase hex without padding, so an extid of
                // 255 gives "FF" and -1 gives "FFFFFFFF"; the serial is "0" when unitId is 0.
                string jsonPayload = build_pg_enter_event_JSON_data_payload("download_dialog", deviceId.ToString("X"), GetSerialId(unitId), extid.ToString("X"));

                UIToAnalytics.Instance.InstanceAddEvent("ui", "pg_enter", jsonPayload, "", "", "", null);
            }
            catch (Exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendDownloadKirosMessageShown"));
            }
        }

         /// <summary>
        /// Send an EOL event that means the open Kiros message dialog has been shown. The framework will note this,
        /// and update the EOL page name which will be returned if asked for.
        /// Called when the launch kiros dialog is shown
        /// </summary>
        public static void SendOpenKirosMessageShown(uint deviceId, uint unitId, int extid)
        {
                try
                {

                    // Differs from SendDownloadKirosMessageShown only in the page name, so both
                    // pg_enter events share one payload layout.
                    string jsonPayload = build_pg_enter_event_JSON_data_payload("open_dialog", deviceId.ToString("X"), GetSerialId(unitId), extid.ToString("X"));

                    UIToAnalytics.Instance.InstanceAddEvent("ui", "pg_enter", jsonPayload, "", "", "", null);
                }
                catch (Exception)
                {
                    Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendOpenKirosMessageShown"));

                }
        }

        /// <summary>
        /// Send an EOL event that means the user has clicked an action button on the kiros messages. The framework will note this,
        /// and update the EOL click name which will be returned if asked for.
        /// </summary>
        public static void SendKirosMessage_Click_Event(string pg_name, string elem_name, EOLDialogElementId elemid, uint deviceId, uint unitId, int extid)
        {
                try
                {
                    // For an enum whose underlying type is int, GetHashCode returns its numeric
                    // value, and that number is what the payload builder writes as the element id.
                    string jsonPayload = build_click_event_JSON_data_payload(pg_name, elem_name, elemid.GetHashCode(), deviceId.ToString("X"), GetSerialId(unitId), extid.ToString("X"));
                    
                    UIToAnalytics.Instance.InstanceAddEvent("ui", "click", jsonPayload, "", "", "", null);
                }
                catch (Exception)
                {
                    Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendKirosMessage_Click_Event"));
                }
        }

        /// <summary>
        /// Send the analytics info pertaining to the command line parameters that are passed to the Presenter UI when launched
        /// </summary>
        public static void SendCommandLineParameter_Silent(bool cmdSilent, bool cmdAutoUpdate, bool cmdAutoStart)
        {
            try
            {
                // Only the silent flag is sent as the value; the auto-update and auto-start flags
                // travel in SilentRunDetails. All three are lower-cased to "true" or "false".
                UIToAnalytics.Instance.InstanceAddEvent("app", "silent_run", "", "", cmdSilent.ToString().ToLower(), "", new SilentRunDetails(cmdAutoUpdate.ToString().ToLower(), cmdAutoStart.ToString().ToLower()));
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Exception handled in SendCommandLineParameter_Silent with cmdSilent: {1}, cmdAutoUpdate: {2}, cmdAutoStart: {3}. Probably a null value. Message: {0}",
                    exception.ToString(), cmdSilent, cmdAutoUpdate, cmdAutoStart));
            }
        }

        #region private methods
        /// <summary>
        /// to be called when there is a key down control ID.
        /// </summary>
        /// <param name="cntrlID"></param>
        /// <param name="deviceId"></param>
        public static void KeyDown(FeatureControlId cntrlID, uint deviceId)
        {
            // Every recognised id is stored in _keyDownID for the matching KeyUp, while ids
            // outside these cases leave the previously stored id in place. Only the two timed keys
            // record a start time: LaserButtonLongPress in _laserButton_keyDownTime and Pointer in
            // _keyDownTime.
            switch (cntrlID)
            {
                case FeatureControlId.LaserButton:
                    _keyDownID = cntrlID;
                    // A short laser press is only counted; because no start time is recorded for
                    // it, KeyUp sends no duration for it.
                    LaserButton_Action_Count++;
                    break;
                case FeatureControlId.LaserButtonLongPress:
                    _keyDownID = cntrlID;
                    // The start time is later paired with DateTime.Now in KeyUp to give the
                    // seconds the laser was held.
                    _laserButton_keyDownTime = DateTime.Now;
                    Logger.Instance.LogDebug(String.Format("_laserButton_keyDownTime: {0}", _laserButton_keyDownTime));
                    LaserButton_LongPress_Action_Count++;
                    break;
                //NEXT KEY AND BACK KEY
                case FeatureControlId.RightArrow:
                    _keyDownID = cntrlID;
                    // Next and back presses are per-presentation totals, reported by
                    // SendPresentation_EndEvent as next_key_click_count and back_key_click_count.
                    Next_Action_Count++;
                    break;
                case FeatureControlId.LeftArrow:
                    _keyDownID = cntrlID;
                    Back_Action_Count++;
                    break;
                //HOLD NEXT AND HOLD BACK
                case FeatureControlId.HoldNext:
                    _keyDownID = cntrlID;
                    Logger.Instance.LogDebug(string.Format("HoldNext_Action_Count before adding : {0} with _keyDownID:{1}", HoldNext_Action_Count, _keyDownID));
                    HoldNext_Action_Count++;
                    Logger.Instance.LogDebug(string.Format("HoldNext_Action_Count before adding : {0} with _keyDownID:{1}", HoldNext_Action_Count, _keyDownID));
                    break;
                case FeatureControlId.HoldBack:
                    _keyDownID = cntrlID;
                    HoldBack_Action_Count++;
                    break;
                //CURSOR CLICK
                case FeatureControlId.LeftClick:
                    _keyDownID = cntrlID;
                    Left_Click_Count++;
                    break;
                case FeatureControlId.DoubleLeftClick:
                    _keyDownID = cntrlID;
                    Double_Left_Click_Count++;
                    break;
                case FeatureControlId.Pointer:
                    _keyDownID = cntrlID;
                    // Pointer presses are not counted; only the start time is kept, and which
                    // highlight it measures is decided at release from _currHighlight.
                    _keyDownTime = DateTime.Now;
                    Logger.Instance.LogDebug(String.Format("_keyDownTime: {0}", _keyDownTime));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This method will handle all of the Key UP events.
        /// </summary>
        /// <param name="cntrlID"></param>
        /// <param name="deviceId"></param>
        public static void KeyUp(FeatureControlId cntrlID, uint deviceId, uint unitId)
        {
            try
            {
                // The device string is built before the switch, so it is computed and logged for
                // every key-up, including those that send nothing.
                string udid = GetUDID(deviceId, unitId);

                // Branches on the stored key-down id rather than cntrlID, which only appears in
                // log text, so a release acts on whichever key went down last.
                switch (_keyDownID)
                {
                    //HIGHLIGHT KEY
                    //if its a quick button press. ex: key down and key off b4 250ms 
                    case FeatureControlId.Cursor:
                        Logger.Instance.LogDebug(string.Format("[Analytics] Received a key up keystroke {0} that was a short press. Don't need to do anything...}", cntrlID));
                        break;
                    case FeatureControlId.Pointer:
                        // Example: Pointer goes down with _currHighlight Circle at t=10.0 s and is
                        // released at t=12.5 s, so "2.5" is sent with the value "circle". The
                        // spotlight is reported with the value "highlight" and the magnifier with
                        // "magnifier".
                        switch (_currHighlight)
                        {
                            case 0:
                                Logger.Instance.LogDebug("[Error][Analytics]Error in the cursor setting. The current highlight is 0 (null)");
                                // Without a highlight no duration is sent; the stored id is still
                                // cleared below.
                                break;
                            case CursorEnumFromManager.Circle:
                                Logger.Instance.LogDebug(string.Format("Circle KeyDown end time: {0}", DateTime.Now));
                                Circle_Duration = (DateTime.Now - _keyDownTime).TotalSeconds;
                                Logger.Instance.LogDebug(String.Format("Circle Duration: {0}", Circle_Duration));

                                UIToAnalytics.Instance.InstanceAddEvent("action", "highlight_key_usage", Circle_Duration.ToString(), udid, "circle", Current_GroupId, null);
                                break;
                            case CursorEnumFromManager.Magnify:
                                Logger.Instance.LogDebug(string.Format("Magnify KeyDown end time: {0}", DateTime.Now));
                                Magnify_Duration = (DateTime.Now - _keyDownTime).TotalSeconds;
                                Logger.Instance.LogDebug(String.Format("Magnify_Duration: {0}", Magnify_Duration));

                                UIToAnalytics.Instance.InstanceAddEvent("action", "highlight_key_usage", Magnify_Duration.ToString(), udid, "magnifier", Current_GroupId, null);
                                break;
                            case CursorEnumFromManager.Spotlight:
                                Logger.Instance.LogDebug(string.Format("Spotlight KeyDown end time: {0}", DateTime.Now));
                                Spotlight_Duration = (DateTime.Now - _keyDownTime).TotalSeconds;
                                Logger.Instance.LogDebug(String.Format("Spotlight_Duration: {0}", Spotlight_Duration));

                                UIToAnalytics.Instance.InstanceAddEvent("action", "highlight_key_usage", Spotlight_Duration.ToString(), udid, "highlight", Current_GroupId, null);
                                break;
                            default: //do nothing.. more in case we add other cursors in the future
                                break;
                        }
                        // Clearing here lets the next SendPresentationCursor_Event store a new
                        // highlight; while it stays non-zero, every later cursor event is refused.
                        _currHighlight = 0;
                        break;

                    //LASER HIGHLIGHT KEY
                    case FeatureControlId.LaserButtonLongPress:
                        Logger.Instance.LogDebug(string.Format("Laser KeyDown end time: {0}", DateTime.Now));
                        // Timed from _laserButton_keyDownTime rather than _keyDownTime, so a
                        // pointer timing and a laser timing never overwrite each other's start.
                        double duration = (DateTime.Now - _laserButton_keyDownTime).TotalSeconds;
                        Logger.Instance.LogDebug(String.Format("Laser KeyDown time: {0}", duration));
                        Laser_Duration = duration;
                        Logger.Instance.LogDebug(String.Format("Laser Duration: {0}", Laser_Duration));

                        // The value sent is this press's seconds, as for the other highlights.
                        UIToAnalytics.Instance.InstanceAddEvent("action", "highlight_key_usage", Laser_Duration.ToString(), udid, "laser_pointer", Current_GroupId, null);
                        break;

                    default:
                        break;
                }

                // After this reset, a second key-up without a new key-down falls to the default
                // case and sends nothing.
                _keyDownID = 0;
            }
            catch (Exception exception)
            {
                Logger.Instance.LogDebug(string.Format("[Analytics] Received a keystroke {0} that was unrecognized. Error message: {1}", cntrlID, exception.ToString()));
            }
        }

        /// <summary>
        /// Returns the hash as lowercase hex, two characters per byte, so an MD5 result is always
        /// 32 characters long.
        /// </summary>
        private static string GetMd5Hash(MD5 md5Hash, string input)
        {

            // Convert the input string to a byte array and compute the hash. 
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes 
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data  
            // and format each one as a hexadecimal string. 
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string. 
            return sBuilder.ToString();
        }

        private static string GetSerialId(uint unitId)
        {
            // Returns "0" for unitId 0 and otherwise the MD5 of the unit id's decimal text;
            // callers compare against "0" to skip devices that have no unit id.
            string serialId = "0";
            if (unitId != 0)
            {
                // A new MD5 instance is created and disposed on each call.
                using (MD5 md5Hash = MD5.Create())
                {
                    serialId = GetMd5Hash(md5Hash, unitId.ToString());
                }
            }
            return serialId;
        }


        /// <summary>
        /// This method is used to convert DeviceId and UnitId to UDID
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="unitId"></param>
        /// <returns></returns>
        private static string GetUDID(uint deviceId, uint unitId)
        {
            string hashedUnitId = "0";
            // The form for unitId 0 is the hex device id and a trailing comma, for example
            // "B023,".
            string UDID = deviceId.ToString("X") + "," + "";

            if (unitId != 0)
            {
                using (MD5 md5Hash = MD5.Create())
                {
                    // For a non-zero unitId, the 32-character hex hash is Base64-encoded as UTF-8
                    // text, which always gives a 44-character suffix after the comma.
                    hashedUnitId = GetMd5Hash(md5Hash, unitId.ToString());
                    byte[] data = Encoding.UTF8.GetBytes(hashedUnitId);
                    UDID = deviceId.ToString("X") + "," + Convert.ToBase64String(data);
                }
            }

            // hashedUnitId still reads "0" in this log line when unitId is 0, because the hashing
            // block was skipped.
            Logger.Instance.LogDebug(string.Format("GetUDID -> Device Id:{0} UnitId:{1} Hashed UnitId:{2} ", deviceId.ToString("X"), unitId, hashedUnitId));

            return UDID;
        }

        #endregion
    }
}
