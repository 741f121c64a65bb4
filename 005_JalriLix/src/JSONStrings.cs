/*
 * Holds the fixed string values for event types, event names, statuses, window and pane names, and
 * setting and counter keys. Only constants are defined here, so the choice of which key goes with
 * which event is made by the code that uses them. Pane names join a window or menu name and a pane
 * with a colon. Several constant names differ from the text they hold, so code that reads these
 * values must compare against the strings, not against the constant names.
 */
using System.Reflection;
using System.Windows;
namespace JalriLix
{
    /// <summary>
    /// Every member is a const, so C# copies its value into each assembly that reads it at compile
    /// time; after a value changes here, those assemblies must be rebuilt to see the new text.
    /// </summary>
    public static class JSONStrings
    {

        //application name
        public const string Application_Name = "CalreTix";

        //backbuilder event type
        public const string EVENT_TYPE_UI = "ui";
        /// <summary>
        /// Constant names and values differ here: EVENT_TYPE_SETTING holds the plural "settings".
        /// </summary>
        public const string EVENT_TYPE_ACTION = "action";
        public const string EVENT_TYPE_STATUS = "status";
        public const string EVENT_TYPE_SETTING = "settings";
        public const string EVENT_TYPE_APP = "app";

        //backbuilder event names
        public const string EVENT_NAME_WINDOW = "window";
        public const string EVENT_NAME_PANE = "pane";
        /// <summary>
        /// EVENT_NAME_EXIT holds "closed" and EVENT_NAME_PAGE_ENTER the shortened "pg_enter".
        /// </summary>
        public const string EVENT_NAME_EXIT = "closed";
        public const string EVENT_NAME_PAGE_ENTER = "pg_enter";
        public const string EVENT_NAME_CLICK = "click";

        //event status
        public const string EVENT_STATUS_OPEN = "open";
        /// <summary>
        /// The statuses come in opposite pairs: open and close, success and failure, full_screen
        /// and restore, start and end.
        /// </summary>
        public const string EVENT_STATUS_CLOSE = "close";
        public const string EVENT_STATUS_SUCCESS = "success";
        public const string EVENT_STATUS_FAILURE = "failure";
        public const string EVENT_STATUS_FULLSCREEN = "full_screen";
        public const string EVENT_STATUS_RESTORE = "restore";
        public const string EVENT_STATUS_START = "start";
        public const string EVENT_STATUS_END = "end";

        //onboarding states
        public const string ONBOARDING_STATE = "onboarding_state";


        //main menu
        public const string MAIN_UI_WINDOW = "Main menu";

        /// <summary>
        /// Each pane value is "&lt;menu&gt;:&lt;pane&gt;". For example, "Main menu:Timer" joins the
        /// text of MAIN_UI_WINDOW with the pane name, while the three pointer panes start with
        /// "Pointer menu" instead.
        /// </summary>
        public const string TIMER_SETTINGS_PANE = "Main menu:Timer";
        public const string POINTER_SETTINGS_PANE = "Main menu:Pointer";
        public const string POINTER_SPOTLIGHT_SETTINGS_PANE = "Pointer menu:Spotlight";
        public const string POINTER_MAGNIFY_SETTINGS_PANE = "Pointer menu:Magnify";
        public const string POINTER_CIRCLE_SETTINGS_PANE = "Pointer menu:Circle";

        /// <summary>
        /// The hold-button panes use the same "Main menu" prefix as the timer and pointer panes
        /// above.
        /// </summary>
        public const string HOLD_NEXT_SETTINGS_PANE = "Main menu:Hold Next";
        public const string HOLD_BACK_SETTINGS_PANE = "Main menu:Hold Back";

        //timer menu
        public const string TIMER_EVENT_NAME = "timer_value";
        /// <summary>
        /// There is one pane string for each TimerEnum value except None: Clock, 15min, 30min,
        /// 60min and Custom.
        /// </summary>
        public const string TIMER_CLOCK_PANE = "Timer menu:Clock";
        public const string TIMER_15MIN_PANE = "Timer menu:15min";
        public const string TIMER_30MIN_PANE = "Timer menu:30min";
        public const string TIMER_60MIN_PANE = "Timer menu:60min";
        public const string TIMER_CUSTOM_PANE = "Timer menu:Custom";
        /// <summary>
        /// A custom timer value is recorded under its own event name, apart from TIMER_EVENT_NAME.
        /// </summary>
        public const string TIMER_CUSTOM_EVENT_NAME = "timer_custom_value";
        public const string COUNTDOWN_TIMER_ALERT_EVENT_NAME = "countdown_timer_alert";
        public const string CLOCK_ALERT_EVENT_NAME = "clock_alert";
        public const string PRESENTATION_TIMER_STATUS_EVENT_NAME = "presentation_timer_status";
        

        //Highlight Pointer menu

        public const string SPOTLIGHT_SETTING_ON = "spotlight_on";
        /// <summary>
        /// Each of the three highlight modes in HighlightEnum gets the same five keys: on,
        /// cursor_on, freeze_on, size and color.
        /// </summary>
        public const string SPOTLIGHT_CURSOR_SETTING_ON = "spotlight_cursor_on";
        public const string SPOTLIGHT_FREEZE_SETTING_ON = "spotlight_freeze_on";
        public const string SPOTLIGHT_SIZE_SETTING = "spotlight_size";
        public const string SPOTLIGHT_COLOR_SETTING = "spotlight_color";

        /// <summary>
        /// The Magnify mode's keys use the prefix "magnifier_", not the enum member's name.
        /// </summary>
        public const string MAGNIFY_SETTING_ON = "magnifier_on";
        public const string MAGNIFY_CURSOR_SETTING_ON = "magnifier_cursor_on";
        public const string MAGNIFY_FREEZE_SETTING_ON = "magnifier_freeze_on";
        public const string MAGNIFY_SIZE_SETTING = "magnifier_size";
        public const string MAGNIFY_COLOR_SETTING = "magnifier_color";

        public const string CIRCLE_SETTING_ON = "circle_on";
        public const string CIRCLE_CURSOR_SETTING_ON = "circle_cursor_on";
        public const string CIRCLE_FREEZE_SETTING_ON = "circle_freeze_on";
        public const string CIRCLE_SIZE_SETTING = "circle_size";
        public const string CIRCLE_COLOR_SETTING = "circle_color";

        /// <summary>
        /// Each hold button has one key for its chosen action and one for its custom key.
        /// </summary>
        public const string HOLD_NEXT_ACTION_SETTING = "holdnext_action";
        public const string HOLD_NEXT_CUSTOM_KEY_SETTING = "holdnext_custom_key";

        public const string HOLD_BACK_ACTION_SETTING = "holdback_action";
        public const string HOLD_BACK_CUSTOM_KEY_SETTING = "holdback_custom_key";
        /// <summary>
        /// The Advanced Settings window and its four panes follow the same
        /// "&lt;window&gt;:&lt;pane&gt;" pattern, with the window text as the prefix.
        /// </summary>
        public const string ADVANCED_SETTINGS_WINDOW = "Advanced Settings";
        public const string AS_POINTER_SETTINGS_PANE = "Advanced Settings:Pointer";
        public const string AS_ALERT_SETTINGS_PANE = "Advanced Settings:Alert";
        public const string AS_CONNECTIVITY_SETTINGS_PANE = "Advanced Settings:Connectivity";
        public const string AS_ABOUT_SETTINGS_PANE = "Advanced Settings:About";
               

        public const string ADVANCED_SETTINGS_CURSOR_SPEED = "cursor_speed";
        public const string ADVANCED_SETTINGS_CURSOR_CENTERING = "cursor_centering";

        public const string ADVANCED_SETTINGS_VIBRATION_INTENSITY = "vibration_intensity";
        public const string ADVANCED_SETTINGS_VIBRATION_TIME_MANAGEMENT = "time_management_vibration";
        public const string ADVANCED_SETTINGS_VIBRATION_BATTERY_ALERT = "battery_alert_vibration";

        /// <summary>
        /// Unlike the keys around it, this value contains spaces instead of underscores, and it
        /// must be matched exactly as written.
        /// </summary>
        public const string ADVANCED_SETTINGS_CONNECTION_FAILURE_TYPE = "connection failure type";

        public const string ADVANCED_SETTINGS_SW_VERSION = "software_version";
        public const string ADVANCED_SETTINGS_FW_VERSION = "firmware_version";
        public const string ADVANCED_SETTINGS_SW_AUTO_UPDATE = "sw_auto_update";
        public const string ADVANCED_SETTINGS_START_SW_ON_STARTUP = "start_sw_on_startup";
        public const string ADVANCED_SETTINGS_START_COLLECT_ANONYMOUS_DATA = "collect_anonymous_data";

        //Events
        public const string PRESENTATION_WITH_DEVICE_EVENT = "presentation_with_device";
        public const string PRESENTATION_START_EVENT = "presentation_start";
        public const string PRESENTATION_END_EVENT = "presentation_end";

        //events-screen info
        public const string EVENT_NAME_SCREEN_SIZE = "screen_size";

        /// <summary>
        /// The screen keys give the screen count and each screen's size and origin; "screenwidth"
        /// and "screenheight" have no underscore, but "screen_count" does.
        /// </summary>
        public const string SCREEN_COUNT = "screen_count";
        public const string SCREEN_WIDTH = "screenwidth";
        public const string SCREEN_HEIGHT = "screenheight";
        public const string SCREEN_ORIGIN_X = "originx";
        public const string SCREEN_ORIGIN_Y = "originy";
                        
        public const string KEYSTROKE_EVENT = "keystroke";
        public const string KEY_USAGE_COUNT_EVENT = "key_usage_count";

        //events-keys

        public const string LASER_COUNT = "laser_pointer_click_count";
        /// <summary>
        /// These are counters for short and long presses of the laser, back and next keys, each
        /// with its own key.
        /// </summary>
        public const string LASER_LONGPRESS_COUNT = "laser_longpress_pointer_click_count";
        public const string SHORTPRESS_BACK_COUNT = "back_key_click_count";
        public const string SHORTPRESS_NEXT_COUNT = "next_key_click_count";
        public const string LONGPRESS_BACK_COUNT = "longpress_back_count";
        public const string LONGPRESS_NEXT_COUNT = "longpress_next_count";

        //events-pointer
        public const string POINTER_CLICK_COUNT = "pointer_click_count";
        public const string POINTER_DOUBLE_CLICK_COUNT = "pointer_double_click_count";

        //seconds values
        public const string HIGHLIGHT_KEY_USAGE = "highlight_key_usage";
        /// <summary>
        /// The spotlight mode is reported under the value "highlight", and the laser under
        /// "laser_pointer".
        /// </summary>
        public const string HIGHLIGHT_LASER = "laser_pointer";
        public const string HIGHLIGHT_CIRCLE = "circle";
        public const string HIGHLIGHT_MAGNIFY = "magnifier";
        public const string HIGHLIGHT_SPOTLIGHT = "highlight";

        //timer events
        public const string PRESENTATION_TIMER_WINDOW = "Timer";
        public const string PRESENTATION_RESET_TIMER = "timer_reset";
        

        //onboarding events
        public const string DEVICE_ARRIVAL_EVENT = "arrival";
        /// <summary>
        /// The battery, charge level, update and DFU events are grouped under onboarding.
        /// </summary>
        public const string DEVICE_BATTERY_STATUS = "battery";
        public const string DEVICE_CHARGE_LEVEL = "charge_level";
        public const string SOFTWARE_UPDATE = "software_update";
        public const string DFU_START = "dfu_start";
        public const string DFU_COMPLETION = "dfu_completion";
        /// <summary>
        /// These two status strings, "ok" and "failed", are declared beside the DFU event names.
        /// </summary>
        public const string DFU_STATUS_OK = "ok";
        public const string DFU_STATUS_FAILED = "failed";
        public const string BATTERY_STATUS_CHARGECOMPLETE = "chargecompleted";

        public const string SILENT_EVENT = "silent_run";

        //open in kiros events
        public const string DOWNLOAD_KIROS_PAGE_NAME = "download_dialog";
        /// <summary>
        /// Each dialog has a page name and a name for every button click, all ending in "_click".
        /// </summary>
        public const string OPEN_KIROS_PAGE_NAME = "open_dialog";
        public const string OPEN_KIROS_BUTTON_CLICK_NAME = "open_dialog_click";
        public const string DOWNLOAD_KIROS_BUTTON_CLICK_NAME = "download_dialog_click";
        public const string OPEN_KIROS_EXIT_BUTTON_CLICK_NAME = "open_dialog_exit_click";
        public const string DOWNLOAD_KIROS_CANCEL_BUTTON_CLICK_NAME = "download_dialog_cancel_click";

    }
}
