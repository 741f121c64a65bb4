using System;
using System.IO;
using System.Linq;
using CyriLia;
using FenleRix.IPC.Types;
using TaltaRel;
using Xunit;

namespace Tests
{
  // The onboarding state machine and its device lists live in Onboarding, whose constructor opens
  // the IPC link; its pipe server's dispatcher thread goes through WPF's Application.Current, which
  // Mono lacks. DeviceArrivedExtensions and the analytics report of the closing state run here.
  [Collection("AnalyticsClient")]
  public class OnboardingTests
  {
    static DeviceArrivedEventArgs Presenter(bool connected, BatteryStatus status, uint chargeLevel)
    {
      return new DeviceArrivedEventArgs(439555u, 0, DeviceType.GuruPresenter, connected, ConnectionType.USB,
        PairingMethodType.Unifying, status, chargeLevel, "presenter", 1, "", "1", 1, 0);
    }

    [Fact]
    public void BatteryIsCriticalUpToFivePercent()
    {
      Assert.True(Presenter(true, BatteryStatus.Discharging, 5).HasBatteryCritical());
      Assert.False(Presenter(true, BatteryStatus.Discharging, 6).HasBatteryCritical());
    }

    [Fact]
    public void ChargingAndChargedAreToldApart()
    {
      var charging = Presenter(true, BatteryStatus.Charging, 3);
      var charged = Presenter(true, BatteryStatus.Charged, 100);
      var discharging = Presenter(true, BatteryStatus.Discharging, 50);

      Assert.True(charging.IsCharging());
      Assert.False(charging.IsCharged());
      Assert.True(charged.IsCharged());
      Assert.False(charged.IsCharging());
      Assert.False(discharging.IsCharging() || discharging.IsCharged());
    }

    /// <summary>
    /// UIToAnalytics starts &lt;Applications folder&gt;\laclient\laclient.exe; the test runner
    /// shadow-copies the assemblies, so that folder is not the one the tests run from. Puts the
    /// stand-in there and returns the path of its log.
    /// </summary>
    internal static string InstallAnalyticsClient()
    {
      string applications = Calbelia.SpecialFolder.GetFolderPath(Calbelia.SpecialFolder.SpecialFolderId.Applications);
      string folder = Directory.CreateDirectory(Path.Combine(applications, "laclient")).FullName;
      File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "laclient.exe"), Path.Combine(folder, "laclient.exe"), true);
      return Path.Combine(folder, "laclient.log");
    }

    [Fact]
    public void ClosingStateReachesTheAnalyticsClient()
    {
      string log = InstallAnalyticsClient();
      File.Delete(log);

      UIToAnalyticsMethods.SendOnboardingClosing("Charge_State");

      for (int i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).EndsWith(Environment.NewLine)); i++) System.Threading.Thread.Sleep(100);
      var ev = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllLines(log).First());
      Assert.Equal("app", (string)ev["evcat"]);
      Assert.Equal("onboarding", (string)ev["evname"]);
      Assert.Equal("charge_state", (string)ev["evdata"]);
      Assert.Equal("close", (string)ev["evdata2"]);
    }
  }
}
