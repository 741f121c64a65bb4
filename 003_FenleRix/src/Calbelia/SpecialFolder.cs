/*
 * Resolves the folder paths the apps use, taking them from the current user's roaming application
 * data folder, from the directory of the running assembly, or from string values stored under one
 * key in HKEY_LOCAL_MACHINE. GetFolderPath switches on SpecialFolderId, so each alias member
 * reaches the same case as the member it equals. It returns null when the registry key is missing
 * or a value can't be read. GetVersion reads the version value from that same key.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace Calbelia
{
    public class SpecialFolder
    {
        public static string GetVersion()
        {
            // OpenSubKey with only a name opens the key read-only, and the using block closes the
            // registry handle on return.
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Calbelia\\CalreTix"))
            {
                return (string)registryKey.GetValue("version");
            }
        }

        public enum SpecialFolderId
        {
            /// <summary>
            /// The six base members take the values 0 to 5 in order, and the aliases below add no
            /// new values, so the switch in GetFolderPath covers every member.
            /// </summary>
            AppUserSettings,
            CurrentAppLocation,
            MainAppLocation,
            InstallLocation,
            DevicesLocation,
            UserDevicesLocation,
            // Names the apps use for the folders above.
            AppData = AppUserSettings,
            Users = AppUserSettings,
            LocalApplicationData = AppUserSettings,
            Userpreferences = MainAppLocation,
            Applications = CurrentAppLocation,
            Progra = InstallLocation
        }

        public static string GetFolderPath(SpecialFolderId folder)
        {
            // Stays null when no case matches or a registry read fails, and callers receive that
            // null.
            string path = null;
            switch (folder)
            {
                case SpecialFolderId.AppUserSettings:
                    // This is the roaming ApplicationData folder of the current user, not the
                    // common one.
                    string applicationData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                    // For example, a roaming folder of C:\Users\A\AppData\Roaming gives
                    // C:\Users\A\AppData\Roaming\GarlanixShrd\CalreTix.
                    path = String.Format("{0}\\GarlanixShrd\\CalreTix", applicationData);
                    break;
                case SpecialFolderId.CurrentAppLocation:
                    // This is the folder of the assembly holding this code, which can differ from
                    // the process's working directory.
                    path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    break;
                case SpecialFolderId.MainAppLocation:
                    using (RegistryKey registryMainAppKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Calbelia\\CalreTix"))
                    if (registryMainAppKey != null)
                    {
                        try
                        {
                            // Builds MainAppPath\Software\version, so C:\App with version 2.1
                            // gives C:\App\Software\2.1. If either value is missing, Path.Combine
                            // throws, the catch swallows the exception, and path stays null.
                            path = Path.Combine((String)registryMainAppKey.GetValue("MainAppPath"), "Software", (String)registryMainAppKey.GetValue("version") );
                        }
                        catch
                        {
                        }
                    }
                    break;
                case SpecialFolderId.InstallLocation:
                    using (RegistryKey registryInstallKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Calbelia\\CalreTix"))
                    if (registryInstallKey != null)
                    {
                        try
                        {
                            // A missing value yields null, and a value stored with a non-string
                            // type throws on the cast, which also leaves path null.
                            path = (String)registryInstallKey.GetValue("InstallLocation");
                        }
                        catch
                        {
                        }
                    }
                    break;
                case SpecialFolderId.DevicesLocation:
                    using (RegistryKey registryDevicesKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Calbelia\\CalreTix"))
                    if (registryDevicesKey != null)
                    {
                        try
                        {
                            path = (String)registryDevicesKey.GetValue("DevicesFilePath");
                        }
                        catch
                        {
                        }
                    }
                    break;
                case SpecialFolderId.UserDevicesLocation:
                    string settings = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                    // Uses the same base folder as AppUserSettings, with a Devices subfolder
                    // added.
                    path = String.Format("{0}\\GarlanixShrd\\CalreTix\\Devices", settings);
                    break;
            }
            return path;
        }
    }
}
