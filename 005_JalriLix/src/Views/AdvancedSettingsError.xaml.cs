/*
 * Displays an error header and an error text, each kept in a backing field and copied into its own
 * TextBlock.
 */
using System.Windows.Controls;

namespace JalriLix.Views
{
    public partial class AdvancedSettingsError : UserControl
    {
        private string _errorHeader;
        private string _errorText;

        public AdvancedSettingsError()
        {
            InitializeComponent();
        }

        public string ErrorHeader
        {
            get { return _errorHeader; }
            set
            {
                // The TextBlock is written only when the value differs, so setting the same string
                // again leaves the displayed text untouched.
                if (_errorHeader != value)
                {
                    _errorHeader = value;
                    ErrorHeaderTextBlock.Text = value;
                }
            }
        }

        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                if (_errorText != value)
                {
                    _errorText = value;
                    ErrorTextBlock.Text = value;
                }
            }
        }
    }
}
