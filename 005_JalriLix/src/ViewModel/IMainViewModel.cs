/*
 * A contract for the main view model, which holds the device, window, timer, alert and update
 * state the UI reads and sets. It raises events as receivers and presenters arrive or depart, when
 * enumeration starts and when the selected device changes. It also exposes the device lists, the
 * active device and its ids, and the next and back button actions. It offers calls to open the
 * Advanced Settings tabs, vibrate the device and request a forced update.
 */
using System.Collections.Generic;
using TaltaRel;
using JalriLix.Models;
using FenleRix;
using JalriLix.Views;
using System;
using static TaltaRel.Interop;

namespace JalriLix.ViewModel
{
    
    public interface IMainViewModel
    {
        
        /// <summary>
        /// Arrivals and departures are split by kind: empty receiver, receiver and presenter.
        /// Arrivals carry DeviceArrivedEventArgs and departures carry DeviceDepartedEventArgs, with
        /// no departure event for an empty receiver.
        /// </summary>
        event EventHandler<DeviceArrivedEventArgs>   EmptyReceiverArrived;
        event EventHandler<DeviceArrivedEventArgs>  ReceiverArrived;
        event EventHandler<DeviceDepartedEventArgs> ReceiverDeparted;
        event EventHandler<DeviceArrivedEventArgs>  PresenterArrived;
        event EventHandler<DeviceDepartedEventArgs> PresenterDeparted;
        event EventHandler EnumerationStarted;
        event EventHandler SelectedDeviceChanged;

        bool PORTABLE { get; }
        MainWindow MainWindowRef { get; }
        AdvancedSettingsViewModel AdvancedVm { get; set; }
        JalriLix.Views.AdvancedSettings AdvancedSettingsWindow { get; set; }
        JalriLix.Views.EmptyReceiver EmptyReceiverView { get; }
        IpcCommunicator IpcCommunicator { get; }
        bool IsTrayIconVisible { get; }
        bool IsHiddenMode { get; set; }

        /// <summary>
        /// CountReceivers is a uint while the other two counts are ints, so comparing them needs a
        /// cast.
        /// </summary>
        uint CountReceivers { get; }
        int SpotlightReceiverCount { get; }
        int DeviceTypeCount { get; }
                
        /// <summary>
        /// Spotlight and Baffin devices are listed separately. ActiveDevice can be set, while its
        /// unit id and device id are read-only.
        /// </summary>
        IEnumerable<DeviceArrivedEventArgs> SpotlightDevices { get; }
        IEnumerable<DeviceArrivedEventArgs> BaffinDevices { get; }
        DeviceArrivedEventArgs ActiveDevice { get; set; }
        uint ActiveDeviceUnitId { get; }
        uint ActiveDeviceId { get; }
 
        string Firmware(DeviceArrivedEventArgs device);
        DeviceTypeSelected DeviceTypeSelected { get; }
        int BaffinExtendedModelId { get; set; }
        DeviceTypeSelected ActiveDeviceOrReceiver { get; }
        DeviceStatus DeviceStatus { get; set; }
        /// <summary>
        /// The device list is a dictionary keyed by a string, and it can only be read.
        /// </summary>
        Dictionary<string, DeviceArrivedEventArgs> DeviceListReader { get; }
        DeviceArrivedEventArgs FirstReceiver { get; }
        DeviceArrivedEventArgs EmptyReceiver { get; }
        string CustomActionHeader { get; set; }
        TimerEnum CurrentTimerSelection { get; set; }
        /// <summary>
        /// The next button and the back button each keep their own CustomActionEnum choice.
        /// </summary>
        CustomActionEnum CurrentCustomActionSelection { get; set; }
        CustomActionEnum CurrentBackButtonActionSelection { get; set; }
        FenleRix.IPC.Types.BatteryStatus IpcBatteryStatus { get; set; }
        bool IsTimerEnabled { get; set; }

        /// <summary>
        /// Countdown alerts are an array for each TimerEnum value, while clock alerts are a single
        /// array.
        /// </summary>
        Dictionary<TimerEnum, CountdownAlert[]> CountdownAlerts { get; set; }
        ClockAlert[] ClockAlerts { get; set; }

        bool IsDeviceInDFUMode { get; set; }
        bool Software_UpToDate { get; set; }
        bool UserRequestedCheckNow { get; set; }
        bool FirmwareUpdateClose { get; set; }
        bool IsUpdateReportExpected { get; }
        bool SuppressAnalytics { get; set; }
 
        bool IsMainVmInitializing { get; set; }

        /// <summary>
        /// Both Dispose and Cleanup are exposed, and this interface defines no order between them.
        /// </summary>
        void Dispose();
        void Cleanup();
        void ShowAdvancedSettingsAboutTab();
        void ShowAdvancedSettingsConnectivityTab(bool isPairNow);
        void VibrateDevice();
        void SetForceUpdateRequested();
    }
}
