/*
 * The device power state; Active is explicitly 0, so it is the default.
 */
namespace JalriLix.ViewModel
{
    public enum DeviceStatus
    {
        Active = 0,
        Inactive,
        Sleeping
    }
}
