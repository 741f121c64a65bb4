using System.Windows;
using System.Windows.Controls;

namespace JalriLix.Controls
{
    /// <summary>
    /// Interaction logic for TimerMenuItem.xaml
    /// </summary>
    public partial class TimerMenuItem : UserControl
    {
        /// <summary>
        /// Can the item be selected to change the current selection
        /// </summary>
        public static DependencyProperty IsItemEnabledProperty =
            DependencyProperty.Register("IsItemEnabled", typeof(bool), typeof(TimerMenuItem), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// The text displayed for this menu item
        /// </summary>
        public static DependencyProperty ItemTextProperty =
            DependencyProperty.Register("ItemText", typeof(string), typeof(TimerMenuItem), new FrameworkPropertyMetadata("Error loading option"));

        /// <summary>
        /// Can the item be selected to change the current selection
        /// </summary>
        public bool IsItemEnabled
        {
            // Defaults to false, so an item can't be selected unless a binding turns it on.
            get { return (bool)GetValue(IsItemEnabledProperty); }
            set { SetValue(IsItemEnabledProperty, value); }
        }

        /// <summary>
        /// The text displayed for this menu item
        /// </summary>
        public string ItemText
        {
            // A missing binding shows the default "Error loading option" text instead of an empty
            // entry.
            get { return (string)GetValue(ItemTextProperty); }
            set { SetValue(ItemTextProperty, value); }
        }

        /// <summary>
        /// Constructs a new timer menu item
        /// </summary>
        public TimerMenuItem()
        {
            // The XAML elements bind to the properties above, so they must be registered before
            // this runs.
            InitializeComponent();
        }
    }
}
