/*
 * Code-behind for a dialog control that fills its title, body, action and cancel texts, preferring
 * configured strings for the current culture and falling back to built-in resource strings. The
 * body is built as a plain run followed by a hyperlink, and clicking the link opens its URI
 * through the shell. The action button opens a download page in the browser. Both buttons report a
 * click to analytics for each listed non-Presenter device, or send one zero-id click when no
 * devices are listed. The viewmodel these handlers need is read from DataContext on Loaded, so
 * they skip that work if Loaded has not run.
 */
using FenleRix.Util;
using TaltaRel;
using JalriLix.ViewModel;
using JalriLix.Util;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JalriLix.Views
{
    public partial class DownloadKiros : UserControl
    {
        // reference to the UI viewmodel.
        private MainViewModel vm = null;

        public DownloadKiros()
        {
            // Must run before UpdateDialogWithConfigurableStrings, because that method writes into
            // the named XAML elements, which exist only after InitializeComponent.
            InitializeComponent();

            // event handler when user control loaded.
            this.Loaded += DownloadKiros_Loaded;

            //Update message with configurable strings
            UpdateDialogWithConfigurableStrings();
        }

        #region methods
        /// <summary>
        /// Event handler when user control loaded.
        /// </summary>
        private void DownloadKiros_Loaded(object sender, RoutedEventArgs e)
        {
            // assign the main tool UI viewmodel instance
            vm = (MainViewModel)DataContext;
        }


        /// <summary>
        /// Build text block with link
        /// </summary>
        private void BuildBodyTextWithLink(string regularText, string linkText)
        {
            // Appends to the TextBlock's existing inlines rather than replacing them. Each text
            // path in the constructor calls this once, so the body appears once, as regularText
            // immediately followed by the link.
            Run regularRun = new Run(regularText);

            // Define a hyperlink
            Hyperlink hyperlink = new Hyperlink(new Run(linkText))
            {
                NavigateUri = new Uri("https://www.vendor.example/software/options-plus.html#supported-devices"),
                Style = (Style)FindResource("DownloadKirosSupportedDevicesLink"),
            };

            // Handle the hyperlink click event
            hyperlink.RequestNavigate += Hyperlink_RequestNavigate;

            // Add the run and hyperlink to the TextBlock
            DownloadKirosTextBlock.Inlines.Add(regularRun);
            DownloadKirosTextBlock.Inlines.Add(hyperlink);
        }


        /// <summary>
        /// Update Dialog with default strings.
        /// </summary>
        private void UpdateDialogWithDefaultStrings()
        {
            bool IsLite = false;

            // Update message for Default.
            string title = IsLite ? Properties.Resources.DownloadKirosTitleTextLite : Properties.Resources.DownloadKirosTitleText;
            string body = IsLite ? Properties.Resources.DownloadKirosBodyTextLite : Properties.Resources.DownloadKirosBodyText;
            // The link text has no Lite variant, so the same resource is used either way.
            string bodylink = Properties.Resources.DownloadKirosBodyLinkText;
            string action = IsLite ? Properties.Resources.DownloadKirosActionButtonTextLite : Properties.Resources.DownloadKirosActionButtonText;
            string cancel = IsLite ? Properties.Resources.DownloadKirosCancelButtonTextLite : Properties.Resources.DownloadKirosCancelButtonText;

            DownloadKirosTitle.Text = title;
            DownloadKirosButton.Text = action;
            DownloadKirosCancelButton.Text = cancel;
            BuildBodyTextWithLink(body, bodylink);
        }


        /// <summary>
        /// Update Dialog with configurable dialog strings.
        /// </summary>
        private void UpdateDialogWithConfigurableStrings()
        {
            // When localization cannot be loaded, every string comes from the built-in resources
            // instead.
            if (ConfigDialogHelper.LoadLocalization())
            {
                // Check the value with culture
                CultureObject culture = CultureHelper.Instance.CultureObject;
                // All five lookups use the same culture code, read once from CultureHelper.
                string title = ConfigDialogHelper.GetString("DownloadDialogHeaderText", culture.FullNameCode);
                string body = ConfigDialogHelper.GetString("DownloadDialogBodyText", culture.FullNameCode);
                string bodylink = ConfigDialogHelper.GetString("DownloadDialogLinkText", culture.FullNameCode);
                string action = ConfigDialogHelper.GetString("DownloadDialogActionButton", culture.FullNameCode);
                string cancel = ConfigDialogHelper.GetString("DownloadDialogCancelButtonText", culture.FullNameCode);

                // If even one of the five strings is empty, all five are replaced by defaults and
                // the method returns, so the dialog never shows a mix of configured and default
                // texts.
                if (title == String.Empty || body == String.Empty || bodylink == String.Empty || action == String.Empty || cancel == String.Empty)
                {
                    UpdateDialogWithDefaultStrings();
                    return;
                }

                // Update message for Configurable
                DownloadKirosTitle.Text = title;
                DownloadKirosButton.Text = action;
                DownloadKirosCancelButton.Text = cancel;
                BuildBodyTextWithLink(body, bodylink);
            }
            else
            {
                UpdateDialogWithDefaultStrings();
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Launch default browser when hyperlink clicked.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // UseShellExecute lets the shell open the URL with the default browser; a URL is not
            // an executable file, so starting it without the shell would fail.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = e.Uri.AbsoluteUri,
                UseShellExecute = true
            });

            // Marks the event handled so no further handler processes this navigation request.
            e.Handled = true;
        }


        /// <summary>
        /// Event handler when download button clicked.
        /// </summary>
        private void DownloadKirosButton_Click(object sender, RoutedEventArgs e)
        {
            // Opening the page is attempted first. A failure is only logged and does not stop the
            // analytics below from being sent.
            try
            {
                //Launch browser
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.vendor.example/software/options-plus.html") { UseShellExecute = true });
            }
            catch (Exception)
            {
                Logger.Instance.LogDebug("Failed to open download Options+ link");
            }

            // vm is assigned only in the Loaded handler; before that, no analytics event is sent.
            if (vm != null)
            {
                Dictionary<string, DeviceArrivedEventArgs> deviceListReader = vm.DeviceListReader;

                Dictionary<string, DeviceArrivedEventArgs>.ValueCollection valueColl = deviceListReader.Values;
                // With no listed devices, one event is still sent, with device id, unit id and
                // extended model id all zero.
                if (valueColl.Count == 0)
                {
                    UIToAnalyticsMethods.SendKirosMessage_Click_Event("download_dialog", "download_dialog_click",
                        EOLDialogElementId.DownloadKirosActionButton, (uint)0, (uint)0, 0);
                    return;
                }
                // One event is sent per non-Presenter device. For example, three devices of which
                // one is a Presenter yield two events, and a list holding only Presenters yields
                // none.
                foreach (DeviceArrivedEventArgs d in valueColl)
                {
                    if (d.DeviceType != FenleRix.IPC.Types.DeviceType.Presenter)
                    {
                        UIToAnalyticsMethods.SendKirosMessage_Click_Event("download_dialog", "download_dialog_click",
                        EOLDialogElementId.DownloadKirosActionButton, d.DeviceId, d.UnitId, d.ExtendedModelId);

                    }
                }
            }
        }


        /// <summary>
        /// Event handler when cancel button clicked.
        /// </summary>
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            // vm stays null until Loaded runs; without it there is no counter to reset.
            vm?.ResetLaunchCounter();
            // Runs after the counter reset and before the analytics, whether or not vm is set.
            UIRefresh.RaiseEvent("");

            if (vm != null)
            {
                Dictionary<string, DeviceArrivedEventArgs> deviceListReader = vm.DeviceListReader;

                Dictionary<string, DeviceArrivedEventArgs>.ValueCollection valueColl = deviceListReader.Values;
                // Mirrors the download button's reporting but uses the cancel event name and
                // element id: one zero-id event for an empty list, otherwise one event per
                // non-Presenter device.
                if (valueColl.Count == 0)
                {
                    UIToAnalyticsMethods.SendKirosMessage_Click_Event("download_dialog", "download_dialog_cancel_click",
                        EOLDialogElementId.DownloadKirosCancel, (uint)0, (uint)0, 0);
                    return;
                }
                foreach (DeviceArrivedEventArgs d in valueColl)
                {
                    if (d.DeviceType != FenleRix.IPC.Types.DeviceType.Presenter)
                    {
                        UIToAnalyticsMethods.SendKirosMessage_Click_Event("download_dialog", "download_dialog_cancel_click",
                        EOLDialogElementId.DownloadKirosCancel, d.DeviceId, d.UnitId, d.ExtendedModelId);
                    }
                }
            }
        }
        #endregion

    }
}
