using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace ElvaTor
{
  class Program
  {
    static void Main(string[] args)
    {
      try
      {
        string executableFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string toStart = Path.Combine(executableFolder, @"Software\Windows\CalreTix.exe");
        // Only the folder is checked; a missing target file is not tested here and instead makes
        // Start throw, which the catch below reports.
        if (!String.IsNullOrEmpty(executableFolder))
        {
          using (Process p = new System.Diagnostics.Process())
          {
            // With shell execution off, the path must name the executable itself.
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.FileName = toStart;
            p.StartInfo.Arguments = "/showmenu";
            p.Start();
          }
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
      }
    }
  }
}
