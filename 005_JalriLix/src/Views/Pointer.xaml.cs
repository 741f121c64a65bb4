/*
 * A pointer settings view that reads the currently selected highlight from its view model.
 * Clicking the border toggles that highlight's active state. Clicking the highlight, while it is
 * active, opens the highlight view, records it as the active UI highlight and reports the pane as
 * open to analytics.
 */
using System.Windows;
using System.Windows.Input;
using JalriLix.Controls;
using JalriLix.ViewModel;

namespace JalriLix.Views
{
    public partial class Pointer : NavigatedControl
    {
        private MainViewModel _mainViewModel;
        
        public Pointer()
        {
            this.InitializeComponent();

            this.DataContextChanged += Pointer_DataContextChanged;
        }

        private void Pointer_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The as-cast leaves the field null when the data context is not a MainViewModel.
            _mainViewModel = this.DataContext as MainViewModel;
        }

        private void Highlight_ClickHandler(object sender, MouseButtonEventArgs e)
        {
            // Inactive highlights are ignored, so only an active one can be opened.
            if (_mainViewModel.SelectedHighlight.IsActive)
            {                
                _mainViewModel.GoToHighlightView();
                _mainViewModel.ActiveUIHighlight = _mainViewModel.SelectedHighlight.XmlName;

                UIToAnalyticsMethods.SendActiveSettings_Individual_Pointer_PaneStatus(_mainViewModel.SelectedHighlight.EnumId, "open");
            }
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _mainViewModel.SelectedHighlight.IsActive = !_mainViewModel.SelectedHighlight.IsActive;
        }
    }
}
