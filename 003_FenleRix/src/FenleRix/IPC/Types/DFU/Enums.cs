/*
 * Named codes for a device firmware update flow: button clicks, event kinds, state-machine steps
 * and status results. Every member has an explicit value and a narrow underlying type (ushort or
 * byte), so reordering members leaves their numbers unchanged, but renumbering one changes the
 * number it converts to.
 */
namespace FenleRix.IPC.Types.DFU {
    /// <summary>
    /// The underlying type is ushort, unlike the byte-based enums below; casting a number above 2
    /// yields an unnamed value rather than throwing.
    /// </summary>
    public enum ButtonClickEvent : ushort {
        DFU_UI_BUTTON_EVENT_ABORT = 0,
        DFU_UI_BUTTON_EVENT_RETRY = 1,
        DFU_UI_BUTTON_EVENT_OK = 2,
    }

    public enum DFUEventType : byte {
        event_device_arrival = 0,
        event_device_removal = 1,
        event_device_connect = 2,
        event_device_disconnect = 3,
        event_state_machine_change = 4,
        event_button_click = 5,
        event_fw_version_changed = 6,
        event_dfu_status_update = 7,
    }

    public enum DFUState : byte {
        DFU_WELCOME_PAGE_STEP0 = 0,
        DFU_EXIT_FROM_WELCOME_PAGE = 1,
        DFU_PREREQ_IS_DEVICE_PAIRED_STEP1 = 2,
        DFU_PREREQ_IS_DEVICE_PAIRED_STEP1_WAITING = 3,
        DFU_PREREQ_IS_DEVICE_ACTIVE_STEP2 = 4,
        DFU_PREREQ_IS_DEVICE_ACTIVE_STEP2_WAITING = 5,
        DFU_PREREQ_IS_DEVICE_BATTERY_OK_STEP3 = 6,
        DFU_PREREQ_FW_VERSION_CHECK_STEP3_PLUS = 7,
        DFU_ENTER_DFU_MODE_STEP4 = 8,
        DFU_ENTER_DFU_MODE_STEP4_WAITING = 9,
        /// <summary>
        /// Numbering jumps from 9 to 16 here, so bytes 10 to 15 cast to DFUState give unnamed
        /// values that Enum.IsDefined reports as false.
        /// </summary>
        DFU_SEND_FIRST_DFU_PACKET_STEP5 = 16,
        DFU_PACKET_STEP5_RESPONSE_WAITING = 17,
        DFU_ABORT_INTERNAL_ERROR = 18,
        DFU_ABORT_LOW_BATTERY_ERROR = 19,
        DFU_ABORT_START_FAILED_ERROR = 20,
        DFU_SUCCESS = 21,
        DFU_ABORT = 22,
        DFU_DONE = 23,
        DFU_ABORT_FW_VERSION_UPTO_DATE = 24,
        DFU_BLE_MODE_NOT_SUPPORTED = 25,
    }

    public enum DFUStatus : byte {
        No_Status = 0,
        Packet_Success = 1,
        Dfu_Success = 2,
        Cmd_In_Progress = 3,
        Generic_Error = 4,
        /// <summary>
        /// Codes 5 to 15 are unnamed; named error codes run from 16 to 34.
        /// </summary>
        Unknown_Error = 16,
        Bad_Power = 17,
        Unsupported_Fw_Entity = 18,
        Unsupported_Encryption_Mode = 19,
        Bad_Magic_String = 20,
        Erase_Failure = 21,
        Dfu_Not_Started = 22,
        Bad_Sequence_Number = 23,
        Unsupported_Cmd = 24,
        /// <summary>
        /// This is a separate value from Cmd_In_Progress (3): the two similar names map to
        /// different numbers.
        /// </summary>
        Command_In_Progress = 25,
        Address_Size_Combo_Outtarange = 26,
        Unaligned_Address = 27,
        Bad_Size = 28,
        Missing_Program_Data = 29,
        Missing_Check_Data = 30,
        Data_Write_Failure = 31,
        Data_Verify_Failure = 32,
        Bad_Firmware = 33,
        Firmware_Check_Failure = 34,
    }
}
