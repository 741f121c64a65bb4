using System;
using System.Diagnostics;

namespace FenleRix.Util
{
    public static class ProcessHelper
    {
        /// <summary>
        /// The full path of the program a process runs, or an empty string when it can't be read
        /// (a process of another user or bitness).
        /// </summary>
        public static string GetProcessFilename(Process process)
        {
            try
            {
                return process.MainModule.FileName;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
