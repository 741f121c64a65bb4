// Stand-in for Setup.exe, the installer payload that CalreTixInstallerApp checks and then runs.
// It copies no program files; it does the bookkeeping the installer and the apps read:
//   Setup.exe /check=yes [/S]  exits 0 for a fresh install, 1 when the product is already installed,
//                              found the way SpecialFolder.MainAppLocation finds it (HKLM
//                              SOFTWARE\Calbelia\CalreTix, values MainAppPath and version).
//   Setup.exe [/S]             records the product as installed (MainAppPath = this exe's folder,
//                              version = this exe's version), lays down options.xml in
//                              SpecialFolder.LocalApplicationData if none is there, signals the
//                              install-done event the installer waits for, and exits 0.
// To force the other answers of the check, put a file Setup.answer.txt beside this exe holding
// "brand" (the other brand: 20 is added to the answer) or "reboot" (locked files: the answer is 7).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Calbelia;
using FenleRix.Util;
using Microsoft.Win32;

namespace Setup
{
    static class Program
    {
        const string ProductKey = @"SOFTWARE\Calbelia\CalreTix";
        const string InstallDoneEvent = "Global\\LPresenterInstallDoneGlobal-{8644BAC0-C5C3-4a6f-B1E3-C30D7DC8ABD1}";

        static int Main(string[] args)
        {
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (args.Contains("/check=yes"))
            {
                string answerFile = Path.Combine(folder, "Setup.answer.txt");
                string answer = File.Exists(answerFile) ? File.ReadAllText(answerFile).Trim() : "";
                if (answer == "reboot")
                    return 7;
                int installed = SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.MainAppLocation) != null ? 1 : 0;
                return answer == "brand" ? installed + 20 : installed;
            }

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProductKey))
            {
                key.SetValue("MainAppPath", folder);
                key.SetValue("version", FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
            }

            string optionsFolder = SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.LocalApplicationData);
            string options = string.Format("{0}\\{1}.xml", optionsFolder, SharedConstants.kUserOptionsFileBaseName);
            if (!File.Exists(options))
            {
                Directory.CreateDirectory(optionsFolder);
                File.Copy(Path.Combine(folder, "options.xml"), options);
            }

            EventWaitHandle done;
            // Under Mono a named event reaches only the process that made it, so none is found here.
            if (EventWaitHandle.TryOpenExisting(InstallDoneEvent, out done))
                done.Set();
            return 0;
        }
    }
}
