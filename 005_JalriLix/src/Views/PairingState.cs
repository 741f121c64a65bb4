namespace JalriLix.Views
{
    /// <summary>
    /// Unifying and Bluetooth pairing each have their own started state, and success is shared by
    /// both.
    /// </summary>
    public enum PairingState
    {
        Init, Error, UserRequestsUnifiedPairing, UnifiedPairingStarted, PairingSuccesful, BluetoothPairingStarted
    }
}
