/*
 * Shares six names with FirmwareUpdateStatesEnum but in a different order, so converting between
 * them by number gives mismatched values.
 */
using FenroNo;

namespace JalriLix.ViewModel
{
    public enum VisualStatesEnum
    {
        UpdateIsAvailable,
        Updating,
        PlugInReceiver,
        UpdateError,
        LowBatteryError,
        SpotlightUpdated,
        None
      
    }
}
