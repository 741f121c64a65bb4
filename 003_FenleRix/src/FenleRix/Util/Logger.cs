using Calbelia;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace FenleRix.Util
{
    /// <summary>
    /// Appends timestamped lines to Logs\&lt;program&gt;.log in the user's settings folder
    /// (SpecialFolder LocalApplicationData). A line that cannot be written is dropped, so logging
    /// never throws into its caller.
    /// </summary>
    public class Logger
    {
        public static Logger Instance = new Logger();

        private readonly object _lock = new object();
        private readonly string _logFile;

        private Logger()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            string program = (entry != null) ? entry.GetName().Name : Process.GetCurrentProcess().ProcessName;
            _logFile = Path.Combine(SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.LocalApplicationData), "Logs", program + ".log");
        }

        public void LogInfo(string message)
        {
            Write("INFO", message);
        }

        public void LogDebug(string message)
        {
            Write("DEBUG", message);
        }

        public void LogWarning(string message)
        {
            Write("WARN", message);
        }

        public void LogError(string message)
        {
            Write("ERROR", message);
        }

        public void LogException(Exception e)
        {
            Write("ERROR", String.Format("Exception: {0}", e));
        }

        private void Write(string level, string message)
        {
            string line = String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] [{2}] {3}{4}",
                DateTime.Now, level, Thread.CurrentThread.ManagedThreadId, message, Environment.NewLine);
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_logFile));
                    File.AppendAllText(_logFile, line);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
