// Stand-in for laclient.exe, the analytics client that the apps' UIToAnalytics starts from
// <Applications folder>\laclient\laclient.exe and feeds JSON events on its standard input.
// It sends nothing anywhere: it appends each event line to a log file, laclient.log beside this
// exe (or the file named by "--debugout <file>", which the apps pass in their debug mode), and
// exits on a line ".EOF" or ".OFF". Blank lines between events are skipped.
using System;
using System.IO;

namespace laclient
{
    class Program
    {
        static int Main(string[] args)
        {
            string logFile = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar)), "laclient.log");
            int debugOut = Array.IndexOf(args, "--debugout");
            if (debugOut >= 0 && debugOut + 1 < args.Length)
                logFile = args[debugOut + 1];

            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string text = line.Trim();
                if (text == ".EOF" || text == ".OFF")
                    break;
                if (text.Length > 0)
                    File.AppendAllText(logFile, text + Environment.NewLine);
            }
            return 0;
        }
    }
}
