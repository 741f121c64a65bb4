using System;
using System.ComponentModel;
using Calbelia;
using FenleRix.Util;
using System.Diagnostics;

namespace CyriLia
{
    /// <summary>
    /// All Analytics messages should be channeled here instead of directly calling laclient.exe (analytics).
    /// Starts a copy of laclient.exe and keeps it alive.
    /// </summary>
    public sealed class UIToAnalytics
    {
        //Relative File Locations
        private const string _relativeLaclientLocation = "\\laclient\\laclient.exe";

        //Constant Values
        private const int _MAX_SHUTDOWN_WAIT_TIME = 10;

        //Singleton Variables
        private static Object syncRoot = new Object();
        /// <summary>
        /// Volatile so that a thread passing the unlocked check in Instance never reads a reference
        /// to a half-built instance.
        /// </summary>
        private static volatile UIToAnalytics _instance;

        //Global Variables
        private static bool _optedOut = false;

        //Instance Variables
        private readonly string _appName;
        private readonly string _versionMajor;
        private readonly string _versionMinor;
        private readonly string _versionbuild;

        /// <summary>
        /// Left null when laclient.exe is missing. File.Exists(null) returns false, so FileName
        /// then stays unset and the later Start throws; OpenPipe catches that.
        /// </summary>
        private readonly System.Diagnostics.Process _analyticsProcess;
        private readonly string _executableLocation;
        private readonly string _debugFileLocation;

        /// <summary>
        /// Holds the helper's standard input. Null means there is nothing to
        /// write to. The Exited handler resets it.
        /// </summary>
        private System.IO.StreamWriter stdIn;

        /// <summary>
        /// Instance is a singleton with run-time safety.
        /// </summary>
        public static UIToAnalytics Instance
        {
            get
            {
                // The outer check avoids taking the lock once the instance exists. The inner check
                // stops two racing threads from each building one.
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        if (_instance == null)
                            _instance = new UIToAnalytics();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Whether the analytics process has been started.
        /// </summary>
        public bool _processRunning { get; set; }

        // Private constructor so the instance can't be created from outside
        private UIToAnalytics()
        {
            //Instance of ProcessStart is created so we can set the things below.
            //We will still need to set the Filename to where laclient exists
            //And Arguments if we are using a debug file
            var startInfo = new System.Diagnostics.ProcessStartInfo
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8 //This is to fix the accent marks
            };

            // The presence of this desktop file alone switches on debug output; its content is
            // never read.
            _debugFileLocation = $"{Environment.GetFolderPath(Environment.SpecialFolder.Desktop)}\\AnalyticsTesting.txt";
            // The relative location starts with a backslash, so it is appended straight onto the
            // folder path.
            string currentLaClientLocation = SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.Applications) + _relativeLaclientLocation;
            if (System.IO.File.Exists(currentLaClientLocation)){
                _executableLocation = currentLaClientLocation;
                Logger.Instance.LogDebug($"[Analytics] Executable Location exists at {_executableLocation}");
            } else {
                Logger.Instance.LogDebug($"[Analytics] Relative LaClient location is:{currentLaClientLocation}");
            }

            try
            {
                if (System.IO.File.Exists(_executableLocation))
                {
                    startInfo.FileName = _executableLocation;
                    //The debug file serves as a debug switch.
                    if (System.IO.File.Exists(_debugFileLocation))
                    {
                        Logger.Instance.LogDebug($"[Analytics] Debug mode set -- printing data to {_debugFileLocation}");
                        startInfo.Arguments = "--debugout \"" + _debugFileLocation + "\"";
                    }
                    else
                    {
                        Logger.Instance.LogDebug($"[Analytics] Could not find AnalyticsTesting on desktop");
                    }
                }
                else
                {
                    Logger.Instance.LogDebug($"[Analytics] Can't find the executable at:{currentLaClientLocation}");
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogDebug($"[Analytics] Could not startup Analytics process in UIToAnalytics() reason:{ex.Message}");
            }

            // Passing readonly fields by ref is only allowed inside the constructor, which is why
            // SetAppData is called here.
            SetAppData(ref _appName, ref _versionMajor, ref _versionMinor, ref _versionbuild);

            _analyticsProcess = new System.Diagnostics.Process();
            _analyticsProcess.StartInfo = startInfo;
            // Without this the Exited event never fires, and stdIn and _processRunning would
            // never be reset.
            _analyticsProcess.EnableRaisingEvents = true;
            // No process is started here. The first event or exit call starts it through OpenPipe.
            _processRunning = false;
        }

        /// <summary>
        /// Reads the version of the onboarding executable in the applications folder.
        /// Falls back to 0.0.0 when the file or its version is not available.
        /// </summary>
        private void SetAppData(ref string appName, ref string major, ref string minor, ref string build)
        {
            const string relativeLocation = "\\CalreTixOnboarding.exe";
            System.Diagnostics.FileVersionInfo versionLPInfo = null;
            if (System.IO.File.Exists(SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.Applications) + relativeLocation))
            {
                versionLPInfo =
                    System.Diagnostics.FileVersionInfo.GetVersionInfo(
                        SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.Applications) + relativeLocation);
            }

            // A missing file version, one of fewer than three parts, or one equal to the literal
            // placeholder pattern is treated as unknown and reported as 0.0.0.
            if (versionLPInfo == null || versionLPInfo.FileVersion == "@@VERMAJ.@@VERMIN.@@VERBUILD"
                || (versionLPInfo.FileVersion?.Split('.').Length ?? 0) < 3)
            {
                major = "0";
                minor = "0";
                build = "0";
            }
            else
            {
                var parts = versionLPInfo.FileVersion.Split('.');
                major = parts[0];
                minor = parts[1];
                build = parts[2];
            }

            // FullName looks like "Name, Version=..., Culture=..."; the first comma-separated part
            // is the simple assembly name.
            appName = System.Reflection.Assembly.GetExecutingAssembly().FullName.Split(',')[0];
        }

        /// <summary>
        /// Attempts to open a pipe by launching a process that points to laclient.exe
        /// </summary>
        /// <returns>type boolean value of (pass/fail)</returns>
        private bool OpenPipe()
        {
            try 
            {
                _processRunning = _analyticsProcess.Start();

                // Available only because RedirectStandardInput is set in the constructor.
                stdIn = _analyticsProcess.StandardInput;

                //In the event the process exits the event AnalyticsProcessExited() will be fired to reset some flags
                _analyticsProcess.Exited += AnalyticsProcessExited;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogDebug($"[Analytics] Unable to start Analytics process when trying to OpenPipe() reason:{ex.Message}");
                return false;
            }

            if (!_processRunning || stdIn == null)
                return false;
            return IsProcessRunningAndCallable();
        }

        /// <summary>
        /// In the event the process exits we want to set some flags
        /// </summary>
        private void AnalyticsProcessExited(object sender, EventArgs e)
        {
            // This can run on another thread. Clearing stdIn makes the next send go through
            // OpenPipe again.
            _analyticsProcess.Exited -= AnalyticsProcessExited;
            stdIn = null;
            _processRunning = false;
        }

        private bool IsProcessRunningAndCallable()
        {
            try
            {
                // StandardInput throws if the process was never started, and that is caught below.
                // The reference check confirms stdIn belongs to the current process.
                if (stdIn != null && ReferenceEquals(stdIn, _analyticsProcess.StandardInput))
                    return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogDebug($"[Analytics] Analytics process is not responding in IsProcessRunningAndCallable() reason:{ex.Message}");
            }

            return false;
        }

        /// <summary>
        /// All analytics events should go through here in case we need to start the process in a task.
        /// </summary>
        /// <param name="evcat">Event Category. Leave this alone unless you know it is ok to change.</param>
        /// <param name="evname">Event Name. Each category will have a set of names based on event type.</param>
        /// <param name="evdata">
        /// Optional data per event. Helps to further describe the event.
        /// (Note: Do not include the string "NULL" for optional params)
        /// </param>
        /// <param name="evdata2">
        /// Optional data per event. Helps to further describe the event.
        /// </param>
        /// <param name="evstatus">
        /// Optional data per event. Helps to further describe the event.
        /// </param>
        /// <param name="evgroupid">
        /// Optional data per event. Helps to further describe the event.
        /// </param>
        /// <param name="evextra">
        /// Optional data per event. Helps to further describe the event.
        /// </param>
        public void InstanceAddEvent(string evcat, string evname = "", string evdata = "", string evdata2 = "", string evstatus = "", string evgroupid = "", object evextra = null)
        {
            //Make sure user opted in.
            if (_optedOut)
            {
                Logger.Instance.LogDebug($"[Analytics] User has opted out, message will not pass. evcat:{evcat}");
                return;
            }

            //Make sure process is running
            if (!IsProcessRunningAndCallable())
            {
                // The helper is started lazily on the first event, or again after it has exited.
                if (!OpenPipe())
                {
                    Logger.Instance.LogDebug("[Analytics] Error launching the process and/or getting the standard input stream. No analytics for you.");
                    return;
                }
            }

            //All messages are the same, except when message is created. 
            var message = new AnalyticsMessageBase("CalreTix", _versionMajor, _versionMinor, _versionbuild, evcat, evname,
                evdata, evdata2, evstatus, evgroupid, evextra);

            // Each event is serialized as one JSON object on a single line.
            writeToStream(Newtonsoft.Json.JsonConvert.SerializeObject(message));
        }

        /// <summary>
        /// Writes the stream only when a valid process was already verified.
        /// </summary>
        /// <param name="content"></param>
        private void writeToStream(string content)
        {
            try
            {
                Logger.Instance.LogInfo($"[ANALYTICS] [OUTPIPE] Queueing message: {content}");
                // A null stream means the helper exited after the check in InstanceAddEvent. The
                // message is then only logged.
                if (stdIn != null)
                {
                    Logger.Instance.LogDebug($"[Analytics] TimeStamp Before sending writeToStream: {DateTime.Now}");
                    stdIn.WriteLine(content);
                    // This adds a blank separator: the literal "\n" plus the WriteLine terminator,
                    // so each event is followed by two line breaks.
                    stdIn.WriteLine("\n");
                    Logger.Instance.LogDebug($"[Analytics] TimeStamp Return from writeToStream: {DateTime.Now}");
                }
                else
                {
                    Logger.Instance.LogDebug($"WriteToStream content was empty");
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogDebug($"[Analytics] Error occured while while writing to the stream reason:{ex.Message}");
            }
        }

        /// <summary>
        /// This only sends a close message to analytics. 
        /// This does not guarantee the process has closed.
        /// </summary>
        public void InstanceApplicationExit()
        {
            try
            {
                //Make sure user opted in.
                if (_optedOut)
                {
                    Logger.Instance.LogDebug("[Analytics] InstanceApplicationExit(): User has opted out, message will not pass");
                    return;
                }

                //Make sure process is running
                if (!Instance.IsProcessRunningAndCallable())
                {
                    if (!Instance.OpenPipe())
                    {
                        Logger.Instance.LogDebug("[Analytics] Error launching the process and/or getting the standard input stream. No analytics for you.");
                        return;
                    }
                }

                // The call returns right after writing and does not wait for the helper to exit.
                // It may start the helper only to send this line.
                stdIn?.WriteLine(".EOF\n");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogDebug($"[Analytics] Error occured while exiting app in InstanceApplicationExit() with an exception:{ex.Message}");
            }
        }

        /// <summary>
        /// If we are not able to delete the analytic's dll because LC is hold onto it we attempted to properly close things.
        /// This was implemented to attempt and kill the dll release bug. 
        /// </summary>
        public void UnInstall_Application()
        {
            try
            {
                //The application will be closed soon, make sure we are closed as well.
                InstanceAddEvent("app", "closed");
                var sw = new System.Diagnostics.Stopwatch();

                sw.Start();
                stdIn.WriteLine(".OFF\n");
                sw.Stop();

                //Warn when sending the shutdown message reached the threshold time.
                if (sw.ElapsedMilliseconds >= _MAX_SHUTDOWN_WAIT_TIME - 1)
                {
                    Logger.Instance.LogDebug("[Analytics] The WaitForExit for laclient reached the maximum threshold time. This is really bad. The process is likely still running and will block uninstaller.");
                }
                else
                {
                    Logger.Instance.LogDebug($"[Analytics] laclient has closed and closing it took {sw.ElapsedMilliseconds} milliseconds.");
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogDebug($"[Analytics] Error occured while exiting app in UnInstall_Application() with an exception:{ex.Message}");
            }
        }

        /// <summary>
        /// Called when the user changes their opt in.
        /// If they opt out, no analytic processes should run.
        /// </summary>
        public static void OptInOut(bool userOptedIn)
        {
            // This only changes the flag; a helper that is already running keeps running. Because
            // the flag is static, it can be set before Instance is ever created.
            if (userOptedIn)
            {
                OptIn();
            }
            else
            {
                OptOut();
            }
        }

        /// <summary>
        /// This sets the opted out flag to false.
        /// </summary>
        private static void OptIn()
        {
            _optedOut = false;
        }

        /// <summary>
        /// This sets the opted out flag to true.
        /// </summary>
        private static void OptOut()
        {
            _optedOut = true;
        }
    }

    /// <summary>
    /// This is the base class that contains the what analytics needs in json.
    /// </summary>
    class AnalyticsMessageBase
    {
        public string app { get; set; }
        public string major { get; set; }
        public string minor { get; set; }
        public string build { get; set; }
        public string evcat { get; set; }
        public string evname { get; set; }
        public string evdata { get; set; }
        public string evdata2 { get; set; }
        public string evstatus { get; set; }
        public string evgroup { get; set; }
        public string evextra { get; set; }

        /// <summary>
        /// Not all fields are required; however all the needed variables are being passed to the class.
        /// </summary>
        /// <param name="_app"></param>
        /// <param name="_major"></param>
        /// <param name="_minor"></param>
        /// <param name="_build"></param>
        /// <param name="_evcat"></param>
        /// <param name="_evname"></param>
        /// <param name="_evdata"></param>
        /// <param name="_evdata2"></param>
        /// <param name="_evstatus"></param>
        /// <param name="_evgroupid"></param>
        /// <param name="_evextra"></param>
        public AnalyticsMessageBase(string _app, string _major, string _minor, string _build, string _evcat, string _evname = "", string _evdata = "",
            string _evdata2 = "", string _evstatus = "", string _evgroupid = "", object _evextra = null)
        {
            //Guard against bad data here.
            if (_app == null || _evcat == null || _major == null || _minor == null || _build == null)
            {
                // On a null required value every property stays null, and the message is still
                // serialized and sent with null fields.
                Trace.TraceError("[Analytics] app, evcat, major, minor, build are all required and cannot be null");
                return;
            }

            app = _app;
            major = _major;
            minor = _minor;
            build = _build;
            evcat = _evcat;
            evname = _evname;
            evdata = _evdata;
            evdata2 = _evdata2;
            evstatus = _evstatus;
            evgroup = _evgroupid;
            // evextra is serialized on its own and embedded as a JSON string, so new { a = 1 }
            // arrives as "{\"a\":1}" inside the message.
            evextra = _evextra == null ? "" : Newtonsoft.Json.JsonConvert.SerializeObject(_evextra);
        }
    }
}
