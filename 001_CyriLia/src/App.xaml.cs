/*
 * Runs the application's startup as a single instance, guarded by a named mutex, and hooks every
 * unhandled exception in the domain to the logger. OnStartup reads the command-line arguments for
 * a culture override and two switches, fixes the thread cultures and the WPF default language
 * before the main window loads, and then tells the analytics layer whether to collect data. The
 * analytics choice combines a machine-wide registry value with a per-user options.xml file: the
 * registry value becomes the default, and the file can override it. Culture can come from, in
 * order of precedence, the command line, the application settings or the thread's own cultures.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Microsoft.Win32;
using System.Xml.Linq;
using System.Globalization;
using System.Threading;
using System.Windows.Markup;
using FenleRix.Util;

namespace CyriLia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
		//Use Mutex to ensure we run one copy.
        private const string MUTEX_NAME = "DravaDex";
        /// <summary>
        /// Held in a field for the life of the app so the mutex object stays referenced and the
        /// name stays owned by this process.
        /// </summary>
        private System.Threading.Mutex _appMutex = null;
        /// <summary>
        /// Set through the Mutex constructor's out parameter: true only when this process created
        /// and now owns the named mutex.
        /// </summary>
        private bool _hasMutex = false;

        /// <summary>
        /// Culture name captured at startup: the command-line value if one was given, otherwise the
        /// operating system culture before any settings override.
        /// </summary>
        public static string SystemCulture = null;
        /// <summary>
        /// Static switches set from command-line arguments during OnStartup and read by other
        /// classes afterwards.
        /// </summary>
        public static bool forceFullPath = false;
        public static bool beginTourSkipDevicePicker = false;

        public static string settingsPath = "settings.json";

        /// <summary>
        /// A static constructor runs before App is first used, so the handler is in place before
        /// OnStartup and catches failures during startup too.
        /// </summary>
        static App()
        {
            Logger.Instance.LogInfo("constructor entered: CurrentDomain_UnhandledException;");
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, and then the cast passes null to the
            // logger.
            Logger.Instance.LogException(e.ExceptionObject as Exception);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
			string[] args = e.Args;
			
			//Ensure we're the only instance; exit if we are already running.
            _appMutex = new Mutex(true, MUTEX_NAME, out _hasMutex);
            // Another process already owns the named mutex, so shut down before StartupUri is set,
            // and no main window is created for this second copy.
            if (!_hasMutex)
            {
                Logger.Instance.LogInfo(string.Format("Mutex '{0}' already exists - exiting", MUTEX_NAME));
                this.Shutdown();
                return;
            }

            // Assigned here, after the mutex check, so that only the instance that owns the mutex
            // navigates to the main window.
            StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
            Logger.Instance.LogInfo("OnStartup entered: before base.OnStartup(e);");

            base.OnStartup(e);

            Logger.Instance.LogInfo("Startup (v " + Assembly.GetExecutingAssembly().GetName().Version + ") ==========================");

            string culture = "";

            Logger.Instance.LogInfo(string.Format("Command-line arguments count received by onboarding: {0}", args.Count()));
            //Walk arguments array to see if we received any
            foreach (var arg in args)
            {
                Logger.Instance.LogInfo(string.Format("Command-line received by onboarding: {0}", arg));
                // For example, "lc:fr-FR" splits into ["lc", "fr-FR"] and index 1 becomes the
                // culture; with "lc:a:b" only "a" is kept.
                if (arg.StartsWith("lc:", StringComparison.InvariantCultureIgnoreCase))
                {
                    string[] nameValue = arg.Split(':');
                    if (nameValue.Length > 1)
                    {
                        culture = nameValue[1];
                        CultureHelper.Instance.SetCulture(nameValue[1]);
                        Logger.Instance.LogInfo(string.Format("Command-line culture over-ride set to {0}", nameValue[1]));
                    }
                }
                // Prefix matching, so "/ForceFullPath" with extra trailing text also sets the
                // flag; if both switches are given, each sets its own flag.
                if (arg.StartsWith("/ForceFullPath", StringComparison.InvariantCultureIgnoreCase))
                {
                    forceFullPath = true;
                }
                else if (arg.StartsWith("/BeginTour", StringComparison.InvariantCultureIgnoreCase))
                {
                    beginTourSkipDevicePicker = true;
                }
            }

            //Setup culture so we use what is deterimed at startup; before we allow any classes to load
            ConfigureLocalization(culture);

            //Check for analytics opt-in setting
            try
            {
                // Any analytics failure is logged and startup goes on; the window has already been
                // scheduled by then.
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
            catch (Exception ex)
            {
                Logger.Instance.LogError(String.Format("Startup ======== Error launching analytics process ========================== Message: {0}", ex.ToString()));
            }
        }

        //  Returns "optIn" value for Analytics data collection.  
        //  If the Analytics registry key holds an "Enabled" value:
        //      read the collectAnonymousData option from options.xml, using the registry value as default.
        //  else
        //      default is true.
        //  End
        public static bool GetAnalyticsOption()
        {
            Logger.Instance.LogDebug("Enter GetCollectAnonymousData()");
            // All three start at true, so a missing key, a missing value or any exception still
            // returns opt-in.
            bool optIn = true;       // default to OptIn =true
            bool analyticsOption = true; // default to OptIn =true
            bool localOptIn = true;  // default to OptIn =true
            Logger.Instance.LogDebug("Enter GetCollectAnonymousData()");
            try
            {
                // Opened read-only (ExecuteKey rights) in the default registry view of HKLM; no
                // write access is requested.
                using (RegistryKey zBaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    using (RegistryKey zRegKey = zBaseKey.OpenSubKey(@"SOFTWARE\Calbelia\CalreTixUI\Analytics",
                                        RegistryKeyPermissionCheck.ReadSubTree,
                                        System.Security.AccessControl.RegistryRights.ExecuteKey))
                    {
                        if (zRegKey == null)
                        {
                            Logger.Instance.LogDebug("Analytics folder does not exist in Registry");
                            localOptIn = GetAnalyticsOption(analyticsOption);
                            Logger.Instance.LogDebug(string.Format("GetAnalyticsOption localOptIn:{0}", localOptIn));
                        }
                        else
                        {
                            object registryOptIn = zRegKey.GetValue("Enabled");
                            if (registryOptIn != null)
                            {
                                // Convert.ToBoolean takes a DWORD of 1 as true and a string "True"
                                // as true, but the string "1" throws FormatException, which the
                                // catch below turns into the default true.
                                analyticsOption = System.Convert.ToBoolean(registryOptIn);
                                Logger.Instance.LogDebug(string.Format("GetAnalyticsOption registryOptIn:{0}", analyticsOption));
                                // The registry value is only a default here; a
                                // collectAnonymousData entry in options.xml overrides it.
                                localOptIn = GetAnalyticsOption(analyticsOption);
                                optIn = localOptIn;
                                Logger.Instance.LogDebug(string.Format("GetAnalyticsOption localOptIn:{0}", localOptIn));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(String.Format("Exception occurred when collectAnonymousData settings.json value is accessed: {0}", ex.Message));
                Logger.Instance.LogException(ex);
            }

            Logger.Instance.LogDebug(String.Format("Exit GetCollectAnonymousData() with optIn value: {0}", optIn));
            return optIn;
        }

        /// <summary>
        /// Reads options.xml from the AppData special folder and returns its collectAnonymousData
        /// choice, or analyticsOption unchanged if there is no file, the file is empty or reading
        /// fails.
        /// </summary>
        public static bool GetAnalyticsOption(bool analyticsOption)
        {
            //Read settings and default data if not found.
            bool useroptionA = analyticsOption;
            try
            {
                string contents = string.Empty;
                // The path is the folder plus "\options.xml", built with an explicit backslash
                // rather than Path.Combine.
                string settingsFile = String.Format("{0}\\{1}.xml", Calbelia.SpecialFolder.GetFolderPath(Calbelia.SpecialFolder.SpecialFolderId.AppData), "options");
                if (File.Exists(settingsFile))
                {
                    contents = File.ReadAllText(settingsFile);
                }
                if (!string.IsNullOrEmpty(contents))
                {
                    var doc = XDocument.Parse(contents);
                    // The projection runs when enumerated; a useroption element without a name or
                    // value attribute throws NullReferenceException, which ends in the catch and
                    // returns the default.
                    var consent = doc.Descendants("useroption")
                        .Select(x => new
                        {
                            option = x.Attribute("name").Value,
                            value = x.Attribute("value").Value
                        });
                    if (consent.Count() > 0)
                    {
                        foreach (var option in consent)
                        {
                            switch (option.option)
                            {
                                case "collectAnonymousData":
                                    // Only the exact text "1" means opt-in; "true", "0" or "" all
                                    // give false. If the entry appears more than once, the last
                                    // one wins.
                                    useroptionA = (option.value.Equals("1")) ? true : false;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors reading or parsing the file are only logged at debug level, and the
                // caller gets its own default back.
                Logger.Instance.LogDebug(String.Format("Software Settings file could not be accessed: {0}", ex.Message));
            }
            return useroptionA;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Logger.Instance.LogInfo("Exit =========================================");
            base.OnExit(e);
        }

        /// <summary>
        /// Must run before any window is created: it sets the thread cultures and then changes the
        /// default Language of every FrameworkElement, which WPF otherwise leaves as en-US for
        /// formatting in bindings.
        /// </summary>
        private void ConfigureLocalization(string culture)
        {
            Logger.Instance.LogInfo("ConfigureLocalization entered");

            InitializeCultures(culture);
            // OverrideMetadata can be applied only once for FrameworkElement, so this method is
            // called a single time from OnStartup.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));
        }

        void InitializeCultures(string culture)
        {
            Logger.Instance.LogDebug("Thread.CurrentThread.CurrentCulture " + Thread.CurrentThread.CurrentCulture);
            // With no command-line culture, the application settings decide whether the fixed
            // cultures they hold replace the thread's own.
            if (String.IsNullOrWhiteSpace(culture))
            {
                // Recorded before any change, so it keeps the operating system culture even when
                // the settings apply another.
                SystemCulture = CultureInfo.CurrentCulture.Name;
                if (CyriLia.Properties.Settings.Default.UseAppCultureInfo)
                {
                    UpdateCurrentCulture(CyriLia.Properties.Settings.Default.AppCulture);
                    UpdateCurrentUiCulture(CyriLia.Properties.Settings.Default.AppUICulture);
                }
                else
                {
                    // Assigns the thread's current cultures back to it, so the thread keeps what
                    // it already had.
                    UpdateCurrentCulture(Thread.CurrentThread.CurrentCulture.ToString());
                    UpdateCurrentUiCulture(Thread.CurrentThread.CurrentUICulture.ToString());
                }
            }
            else
            {
                // A command-line culture sets both the formatting culture and the UI culture to
                // the same value.
                SystemCulture = culture;
                UpdateCurrentCulture(culture);
                UpdateCurrentUiCulture(culture);
            }
        }

        /// <summary>
        /// Returns false and leaves the culture as it was when the name is null or empty; an
        /// unknown name makes new CultureInfo throw CultureNotFoundException.
        /// </summary>
        private bool UpdateCurrentCulture(string culture)
        {
            if (String.IsNullOrEmpty(culture))
            {
                return false;
            }
            // Only the current (startup UI) thread is changed; threads created later do not
            // inherit this through this call.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Logger.Instance.LogDebug("UpdateCurrentCulture - Thread.CurrentThread.CurrentCulture " + Thread.CurrentThread.CurrentCulture);
            return true;
        }

        /// <summary>
        /// Same rules as UpdateCurrentCulture, but for the culture used to look up resources.
        /// </summary>
        private bool UpdateCurrentUiCulture(string culture)
        {
            if (String.IsNullOrEmpty(culture))
            {
                return false;
            }
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            Logger.Instance.LogDebug("UpdateCurrentUiCulture - Thread.CurrentThread.CurrentUICulture " + Thread.CurrentThread.CurrentUICulture);
            return true;
        }
    }
}
