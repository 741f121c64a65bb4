/*
 * Launches the installer's user interface from the command line and returns a process exit code to
 * whatever started it. A named mutex allows only one running instance; a second instance shows a
 * localized message and exits with 0. Positional arguments one and two supply the version and
 * payload directory, and any further "name=yes" arguments set option flags.
 * frmAnimation.ShouldProceedWithInstall then decides between running the animation form, showing
 * frmReboot, or quitting. Progress is appended to a log file in the temp folder, and failures
 * while writing it are ignored.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Calbelia.CalreTix.InstallerApp.Properties;
using System.IO;
using System.Threading; // for Mutex

namespace Calbelia.CalreTix.InstallerApp
{
    static class Program
    {
        /// <summary>
        /// Kept in a static field so the mutex object stays reachable for the whole run, which
        /// keeps the name held while this instance works.
        /// </summary>
        static Mutex installer_mutex;

        #region Methods

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its forms and message boxes. The int
        /// returned is the exit code: 0 on every path except a normally closed reboot dialog.
        /// </summary>
        [STAThread]
        static int Main()
        {
            // GetTempPath ends with a directory separator, so plain concatenation puts the log
            // file directly in the temp folder.
            string tmp_path = Path.GetTempPath();
            string log_file_path = tmp_path + "GalroNo.log";
            // Every log write sits in its own try with an empty catch, so a failed write never
            // stops the installer; all writes use UTF-16 so the file keeps one encoding.
            try
            {
                File.AppendAllText(log_file_path, "\r\n- - - - -     TorviRix: at the start     - - - - -\r\n", System.Text.Encoding.Unicode);
            }
            catch (Exception ex_additional)
            {
            }

            // new mutex check to see if another instance of the application is running
            // if yes, then display message and quit the installation

            bool mutex_created_new;
            // The out value is true only when this call created the mutex; false means another
            // running instance already holds "SelsaRelInstaller", so this one exits.
            installer_mutex = new Mutex(true, "SelsaRelInstaller", out mutex_created_new);
            if (!mutex_created_new)
            {
                try
                {
                    File.AppendAllText(log_file_path, "- - - - -     TorviRix: another instance running, quitting installation\r\n", System.Text.Encoding.Unicode);
                }
                catch (Exception ex_additional)
                {
                }

                // Both strings come from the resource file, so the text follows the localized
                // resources.
                string translated_message = Resources.strAnotherInstance;
                string translated_message_title = Resources.strMsgTitle;

                MessageBox.Show(translated_message, translated_message_title);
                Application.Exit();
                return 0;
            }

            // The "empty" placeholders are always replaced by args[1] and args[2] before use.
            // Three flags start as true and are turned off only by a matching argument.
            string version = "empty";
            string payload_dir = "empty";
            bool download_update = false;
            bool silent_install = false;
            bool anlytcs_installer = true;
            bool autoStart_installer = true;
            bool autoupdate_installer = true;

            string[] args = Environment.GetCommandLineArgs();
            // The count includes the executable path, so "setup.exe 1.2 C:\p silent=yes" logs 4.
            string log_param2 = "number of command line parameters = " + Convert.ToString(args.Count(), 10) + "\r\n";
            try
            {
                File.AppendAllText(log_file_path, log_param2, System.Text.Encoding.Unicode);
            }
            catch (Exception ex_additional)
            {
            }
            // args[0] is the executable path, so at least 3 entries means two non-empty positional
            // values; args[1] and args[2] become version and payload_dir. With fewer, nothing is
            // logged beyond the count and 0 is returned.
            if (args.Count() >= 3 && (!String.IsNullOrEmpty(args[1]) && !String.IsNullOrEmpty(args[2])))
            {
                // Every entry is checked, including the executable path and the two positional
                // values; when a flag appears twice, the later argument wins.
                foreach (string currentParam in args)
                {
                    // A throw while handling one argument skips only that argument's remaining
                    // checks, and the loop goes on with the next.
                    try
                    {
                        string log_param3 = "\r\n currentParam= " + currentParam + "";
                        try
                        {
                            File.AppendAllText(log_file_path, log_param3, System.Text.Encoding.Unicode);
                        }
                        catch (Exception ex_additional)
                        {
                        }

                        // The prefix test ignores case, but the value test is an exact,
                        // case-sensitive match. So "downloadupdate=yes" gives true, while
                        // "DownloadUpdate=YES" or "downloadupdate=no" gives false. For a flag that
                        // defaults to true, such as analytics, any argument starting with its name
                        // other than exactly "analytics=yes" turns it off.
                        if (currentParam.StartsWith("downloadupdate", StringComparison.InvariantCultureIgnoreCase))
                        {
                            download_update = (currentParam == "downloadupdate=yes") ? true : false;
                        }

                        if (currentParam.StartsWith("silent", StringComparison.InvariantCultureIgnoreCase))
                        {
                            silent_install = (currentParam == "silent=yes") ? true : false;
                        }

                        if (currentParam.StartsWith("analytics", StringComparison.InvariantCultureIgnoreCase))
                        {
                            anlytcs_installer = (currentParam == "analytics=yes") ? true : false;
                        }

                        if (currentParam.StartsWith("autostart", StringComparison.InvariantCultureIgnoreCase))
                        {
                            autoStart_installer = (currentParam == "autostart=yes") ? true : false;
                        }

                        if (currentParam.StartsWith("autoupdate", StringComparison.InvariantCultureIgnoreCase))
                        {
                            autoupdate_installer = (currentParam == "autoupdate=yes") ? true : false;
                        }
                    }
                    catch (Exception currentParamsEx)
                    {

                    }
                }
                // Boolean values concatenate as "True" or "False" in the logged summary.
                string LocalParams = "\r\nlocal params=  downloadupdate= " + download_update + " silent= " + silent_install + " analytics= " + anlytcs_installer + " autoStart= " + autoStart_installer + " autoupdate= " + autoupdate_installer + "\r\n";
                try
                {
                    File.AppendAllText(log_file_path, LocalParams, System.Text.Encoding.Unicode);
                }
                catch (Exception ex_additional)
                {
                }

                version = args[1];
                payload_dir = args[2];

                // These two calls must come before the first form is created;
                // SetCompatibleTextRenderingDefault throws once a window exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                frmAnimation mainInstaller = new frmAnimation();
                mainInstaller.ConfigureLocalization();

                bool isCalvara = false;

                // isCalvara is filled in by ShouldProceedWithInstall and only used when
                // the reboot prompt is shown.
                int installerReturn = mainInstaller.ShouldProceedWithInstall(version, payload_dir, ref isCalvara, download_update, silent_install, anlytcs_installer, autoStart_installer, autoupdate_installer);
                // Any code at or below INSTALLER_SILENT_SUCCESS counts as go-ahead. The same form
                // object then runs as the message loop, and when it closes control falls through
                // to the final return of 0.
                if (installerReturn <= (int)InstallerReturnType.INSTALLER_SILENT_SUCCESS)
                {
                    try
                    {
                        File.AppendAllText(log_file_path, "- - - - -     TorviRix: Starting installation\r\n", System.Text.Encoding.Unicode);
                    }
                    catch (Exception ex_additional)
                    {
                    }

                    Application.Run(mainInstaller);
                }
                else if (installerReturn == (int)InstallerReturnType.INSTALLER_REQUIRES_REBOOT)
                {
                    // In silent mode no dialog appears; the locked-files message is only logged
                    // and the exit code is 0, not the reboot code.
                    if (silent_install)
                    {
                        try
                        {
                            File.AppendAllText(log_file_path, "!!!!!!!!!!!!!!!  QUITTING AS THE INSTALLATION FAILED DUE TO LOCKED FILES. RESTART YOUR COMPUTER & RE-INITITATE THE INSTALLATION      !!!!!!!!!!!!!!!\r\n", System.Text.Encoding.Unicode);
                        }
                        catch (Exception ex_additional)
                        {
                        }
                        Application.Exit();
                        return 0;
                    }
                    else
                    {
                        try
                        {
                            File.AppendAllText(log_file_path, "- - - - -     TorviRix: Showing Reboot prompt to user with no parameters for frmReboot\r\n", System.Text.Encoding.Unicode);

                            // The dialog receives the silent flag (always false on this branch), a
                            // null second argument and the isCalvara value.
                            frmReboot rebootDlg = new frmReboot();
                            rebootDlg.SetParent(silent_install, null, isCalvara);
                            Application.Run(rebootDlg);

                            // This write shares the try with the dialog, so if it throws after the
                            // dialog closes, the catch returns 0 instead of the reboot code.
                            File.AppendAllText(log_file_path, "- - - - -     TorviRix: Returning 7 to the Websetup.nsi so that it can setup RunOnce command for installation to complete", System.Text.Encoding.Unicode);
                            // This is the only return of a value other than 0.
                            return (int)InstallerReturnType.INSTALLER_REQUIRES_REBOOT;
                        }
                        catch (Exception reboot_ex)
                        {
                            // Any exception from creating or running the reboot dialog ends here
                            // and yields exit code 0.
                            try
                            {
                                File.AppendAllText(log_file_path, "- - - - -     TorviRix: Exception occured while displaying Reboot prompt.\r\n", System.Text.Encoding.Unicode);
                            }
                            catch (Exception ex_additional)
                            {
                            }
                            return 0;
                        }
                    }
                }
                else
                {
                    // Every other result from ShouldProceedWithInstall, meaning any code above
                    // INSTALLER_SILENT_SUCCESS other than INSTALLER_REQUIRES_REBOOT, quits without
                    // showing a form.
                    try
                    {
                        File.AppendAllText(log_file_path, "- - - - -     TorviRix: Quitting installation\r\n", System.Text.Encoding.Unicode);
                    }
                    catch (Exception ex_additional)
                    {
                    }

                    Application.Exit();
                    return 0;
                }
            }
            else
            {
                return 0;
            }

            // Reached only after Application.Run(mainInstaller) returns, because every other
            // branch returns earlier.
            return 0;

        }
        #endregion
    }
}
