/*
 * The three highlight modes; HighlightOption carries one of them as its EnumId.
 */
namespace JalriLix.ViewModel
{
    public enum HighlightEnum
    {
        Spotlight,
        Magnify,
        Circle
    }
}
