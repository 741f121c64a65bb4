using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Calbelia.CalreTix.InstallerApp;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
  public class InstallerTests
  {
    static string NewFolder()
    {
      return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    }

    /// <summary>
    /// A payload folder holding the Setup.exe stand-in, with the answer file when one is given.
    /// </summary>
    static string NewPayload(string answer = null)
    {
      string payload = NewFolder();
      // Setup.exe runs from the payload folder, so its libraries and options.xml go beside it.
      foreach (string file in new[] { "Setup.exe", "FenleRix.dll", "Newtonsoft.Json.dll", "options.xml" })
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(payload, file));
      // Without an answer file the payload behaves as a fresh install (see FreshInstall…).
      if (answer != null)
        File.WriteAllText(Path.Combine(payload, "Setup.answer.txt"), answer);
      return payload;
    }

    /// <summary>
    /// Setup.exe, started by the installer, inherits this process's environment: each test gives
    /// it an empty machine registry of its own (Mono keeps HKLM under MONO_REGISTRY_PATH).
    /// </summary>
    public InstallerTests()
    {
      // xUnit builds a new instance for each test, so every test gets a fresh, empty registry
      // folder.
      Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewFolder());
    }

    static int Check(string payload, out bool calvara, bool analytics = true)
    {
      // It must be assigned before being passed by ref.
      calvara = false;
      using (var installer = new frmAnimation())
        return installer.ShouldProceedWithInstall("1.0", payload, ref calvara, false, false, analytics, true, true);
    }

    static ProcessStartInfo InstallerStart(string registry, string config, params string[] args)
    {
      string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalreTixInstallerApp.exe");
      // Arguments are joined unquoted, so none may hold a space.
      var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args)) { UseShellExecute = false };
      psi.EnvironmentVariables["MONO_IOMAP"] = "all";
      psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
      // Each run writes its per-user config under its own folder.
      psi.EnvironmentVariables["XDG_CONFIG_HOME"] = config;
      return psi;
    }

    static int RunInstaller(string registry, string config, params string[] args)
    {
      using (var p = Process.Start(InstallerStart(registry, config, args)))
      {
        // After 2 minutes the process is killed before the assert fails, so a hung installer does
        // not outlive the test.
        bool finished = p.WaitForExit(120000);
        if (!finished)
          p.Kill();
        Assert.True(finished, "the installer did not finish");
        return p.ExitCode;
      }
    }

    [Fact]
    public void FreshInstallRunsTheInstallScreenWithoutTheOtherBrand()
    {
      bool calvara;
      Assert.Equal(0, Check(NewPayload(), out calvara));
      Assert.False(calvara);
    }

    [Fact]
    public void BrandAnswerSetsCalvaraAndRoutesAsAFreshInstall()
    {
      bool calvara;
      Assert.Equal(0, Check(NewPayload("brand"), out calvara));
      Assert.True(calvara);
    }

    [Fact]
    public void MissingSetupIsTakenAsAFreshInstall()
    {
      bool calvara;
      // With no Setup.exe at all, the result is the same 0 as a fresh install.
      Assert.Equal(0, Check(NewFolder(), out calvara));
    }

    [Fact]
    public void CommandLineAnalyticsChoiceIsStoredBeforeAnyPanel()
    {
      bool calvara;
      // Passing analytics false must write "False" to HKLM before any screen is shown.
      Check(NewFolder(), out calvara, false);
      using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Calbelia\CalreTixUI\Analytics"))
        Assert.Equal("False", key.GetValue("Enabled"));
    }

    [Fact]
    public void FewerThanTwoPositionalArgumentsExitWithoutInstalling()
    {
      string registry = NewFolder();
      Assert.Equal(0, RunInstaller(registry, NewFolder(), "1.0"));
      // No LocalMachine folder under the registry path means the installer wrote nothing to HKLM.
      Assert.False(Directory.Exists(Path.Combine(registry, "LocalMachine")));
    }

    [Fact]
    public void SilentRebootAnswerQuitsWithZeroInsteadOfPrompting()
    {
      Assert.Equal(0, RunInstaller(NewFolder(), NewFolder(), "1.0", NewPayload("reboot"), "silent=yes"));
    }

    [Fact]
    public void LockedFilesAfterANonSilentInstallShowTheRebootPrompt()
    {
      // A Setup.exe that answers "update" to the check and "locked files" (7) to the install.
      string payload = NewFolder();
      string setup = Path.Combine(payload, "Setup.exe");
      File.WriteAllText(setup, "#!/bin/sh\ncase \"$*\" in */check=yes*) exit 1;; esac\nexit 7\n");
      Process.Start("chmod", "+x \"" + setup + "\"").WaitForExit();
      string temp = NewFolder();
      string log = Path.Combine(temp, "GarlanixPresenter.log");
      var psi = InstallerStart(NewFolder(), NewFolder(), "1.0", payload);
      // TMPDIR moves the installer's temp path, and with it the log, into this test's folder.
      psi.EnvironmentVariables["TMPDIR"] = temp;
      bool shown = false;
      using (var p = Process.Start(psi))
      {
        // This polls for up to 600 × 100 ms = 60 s, stopping once the prompt is logged or the
        // installer quits.
        for (int i = 0; i < 600 && !shown && !p.HasExited; i++)
        {
          Thread.Sleep(100);
          if (File.Exists(log))
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.Unicode))
              shown = reader.ReadToEnd().Contains("frmReboot_Load end");
        }
        // The reboot prompt waits for a user, so the installer is killed once it is seen.
        if (!p.HasExited)
          p.Kill();
      }
      Assert.True(shown, "the reboot prompt was not shown");
    }

    [Fact]
    public void SilentInstallRunsSetupToTheEndAndTheNextRunIsAnUpdate()
    {
      string registry = NewFolder();
      string config = NewFolder();
      string payload = NewPayload();

      Assert.Equal(0, RunInstaller(registry, config, "1.0", payload, "silent=yes"));

      Assert.True(File.Exists(Path.Combine(config, "GarlanixShrd", "CalreTix", "options.xml")));
      // Points this process at the installer's registry so Check sees what the silent install
      // wrote; 1 means update, 0 a fresh install.
      Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
      bool calvara;
      Assert.Equal(1, Check(payload, out calvara));
    }
  }
}
