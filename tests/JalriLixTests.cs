using System;
using System.IO;
using System.Linq;
using System.Threading;
using JalriLix;
using JalriLix.Configuration;
using JalriLix.ViewModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
  /// <summary>
  /// The analytics events of 005 with their payloads, through UIToAnalyticsMethods and the
  /// laclient stand-in, and settings.json through the classes of 005's Configuration/ConfigMain.cs.
  /// Under Mono ConfigMain reads a settings.json without "AdvancedSettings" but can't be written
  /// (its AdvancedSettings view model holds a WPF view), so writing goes through its sections.
  /// </summary>
  [Collection("AnalyticsClient")]
  public class JalriLixTests
  {
    const string SettingsJson = @"{
  ""0x6b503"": {
    ""name"": ""Spotlight"",
    ""features"": { ""feature"": [
      { ""id"": ""highlight"", ""params"": { ""param"": [ { ""name"": ""size"", ""value"": ""40"" } ] } },
      { ""id"": ""buttons"", ""controlids"": { ""controlid"": [
        { ""id"": ""0xda"", ""reprogrammable"": ""1"", ""task"": { ""class"": ""keystroke"", ""id"": ""1"", ""params"": { ""keys"": ""17,65"" } } } ] } } ] }
  },
  ""useroptions"": { ""useroption"": [
    { ""_name"": ""hiddenMode"", ""_value"": ""0"" },
    { ""_name"": ""firstRun"", ""_value"": ""1"" } ] },
  ""Timer"": ""min15"",
  ""CountdownAlerts"": { ""min15"": [ { ""IsAlertEnabled"": true, ""AlertTime"": ""00:05:00"" } ] },
  ""ClockAlerts"": [ { ""IsAlertEnabled"": false, ""AlertTime"": null } ],
  ""LaunchCount"": 3
}";

    [Fact]
    public void ReadsSettingsJsonAsTheMainWindowDoes()
    {
      ConfigMain settings = JsonConvert.DeserializeObject<ConfigMain>(SettingsJson);

      Assert.Equal("1", settings.Useroptions["firstRun"].Value);
      // A name that isn't present yields null rather than throwing.
      Assert.Null(settings.Useroptions["spotlightOnStartUp"]);
      Assert.Equal(TimerEnum.min15, settings.Timer);
      Assert.Equal(TimeSpan.FromMinutes(5), settings.CountdownAlerts[TimerEnum.min15][0].AlertTime);
      Assert.False(settings.ClockAlerts[0].AlertTime.HasValue);
      Assert.Equal(3, settings.LaunchCount);
    }

    [Fact]
    public void WritesTheUserOptionsBackUnderTheNamesItReads()
    {
      Useroptions options = JsonConvert.DeserializeObject<ConfigMain>(SettingsJson).Useroptions;
      options["firstRun"].Value = "0";

      string written = JsonConvert.SerializeObject(options);
      Useroptions reread = JsonConvert.DeserializeObject<Useroptions>(written);

      Assert.Contains("\"_name\":\"firstRun\"", written);
      Assert.Equal("0", reread["firstRun"].Value);
      // The round trip must keep the options in file order.
      Assert.Equal(new[] { "hiddenMode", "firstRun" }, reread.Useroption.Select(o => o.Name));
    }

    [Fact]
    public void FindsADevicesFeatureParameterAndButtonTaskById()
    {
      Device spotlight = JsonConvert.DeserializeObject<ConfigMain>(SettingsJson).Spotlight;

      Assert.Equal("40", spotlight.Features["highlight"].Params["size"].Value);
      Assert.Null(spotlight.Features["highlight"].Params["color"]);
      Assert.Null(spotlight.Features["highlight"].Controlids);
      Assert.Equal("17,65", spotlight.Features["buttons"].Controlids["0xda"].ControlidTask.Params["keys"]);
      Assert.Null(spotlight.Features["timer"]);
    }

    [Fact]
    public void LeavesOutTheFeatureSectionsThatAreNotSet()
    {
      var feature = new Feature { Id = "pointer" };

      // Sections left null are omitted, so only the id is written.
      Assert.Equal("{\"id\":\"pointer\"}", JsonConvert.SerializeObject(feature));
    }
  
    [Fact]
    public void SendsTheSilentRunFlagsToTheAnalyticsClientInTheEventPayload()
    {
      string log = OnboardingTests.InstallAnalyticsClient();

      // The asserts expect the first flag as "evstatus", then false as autoUpdate and true as
      // autoStart.
      UIToAnalyticsMethods.SendCommandLineParameter_Silent(true, false, true);

      JObject silentRun = null;
      // The analytics client writes its log asynchronously, so this polls up to 100 times at 100
      // ms, about 10 seconds, before giving up.
      for (int i = 0; i < 100 && silentRun == null; i++)
      {
        Thread.Sleep(100);
        // The log may not exist until the first event is written; the last "silent_run" line is
        // taken so earlier runs in the same log don't match.
        if (File.Exists(log))
          silentRun = File.ReadAllLines(log).Select(JObject.Parse).LastOrDefault(e => (string)e["evname"] == "silent_run");
      }
      Assert.NotNull(silentRun);
      Assert.Equal("true", (string)silentRun["evstatus"]);
      // "evextra" holds JSON as a string, so it is parsed again and compared as tokens, which
      // ignores key order.
      Assert.Equal(JObject.Parse("{\"autoUpdate\":\"false\",\"autoStart\":\"true\"}"), JObject.Parse((string)silentRun["evextra"]), JToken.EqualityComparer);
    }
  }
}
