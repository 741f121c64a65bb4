/*
 * The steps of a firmware update flow and its three error outcomes.
 */
namespace JalriLix.ViewModel
{
    public enum FirmwareUpdateStatesEnum
    {
        UpdateIsAvailable,
        Updating,
        SpotlightUpdated,
        PlugInReceiver,
        UpdateError,
        LowBatteryError,
        OutOfRangeError
    }
}
