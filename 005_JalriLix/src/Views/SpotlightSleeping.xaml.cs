/*
 * A sleeping-device view whose back control only raises MultiDeviceBackButtonActionsClicked, with
 * itself as sender, leaving the handling of going back to whoever subscribes.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalriLix.Views
{
    public partial class SpotlightSleeping : UserControl
    {
        public event System.EventHandler MultiDeviceBackButtonActionsClicked;

        public SpotlightSleeping()
        {
            this.InitializeComponent();
        }

        private void MultiDeviceBackButtonHandler(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Without a subscriber the click does nothing; subscribers receive null event args.
            if (MultiDeviceBackButtonActionsClicked != null)
            {
                MultiDeviceBackButtonActionsClicked(this, null);
            }
        }
    }
}
