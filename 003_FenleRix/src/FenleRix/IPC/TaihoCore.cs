/*
 * Starts the companion manager process and keeps its Process object in a static field, so later
 * calls start that same object again instead of searching anew. The executable is looked for in
 * the current working directory, trying the standard name first and the no-UI name second. A
 * failure to start is reported as false rather than thrown.
 */
using Calbelia;
using System;
using System.Diagnostics;
using System.IO;

namespace FenleRix.IPC
{
    public static class TaihoCore
    {
        private static Process taihoCoreProcess = null;

        public static IntPtr _TaihoCoreWindowHandle = IntPtr.Zero;

        public static bool StartTaihoCore()
        {
            bool result = true;
            // Only the first call picks the executable and builds the start info; later calls
            // reuse both.
            if (taihoCoreProcess == null)
            {
                const string ipcProcExecutableName = "CalreTixMgr.exe";

                // Additional check for valid stealth exe
                const string ipcProcExecutableName_StealthRelease = "GarlanixPresenter";

                // Set variables to build startInfo for the process start in a try block
                String appProcExecutableFullPath = null;
                // Stays empty unless only the second name is found, in which case the /noui switch
                // is passed.
                String startInfoArguments = String.Empty;

                // First, look for the standard executable name
                if ((File.Exists(Path.Combine(Directory.GetCurrentDirectory(), ipcProcExecutableName))))
                { 
                    appProcExecutableFullPath = Path.Combine(Directory.GetCurrentDirectory(), ipcProcExecutableName);
                }
                // Look for the stealth executable name
                else if ((File.Exists(Path.Combine(Directory.GetCurrentDirectory(), ipcProcExecutableName_StealthRelease))))
                {
                    appProcExecutableFullPath = Path.Combine(new String[] { Directory.GetCurrentDirectory(), ipcProcExecutableName_StealthRelease });
                    startInfoArguments = " /noui";
                }

                taihoCoreProcess = new Process();
                taihoCoreProcess.StartInfo.FileName = appProcExecutableFullPath;
                taihoCoreProcess.StartInfo.Arguments = startInfoArguments;
            }

            // If neither file exists, FileName stays null, so Start throws and the catch turns
            // that into false.
            try
            {
                Util.Logger.Instance.LogInfo(String.Format("[IPC] Starting {0}", taihoCoreProcess.StartInfo.FileName));
                result = taihoCoreProcess.Start();
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }
}
