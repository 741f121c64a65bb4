using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
  public class ElvaTorTests
  {
    static string RunLauncher(string folder)
    {
      string exe = Path.Combine(folder, "ElvaTor.exe");
      // The launcher runs from a copy inside the test folder, so it must find Software/Windows
      // next to itself rather than next to the test binaries.
      File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElvaTor.exe"), exe, true);
      // The working directory is the temp root, so a lookup relative to the working directory
      // would miss the app.
      var psi = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Path.GetTempPath() };
      // MONO_IOMAP=all lets Mono resolve Windows-style paths, with backslashes and any letter
      // case, on this file system.
      psi.EnvironmentVariables["MONO_IOMAP"] = "all";
      using (var p = Process.Start(psi))
      {
        // Output is read to the end before waiting; otherwise a full output pipe could block the
        // child and WaitForExit would never return.
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
      }
    }

    [Fact]
    public void StartsTheMainAppWithShowMenuFromItsOwnFolder()
    {
      string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
      string target = Directory.CreateDirectory(Path.Combine(folder, "Software", "Windows")).FullName;
      string marker = Path.Combine(folder, "args.txt");
      File.WriteAllText(Path.Combine(target, "CalreTix.exe"), "#!/bin/sh\necho \"$@\" > '" + marker + "'\n");
      Process.Start("chmod", "+x \"" + Path.Combine(target, "CalreTix.exe") + "\"").WaitForExit();

      RunLauncher(folder);

      // The launcher does not wait for the app, so this polls for up to 50 × 100 ms = 5 s.
      for (int i = 0; i < 50 && !File.Exists(marker); i++) System.Threading.Thread.Sleep(100);
      Assert.Equal("/showmenu", File.ReadAllText(marker).Trim());
    }

    [Fact]
    public void PrintsTheErrorWhenTheMainAppIsMissing()
    {
      string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
      // Any non-empty output counts as the error message; its wording is not checked.
      Assert.NotEqual("", RunLauncher(folder).Trim());
    }
  }
}
