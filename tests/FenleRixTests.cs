using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Threading;
using FenleRix.IPC;
using FenleRix.IPC.Message;
using FenleRix.IPC.Types;
using FenleRix.Util;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
  /// <summary>
  /// TaihoCore looks in the process's working directory, which these tests change; nothing else
  /// runs meanwhile.
  /// </summary>
  [CollectionDefinition("WorkingDirectory", DisableParallelization = true)]
  public class WorkingDirectoryCollection
  {
  }

  [Collection("WorkingDirectory")]
  public class FenleRixTests
  {
    /// <summary>
    /// Serves the manager's pipe as the manager does and returns the line the UI side sends while
    /// <paramref name="send"/> runs.
    /// </summary>
    static JObject ReceiveOnManagerPipe(Action send)
    {
      // The server must exist before send runs, or PostToMgr finds no listener and returns without
      // sending.
      using (var server = new NamedPipeServerStream(NamedPipeUiToMgr.PipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
      {
        JObject received = null;
        // WaitForConnection blocks, so the pipe is read on its own thread while send runs on this
        // one.
        var reader = new Thread(() =>
        {
          server.WaitForConnection();
          using (var lines = new StreamReader(server))
            received = JObject.Parse(lines.ReadLine());
        });
        reader.Start();
        send();
        // This waits up to 10 s; received stays null unless a full line was parsed.
        Assert.True(reader.Join(10000), "nothing came on the manager pipe");
        return received;
      }
    }

    static string NewFolder()
    {
      return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    }

    /// <summary>
    /// StartTaihoCore builds its process once per program run; each test starts from a fresh run.
    /// </summary>
    static bool StartTaihoCoreIn(string folder)
    {
      // Clears the private static cached process, so a test never sees the one started by an
      // earlier test.
      typeof(TaihoCore).GetField("taihoCoreProcess", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
      string previous = Directory.GetCurrentDirectory();
      Directory.SetCurrentDirectory(folder);
      try
      {
        return TaihoCore.StartTaihoCore();
      }
      finally
      {
        // Restored in finally, so later tests in the collection start from the original directory
        // even when StartTaihoCore throws.
        Directory.SetCurrentDirectory(previous);
      }
    }

    [Fact]
    public void PostToMgrSendsACommandAsOneJsonLineOnTheManagerPipe()
    {
      JObject got = ReceiveOnManagerPipe(() => PostToMgr.SendReceiverUnpair("3"));

      // The id field carries the numeric value of the MessageType.
      Assert.Equal((uint)MessageType.ReceiverUnpair, got.Value<uint>("id"));
      Assert.Equal("3", got.Value<string>("slot_number"));
    }

    [Fact]
    public void PostToMgrReturnsWhenNoManagerListens()
    {
      var watch = Stopwatch.StartNew();
      PostToMgr.SendShowUI();
      // With no server, sending must give up well inside 5 s.
      Assert.True(watch.ElapsedMilliseconds < 5000);
    }

    [Fact]
    public void TaihoCoreStartsTheManagerFromTheWorkingDirectory()
    {
      // A brace in the folder's name is plain text in the path, not a format item.
      string folder = Directory.CreateDirectory(Path.Combine(NewFolder(), "Calre {Tix}")).FullName;
      string marker = Path.Combine(folder, "started.txt");
      string manager = Path.Combine(folder, "CalreTixMgr.exe");
      // Only the marker's existence is checked; the script records pwd to show it ran.
      File.WriteAllText(manager, "#!/bin/sh\npwd > '" + marker + "'\n");
      Process.Start("chmod", "+x \"" + manager + "\"").WaitForExit();

      Assert.True(StartTaihoCoreIn(folder));

      // The manager starts detached, so this polls for up to 5 s.
      for (int i = 0; i < 50 && !File.Exists(marker); i++) Thread.Sleep(100);
      Assert.True(File.Exists(marker));
    }

    [Fact]
    public void TaihoCoreReturnsFalseWhenTheManagerIsMissing()
    {
      Assert.False(StartTaihoCoreIn(NewFolder()));
    }

    [Fact]
    public void PairingMethodIsReadOnlyForUnifying()
    {
      Assert.Equal(PairingMethodType.UnifyingReady, new DeviceInfo(0x9106).PairingMethodType);
      // The two ids must give different pairing types.
      Assert.Equal(PairingMethodType.Unifying, new DeviceInfo(0x9306).PairingMethodType);
    }

    [Fact]
    public void EachReceiverCountsAsItsOwnPresenterOnly()
    {
      Assert.True(Utils.DeviceHelpers.IsSpotlight(0xC53E));
      Assert.False(Utils.DeviceHelpers.IsBaffin(0xC53E));
      Assert.True(Utils.DeviceHelpers.IsBaffin(0xC540));
      Assert.False(Utils.DeviceHelpers.IsSpotlight(0xC540));
    }

    [Fact]
    public void FirmwareVersionIsPaddedHex()
    {
      // Each part is lowercase hex: 1 → "001", 0x12 → "012", 0x2A → "0002a", padded to 3, 3 and 5
      // digits.
      Assert.Equal("001.012.0002a", new FirmwareVersion(1, 0x12, 0x2A).Value);
    }
  }
}
