using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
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

    /// <summary>
    /// The tour's first start: the user's device folder doesn't exist yet and the shared device
    /// XML does. The user's XML is seeded and backed up, and the shared one is kept. The tour's
    /// constructor opens the IPC link, so the method runs on an instance built without it.
    /// </summary>
    [Fact]
    public void PreservingSettingsOnAFirstStartSeedsAndBacksUpTheUserXml()
    {
      string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
      string app = Directory.CreateDirectory(Path.Combine(root, "a", "b")).FullName;
      File.WriteAllText(Path.Combine(app, "userSettings.json"), "{}");
      File.WriteAllText(Path.Combine(app, "6b503.xml"), "<default/>");
      string shared = Path.Combine(Directory.CreateDirectory(Path.Combine(root, "Devices", "6b503")).FullName, "6b503.xml");
      File.WriteAllText(shared, "<shared/>");
      typeof(Onboarding).GetField("installedAppFolder", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, app);
      typeof(Onboarding).GetField("userPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, app);

      ((Onboarding)FormatterServices.GetUninitializedObject(typeof(Onboarding))).PreservePresenterSettings();

      string user = Path.Combine(app, "devices", "6b503", "6b503.xml");
      Assert.Equal("<default/>", File.ReadAllText(user + "_"));
      Assert.Equal("<default/>", File.ReadAllText(user));
      Assert.Equal("<shared/>", File.ReadAllText(shared));
    }

    /// <summary>
    /// The tour's version comes from CalreTixOnboarding.exe beside FenleRix.dll; a file there
    /// without a version resource reads as 0.0.0.
    /// </summary>
    [Fact]
    public void AnOnboardingExeWithoutAVersionLeavesAnalyticsWorking()
    {
      string exe = Path.Combine(Calbelia.SpecialFolder.GetFolderPath(Calbelia.SpecialFolder.SpecialFolderId.Applications), "CalreTixOnboarding.exe");
      Assert.False(File.Exists(exe));
      File.WriteAllText(exe, "no version");
      try
      {
        Assert.NotNull(Activator.CreateInstance(typeof(Onboarding).Assembly.GetType("CyriLia.UIToAnalytics"), true));
      }
      finally
      {
        File.Delete(exe);
      }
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
