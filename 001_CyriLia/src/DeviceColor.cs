namespace CyriLia
{
    /// <summary>
    /// An enum containing all available device colors.
    /// </summary>
    public enum DeviceColor
    {
        /// <summary>
        /// Values are set explicitly, so reordering or adding members keeps each existing color's
        /// number unchanged.
        /// </summary>
        Slate = 0,
        Gold = 1,
        AppleSilver = 2,
        AppleSpaceGrey = 3,
        AppleGold = 4,
        AppleRoseGold = 5,
        Red = 6
    }

    /// <summary>
    /// An enum containing all available receiver colors.
    /// </summary>
    public enum ReceiverColor
    {
        Black = 0,
        White = 1
    }
}
