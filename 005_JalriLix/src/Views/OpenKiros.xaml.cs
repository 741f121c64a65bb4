/*
 * Backs a dialog that offers to launch a companion application or quit. Its four texts are set in
 * the constructor. They come from localized configuration when every string is available and from
 * resource strings otherwise. The view model is captured only once the control has loaded. Both
 * buttons use it to send one analytics click event per non-dongle device, then launch the program
 * or shut the application down.
 */
using FenleRix.Util;
using TaltaRel;
using JalriLix.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace JalriLix.Views
{
    /// <summary>
    /// Interaction logic for OpenKiros.xaml
    /// </summary>
    public partial class OpenKiros : UserControl
    {
        public OpenKiros()
        {
            InitializeComponent();
            // vm stays null until Loaded fires, so a click before then sends no analytics.
            Loaded += OpenKiros_Loaded;
            UpdateDialogWithConfigurableStrings();
        }

        private MainViewModel vm;

        private void OpenKiros_Loaded(object sender, RoutedEventArgs e)
        {
            // The direct cast throws if the DataContext is some other type, and a null DataContext
            // leaves vm null.
            vm = (MainViewModel)this.DataContext;
        }

        private void UpdateDialogWithDefaultStrings()
        {
            bool isLiteLocale = false;
            string title = isLiteLocale ? Properties.Resources.OpenKirosTitleTextLite : Properties.Resources.OpenKirosTitleText;
            string body = isLiteLocale ? Properties.Resources.OpenKirosBodyTextLite : Properties.Resources.OpenKirosBodyText;
            string actionButton = isLiteLocale ? Properties.Resources.OpenKirosActionButtonTextLite : Properties.Resources.OpenKirosActionButtonText;
            string exitButton = isLiteLocale ? Properties.Resources.OpenKirosCancelButtonTextLite : Properties.Resources.OpenKirosCancelButtonText;
            OpenKirosTitle.Text = title;
            OpenKirosButton.Text = actionButton;
            ExitButton.Text = exitButton;
            OpenKirosBody.Text = body;
        }

        private void UpdateDialogWithConfigurableStrings()
        {
            // All-or-nothing: if localization cannot load, or any one of the four strings comes
            // back empty, every text falls back to the defaults, so configured and default wording
            // never mix.
            if (ConfigDialogHelper.LoadLocalization())
            {
                CultureObject culture = CultureHelper.Instance.CultureObject;
                string title = ConfigDialogHelper.GetString("OpenDialogHeaderText", culture.FullNameCode);
                string body = ConfigDialogHelper.GetString("OpenDialogBodyText", culture.FullNameCode);
                string actionButton = ConfigDialogHelper.GetString("OpenDialogActionButtonText", culture.FullNameCode);
                string exitButton = ConfigDialogHelper.GetString("OpenDialogCancelButtonText", culture.FullNameCode);
                if (title == string.Empty || body == string.Empty || actionButton == string.Empty || exitButton == string.Empty)
                {
                    UpdateDialogWithDefaultStrings();
                    return;
                }
                OpenKirosTitle.Text = title;
                OpenKirosButton.Text = actionButton;
                ExitButton.Text = exitButton;
                OpenKirosBody.Text = body;
            }
            else
            {
                UpdateDialogWithDefaultStrings();
            }
        }

        private void OpenKirosButton_Click(object sender, RoutedEventArgs e)
        {
            // A failed launch is only logged, and the analytics below still run either way.
            try
            {
                string path = @"C:\Program Files\FenleRixPlus\fenlerixplus.exe";
                Process.Start(path);
            }
            catch (Exception)
            {
                Logger.Instance.LogDebug("Failed to launch Options+");
            }
            if (vm != null)
            {
                Dictionary<string, DeviceArrivedEventArgs> deviceListReader = vm.DeviceListReader;
                Dictionary<string, DeviceArrivedEventArgs>.ValueCollection dictionaryValues = deviceListReader.Values;
                // With no devices known, one event is sent with zero ids so the click is still
                // recorded.
                if (dictionaryValues.Count == 0)
                {
                    UIToAnalyticsMethods.SendKirosMessage_Click_Event("open_dialog", "open_dialog_click", EOLDialogElementId.OpenKirosActionButton, 0U, 0U, 0);
                }
                else
                {
                    foreach (DeviceArrivedEventArgs deviceArrivedEventArgs in dictionaryValues)
                    {
                        // Dongles are skipped, so with a dongle and a mouse connected one event is
                        // sent, and with only dongles none is.
                        if (deviceArrivedEventArgs.DeviceType != FenleRix.IPC.Types.DeviceType.Dongle)
                        {
                            UIToAnalyticsMethods.SendKirosMessage_Click_Event("open_dialog", "open_dialog_click", EOLDialogElementId.OpenKirosActionButton, deviceArrivedEventArgs.DeviceId, deviceArrivedEventArgs.UnitId, deviceArrivedEventArgs.ExtendedModelId);
                        }
                    }
                }
            }
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                Dictionary<string, DeviceArrivedEventArgs> deviceListReader = vm.DeviceListReader;
                Dictionary<string, DeviceArrivedEventArgs>.ValueCollection dictionaryValues = deviceListReader.Values;
                // Same reporting rules as the action button: one zero-id event when the list is
                // empty, otherwise one per non-dongle device.
                if (dictionaryValues.Count == 0)
                {
                    UIToAnalyticsMethods.SendKirosMessage_Click_Event("open_dialog", "open_dialog_exit_click", EOLDialogElementId.OpenKirosExit, 0U, 0U, 0);
                }
                else
                {
                    foreach (DeviceArrivedEventArgs deviceArrivedEventArgs in dictionaryValues)
                    {
                        if (deviceArrivedEventArgs.DeviceType != FenleRix.IPC.Types.DeviceType.Dongle)
                        {
                            UIToAnalyticsMethods.SendKirosMessage_Click_Event("open_dialog", "open_dialog_exit_click", EOLDialogElementId.OpenKirosExit, deviceArrivedEventArgs.DeviceId, deviceArrivedEventArgs.UnitId, deviceArrivedEventArgs.ExtendedModelId);
                        }
                    }
                }
            }
            // Shutdown comes after the analytics calls so the exit click is reported before the
            // application ends, and it runs even when vm is null.
            Application.Current.Shutdown();
        }
    }
}
