/*
 * Splits a message parameter held in an IntPtr into its low 32-bit value and its two 16-bit words,
 * for both 4-byte and 8-byte pointers; any other pointer size gives 0. For example, 0x12345678 has
 * HiWord 0x1234 and LoWord 0x5678.
 */
using System;

namespace FenleRix.IPC.Types
{
    public class Dword
    {
        IntPtr _value = IntPtr.Zero;

        public Dword(IntPtr value)
        {
            _value = value;
        }

        public UInt32 Value
        {
            get
            {
                if (IntPtr.Size == 4)
                {
                    // Reinterprets the signed 32-bit value, so -1 becomes 0xFFFFFFFF.
                    return (UInt32)(Int32)_value;
                }
                else if (IntPtr.Size == 8)
                {
                    return (UInt32)((long)_value & uint.MaxValue);
                }
                else
                    return 0;
            }
        }

        public UInt16 LoWord
        {
            get
            {
                if (IntPtr.Size == 4)
                {
                    return (UInt16)((long)_value & 0xFFFF);
                }
                else if (IntPtr.Size == 8)
                {
                    return (UInt16)((long)_value & 0xFFFF);
                }
                else
                    return 0;
            }
        }

        public UInt16 HiWord
        {
            get
            {
                if (IntPtr.Size == 4)
                {
                    return (UInt16)(((Int32)_value >> 16) & 0xFFFF);
                }
                else if (IntPtr.Size == 8)
                {
                    // On 64-bit only bits 16 to 31 are taken, and everything above bit 31 is
                    // ignored.
                    return (UInt16)(((long)_value >> 16) & 0xFFFF);
                }
                else
                    return 0;
            }
        }
    }
}
