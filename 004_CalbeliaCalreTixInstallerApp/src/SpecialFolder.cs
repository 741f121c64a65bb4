/*
 * Maps each SpecialFolderId to a folder path string. Two entries come from the environment: the
 * roaming application-data folder and the running assembly's directory. The other three come from
 * values under HKLM registry keys. Nothing is created or checked on disk, and the result is null
 * whenever a registry key or value cannot be read.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Win32;




namespace Calbelia.CalreTix.InstallerApp
{
    public class SpecialFolder
    {
        public enum SpecialFolderId
        { AppUserSettings, CurrentAppLocation, MainAppLocation, InstallLocation, DevicesLocation }

        /// <summary>
        /// Returns null when the requested entry cannot be read, so callers must handle null before
        /// building further paths from the result.
        /// </summary>
        public static string GetFolderPath(SpecialFolderId folder)
        {
            string filePath = null;
            // Only this assert guards the range, and it runs only in debug builds. An out-of-range
            // number cast to the enum reaches default and returns null.
            System.Diagnostics.Debug.Assert((folder >= SpecialFolderId.AppUserSettings) &&
                (folder <= SpecialFolderId.DevicesLocation));
               
            switch (folder)
            {
                case SpecialFolderId.AppUserSettings:
                    // With ApplicationData at %APPDATA% this gives
                    // %APPDATA%\GarlanixShrd\FenleRix. The subfolders are joined as text, not with
                    // Path.Combine.
                    filePath = string.Format(@"{0}\GarlanixShrd\FenleRix", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                    break;
                case SpecialFolderId.CurrentAppLocation:
                    filePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    break;
                case SpecialFolderId.MainAppLocation: 
                   {
                     // The using disposes the key after the if-body. OpenSubKey returns null when
                     // the key is absent, so the path then stays null.
                     using (RegistryKey calreTixReg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Calbelia\CalreTix"))
                    if (calreTixReg != null)
                    {
                        try
                        {
                            // With MainAppPath = C:\Prog and version = 2.1 this yields
                            // C:\Prog\Software\2.1. If either value is missing, GetValue returns
                            // null and Path.Combine throws. If either is not a string, the cast
                            // throws. Both cases are swallowed and leave null.
                            filePath = Path.Combine((string)calreTixReg.GetValue("MainAppPath"), "Software",
                                (string)calreTixReg.GetValue("version"));
                        }
                        catch
                        { }
                        
                    }
                    
                    }
                    break;
                case SpecialFolderId.InstallLocation:
                    {
                        // This case and DevicesLocation read the FenleRix key, not the CalreTix
                        // key used above.
                        using (RegistryKey fenleRixReg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Calbelia\FenleRix"))
                        if (fenleRixReg != null)
                            try
                            {
                                // A missing value yields null, and a non-string value throws on
                                // the cast; the empty catch then leaves null.
                                filePath = (string)fenleRixReg.GetValue("InstallLocation");
                            }
                            catch
                            { 
                            }
                        
                    }
                    break;
                case SpecialFolderId.DevicesLocation:
                    {
                        using (RegistryKey fenleRixReg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Calbelia\FenleRix"))
                        if (fenleRixReg != null)
                            try
                            {
                                // Same rule as InstallLocation: a missing or non-string value ends
                                // as null.
                                filePath = (string)fenleRixReg.GetValue("DevicesFilePath");
                            }
                            catch
                            { 
                            }

                    }
                    break;
                default:
                    break;
            }
            return filePath;
        }
    }
}
