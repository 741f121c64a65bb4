/*
 * Fixed integer identifiers for named controls: 80, then consecutive 216 to 220.
 */
namespace TaltaRel {
    public enum ControlId : int {
        LeftClick = 80,
        Cursor = 216,
        RightArrow = 217,
        CustomHightlight = 218,
        LeftArrow = 219,
        FocusScreen = 220,
    }
}
