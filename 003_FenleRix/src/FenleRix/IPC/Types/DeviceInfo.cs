/*
 * Decodes a 16-bit device descriptor in which bit 15 is the connection flag, bits 12 to 14 are the
 * pairing method, bits 8 to 11 are the connection type and bits 0 to 7 are the device type. For
 * example, 0x9102 reads as connected, with connection type 1, device type 2 and pairing bits 1.
 */
namespace FenleRix.IPC.Types
{
    /// <summary>
    /// Helper class to help devise device information from bitwise information
    /// </summary>
    public class DeviceInfo
    {
        private ushort _rawValue;

        public DeviceInfo(ushort raw)
        {
            _rawValue = raw;
        }

        public bool ConnectionStatus
        {
            get
            {
                if ((_rawValue & 0x8000) != 0)
                    return true;
                else
                    return false;
            }
        }


        public ConnectionType ConnectionType
        {
            get
            {
                return (ConnectionType)((byte)((_rawValue & 0x0F00) >> 8));
            }
        }

        public DeviceType DeviceType
        {
            get
            {
                return (DeviceType)((byte)(_rawValue & 0x00FF));
            }
        }

        public PairingMethodType PairingMethodType
        {
            get
            {
                if (ConnectionType == ConnectionType.Unifying)
                {
                    // The pairing bits are read only when ConnectionType is Unifying; every other
                    // connection type reports Unifying as its pairing method.
                    return (PairingMethodType)((byte)((_rawValue & 0x7000) >> 12));
                }
                else
                {
                    return PairingMethodType.Unifying;
                }
            }
        }
    }
}
