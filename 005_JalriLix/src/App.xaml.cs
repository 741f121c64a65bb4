/*
 * Runs the WPF application's startup and shutdown. It resolves the analytics opt-in from a
 * machine-wide registry key and a per-user options XML file, and handles first-run and
 * silent-install flags. It reads an "lc:" culture override from the command line and lets only one
 * UI instance continue, using a named mutex. It also deletes updater files named in a registry
 * value, applies thread and WPF cultures, builds the Ninject container and shows the main window.
 * Most helpers share one options file under LocalApplicationData, which GetSoftwareSettingsText
 * seeds from the Userpreferences copy; the instance fields carry defaults and the results of one
 * step into later steps of OnStartup.
 */
namespace JalriLix
{
    using GalaSoft.MvvmLight.Threading;
    using FenleRix;
    using FenleRix.Util;
    using JalriLix.ViewModel;
    using Ninject;
    using Ninject.Parameters;
    using JalriLix.Util;
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Markup;
    using Calbelia;
    using CyriLia;
    using Microsoft.Win32;
    using System.Security.AccessControl;
    using System.IO;
    using System.Xml.Linq;
    using System.Xml;
    using JalriLix.Properties;
    using System.Globalization;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Flag values for the Win32 SetErrorMode call, so they can be OR-ed together;
        /// SYSTEM_DEFAULT (0) clears every flag.
        /// </summary>
        [FlagsAttribute]
        public enum ErrorModes : uint
        {
            SYSTEM_DEFAULT = 0x0,
            SEM_FAILCRITICALERRORS = 0x0001,
            SEM_NOALIGNMENTFAULTEXCEPT = 0x0004,
            SEM_NOGPFAULTERRORBOX = 0x0002,
            SEM_NOOPENFILEERRORBOX = 0x8000
        }

        /// <summary>
        /// Sets the current process' error mode
        /// </summary>
        /// <param name="uMode">New process error mode as specified in ErrorModes enummeration</param>
        /// <returns>The previous process error mode</returns>
        [DllImport("kernel32.dll")]
        private static extern ErrorModes SetErrorMode(ErrorModes uMode);
        /// <summary>
        /// Ninject kernel that ConfigureContainer creates and ComposeObjects reads, so it stays
        /// null until OnStartup reaches those two calls.
        /// </summary>
        private IKernel container;
        /// <summary>
        /// Keys compared against the name attribute of useroption elements in the options XML;
        /// GetUserSettings compares them ignoring case.
        /// </summary>
        internal const string kAutomaticCheckForUpdatesKey = "automaticCheckForUpdates";
        private const string kAutoStartKey = "spotlightOnStartUp";
        private const string kCollectAnonymousDataKey = "collectAnonymousData";
        private const string kHiddenModeKey = "hiddenMode";
        private const string kFirstRunKey = "firstRun";
        /// <summary>
        /// Named mutex created in OnStartup and kept in a field so it stays referenced for the
        /// whole life of the application.
        /// </summary>
        private Mutex _appMutex;
        /// <summary>
        /// Set by the Mutex constructor: true only when this process created the mutex, false when
        /// another process already holds it.
        /// </summary>
        private bool _hasMutex = false;
        /// <summary>
        /// Cleared only on the second-instance path, so that OnExit in that instance does not send
        /// the global shutdown event.
        /// </summary>
        private bool _killAllProcesses = true;
        /// <summary>
        /// Fallback values passed to GetUserSettings when the options file lacks a key;
        /// GetAnalyticsOption overwrites analyticsOption, and OnStartup overwrites firstRunOption.
        /// </summary>
        private bool analyticsOption = true;
        private bool autoStartOption = true;
        private bool firstRunOption = true;
        private bool hiddenModeOption = false;
        /// <summary>
        /// Set by HandleSilentRunAutoStart; when true, OnStartup shuts the application down right
        /// after showing the main window.
        /// </summary>
        private bool honorAutoStartFlag = false;
        private static string settingsPath = "settings.json";

        /// <summary>
        /// A static constructor runs before any use of App, so the unhandled-exception handler is
        /// attached before OnStartup and the startup banner is logged once per process. Without a
        /// debugger the banner shows the three-part file version; with one attached it shows the
        /// four-part assembly version instead.
        /// </summary>
        static App()
        {
            AppDomain.CurrentDomain.UnhandledException += UnhandledException_Handler;
            string version = App.GetFileVersion();
            if (Debugger.IsAttached)
            {
                version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            Logger.Instance.LogInfo("Startup (" + version + ") ==========================");
        }

        /// <summary>
        /// Get the version information for the file.
        /// </summary>
        /// <returns>Returns string with product and assembly information.</returns>
        public static string GetFileVersion()
        {
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string fileVersion = String.Format("{0}.{1}.{2}", fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart, fileVersionInfo.FileBuildPart);
            return fileVersion;
        }

        public static string GetAppVersion()
        {
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string appVersion = String.Format("{0}.{1}", fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart);
            return appVersion;
        }

        /// <summary>
        /// Startup
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            //Start the Analytics process in Logicollector exe either a fresh insatallation or existing installation scenarios.
            Handle_Analytics();

            // Both analytics steps run before the mutex check, so a second instance also performs
            // them before it exits.
            firstRunOption = GetFirstRunValue();
            if (firstRunOption)
            {
                // Runs only while the options file still reads firstRun as 1; TurnOffFirstRun then
                // writes 0, so these steps happen at most once unless that write fails.
                SendSilentRunAnalyticsEvent();

                // Must run before TurnOffFirstRun, because its condition re-reads firstRun from
                // the file and needs it still set to 1.
                HandleSilentRunAutoStart();
                //Turn off the first run flag once the analytics flags are sent to Google
                TurnOffFirstRun();
            }

            /*  Get the commandline parameters sent by the launcher.
           * This array always has a length of at least 1, regardless of whether parameters were specified.
           */
            string[] arguments = e.Args;
            // Logging only; the culture parsing below walks the same array.
            if (e.Args.Count() > 0)
            {
                Logger.Instance.LogDebug(String.Format("Commandline Arguments received on Startup:{0}", e.Args.Count()));
                foreach (string arg in e.Args)
                {
                    Logger.Instance.LogDebug(String.Format("e.Arg: {0}", arg));
                }
            }
            else
            {
                Logger.Instance.LogDebug("No commandline arguments received");
            }
            string culture = "";
            foreach (string str in arguments)
            {


                Logger.Instance.LogInfo(string.Format("Command-line arguments received by App: {0}", str));
                // An argument such as "lc:fr-FR" splits into ["lc", "fr-FR"], giving culture
                // "fr-FR". "lc:" alone splits into ["lc", ""], so culture becomes empty and
                // InitializeCultures falls back. Only the second field is used, and when several
                // lc: arguments are given the last one wins.
                if (str.StartsWith("lc:", StringComparison.InvariantCultureIgnoreCase))
                {
                    var list = str.Split(':');
                    if (list.Length > 1)
                    {
                        culture = list[1];
                        CultureHelper.Instance.SetCulture(list[1]);
                        Logger.Instance.LogInfo(string.Format("Command-line culture over-ride set to {0}", list[1]));
                    }
                }
            }
            // Requests initial ownership of the machine-wide "LogPresenterUI" mutex; _hasMutex
            // reports whether this call created it.
            _appMutex = new Mutex(true, "LogPresenterUI", out _hasMutex);
            // A mutex already held by another process means another instance is running: this one
            // clears _killAllProcesses, calls SendShowUI, shuts down and skips everything below.
            if (_hasMutex == false)
            {
                Logger.Instance.LogInfo(String.Format("Mutex '{0}' already exists - exiting", "LogPresenterUI"));
                _killAllProcesses = false;
                FenleRix.Util.PostToMgr.SendShowUI();
                Shutdown();
                return;
            }

            // Reached only by the instance that owns the mutex, so the cleanup of updater files
            // runs in one process at a time.
            Handle_SoftwareVersion_RegistryKey();

            // Raises the Application.Startup event before localization, container setup and window
            // creation happen.
            base.OnStartup(e);

            //Configure the localization in the application with the language passed in the commandline or with the System Localization is both commandline and sys localization are not applicable
            ConfigureLocalization(culture);

            // Configure the Ninject DI container
            ConfigureContainer();

            // Compose objects
            ComposeObjects();

            //Open the UI Spotlight window to enable the user to interact with application
            App.Current.MainWindow.Show();

            // Silent first run with auto-start off: the window is shown and the application then
            // shuts down at once. OnExit still sees _killAllProcesses as true and sends the global
            // shutdown event.
            if (honorAutoStartFlag) {
                Logger.Instance.LogInfo("Sending the Global shutdown for the application as the honorAutoStartFlag is enabled");
                App.Current.Shutdown();
            }
        }

        private bool GetFirstRunValue()
        {
            // This reads the LocalApplicationData copy of the options file, seeding it from the
            // installed copy when it was never seeded. With neither copy, the text is "" and the
            // first-run fallback is returned.
            string softwareSettingsContent = GetSoftwareSettingsText();
            // The firstRunOption field (true at construction) is the fallback when the key is
            // missing or the file text is empty.
            return GetUserSettings(softwareSettingsContent, firstRunOption, kFirstRunKey);
        }
        /// <summary>
        /// Turning Off the first run value once the analytics GUEST  event is fired from the application
        /// </summary>
        void TurnOffFirstRun()
        {
            // Opens the LocalApplicationData file directly, with no seeding from the
            // Userpreferences copy. A missing or malformed file raises an exception that is logged
            // at info level, and nothing is written.
            try
            {
                string fileName = string.Format("{0}\\{1}.xml", SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.LocalApplicationData), SharedConstants.kUserOptionsFileBaseName);
                string userData = File.ReadAllText(fileName);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(userData);

                if (xmlDoc != null)
                {
                    // A missing firstRun entry is added under the root, as the tracker entry is.
                    // The "0" written here is read as false by GetUserSettings.
                    XmlAttribute firstRunValue = xmlDoc.SelectSingleNode("//useroptions/useroption[@name='firstRun']/@value") as XmlAttribute;
                    if (firstRunValue == null)
                    {
                        // The new element is appended to the document root and given
                        // name="firstRun"; SetAttributeNode returns the empty value attribute that
                        // is filled in below.
                        XmlElement firstRunNode = (XmlElement)xmlDoc.DocumentElement.AppendChild(xmlDoc.CreateElement("useroption"));
                        firstRunNode.SetAttribute("name", kFirstRunKey);
                        firstRunValue = firstRunNode.SetAttributeNode("value", "");
                    }
                    firstRunValue.Value = "0";
                    // Writes back to the same path, keeping XmlDocument's own formatting, unlike
                    // the save helpers that reformat through XDocument.
                    xmlDoc.Save(fileName);
                }
            }
            catch (Exception exc)
            {

                Logger.Instance.LogInfo(string.Format("TurnOffFirstRun() Exception message {0}", exc.Message));
            }

        }
        /// <summary>
        /// All three flags come from one read of the seeded local options file, with the instance
        /// fields as defaults (firstRun true, hiddenMode false, autostart true).
        /// </summary>
        private void HandleSilentRunAutoStart()
        {
            string softwareSettingsContent = GetSoftwareSettingsText();
            bool firstRunOptionLocal = GetUserSettings(softwareSettingsContent, firstRunOption, kFirstRunKey);
            bool hiddenModeOptionLocal = GetUserSettings(softwareSettingsContent, hiddenModeOption, kHiddenModeKey);
            bool autoStartOptionLocal = GetUserSettings(softwareSettingsContent, autoStartOption, kAutoStartKey);


            // Only this combination sets the flag: spotlightOnStartUp="0", firstRun="1" and
            // hiddenMode="1". For example, spotlightOnStartUp="1" with the other two at "1" leaves
            // honorAutoStartFlag false, so the app stays open.
            if (!autoStartOptionLocal && firstRunOptionLocal && hiddenModeOptionLocal) {
                Logger.Instance.LogDebug(String.Format("OnStartUp: AutoStartup parameter: {0}, firstRun flag: {1}, hiddenMode flag: {2}",autoStartOptionLocal, firstRunOptionLocal, hiddenModeOptionLocal));
                honorAutoStartFlag = true;
            }
        }
        /// <summary>
        /// Exit handling
        /// </summary>
        /// <param name="e"></param>
        protected override void OnExit(ExitEventArgs e)
        {
            Logger.Instance.LogInfo("JalriLix Exit =========================================");
            // Stays true unless this process lost the mutex race, so only the owning instance
            // sends the shutdown event, including when it closes itself after a silent first run.
            if (_killAllProcesses == true)
            {
                TaltaRel.Interop.SendGlobalShutdownEvent();

            }
            Logger.Instance.LogInfo("Closed all processes");
            base.OnExit(e);
        }

        /// <summary>
        /// Unhandled Exception Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        static void UnhandledException_Handler(object sender, UnhandledExceptionEventArgs args)
        {
            // ExceptionObject is typed object, so the "as" cast yields null whenever the thrown
            // object is not an Exception.
            Logger.Instance.LogException(args.ExceptionObject as Exception);
        }

        /// <summary>
        /// Looks for running processes with four executable names and kills only those whose
        /// executable path contains "Program Files" or "ProgramData". It waits for each one to exit
        /// before checking the next.
        /// </summary>
        private void HandleGarlanixInstances()
        {
            Logger.Instance.LogInfo("Verifying other Garlanix Instances, if they are running, and if they belong to Desktop Appplication or not");

            //Find older version of JalroBex.exe and CalreTix.exe. Kill them if found.
            string[] garlanixExe = { "JalroBex", "CalreTix.exe".Replace(".exe", ""), "CalreTixMgr", "CalreTixOnboarding" };
            Process[] processes;
            string processFilename;

            foreach (string exe in garlanixExe)
            {
                processes = Process.GetProcessesByName(exe);
                if (processes.Length > 0)
                {
                    foreach (Process oldProcess in processes)
                    {
                        processFilename = ProcessHelper.GetProcessFilename(oldProcess);
                        //We don't want to kill any of the Calbelia Presenter exe's that are part of a Consumer Presenter Application
                        //If any of them are from the Consumer Presenter Application, they will be found in Appdata ob the Calbelia drive
                        if (processFilename.Contains("Program Files") || processFilename.Contains("ProgramData"))
                        {
                            Logger.Instance.LogInfo(String.Format("{0}, desktop version, is running, terminating", exe));
                            oldProcess.Kill();
                            oldProcess.WaitForExit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once per owning instance at startup. A non-empty version value leads to deleting
        /// matching updater files and then emptying the value, so the cleanup does not repeat on
        /// later starts.
        /// </summary>
        private static void Handle_SoftwareVersion_RegistryKey()
        {
            try
            {
                // check for HKEY_CURRENT_USER\SOFTWARE\Calbelia\JalriLix\Version\SoftwareVersion and local AppData folder CalreTix\Updater folder
                string versionNumber = GetSoftwareVersionRegistry();

                if (!String.IsNullOrEmpty(versionNumber))
                {
                    // Builds the updater folder by stepping from the ApplicationData folder up one
                    // level with "..", then into Local\Temp\CalreTix\Updater.
                    string calreTixAppDataLocalTempFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\..\Local\Temp\CalreTix\Updater\";
                    DirectoryInfo dir = new DirectoryInfo(calreTixAppDataLocalTempFolder);

                    // For version "3.2.15" the pattern is "*3.2.15.exe*", matching names that end
                    // in or contain that version followed by .exe. Only the top folder is
                    // searched.
                    foreach (FileInfo fi in dir.GetFiles(String.Format("*{0}.exe*", versionNumber), SearchOption.TopDirectoryOnly))
                    {
                        Logger.Instance.LogDebug(String.Format("Filename of the file to be deleted: {0}", fi));
                        fi.Delete();
                    }

                    // clear the version from registry
                    ClearSoftwareVersionRegistry();
                }

            }
            catch (Exception)
            {
                Logger.Instance.LogError("Startup============Error while clearing the Software update files and the registry");
            }
        }

        /// <summary>
        /// Returns the SoftwareVersion value under HKCU\SOFTWARE\Calbelia\JalriLix\Version as a
        /// string. It returns "" when the key or value is missing, or when opening it with
        /// full-control rights fails.
        /// </summary>
        private static string GetSoftwareVersionRegistry()
        {
            String versionNumber = "";

            Logger.Instance.LogDebug("Enter GetSoftwareVersionRegistry()");
            try
            {
                using (RegistryKey hkcu = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
                {
                    using (RegistryKey versionKey = hkcu.OpenSubKey(@"SOFTWARE\Calbelia\JalriLix\Version\", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl))
                    {

                        if (versionKey == null)
                        {
                            Logger.Instance.LogDebug("Version folder does not exist in Registry hence sending default value of string.empty");
                        }
                        else
                        {
                            // The string.Empty default covers a key that exists without the value,
                            // so callers need only the IsNullOrEmpty test.
                            object versionValue = versionKey.GetValue("SoftwareVersion", string.Empty);
                            versionNumber = Convert.ToString(versionValue);
                        }
                    }

                }
            }
            catch (Exception exp)
            {
                Logger.Instance.LogError(String.Format("Exception occurred when software version registry is accessed: {0}", exp.Message));
                Logger.Instance.LogException(exp);
            }
            Logger.Instance.LogDebug(String.Format("Exit GetSoftwareVersionRegistry() with versionNumber value: {0}", versionNumber));

            return versionNumber;
        }

        /// <summary>
        /// Empties the SoftwareVersion value instead of deleting it, so GetSoftwareVersionRegistry
        /// later reads "" and Handle_SoftwareVersion_RegistryKey skips its cleanup.
        /// </summary>
        private static void ClearSoftwareVersionRegistry()
        {
            Logger.Instance.LogDebug("App.xaml: Enter ClearSoftwareVersionRegistry()");
            try
            {
                using (RegistryKey hkcu = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
                {
                    // CreateSubKey opens the key when it exists and creates it otherwise, so this
                    // path also works on a machine without the key.
                    using (RegistryKey versionCreateKey = hkcu.CreateSubKey(@"SOFTWARE\Calbelia\JalriLix\", RegistryKeyPermissionCheck.ReadWriteSubTree))
                    {
                        if (versionCreateKey != null)
                        {
                            // This handle is not inside a using block, so it is closed explicitly
                            // once the value is written.
                            RegistryKey regClearVersionKey = versionCreateKey.CreateSubKey("Version", RegistryKeyPermissionCheck.ReadWriteSubTree);
                            if (regClearVersionKey != null)
                            {
                                /* The path HKEY_CURRENT_USER\SOFTWARE\Calbelia\JalriLix\Version\SoftwareVersion is used to store the version number of the downloaded JalriLix_*.exe currentaly being used.*/
                                regClearVersionKey.SetValue("SoftwareVersion", string.Empty);
                                regClearVersionKey.Close();
                            }
                        }

                    }
                }
            }
            catch (Exception exp)
            {
                Logger.Instance.LogError(String.Format("Exception occurred when clearing software version registry value: {0}", exp.Message));
                Logger.Instance.LogException(exp);
            }
            Logger.Instance.LogDebug("App.xaml: Exit ClearSoftwareVersionRegistry()");
        }

        //Setup the Culture for the Application based on the clarion folder value passed in the commandline
        private void ConfigureLocalization(string culture)
        {
            // Thread cultures are set first because the WPF language default below is built from
            // CultureInfo.CurrentCulture. OverrideMetadata makes every FrameworkElement default to
            // that IETF tag, replacing WPF's en-US default; it may be called only once per type,
            // which holds since OnStartup calls this once.
            InitializeCultures(culture);
            var objectCulture = CultureHelper.Instance.CultureObject;
            FrameworkElement.LanguageProperty.OverrideMetadata(
                    typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(
                        XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
        }
        /// <summary>
        /// Order of precedence: a non-blank command-line culture sets both cultures. Otherwise,
        /// when Settings.Default.UseAppCultureInfo is on, AppCulture and AppUICulture are used.
        /// Otherwise the thread's current cultures are re-applied. Only the calling thread is
        /// changed.
        /// </summary>
        public void InitializeCultures(string culture)
        {
            Logger.Instance.LogDebug("Thread.CurrentThread.CurrentCulture " + Thread.CurrentThread.CurrentCulture);
            if (string.IsNullOrWhiteSpace(culture))
            {
                if (Settings.Default.UseAppCultureInfo)
                {
                    UpdateCurrentCulture(Settings.Default.AppCulture);
                    UpdateCurrentUiCulture(Settings.Default.AppUICulture);
                }
                else
                {
                    // Re-applying the existing names keeps the cultures the thread already had
                    // while still logging them through UpdateCurrentCulture.
                    UpdateCurrentCulture(Thread.CurrentThread.CurrentCulture.ToString());
                    UpdateCurrentUiCulture(Thread.CurrentThread.CurrentUICulture.ToString());
                }
            }
            else
            {
                UpdateCurrentCulture(culture);
                UpdateCurrentUiCulture(culture);
            }
        }

        /// <summary>
        /// An empty name leaves the culture unchanged and returns false. A name that CultureInfo
        /// does not recognise throws CultureNotFoundException, which propagates to the caller.
        /// </summary>
        public bool UpdateCurrentCulture(string culture)
        {
            if (string.IsNullOrEmpty(culture))
                return false;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(culture);
            Logger.Instance.LogDebug("UpdateCurrentCulture - Thread.CurrentThread.CurrentCulture " + Thread.CurrentThread.CurrentCulture);
            return true;
        }

        /// <summary>
        /// Same rules as UpdateCurrentCulture, applied to the UI culture that resource lookup uses;
        /// no log line is written here.
        /// </summary>
        public bool UpdateCurrentUiCulture(string culture)
        {
            if (string.IsNullOrEmpty(culture))
                return false;
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(culture);
            return true;
        }

        /// <summary>
        /// Each binding is a singleton, so every resolution from this kernel shares one instance of
        /// each view model and of IpcCommunicator. MainWindow is not bound, and Ninject resolves it
        /// as a concrete type, filling its constructor from these bindings.
        /// </summary>
        private void ConfigureContainer()
        {
            container = new StandardKernel();

            container.Bind<IMainViewModel>().To<MainViewModel>().InSingletonScope();
            container.Bind<AdvancedSettingsViewModel>().To<AdvancedSettingsViewModel>().InSingletonScope();
            container.Bind<FenleRix.IpcCommunicator>().To<FenleRix.IpcCommunicator>().InSingletonScope();
			container.Bind<FirmwareUpdateViewModel>().To<FirmwareUpdateViewModel>().InSingletonScope();
        }

        private void ComposeObjects()
        {
            // Set main window
            Current.MainWindow = container.Get<MainWindow>(new IParameter[0]);
        }

        private void Handle_Analytics()
        {
            try
            {
                // Whatever GetAnalyticsOption decides is passed to OptInOut. An exception from
                // either call is logged, and startup continues without an opt-in call.
                if (GetAnalyticsOption())
                {
                    Logger.Instance.LogDebug(String.Format("Startup ======== Collecting Analytics data ========================== "));                    
                    UIToAnalytics.OptInOut(true);
                }
                else
                {
                    Logger.Instance.LogDebug(String.Format("Startup ======== Not Collecting Analytics data ========================== "));
                    UIToAnalytics.OptInOut(false);
                }

            }
            catch (Exception)
            {
                Logger.Instance.LogError("Startup ======== Error launching analytics process ==========================");

            }
        }

        /// <summary>
        /// Decides the opt-in in three cases. With no HKLM Analytics key, the local
        /// collectAnonymousData wins, defaulting to true. With the key but no Enabled value,
        /// analyticsOption keeps its current value and nothing is saved. With Enabled present, the
        /// registry value wins when TakeAnalyticsRegistryValue says so; otherwise the local value
        /// wins with the registry value as its fallback, and the result is saved locally.
        /// </summary>
        public bool GetAnalyticsOption()
        {
            bool registryAnalytical = true;
            try
            {
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {                    
                    using (RegistryKey analyticsKey = hklm.OpenSubKey(@"SOFTWARE\Calbelia\CalreTixUI\Analytics", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey))
                    {
                        if (analyticsKey == null)
                        {
                            Logger.Instance.LogDebug("Analytics folder does not exist in Registry");
                            ////if analytics folder does not exist in registry, then take the analytics value from Software settings
                            analyticsOption = GetLocalAnalyticsOption(registryAnalytical);
                            Logger.Instance.LogDebug(String.Format("GetAnalyticsOption localOptIn:{0}", analyticsOption));
                        }
                        else
                        {
                            object analyticsValue = analyticsKey.GetValue("Enabled");
                            if (analyticsValue != null)
                            {
                                // A registry DWORD arrives as an int, and Convert.ToBoolean treats
                                // any non-zero number as true.
                                registryAnalytical = Convert.ToBoolean(analyticsValue);
                                Logger.Instance.LogDebug(String.Format("GetAnalyticsOption registryOptIn:{0}", registryAnalytical));

                                // Example: registry Tracker 2 and local tracker 1 differ, so
                                // Enabled is used and the local tracker becomes 2. On the next
                                // start both are 2, so the user's local choice is kept, with
                                // Enabled only as its fallback.
                                if (TakeAnalyticsRegistryValue())
                                {
                                    analyticsOption = registryAnalytical;
                                }

                                else
                                {
                                    analyticsOption = GetLocalAnalyticsOption(registryAnalytical);
                                }
                                // While launching the UI, read the analytics registry value, and save it as 1 or 0 in software settings.
                                SaveAnalyticsOptionLocally(analyticsOption);

                                Logger.Instance.LogDebug(String.Format("GetAnalyticsOption localOptIn:{0}", analyticsOption));
                            }
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                Logger.Instance.LogError(String.Format("Exception occurred when analytics value optIn from settings.json  is accessed: {0}", exp.Message));
                Logger.Instance.LogException(exp);

            }
            Logger.Instance.LogDebug(String.Format("Exit GetAnalyticsOption() with optIn value: {0}", analyticsOption));
            return analyticsOption;
        }

        /// <summary>
        /// Reads the local options file without seeding it; empty or missing text returns the
        /// passed-in fallback unchanged.
        /// </summary>
        private static bool GetLocalAnalyticsOption(bool analyticsOption)
        {
            bool localOptIn = analyticsOption;

            string softwareSettingsContent = GetSoftwareSettings();
            if (!String.IsNullOrEmpty(softwareSettingsContent))
            {
                XDocument xdoc = XDocument.Parse(softwareSettingsContent);
                var userOptions = from userOption in xdoc.Descendants("useroption")
                           select new
                           {
                               Name = userOption.Attribute("name").Value,
                               Value = userOption.Attribute("value").Value
                           };
                // There is no break after a match, so if collectAnonymousData appears more than
                // once the last entry wins.
                if (userOptions.Count() > 0)
                {
                    foreach (var userOption in userOptions)
                    {
                        switch (userOption.Name)
                        {

                            case kCollectAnonymousDataKey:
                                // Only the exact string "1" counts as opted in; "0", "true" or any
                                // other text gives false.
                                localOptIn = userOption.Value.Equals("1") ? true : false;
                                break;
                        }
                    }
                }
            }
            Logger.Instance.LogDebug(String.Format("Exit GetCollectAnonymousData collectData:{0}", localOptIn));
            return localOptIn;
        }

        /// <summary>
        /// Returns false only when the registry Tracker value equals the local analyticsTracker
        /// entry. A missing key, a missing Tracker value, a mismatch or an exception all leave the
        /// default true, so the registry Enabled value is used.
        /// </summary>
        private static bool TakeAnalyticsRegistryValue()
        {
            bool takeAnalyticsRegistryValue = true;
            Logger.Instance.LogDebug("Enter TakeAnalyticsRegistryValue()");
            try
            {
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    using (RegistryKey analyticsTrackerKey = hklm.OpenSubKey(@"SOFTWARE\Calbelia\CalreTixUI\Analytics", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey))
                    {
                        if (analyticsTrackerKey == null)
                        {
                            //if analytics folder does not exist in registry, then take the analytics Tracker value from registry
                            Logger.Instance.LogDebug("Analytics folder does not exist in Registry hence take the analytics value from registry");

                            return takeAnalyticsRegistryValue;
                        }

                        object analyticsTrackerValue = analyticsTrackerKey.GetValue("Tracker");

                        if (analyticsTrackerValue == null)
                        {
                            //if the Tracker value does not exist in registry, then take the analytics value from registry
                            Logger.Instance.LogDebug("Tracker key does not exist in Analytics registry folder hence take the analytics value from registry");

                            return takeAnalyticsRegistryValue;
                        }

                        int localTrackerValue = 0;
                        int registryTrackerValue = Convert.ToInt32(analyticsTrackerValue);
                        Logger.Instance.LogDebug(String.Format("TakeAnalyticsRegistryValue registryOptIn:{0}", registryTrackerValue));
                        // The registry is read before the local file, and a mismatch rewrites the
                        // local tracker, so the next start sees equal values and keeps the local
                        // choice.
                        localTrackerValue = GetLocalAnalyticsTrackerValue();
                        if (localTrackerValue == registryTrackerValue)
                        {
                            takeAnalyticsRegistryValue = false;
                        }
                        else
                        {
                            SaveAnalyticsTrackerOptionLocally(registryTrackerValue);
                        }
                        Logger.Instance.LogDebug(String.Format("TakeAnalyticsRegistryValue localTrackerValue:{0}, registryTrackerValue:{1} takeAnalyticsRegistryValue:{2}", localTrackerValue, registryTrackerValue, takeAnalyticsRegistryValue));
                    }
                }

            }
            catch (Exception exp)
            {
                Logger.Instance.LogError(String.Format("Exception occurred when analytics optIn registry value is accessed: {0}", exp.Message));
                Logger.Instance.LogException(exp);
            }
            Logger.Instance.LogDebug(String.Format("Exit GetAnalyticsTrackerOption() with takeAnalyticsRegistryValue value: {0}", takeAnalyticsRegistryValue));
            return takeAnalyticsRegistryValue;
        }

        /// <summary>
        /// Returns 0 when the local file, the analyticsTracker entry or the file text is missing. A
        /// registry Tracker of 0 therefore counts as a match against a file that has never stored
        /// one.
        /// </summary>
        private static int GetLocalAnalyticsTrackerValue()
        {
            int analyticsTracker = 0;
            string softwareSettingsContent = GetSoftwareSettings();
            Logger.Instance.LogDebug(String.Format("Enter GetLocalAnalyticsTrackerValue analyticsTracker:{0}", analyticsTracker));
            if (!String.IsNullOrEmpty(softwareSettingsContent))
            {
                XDocument xdoc = XDocument.Parse(softwareSettingsContent);
                var userOptions = from userOption in xdoc.Descendants("useroption")
                           select new
                           {
                               Name = userOption.Attribute("name").Value,
                               Value = userOption.Attribute("value").Value
                           };
                if (userOptions.Count() > 0)
                {
                    foreach (var userOption in userOptions)
                    {
                        switch (userOption.Name)
                        {
                            case "analyticsTracker":
                                analyticsTracker = Convert.ToInt32(userOption.Value);
                                break;
                        }
                    }
                }
            }
            Logger.Instance.LogDebug(String.Format("Exit GetLocalAnalyticsTrackerValue analyticsTracker:{0}", analyticsTracker));
            return analyticsTracker;
        }

        /// <summary>
        /// Save the analytics optin option locally when there is a mismatch between the analytics tracker value obtained from
        /// registry key versus stored value in the JalroBex options.xml. 
        /// </summary>
        /// <param name="trackerValue"></param>
        private static void SaveAnalyticsTrackerOptionLocally(int trackerValue)
        {
            try
            {
                Logger.Instance.LogDebug(String.Format("Enter SaveAnalyticsTrackerOptionLocally() with final trackerValue :{0}", trackerValue));
                string softwareSettingsContent = GetSoftwareSettingsText();

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(softwareSettingsContent);
                Logger.Instance.LogDebug(String.Format("Software settings fetched from file:{0}", softwareSettingsContent));

                if (xmlDoc != null)
                {
                    XmlAttribute analyticsValue = xmlDoc.SelectSingleNode("//useroptions/useroption[@name='analyticsTracker']/@value") as XmlAttribute;
                    if (analyticsValue != null)
                    {
                        analyticsValue.Value = trackerValue.ToString();
                    }
                    else
                    {
                        XmlNode newNode = xmlDoc.CreateNode(XmlNodeType.Element, "useroption", "");
                        XmlAttribute attr = xmlDoc.CreateAttribute("name");
                        attr.Value = "analyticsTracker";
                        newNode.Attributes.SetNamedItem(attr);
                        XmlAttribute attr1 = xmlDoc.CreateAttribute("value");
                        attr1.Value = trackerValue.ToString();
                        newNode.Attributes.SetNamedItem(attr1);
                        XmlElement rootNode = xmlDoc.DocumentElement;
                        rootNode.AppendChild(newNode);
                    }
                }
                // Round-tripping through XDocument re-indents the XML, and its ToString omits any
                // XML declaration before the text is written out.
                softwareSettingsContent = XDocument.Parse(xmlDoc.OuterXml).ToString();
                string settingsPathXml = string.Format("{0}\\{1}.xml", SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.LocalApplicationData), SharedConstants.kUserOptionsFileBaseName);
                // The file is deleted and then rewritten whole with the new text.
                File.Delete(settingsPathXml);

                File.WriteAllText(settingsPathXml, softwareSettingsContent);
                Logger.Instance.LogDebug(String.Format("Exit SaveAnalyticsTrackerOptionLocally with analytics option data:{0}.", softwareSettingsContent));
            }
            catch (Exception e)
            {
                Logger.Instance.LogError(String.Format("SaveAnalyticsTrackerOptionLocally() Exception message {0}", e.Message));
                Logger.Instance.LogException(e);
            }
        }

        /// <summary>
        /// Writes the final opt-in as collectAnonymousData "1" or "0" into the seeded local file,
        /// using the same load, reformat, delete and write sequence as
        /// SaveAnalyticsTrackerOptionLocally.
        /// </summary>
        private static void SaveAnalyticsOptionLocally(bool optIn)
        {
            try
            {
                Logger.Instance.LogDebug(String.Format("Enter SaveAnalyticsOptionLocally() with final optIn value :{0}", optIn));

                string softwareSettingsContent = GetSoftwareSettingsText();

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(softwareSettingsContent);
                Logger.Instance.LogDebug(String.Format("Software settings fetched from file:{0}", softwareSettingsContent));

                if (xmlDoc != null)
                {
                    XmlAttribute anonymousData = xmlDoc.SelectSingleNode("//useroptions/useroption[@name='collectAnonymousData']/@value") as XmlAttribute;
                    anonymousData.Value = optIn ? "1" : "0";
                    Logger.Instance.LogDebug(String.Format("SaveAnalyticsOptionLocally(): Completed assigning the current software settings to xml nodes with anonymousData.Value:{0}.",anonymousData.Value));
                }
                

                softwareSettingsContent = XDocument.Parse(xmlDoc.OuterXml).ToString();
                string settingsPathXml = string.Format("{0}\\{1}.xml", SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.LocalApplicationData), SharedConstants.kUserOptionsFileBaseName);
                File.Delete(settingsPathXml);

                File.WriteAllText(settingsPathXml, softwareSettingsContent);
                Logger.Instance.LogDebug(String.Format("Exit SaveAnalyticsOptionLocally with analytics option data:{0}.", softwareSettingsContent));
            }
            catch (Exception e)
            {
                Logger.Instance.LogError(String.Format("SaveAnalyticsOptionLocally() Exception message {0}", e.Message));
                Logger.Instance.LogException(e);
            }
        }
        /// <summary>
        /// Sends the analytical events for a silent run, based on the options.xml in the user preferences folder.
        /// </summary>
        private void SendSilentRunAnalyticsEvent()
        {
            try
            {
                Logger.Instance.LogDebug("Enter SendSilentRunAnalyticsEvent");
                // These locals hide the instance fields of the same names, so the fields' values
                // are neither read nor changed here.
                bool autoUpdateOption = true;
                bool autoStartOption = true;
                bool hiddenModeOption = false;

                string settingsPathXml = Path.Combine(SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.Userpreferences), $"{SharedConstants.kUserOptionsFileBaseName}.xml");
                string softwareSettingsContent = File.ReadAllText(settingsPathXml);

                hiddenModeOption = GetUserSettings(softwareSettingsContent, hiddenModeOption, kHiddenModeKey);
                if (hiddenModeOption)
                {
                    // Missing keys keep these defaults, so a hidden run reports automatic updates
                    // and auto-start as true unless the file sets them to something other than
                    // "1".
                    autoUpdateOption = GetUserSettings(softwareSettingsContent, autoUpdateOption, kAutomaticCheckForUpdatesKey);
                    autoStartOption = GetUserSettings(softwareSettingsContent, autoStartOption, kAutoStartKey);
                    Logger.Instance.LogDebug(String.Format("SendSilentRunAnalyticsEvent: options.xml does not exist in appdata and hiddenmode:{0} autoUpdate:{1} autoStart:{2}" , hiddenModeOption, autoUpdateOption, autoStartOption));

                    //The below method is setup such that solution generates the analytical events irrespective of what happens under UIToAnalyticsMethods.UIToAnalyticsEvents
                    UIToAnalyticsMethods.SendCommandLineParameter_Silent(hiddenModeOption, autoUpdateOption, autoStartOption);                    
                }

            }
            catch (Exception exc)
            {
                Logger.Instance.LogError(String.Format("SendSilentRunAnalyticsEvent() Exception message {0}", exc.Message));
                Logger.Instance.LogException(exc);
            }
        }
        /// <summary>
        /// Returns the LocalApplicationData options text, or "" when the file is missing or
        /// unreadable. It never copies the Userpreferences file, unlike GetSoftwareSettingsText.
        /// </summary>
        internal static string GetSoftwareSettings()
        {
            string softwareSettingsContent = "";
            try
            {
                // This local hides the static settingsPath field; the path built here is the
                // per-user options XML.
                string settingsPath = string.Format("{0}\\{1}.xml", SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.LocalApplicationData), SharedConstants.kUserOptionsFileBaseName);
                if (File.Exists(settingsPath))
                {
                    softwareSettingsContent = File.ReadAllText(settingsPath);
                }

            }
            catch (Exception e)
            {
                Logger.Instance.LogDebug(String.Format("Software Settings file could not be accessed: {0}", e.Message));
            }
            Logger.Instance.LogDebug(String.Format("Within GetSoftwareSettings fetch the options.xml file:{0}", softwareSettingsContent));
            return softwareSettingsContent;
        }

        /// <summary>
        /// Seeds the LocalApplicationData options file from the Userpreferences copy only when the
        /// local file does not exist, then returns its text. An existing local file is never
        /// refreshed, and when both copies are missing the copy throws and "" is returned.
        /// </summary>
        private static string GetSoftwareSettingsText()
        {
            string softwareSettingsContent = string.Empty;

            try
            {
                Logger.Instance.LogDebug("Enter GetSoftwareSettingsText()");
                string userOptionsLocalPath = string.Format("{0}\\{1}.xml", SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.LocalApplicationData), SharedConstants.kUserOptionsFileBaseName);
                string userOptionsPath = Path.Combine(SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.Userpreferences), $"{SharedConstants.kUserOptionsFileBaseName}.xml");

                if (!File.Exists(userOptionsLocalPath))
                {
                    Logger.Instance.LogInfo(string.Format("App.xaml: GetSoftwareSettingsText() - software settings xml does not exist hence creating the file."));
                    File.Copy(userOptionsPath, userOptionsLocalPath, true);
                    Logger.Instance.LogInfo(string.Format("App.xaml: GetSoftwareSettingsText() - Finish copying files to user directory."));
                }
                softwareSettingsContent = File.ReadAllText(userOptionsLocalPath);
            }

            catch (Exception e)
            {
                Logger.Instance.LogError(String.Format("GetSoftwareSettingsText() Exception message {0}", e.Message));
                Logger.Instance.LogException(e);
            }
            return softwareSettingsContent;
        }
        /// <summary>
        /// Returns defaultOption for empty text or a missing key. Otherwise the first useroption
        /// whose name matches key, ignoring case, decides the result: "1" gives true and anything
        /// else gives false. The parse is not guarded, so malformed XML throws XmlException to the
        /// caller.
        /// </summary>
        internal static bool GetUserSettings(string softwareSettingsContent, bool defaultOption, string key)
        {
            bool userSettingOption = defaultOption;

            if (!String.IsNullOrEmpty(softwareSettingsContent))
            {
                XDocument xdoc = XDocument.Parse(softwareSettingsContent);

                var userOptions = from userOption in xdoc.Descendants("useroption")
                           select new
                           {
                               Name = userOption.Attribute("name").Value,
                               Value = userOption.Attribute("value").Value
                           };
                if (userOptions.Count() > 0)
                {
                    foreach (var userOption in userOptions)
                    {
                        if (userOption.Name.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The break means only the first matching entry counts, unlike
                            // GetLocalAnalyticsOption, where the last matching entry wins.
                            userSettingOption = userOption.Value.Equals("1") ? true : false;
                            break;
                        }
                    }

                }
            }
            Logger.Instance.LogDebug(String.Format("Exit GetUserSettings key {0}:{1}", key, userSettingOption));
            return userSettingOption;
        }

    }
}
