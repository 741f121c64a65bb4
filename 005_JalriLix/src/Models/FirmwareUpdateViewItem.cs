using System.Windows;
using System.Windows.Controls;

namespace JalriLix.Models
{
    /// <summary>
    /// One panel of the update pop-up; the pop-up's visual states show one item at a time. The
    /// instruction text is a dependency property, so the panel's content can bind to it.
    /// </summary>
    public class FirmwareUpdateViewItem : ContentControl
    {
        public static readonly DependencyProperty InstructionTextProperty =
            DependencyProperty.Register("InstructionText", typeof(string), typeof(FirmwareUpdateViewItem));

        public string InstructionText
        {
            get { return (string)GetValue(InstructionTextProperty); }
            set { SetValue(InstructionTextProperty, value); }
        }
    }
}
