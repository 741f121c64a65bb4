/*
 * Packs and unpacks a 16-bit DFU event code, where the low byte holds the DFU state and the high
 * byte holds the event type. One constructor reads the low word of a message parameter and the
 * other builds the code from the two enums, so RawValue gives the same layout either way.
 */
using System;

namespace FenleRix.IPC.Types.DFU
{
    public class DFUEvent
    {
        private UInt16 _rawDFUEvent;
        private DFUState _dfuState;
        private DFUEventType _dfuEventType;

        public DFUEvent(IntPtr wParam)
        {
            _rawDFUEvent = new Dword(wParam).LoWord;
            // For example, a low word of 0x0305 gives state 5 and event type 3.
            _dfuState = (DFUState)(byte)(_rawDFUEvent & 0xFF);
            _dfuEventType = (DFUEventType)(byte)((_rawDFUEvent >> 8) & 0xFF);
        }

        public DFUEvent(DFUState dfuState, DFUEventType dfuEventType)
        {
            _dfuState = dfuState;
            _dfuEventType = dfuEventType;
            _rawDFUEvent = (byte)_dfuState;
            _rawDFUEvent |= (ushort)(((byte)_dfuEventType) << 8);
        }

        public DFUState DFUState
        {
            get
            {
                return _dfuState;
            }
        }

        public DFUEventType DFUEventType
        {
            get
            {
                return _dfuEventType;
            }
        }

        public UInt16 RawValue
        {
            get
            {
                return _rawDFUEvent;
            }
        }
    }
}
