/*
 * Interprets the 32-bit parameter that comes with a DFU event, where the meaning of the bits
 * depends on that event's DFU state. Each property checks the state and returns a value only for
 * the states that carry its field; otherwise it returns 0 or null.
 */
using System;

namespace FenleRix.IPC.Types.DFU
{
    public class DFUParameter
    {
        private DFUEvent _dfuEvent;
        private Dword _rawParameter;

        public DFUParameter(DFUEvent dfuEvent, IntPtr lParam)
        {
            _dfuEvent = dfuEvent;
            _rawParameter = new Dword(lParam);
        }

        public DFUParameter(DFUEvent dfuEvent, UInt32 deviceId, ButtonClickEvent buttonClickEvent)
        {
            _dfuEvent = dfuEvent;
            uint raw = deviceId;
            // The button value is cut to one byte and placed in bits 16 to 23 above the device id.
            // For example, device 0x1234 with button 2 gives 0x00021234, and a device id above
            // 0xFFFF would overlap those bits.
            raw |= (uint)((byte)(UInt16)buttonClickEvent << 16);
            _rawParameter = new Dword(new IntPtr(raw));
        }

        public UInt32 RawValue
        {
            get
            {
                return _rawParameter.Value;
            }
        }

        public UInt32 DeviceId
        {
            get
            {
                switch (_dfuEvent.DFUState)
                {
                    case DFUState.DFU_WELCOME_PAGE_STEP0:
                    case DFUState.DFU_PREREQ_IS_DEVICE_PAIRED_STEP1_WAITING:
                    case DFUState.DFU_PREREQ_IS_DEVICE_ACTIVE_STEP2_WAITING:
                    case DFUState.DFU_ENTER_DFU_MODE_STEP4_WAITING:
                    case DFUState.DFU_ABORT_INTERNAL_ERROR:
                    case DFUState.DFU_ABORT_LOW_BATTERY_ERROR:
                    case DFUState.DFU_SUCCESS:
                    case DFUState.DFU_ABORT_FW_VERSION_UPTO_DATE:
                        // In these states only the low 16 bits carry the device id.
                        return _rawParameter.LoWord;
                    default:
                        return 0;
                }
            }
        }

        public Nullable<DFUStatus> DFUStatus
        {
            get
            {
                switch (_dfuEvent.DFUState)
                {
                    case DFUState.DFU_PACKET_STEP5_RESPONSE_WAITING:
                        // In this state the top byte is the status and the low 24 bits are the
                        // packet number, so 0x02000010 gives status 2 and packet 16.
                        return (DFUStatus)(byte)((_rawParameter.Value & 0xFF000000) >> 24);
                    default:
                        return null;
                }
            }
        }

        public Nullable<int> MaximumPacketNumber
        {
            get
            {
                switch (_dfuEvent.DFUState)
                {
                    case DFUState.DFU_SEND_FIRST_DFU_PACKET_STEP5:
                        // The low 24 bits give the packet count, so values up to 16777215 fit.
                        return (int)_rawParameter.Value & 0xFFFFFF;
                    default:
                        return null;
                }
            }
        }

        public Nullable<int> PacketNumber
        {
            get
            {
                switch (_dfuEvent.DFUState)
                {
                    case DFUState.DFU_PACKET_STEP5_RESPONSE_WAITING:
                        return (int)_rawParameter.Value & 0xFFFFFF;
                    default:
                        return null;
                }
            }
        }
    }
}
