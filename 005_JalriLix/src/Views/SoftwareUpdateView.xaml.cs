/*
 * A WPF window that shows a software-update notice in the bottom-right corner of the primary
 * screen's working area, keeps itself topmost, and hides itself rather than closing. When its data
 * context becomes a MainViewModel, it listens for that view model's ClosedSoftwareUpdate event and
 * hides in response. After its content renders, it builds the instruction text from a resource
 * string, turning tagged pieces into bold inline blocks with a hand cursor. A press on such a
 * block asks the view model to show the advanced settings about tab, and the release hides the
 * window. Dispose detaches the handlers but does not close the window.
 */
using System;
using JalriLix.Util;
using JalriLix.ViewModel;
using FenleRix.Util;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using JalriLix.Properties;

namespace JalriLix.Views
{
    /// <summary>
    /// Interaction logic for SoftwareUpdateView.xaml
    /// </summary>
    public partial class SoftwareUpdateView : Window, IDisposable
    {
        /// <summary>
        /// Set on each data context change; it is null whenever the data context is not a
        /// MainViewModel.
        /// </summary>
        private MainViewModel _mainViewModel;

        public SoftwareUpdateView()
        {
            InitializeComponent();
            DataContextChanged += SoftwareUpdateView_DataContextChanged;
        }

        private void SoftwareUpdateView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Logger.Instance.LogInfo("SoftwareUpdateView.SoftwareUpdateView_DataContextChanged()");
            _mainViewModel = DataContext as MainViewModel;
            if (_mainViewModel != null)
            {
                _mainViewModel.ClosedSoftwareUpdate += VmClosedSoftwareUpdate;
            }
            else
            {
                Logger.Instance.LogInfo("SoftwareUpdateView.SoftwareUpdateView_DataContextChanged() - data context is null");
            }
        }

        public void CloseWindow()
        {
            Logger.Instance.LogInfo("SoftwareUpdateView.CloseWindow()");

            // Hiding instead of calling Close keeps this instance usable, because ShowWindow can
            // show it again later.
            Visibility = Visibility.Hidden;
        }

        public void ShowWindow()
        {
            // Queued at ApplicationIdle priority, so it runs after any higher-priority dispatcher
            // work already pending, such as layout and rendering.
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                Logger.Instance.LogInfo("SoftwareUpdateView.ShowWindow()");
                Show();

                // The working area excludes the taskbar and is in device pixels, while
                // TransformFromDevice converts it to WPF units. For example, at 150% scaling a
                // corner of (1920, 1040) becomes (1280, 693.33). A 300×200 window then gets Left
                // 960 and Top 493.33.
                var screenWorkingArea = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                var presentationSource = PresentationSource.FromVisual(this);

                // Before the window has a presentation source, it stays where Show put it and is
                // neither moved nor activated.
                if (presentationSource != null && presentationSource.CompositionTarget != null)
                {
                    var matrix = presentationSource.CompositionTarget.TransformFromDevice;
                    var corner = matrix.Transform(new Point(screenWorkingArea.Right,
                        screenWorkingArea.Bottom));
                    Left = corner.X - ActualWidth - 20;
                    Top = corner.Y - ActualHeight;

                    // Visibility is set back to Visible here because CloseWindow may have left the
                    // window Hidden.
                    Visibility = Visibility.Visible;
                    ActivateWindow();
                }
                else
                {
                    Logger.Instance.LogInfo(
                        "SoftwareUpdateView.SoftwareUpdateView_Loaded() - presentation source or composition target is null");
                }
            }));
        }

        private void VmClosedSoftwareUpdate(object sender, EventArgs e)
        {
            Logger.Instance.LogInfo("SoftwareUpdateView.VmClosedSoftwareUpdate()");

            CloseWindow();
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void EventSetter_OnHandler(object sender, MouseButtonEventArgs e)
        {
            Logger.Instance.LogInfo("SoftwareUpdateView.EventSetter_OnHandler()");

            CloseWindow();
        }

        /// <summary>
        /// Re-activate this window when it's deactivated, so the user will not be able to
        /// switch over to other windows until closing this window.
        /// </summary>
        private void SoftwareUpdateView_OnDeactivated(object sender, EventArgs e)
        {
            ActivateWindow();
        }

        private void ActivateWindow()
        {
            Logger.Instance.LogInfo("SoftwareUpdateView.ActivateWindow()");
            // Setting Topmost before Activate keeps the window above other windows when it takes
            // focus.
            Topmost = true;
            Activate();
        }

        public void Dispose()
        {
            DataContextChanged -= SoftwareUpdateView_DataContextChanged;
            if (_mainViewModel != null)
                _mainViewModel.ClosedSoftwareUpdate -= VmClosedSoftwareUpdate;
            Deactivated -= SoftwareUpdateView_OnDeactivated;
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // Tags mark bold, clickable text. "<highlight>About<highlight/> tab." takes the first
            // branch and gives a bold "About" followed by a plain " tab.". "Go to
            // <highlight>About<highlight/> tab." takes the second branch and gives a plain "Go to
            // ", then a bold "About", then a plain " tab.".
            var updateIsAvailablePara = JalriLix.Properties.Resources.Software_Instruction_UpdateIsAvailable;

            var update = JalriLix.Util.UIHelper.FindChild<TextBlock>(this, "SWUpdateInstruction");

            // Clearing first means the inlines come only from the resource string.
            update.Inlines.Clear();
            // Bold, clickable pieces are marked with "<highlight>" and "<highlight/>"; text
            // without "<highlight>" is shown plain.
            if (updateIsAvailablePara.Contains("<highlight>"))
            {
                string[] values = updateIsAvailablePara.Split(new string[] { "<highlight>" }, StringSplitOptions.None);
                // An empty first piece means the string begins with the opening tag. That case is
                // then split on the closing tag instead.
                if (values[0] == "")
                {
                    string[] newvalues = updateIsAvailablePara.Split(new string[] { "<highlight/>" }, StringSplitOptions.None);
                    foreach (var piece in newvalues)
                    {
                        if (piece.Contains("<highlight>"))
                        {

                            // Adding a TextBlock to Inlines wraps it as an inline UI element,
                            // which gives the bold piece its own mouse handlers.
                            var highlightBlock = new TextBlock();
                            highlightBlock.Inlines.Add(new Run(piece.Replace("<highlight>", ""))
                            {
                                FontWeight = FontWeights.Bold,
                                Cursor = Cursors.Hand
                            });
                            highlightBlock.MouseUp += tb_MouseUp;
                            highlightBlock.MouseDown += tb_MouseDown;
                            highlightBlock.TextWrapping = TextWrapping.Wrap;
                            update.Inlines.Add(highlightBlock);
                        }
                        else
                        {
                            update.Inlines.Add(new Run(piece));
                        }

                    }
                    return;
                }
                // Here each piece from the "<highlight>" split that contains "<highlight/>" is
                // made bold up to that tag; the words after it stay plain.
                foreach (var piece in values)
                {
                    if (piece.Contains("<highlight/>"))
                    {

                        var highlightBlock = new TextBlock();
                        highlightBlock.Inlines.Add(new Run(piece.Substring(0, piece.IndexOf("<highlight/>")))
                        {
                            FontWeight = FontWeights.Bold,
                            Cursor = Cursors.Hand
                        });
                        highlightBlock.MouseUp += tb_MouseUp;
                        highlightBlock.MouseDown += tb_MouseDown;
                        highlightBlock.TextWrapping = TextWrapping.Wrap;
                        update.Inlines.Add(highlightBlock);
                        // This is the text after the closing tag: it starts at the tag's index
                        // plus the tag's length.
                        update.Inlines.Add(new Run(piece.Substring(piece.IndexOf("<highlight/>") + "<highlight/>".Length)));
                    }
                    else
                    {
                        update.Inlines.Add(new Run(piece));
                    }
                }
            }
            else
            {
                // A string with no opening tag is shown whole as one plain run.
                update.Inlines.Add(new Run(updateIsAvailablePara));
            }
        }

        private void tb_MouseUp(object sender, MouseButtonEventArgs e)
        {
            CloseWindow();
           
        }
        private void tb_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The press opens the about tab, and the release that follows then hides this window
            // through tb_MouseUp.
            _mainViewModel.ShowAdvancedSettingsAboutTab();
        }

    }
}
