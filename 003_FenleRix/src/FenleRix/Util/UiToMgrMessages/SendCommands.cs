using System;
using FenleRix.IPC.Message;

namespace FenleRix.Util.UiToMgrMessages
{
  /// <summary>
  /// A command that carries nothing but its id.
  /// </summary>
  public class SendCommand : MessageBase
  {
    public SendCommand(MessageType type)
    {
      this.id = (UInt32)type;
    }
  }

  public class SendFeatureSettingsChange : MessageBase
  {
    public uint device_id;
    public ushort feature_id;
    public ushort hint;
    public uint unit_id;

    public SendFeatureSettingsChange(uint deviceId, ushort featureId, ushort hint, uint unitId)
    {
      this.id = (UInt32)MessageType.FeatureSettingsChange;
      this.device_id = deviceId;
      this.feature_id = featureId;
      this.hint = hint;
      this.unit_id = unitId;
    }
  }

  public class SendKeepAlive : MessageBase
  {
    public bool intensity;
    public uint unit_id;

    public SendKeepAlive(bool intensity, uint unitId)
    {
      this.id = (UInt32)MessageType.KeepAlive;
      this.intensity = intensity;
      this.unit_id = unitId;
    }
  }

  public class SendPing : MessageBase
  {
    public int ping;

    public SendPing(int ping)
    {
      this.id = (UInt32)MessageType.Ping;
      this.ping = ping;
    }
  }

  public class SendStartDfuUpdate : MessageBase
  {
    public bool bootloader;
    public uint unit_id;

    public SendStartDfuUpdate(bool bootloader, uint unitId)
    {
      this.id = (UInt32)MessageType.StartDfuUpdate;
      this.bootloader = bootloader;
      this.unit_id = unitId;
    }
  }

  public class SendPresentationScreen : MessageBase
  {
    public string monitor;
    public int left;
    public int right;
    public int top;
    public int bottom;

    public SendPresentationScreen(MessageType type, string monitor, int left, int right, int top, int bottom)
    {
      this.id = (UInt32)type;
      this.monitor = monitor;
      this.left = left;
      this.right = right;
      this.top = top;
      this.bottom = bottom;
    }
  }

  public class SendHapticFeedback : MessageBase
  {
    public uint intensity;
    public uint unit_id;

    public SendHapticFeedback(uint intensity, uint unitId)
    {
      this.id = (UInt32)MessageType.HapticFeedback;
      this.intensity = intensity;
      this.unit_id = unitId;
    }
  }

  public class SendReceiverCommand : MessageBase
  {
    public string slot_number;

    public SendReceiverCommand(MessageType type, string slotNumber)
    {
      this.id = (UInt32)type;
      this.slot_number = slotNumber;
    }
  }

  public class SendDeviceFirmwareVersionQuery : MessageDeviceBase
  {
    public uint unit_id;

    public SendDeviceFirmwareVersionQuery(uint deviceId, uint unitId, string parentReceiverId, string slotNumber)
    {
      this.id = (UInt32)MessageType.DeviceFirmwareVersionQuery;
      this.device_id = deviceId;
      this.unit_id = unitId;
      this.parent_receiver_id = parentReceiverId;
      this.slot_number = slotNumber;
    }
  }

  public class SendBatteryStatusQuery : MessageBase
  {
    public uint device_id;
    public uint unit_id;

    public SendBatteryStatusQuery(uint deviceId, uint unitId)
    {
      this.id = (UInt32)MessageType.BatteryStatusQuery;
      this.device_id = deviceId;
      this.unit_id = unitId;
    }
  }

  public class SendPrimaryEnumerationStatus : MessageBase
  {
    public uint status;
    public bool is_enumerating;

    public SendPrimaryEnumerationStatus(PrimaryEnumerationStatus status, bool isEnumerating)
    {
      this.id = (UInt32)MessageType.PrimaryEnumerationStatus;
      this.status = (uint)status;
      this.is_enumerating = isEnumerating;
    }
  }

  public class SendOnBoardingClosingState : MessageBase
  {
    public string state;

    public SendOnBoardingClosingState(string state)
    {
      this.id = (UInt32)MessageType.OnBoardingClosingState;
      this.state = state;
    }
  }
}
