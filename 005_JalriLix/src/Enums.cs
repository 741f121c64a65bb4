/*
 * Declares two integer-backed enums of identifiers. Json.NET reads and writes FeatureControlId by
 * member name rather than by number, through StringEnumConverter. EOLDialogElementId numbers four
 * dialog elements.
 */
namespace JalriLix
{
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json;

    [JsonConverter(typeof(StringEnumConverter))]
    public enum FeatureControlId
    {
        LeftClick = 80,

        DoubleLeftClick = 223,

        HoldNext = 218,

        RightArrow = 217,

        Pointer = 216,

        LeftArrow = 219,

        HoldBack = 220,

        Cursor = 15,

        LaserButton = 251,

        LaserButtonLongPress = 252
    }

    public enum EOLDialogElementId
    {
        OpenKirosExit = 1,
        OpenKirosActionButton = 2,
        DownloadKirosCancel = 3,
        DownloadKirosActionButton = 4
    }
}
