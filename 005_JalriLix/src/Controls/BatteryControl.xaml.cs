using System.Windows;
using System.Windows.Controls;

namespace JalriLix.Controls
{
    /// <summary>
    /// Interaction logic for BatteryControl.xaml
    /// </summary>
    public partial class BatteryControl : UserControl
    {
        /// <summary>
        /// The registration below uses this constant, so the name bindings and property-changed
        /// checks see stays the same as the registered property name.
        /// </summary>
        public const string IsLightBackgroundPropertyName = "IsLightBackground";
        /// <summary>
        /// Bindable property for <see cref="BatteryStatusUi"/>
        /// </summary>
        public static DependencyProperty BatteryStatusUiProperty = DependencyProperty.Register("BatteryStatusUi", typeof(BatteryStatusUi), typeof(BatteryControl), new FrameworkPropertyMetadata(BatteryStatusUi.Full));

        /// <summary>
        /// Current battery status
        /// </summary>
        public BatteryStatusUi BatteryStatusUi
        {
            // WPF bindings and styles go through the registered property, not this wrapper, so
            // keep the getter and setter to GetValue and SetValue only.
            get { return (BatteryStatusUi)GetValue(BatteryStatusUiProperty); }
            set { SetValue(BatteryStatusUiProperty, value); }
        }

        /// <summary>
        /// Is the current theme for the UI light?
        /// </summary>
        public bool IsLightBackground
        {
            // Defaults to false from the metadata, so the control shows its dark-theme look until
            // a binding sets it.
            get { return (bool)GetValue(IsLightBackgroundProperty); }
            set { SetValue(IsLightBackgroundProperty, value); }
        }

        /// <summary>
        /// Lets us use <see cref="IsLightBackground"/> as a bindable <see cref="DependencyProperty"/>
        /// </summary>
        public static readonly DependencyProperty IsLightBackgroundProperty =
            DependencyProperty.Register(IsLightBackgroundPropertyName, typeof(bool), typeof(BatteryControl), new UIPropertyMetadata(false));

        /// <summary>
        /// Creates a new control for displaying battery status
        /// </summary>
        public BatteryControl()
        {
            // Loads the XAML; bound values only show once this has built the visual tree.
            InitializeComponent();
        }
    }
}
