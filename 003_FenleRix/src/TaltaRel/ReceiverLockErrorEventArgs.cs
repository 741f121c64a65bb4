/*
 * Routed event data describing a lock error: the lock state and error, plus the receiver, slot and
 * device involved; the constructor fills every property, and the public setters leave each one
 * writable afterwards.
 */
using System.Windows;
using FenleRix.IPC.Types;

namespace TaltaRel
{
  public class ReceiverLockErrorEventArgs : RoutedEventArgs
  {
    public OpenLockState State { get; set; }

    public OpenLockError Error { get; set; }

    public string ParentReceiverId { get; set; }

    public string SlotNumber { get; set; }

    public string DeviceName { get; set; }

    public uint DeviceId { get; set; }

    /// <summary>
    /// deviceId comes before deviceName here, unlike the property order; the base RoutedEventArgs
    /// gets no routed event, so the raiser must set one.
    /// </summary>
    public ReceiverLockErrorEventArgs(OpenLockState state, OpenLockError error, string parentReceiverId, string slotNumber, uint deviceId, string deviceName)
    {
      this.State = state;
      this.Error = error;
      this.ParentReceiverId = parentReceiverId;
      this.SlotNumber = slotNumber;
      this.DeviceId = deviceId;
      this.DeviceName = deviceName;
    }
  }
}
