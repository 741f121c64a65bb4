/*
 * String constants for the onboarding JSON messages: event types, status values and event names,
 * as public compile-time values that callers pick from when they build a message.
 */
namespace CyriLia
{
    /// <summary>
    /// Constant strings used in the onboarding JSON messages.
    /// </summary>
    public static class JSONStrings {
        public const string Application_Name = "CalreTix";
        public const string EVENT_TYPE_UI = "ui";
        public const string EVENT_TYPE_ACTION = "action";
        public const string EVENT_TYPE_STATUS = "status";
        public const string EVENT_TYPE_SETTING = "setting";
        public const string EVENT_TYPE_APP = "app";
        /// <summary>
        /// The exit event name is "closed", which differs from the "close" status below, so the two
        /// are not interchangeable.
        /// </summary>
        public const string EVENT_NAME_EXIT = "closed";
        public const string EVENT_STATUS_OPEN = "open";
        public const string EVENT_STATUS_CLOSE = "close";
        /// <summary>
        /// Success and failure form a separate pair from the open and close statuses.
        /// </summary>
        public const string EVENT_STATUS_SUCCESS = "success";
        public const string EVENT_STATUS_FAILURE = "failure";

        // Onboarding
        public const string ONBOARDING_EVENT_NAME = "onboarding";
    }
}
