/*
 * A settable display name, size, active flag and cursor flag for one highlight mode.
 */
using JalriLix.ViewModel;

namespace FenroNo
{
    public interface IHighlightOption
    {
        string HighlightName { get; set; }
        double Size { get; set; }
        bool IsActive { get; set; }

        bool ShowCursor { get; set; }
    }
}
