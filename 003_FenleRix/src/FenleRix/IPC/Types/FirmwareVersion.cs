/*
 * Holds a firmware version, revision and build and formats them as one hex string. The message
 * constructors take the version and build from the high and low words of lParam, and take the
 * revision either from the high word of wParam or as a given value.
 */
using System;

namespace FenleRix.IPC.Types
{
    public class FirmwareVersion
    {
        private UInt16 _fwVersion;
        private UInt16 _fwRevision;
        private UInt16 _fwBuild;

        public FirmwareVersion(IntPtr wParam, IntPtr lParam)
        {
            Dword fwRevisionDword = new Dword(wParam);
            _fwRevision = fwRevisionDword.HiWord;
            Dword rawFWInfoDword = new Dword(lParam);
            _fwVersion = rawFWInfoDword.HiWord;
            _fwBuild = rawFWInfoDword.LoWord;
        }

        public FirmwareVersion(ushort fwRevision, IntPtr lParam)
        {
            _fwRevision = fwRevision;
            Dword rawFWInfoDword = new Dword(lParam);
            _fwVersion = rawFWInfoDword.HiWord;
            _fwBuild = rawFWInfoDword.LoWord;
        }

        public FirmwareVersion(UInt16 fwVersion, UInt16 fwRevision, UInt16 fwBuild)
        {
            _fwRevision = fwRevision;
            _fwBuild = fwBuild;
            _fwVersion = fwVersion;
        }

        public string Value
        {
            get
            {
                // Formats zero-padded lowercase hex, so version 0x12, revision 5 and build 0x1A
                // give 012.005.0001a.
                return string.Format("{0:x3}.{1:x3}.{2:x5}", _fwVersion, _fwRevision, _fwBuild);
            }
        }
    }
}
