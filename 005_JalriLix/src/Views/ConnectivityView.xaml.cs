/*
 * Drives the connectivity page's pairing flow as a small state machine held in PairingState.
 * Button clicks and device or receiver-lock events from the main view model and its IPC
 * communicator move it between states. The Loaded handler caches the view models and subscribes
 * the handlers, and OnClosing removes the same handlers, so Loaded must run before any of them can
 * fire. Most device handlers branch on the current state. Transitions show one of several child
 * panels through ShowUiElement, hide the empty-receiver window, and open or close a receiver lock
 * through AdvancedSettingsViewModel. _bIgnoreNextTimeout lets ShowError drop a lock timeout that
 * arrives after the flow has been reset.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using FenleRix.IPC.Types;
using FenleRix.Util;
using TaltaRel;
using static TaltaRel.Interop;
using JalriLix.Converters;
using JalriLix.ViewModel;
using Utils;
using Localization = JalriLix.Properties.Resources;

namespace JalriLix.Views
{
    //The states that the pairing machine moves through
    public enum PairingState
    {
        /// <summary>
        /// Resting state that ResetView and hiding the view return to; device events here only
        /// adjust tabs or show the empty-receiver window.
        /// </summary>
        Init,
        /// <summary>
        /// Set by StartUnifiedPairing before it looks at the receiver count; it stays set if that
        /// method shows the already-paired or new-receiver panel.
        /// </summary>
        UserRequestsUnifiedPairing,
        /// <summary>
        /// Entered only in TransitionToStartPairing, after the slot to pair has been recorded.
        /// </summary>
        UnifiedPairingStarted,      // Waiting for spinning wheel
        /// <summary>
        /// Set by TransitionToPairingSuccessful; a later receiver arrival or presenter departure
        /// calls ResetView.
        /// </summary>
        PairingSuccesful,
        /// <summary>
        /// Set by StartBluetoothPairing; any presenter arrival in this state checks the
        /// connectivity tab, and a Bluetooth-type arrival can complete pairing.
        /// </summary>
        BluetoothPairingStarted,
        BluetoothPairingEnd,
        /// <summary>
        /// Set by ShowError for lock errors it does not drop or redirect; no handler here leaves it
        /// except through ResetView or the visibility change.
        /// </summary>
        Error,
    };

    public partial class ConnectivityView : UserControl
    {
        #region private fields
        /// <summary>
        /// Set to true only when one of the two-button instruction panels is shown. A presenter
        /// arrival counts as a successful pairing only while it is true, and it is cleared on
        /// success, on reset and on hide, so one instruction screen yields at most one success.
        /// </summary>
        private bool deviceImageShown = false;
        /// <summary>
        /// Read from DataContext in the Loaded handler and again in OnClosing; many methods use it
        /// without a null check, so they rely on Loaded having found an AdvancedSettingsViewModel.
        /// </summary>
        private AdvancedSettingsViewModel AdvancedSettingsVm;
        /// <summary>
        /// Assigned only in the Loaded handler, and only when the advanced settings view model has
        /// a MainVm.
        /// </summary>
        private IMainViewModel _mainVm;
        /// <summary>
        /// True after a reset, hide or multiple-receiver abort. ShowError then treats a Timeout
        /// lock error as a leftover from the abandoned lock: it clears the flag and resets instead
        /// of showing an error. Every step that really starts pairing sets it back to false, so a
        /// timeout during a live attempt is reported.
        /// </summary>
        private bool _bIgnoreNextTimeout;

        /// <summary>
        /// Slot passed to StartPairing; OnPresenterArrived compares it with an arriving presenter's
        /// ParentReceiverId. It is cleared on receiver departure, lock error, hide,
        /// multiple-receiver abort and success.
        /// </summary>
        private string _pairingReceiverSlotNumber = null;
        private PairingState _pairingState;
        #endregion //private fields

        #region public properties
        /// <summary>
        /// The setter only stores a changed value and raises no change notification, so bindings do
        /// not see state changes.
        /// </summary>
        public PairingState PairingState
        {
            get { return _pairingState; }
            set
            {
                if (_pairingState != value)
                {
                    _pairingState = value;
                }
            }
        }
        #region dependency properties
        // SpotlightPairedMessageProperty:  Property definition to hold value of the "device has successfully paired to spotlight" message. 
        public static readonly DependencyProperty SpotlightPairedMessageProperty =
            DependencyProperty.Register("SpotlightPairedMessage", typeof(string), typeof(ConnectivityView),
                new UIPropertyMetadata(string.Empty));

        //SpotlightPairedMessage: Wraps SpotlightPairedMessageProperty. 
        public const string SpotlightPairedMessagePropertyName = "SpotlightPairedMessage";


        /// <summary>
        /// SpotlightPairedMessageProperty:  Property hold value of the "device has successfully paired to Spotlight" message. 
        /// </summary>
        public string SpotlightPairedMessage
        {
            get
            {
                // Backed by SpotlightPairedMessageProperty, whose default is an empty string.
                return (string)GetValue(SpotlightPairedMessageProperty);
            }
            set
            {
                SetValue(SpotlightPairedMessageProperty, value);
            }
        } 
        #endregion //dependency properties
        #endregion //public properties

        #region public methods

        /// <summary>
        /// The view models are read from DataContext in the Loaded handler, not here, so the
        /// constructor only hooks Loaded and sets the starting state.
        /// </summary>
        public ConnectivityView()
        {
            // Static counter shared by every instance in the process, raised once per
            // construction.
            ++_windowCount;

            InitializeComponent();
            Loaded += ConnectivityView_Loaded;
            PairingState = PairingState.Init;
            deviceImageShown = false;
        }

        private static uint _windowCount = 0;
        #endregion //public methods
        #region private methods
        /// <summary>
        /// Does nothing unless DataContext is a non-design-mode AdvancedSettingsViewModel. It
        /// registers this view as the model's ConnectivityVw, caches MainVm, and subscribes the
        /// device and lock handlers only when an IpcCommunicator exists.
        /// </summary>
        private void ConnectivityView_Loaded(object sender, RoutedEventArgs e)
        {
            AdvancedSettingsVm = this.DataContext as AdvancedSettingsViewModel;
            if ( AdvancedSettingsVm != null && !AdvancedSettingsVm.IsInDesignMode)
            {
                AdvancedSettingsVm.ConnectivityVw = this;
                if (AdvancedSettingsVm.MainVm != null)
                {
                    this._mainVm = AdvancedSettingsVm.MainVm;

                    // For the MainWindow the ConnectivityView always IsVisible.  So you 
                    // need some new event that determines why the window is going away or
                    // being made visible. 
                    // The main window has this, but unfortunately only for it's control and not
                    // for this control.  So I need some way to communicate to the connectivity
                    // control, is this becoming visible or becoming invisible
                    // main window has an event called:   OnShowAdvancedSettings()

                    IsVisibleChanged += ConnectivityView_IsVisibleChanged;

                    // Arrival, departure and selection events come from the main view model, while
                    // lock and radio events come from the communicator itself; OnClosing removes
                    // the same set.
                    if (_mainVm.IpcCommunicator != null)
                    {
                        // Now if you want to take some action as to the results of Receiver Opening
                        _mainVm.EmptyReceiverArrived += new EventHandler<DeviceArrivedEventArgs>(IpcCommunicator_OnEmptyReceiverArrived);
                        _mainVm.ReceiverArrived += new EventHandler<DeviceArrivedEventArgs>(IpcCommunicator_ReceiverArrived);
                        _mainVm.ReceiverDeparted += new EventHandler<DeviceDepartedEventArgs>(IpcCommunicator_ReceiverDeparted);
                        _mainVm.PresenterArrived += new EventHandler<DeviceArrivedEventArgs>(IpcCommunicator_OnPresenterArrived);
                        _mainVm.PresenterDeparted += new EventHandler<DeviceDepartedEventArgs>(IpcCommunicator_OnPresenterDeparted);
                        _mainVm.IpcCommunicator.OpenLockError += new EventHandler<ReceiverLockErrorEventArgs>(IpcCommunicator_OpenLockError);
                        _mainVm.IpcCommunicator.OpenLockClosed += new EventHandler<ReceiverLockErrorEventArgs>(IpcCommunicator_OpenLockClosed);
                        _mainVm.IpcCommunicator.OpenLockOpen += new EventHandler<ReceiverLockErrorEventArgs>(IpcCommunicator_OpenLockOpen);
                        _mainVm.IpcCommunicator.BluetoothRadioStatus += IpcCommunicator_BluetoothRadioStatus;
                        this._mainVm.SelectedDeviceChanged += MainVm_SelectedDeviceChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the Loaded and visibility handlers; the device and lock handlers are
        /// removed by OnClosing, so both calls are needed to detach fully.
        /// </summary>
        public void Dispose()
        {
            this.Loaded -= ConnectivityView_Loaded;
            IsVisibleChanged -= ConnectivityView_IsVisibleChanged;
        }

        /// <summary>
        /// Removing with new delegate instances works because delegates compare equal when their
        /// target and method match, so each call unhooks the handler added in Loaded.
        /// </summary>
        public void OnClosing()
        {
            AdvancedSettingsVm = this.DataContext as AdvancedSettingsViewModel;
            if ((AdvancedSettingsVm != null) && (!AdvancedSettingsVm.IsInDesignMode) && (_mainVm != null) && (_mainVm.IpcCommunicator != null))
            {
                _mainVm.EmptyReceiverArrived -= new EventHandler<DeviceArrivedEventArgs>(IpcCommunicator_OnEmptyReceiverArrived);
                _mainVm.ReceiverArrived -= new EventHandler<DeviceArrivedEventArgs>(IpcCommunicator_ReceiverArrived);
                _mainVm.ReceiverDeparted -= new EventHandler<DeviceDepartedEventArgs>(IpcCommunicator_ReceiverDeparted);
                _mainVm.PresenterArrived -= new EventHandler<DeviceArrivedEventArgs>(IpcCommunicator_OnPresenterArrived);
                _mainVm.PresenterDeparted -= new EventHandler<DeviceDepartedEventArgs>(IpcCommunicator_OnPresenterDeparted);
                _mainVm.IpcCommunicator.OpenLockError -= new EventHandler<ReceiverLockErrorEventArgs>(IpcCommunicator_OpenLockError);
                _mainVm.IpcCommunicator.OpenLockClosed -= new EventHandler<ReceiverLockErrorEventArgs>(IpcCommunicator_OpenLockClosed);
                _mainVm.IpcCommunicator.OpenLockOpen -= new EventHandler<ReceiverLockErrorEventArgs>(IpcCommunicator_OpenLockOpen);
                _mainVm.IpcCommunicator.BluetoothRadioStatus -= IpcCommunicator_BluetoothRadioStatus;
                _mainVm.SelectedDeviceChanged -= MainVm_SelectedDeviceChanged;
            }
        }

        /// <summary>
        /// Reads the control's Visibility property rather than e.NewValue. Becoming visible resets
        /// to the initial panel. Otherwise the flow is cleared without showing a panel, and the
        /// pending slot number is also dropped.
        /// </summary>
        private void ConnectivityView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Visibility == Visibility.Visible)
            {
                ResetView();
            }
            else
            {
                // Set before the lock is closed so that a Timeout from the abandoned lock is
                // dropped by ShowError.
                _bIgnoreNextTimeout = true;

                PairingState = PairingState.Init;
                AdvancedSettingsVm.CheckLock_CloseIfNecessary();
                _pairingReceiverSlotNumber = null;
                deviceImageShown = false;
                if (_mainVm.EmptyReceiverView != null)
                {
                    _mainVm.EmptyReceiverView.Hide();
                }

            }
        }

        /// <summary>
        /// Any selection other than UsbBaffin moves the advanced settings window to the
        /// connectivity tab.
        /// </summary>
        private void MainVm_SelectedDeviceChanged(object sender, EventArgs e)
        {
            if (_mainVm.DeviceTypeSelected != DeviceTypeSelected.UsbBaffin)
            {
                _mainVm.AdvancedSettingsWindow.ShowConnectivityTab();
            }
        }

        private void IpcCommunicator_BluetoothRadioStatus(object sender, BluetoothRadioStatusEventArgs e)
        {
        }

        /// <summary>
        /// In Init a bare receiver brings up the empty-receiver window. While the user has asked
        /// for unified pairing, pairing is retried if the receiver count is acceptable. Once
        /// pairing has started, the same window is shown again as the waiting indicator. Other
        /// states ignore the event.
        /// </summary>
        private void IpcCommunicator_OnEmptyReceiverArrived(object sender, DeviceArrivedEventArgs e)
        {
            if (e!= null)
            {
                uint receiverCount = _mainVm.CountReceivers;

                if (this.PairingState == PairingState.Init)
                {
                    if (_mainVm.EmptyReceiverView != null)
                    {
                        _mainVm.EmptyReceiverView.ShowWindow();
                    }
                }
                else if (this.PairingState == PairingState.UserRequestsUnifiedPairing)
                {
                    if (ReceiverCountIsGood_HandleIfBad(ConnectionType.Unifying))
                    {
                        StartUnifiedPairing();
                    }
                }
                else if (this.PairingState == PairingState.UnifiedPairingStarted) 
                {
                    if( (ReceiverCountIsGood_HandleIfBad(ConnectionType.Unifying)) 
                         &&  (_mainVm.EmptyReceiverView!=null))
                    {
                        // show spinning wheel
                        _mainVm.EmptyReceiverView.ShowWindow();
                    }
                }
                else if (this.PairingState == PairingState.BluetoothPairingStarted)
                {
                }
                else if (this.PairingState == PairingState.PairingSuccesful)
                {
                }
                else if (this.PairingState == PairingState.Error)
                {
                }

            }
        }

        /// <summary>
        /// Reacts to a receiver with paired devices. In Init it may move to the connectivity tab;
        /// during a unified pairing request it shows the already-paired panel; once pairing has
        /// started it only re-checks the receiver count; after a success it resets.
        /// </summary>
        private void IpcCommunicator_ReceiverArrived(object sender, DeviceArrivedEventArgs e)
        {
            if (e!= null)
            {
                uint receiverCount = _mainVm.CountReceivers;

                if (this.PairingState == PairingState.Init)
                {
                    // The tab switch happens when the active device is a Baffin receiver, or when
                    // no Spotlight receivers remain, and only if one of the pointer, vibration or
                    // connectivity tabs is checked.
                    if (_mainVm.ActiveDevice != null && DeviceHelpers.IsBaffinReceiver(_mainVm.ActiveDevice.DeviceId))
                    {
                        // IsChecked is a nullable bool, so comparing with true treats an unknown
                        // state as unchecked.
                        if (_mainVm.AdvancedSettingsWindow.PointerTab.IsChecked == true ||
                            _mainVm.AdvancedSettingsWindow.VibrationTab.IsChecked == true ||
                            _mainVm.AdvancedSettingsWindow.ConnectivityTab.IsChecked == true)
                        {
                            _mainVm.AdvancedSettingsWindow.ShowConnectivityTab();
                        }
                    }
                    else if (_mainVm.SpotlightReceiverCount == 0)
                    {
                        if (_mainVm.AdvancedSettingsWindow.PointerTab.IsChecked == true ||
                            _mainVm.AdvancedSettingsWindow.VibrationTab.IsChecked == true ||
                            _mainVm.AdvancedSettingsWindow.ConnectivityTab.IsChecked == true)
                        {
                            _mainVm.AdvancedSettingsWindow.ShowConnectivityTab();
                        }
                    }
                }
                else if (this.PairingState == PairingState.UserRequestsUnifiedPairing)
                {
                    if (ReceiverCountIsGood_HandleIfBad(ConnectionType.Unifying))
                    {
                        // Proceeds only when the arriving slot is already a key in the device
                        // list. The active device is tested first, then every listed device whose
                        // parent is this slot.
                        if (_mainVm.DeviceListReader.ContainsKey(e.SlotNumber))
                        {
                            if ( _mainVm.ActiveDevice != null && _mainVm.ActiveDevice.ParentReceiverId != null && _mainVm.ActiveDevice.ParentReceiverId == e.SlotNumber)
                            {
                                TransitionToAlreadyPaired(e);
                            }                
                            else
                            {
                                // sometimes we will receive a device arrived event for the 
                                // receiver that still has the same slot number as the device
                                // in the device list, so we need to look up that device
                                foreach (DeviceArrivedEventArgs eventArgs in _mainVm.DeviceListReader.Values)
                                {
                                    if (eventArgs.ParentReceiverId != null && eventArgs.ParentReceiverId == e.SlotNumber)
                                    {
                                        // Each matching entry calls the transition again with the
                                        // receiver's own arguments e, so the panel is chosen from
                                        // the receiver's DeviceId, not the listed device's.
                                        TransitionToAlreadyPaired(e);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (this.PairingState == PairingState.UnifiedPairingStarted)
                {
                    // The return value is not used; the call matters only for its abort when too
                    // many receivers are present.
                    ReceiverCountIsGood_HandleIfBad(ConnectionType.Unifying);
                }
                else if (this.PairingState == PairingState.BluetoothPairingStarted)
                {
                    // Don't care if receivers arrive when dongles are rearranged
                }
                else if (this.PairingState == PairingState.PairingSuccesful)
                {
                    // A receiver arriving after a success returns the page to its starting view.
                    ResetView();
                }
                else if (this.PairingState == PairingState.Error)
                {                    
                }
            }
        }

        /// <summary>
        /// The cleanup runs before the null check on e and in every state: it hides the
        /// empty-receiver window once no receivers remain, forgets the pairing slot and closes any
        /// open lock. In both unified states pairing is then restarted, so StartUnifiedPairing
        /// re-evaluates the receivers. For example, with none left it shows PairNewReceiver.
        /// </summary>
        private void IpcCommunicator_ReceiverDeparted(object sender, DeviceDepartedEventArgs e)
        {
            uint receiverCount = _mainVm.CountReceivers;

            if (receiverCount == 0 && _mainVm.EmptyReceiverView != null)
            {
                _mainVm.EmptyReceiverView.Hide();
            }

            _pairingReceiverSlotNumber = null;
            AdvancedSettingsVm.CheckLock_CloseIfNecessary();

            if (e != null)
            {
                if (this.PairingState == PairingState.Init)
                {
                    // Only in Init does a departure change tabs, and only for the last Spotlight
                    // receiver.
                    ChangeTabShownIfNoLongerSpotlight(e);
                }
                else if (this.PairingState == PairingState.UserRequestsUnifiedPairing)
                {
                    StartUnifiedPairing();
                }
                else if (this.PairingState == PairingState.UnifiedPairingStarted)
                {
                    StartUnifiedPairing();
                }
                else if (this.PairingState == PairingState.BluetoothPairingStarted)
                {
                }
                else if (this.PairingState == PairingState.PairingSuccesful)
                {
                }
            }
        }

        /// <summary>
        /// Detects a finished pairing. In Init it returns to the initial panel. After a unified
        /// pairing start, a presenter whose ParentReceiverId matches the slot being paired, or else
        /// the first receiver's slot, counts as success. In the Bluetooth state a Bluetooth-type
        /// presenter counts. Each success also requires deviceImageShown.
        /// </summary>
        private void IpcCommunicator_OnPresenterArrived(object sender, DeviceArrivedEventArgs e)
        {
            if (e != null)
            {
                uint receiverCount = _mainVm.CountReceivers;

                if (this.PairingState == PairingState.Init)
                {
                    ShowUiElement(InitialView);  
                }
                else if (this.PairingState == PairingState.UserRequestsUnifiedPairing)
                {
                }
                else if (this.PairingState == PairingState.UnifiedPairingStarted)
                {
                    // With more than one receiver the arrival is not matched; the count check
                    // shows MultipleReceiversDetected and abandons the lock instead.
                    if (receiverCount > 1)
                    {
                        ReceiverCountIsGood_HandleIfBad(ConnectionType.Unifying);
                    }
                    else
                    {
                        // Example: pairing slot "2" and a presenter with ParentReceiverId "2"
                        // succeeds here; a mismatch falls through to the FirstReceiver comparison
                        // below.
                        if ((_pairingReceiverSlotNumber != null) &&
                            (e.ParentReceiverId != null) && (e.ParentReceiverId != "") &&
                            (e.ParentReceiverId == _pairingReceiverSlotNumber))
                        {
                            // Success is accepted only after OpenLockOpen has shown the
                            // instruction panel; clearing the flag afterwards stops a second
                            // arrival from repeating the transition.
                            if (deviceImageShown)
                            {
                                _pairingReceiverSlotNumber = null;
                                // The receiver message is used here, whereas the Bluetooth branch
                                // below sets a different localized message before the same
                                // transition.
                                SpotlightPairedMessage = Localization.Connection_Your_SPOTLIGHT_Receiver;
                                TransitionToPairingSuccessful(e);
                                deviceImageShown = false;
                            }
                        }
                        else
                        {
                            // It can take a few seconds before the presenter becomes aware that there
                            // is a receiver so the parent receiver id is empty while that is happening
                            // in that case the receiver is most likely the slot that _mainVm.FirstReceiver is 
                            // points to and we should have already updated _pairingReceiverSlotNumber
                            if (_mainVm.FirstReceiver != null)
                            {
                                if ((e.ParentReceiverId != null) &&
                                    (e.ParentReceiverId == _mainVm.FirstReceiver.SlotNumber))
                                {
                                    if (deviceImageShown)
                                    {
                                        _pairingReceiverSlotNumber = null;
                                        SpotlightPairedMessage = Localization.Connection_Your_SPOTLIGHT_Receiver;
                                        TransitionToPairingSuccessful(e);
                                        deviceImageShown = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (this.PairingState == PairingState.BluetoothPairingStarted)
                {
                    // if we were expecting a Bluetooth presenter, that's what connected
                    if ((e.ConnectivityType == ConnectionType.Bluetooth)
                        || (e.ConnectivityType == ConnectionType.BluetoothLowEnergy)
                        || (e.ConnectivityType == ConnectionType.StandardBluetooth))
                    {
                        // The same deviceImageShown gate as in the unified branch, here armed by
                        // ShowTwoButtonsBluetooth.
                        if (deviceImageShown)
                        {
                            SpotlightPairedMessage = Localization.Connection_Your_SPOTLIGHT_Bluetooth;
                            TransitionToPairingSuccessful(e);
                            deviceImageShown = false;
                        }
                    }
                    // Runs for any presenter arriving in the Bluetooth state, whether or not it
                    // completed pairing.
                    if (AdvancedSettingsVm != null && _mainVm != null && _mainVm.AdvancedSettingsWindow != null)
                    {
                        _mainVm.AdvancedSettingsWindow.ConnectivityTab.IsChecked = true;
                    }
                }
                else if (this.PairingState == PairingState.PairingSuccesful)
                {
                    //  We don't care
                }
                else if (this.PairingState == PairingState.Error)
                {
                }
            }
        }

        /// <summary>
        /// Only a departure after a success has an effect: it returns the page to the initial view.
        /// </summary>
        private void IpcCommunicator_OnPresenterDeparted(object sender, DeviceDepartedEventArgs e)
        {
            if (e != null)
            {
                if (this.PairingState == PairingState.Init)
                {
                    // do nothing
                }
                else if (this.PairingState == PairingState.UserRequestsUnifiedPairing)
                {
                    // do nothing
                }
                else if (this.PairingState == PairingState.UnifiedPairingStarted)
                {
                    // do nothing
                }
                else if (this.PairingState == PairingState.BluetoothPairingStarted)
                {
                    // do nothing
                }
                else if (this.PairingState == PairingState.PairingSuccesful)
                {
                    ResetView();
                }
                else if (this.PairingState == PairingState.Error)
                {
                }
            }
        }

        /// <summary>
        /// An opened lock means the receiver is ready to pair. With a first receiver present the
        /// USB instructions are shown; otherwise the Bluetooth instructions are shown and the
        /// system Bluetooth settings window is opened. Either way deviceImageShown is armed.
        /// </summary>
        private void IpcCommunicator_OpenLockOpen(object sender, ReceiverLockErrorEventArgs e)
        {
            if (_mainVm.FirstReceiver != null)
            {
                ShowTwoButtonsUSB();
            }
            else
            {
                ShowTwoButtonsBluetooth();
            }
        }

        /// <summary>
        /// Tells the view model that the lock is closed and logs the slot number that the event
        /// carries.
        /// </summary>
        private void IpcCommunicator_OpenLockClosed(object sender, ReceiverLockErrorEventArgs e)
        {
            AdvancedSettingsVm.MarkLockClosed();
            Logger.Instance.LogDebug(string.Format("Receieved the OpenLockClosed event for device with slot# {0}", e.SlotNumber));
        }

        /// <summary>
        /// The lock is treated as closed and the pairing slot is forgotten before ShowError decides
        /// whether the error is shown, redirected or dropped.
        /// </summary>
        private void IpcCommunicator_OpenLockError(object sender, ReceiverLockErrorEventArgs e)
        {

            this._pairingReceiverSlotNumber = null;
            AdvancedSettingsVm.MarkLockClosed();

            Logger.Instance.LogError( e.Error.ToString() );
            ShowError(e);
        }
        #region buttonClicks

        /// <summary>
        /// Runs the same entry point as a receiver departure in the unified states, so the receiver
        /// count decides which panel appears.
        /// </summary>
        private void Unified_OnUnifiedButtonClick(object sender, EventArgs e)
        {
            StartUnifiedPairing();
        }

        /// <summary>
        /// Public so other code can start Bluetooth pairing as if the button had been pressed.
        /// </summary>
        public void Bluetooth_OnBluetoothButtonClick(object sender, EventArgs e)
        {
            StartBluetoothPairing(true);
        }

        private void Unpair_Click(object sender, RoutedEventArgs e)
        {
            // Cleared so that a timeout during the pairing started below is reported instead of
            // dropped.
            _bIgnoreNextTimeout = false;

            // close the window explaining that you need to plug in the receiver
            if (_mainVm.EmptyReceiverView != null)
            {
                _mainVm.EmptyReceiverView.Hide();
            }

            DeviceArrivedEventArgs receiver = _mainVm.FirstReceiver;

            // Nothing happens without a first receiver. Otherwise that receiver's slot is
            // unpaired, and after a 300 ms pause pairing starts with an empty slot number.
            if (receiver != null)
            {
                AdvancedSettingsVm.Unpair(receiver.SlotNumber);

                // Wait 300ms to allow unpairing to complete before putting up the pairing device view
                Thread.Sleep(300); // milliseconds
                TransitionToStartPairing("");
            }
        }
        #endregion //buttonClicks               
        #region helper functions

        /// <summary>
        /// Internal entry point for the settings back button; Back_Click routes through it as well.
        /// </summary>
        internal void OnSettingsBackButtonClicked()
        {
            ResetView();
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            OnSettingsBackButtonClicked();
        }
        #region pairing start

        //PairingState.Init
        public void ResetView()
        {

            // Set before the lock is closed, so a Timeout raised by the abandoned lock brings
            // ShowError back here instead of to the error panel.
            _bIgnoreNextTimeout = true;

            PairingState = PairingState.Init;
            AdvancedSettingsVm.CheckLock_CloseIfNecessary();

            deviceImageShown = false;

            if (_mainVm.EmptyReceiverView != null)
            {
                _mainVm.EmptyReceiverView.Hide();
            }               

            // The only place the reset shows a panel; the visibility-change path performs the same
            // reset without this step.
            ShowUiElement(InitialView);
        }

        //PairingState.UserRequestsUnifiedPairing
        public void StartUnifiedPairing()
        {
            // The state is set before the receiver count is examined, so events raised while this
            // runs see the unified request state.
            _bIgnoreNextTimeout = false;
            PairingState = PairingState.UserRequestsUnifiedPairing;

            uint receiverCount = _mainVm.CountReceivers;
            // Example: two receivers show MultipleReceiversDetected; none shows PairNewReceiver;
            // one with zero paired devices starts pairing on its slot; one with paired devices
            // shows the already-paired panel.
            if (receiverCount > 1)
            {
                ReceiverCountIsGood_HandleIfBad(ConnectionType.Unifying);
            }
            else if (receiverCount == 0)
            {
                if (_mainVm.EmptyReceiverView != null)
                {
                    _mainVm.EmptyReceiverView.Hide();
                }
                ShowUiElement(PairNewReceiver);
            }
            else if (receiverCount == 1)
            {
                // FirstReceiver is used without a null check, relying on CountReceivers being 1
                // here.
                uint count = _mainVm.FirstReceiver.PairingDevicesCount;

                if (count == 0)
                {
                    TransitionToStartPairing(_mainVm.FirstReceiver.SlotNumber);
                }
                else
                {
                    TransitionToAlreadyPaired(_mainVm.FirstReceiver);
                }
            }
        }

        //PairingState.BluetoothPairingStarted
        public void StartBluetoothPairing( bool bNeedToEnableBluetooth = true)
        {
            // Only sets the state and shows the Bluetooth instructions; success is later detected
            // in OnPresenterArrived.
            _bIgnoreNextTimeout = false;
            PairingState = PairingState.BluetoothPairingStarted;
            ShowTwoButtonsBluetooth(); 
        }
        #endregion //pairing start

        #region common pair
        //  Common pairing events:
        private void ShowUiElement(UIElement uiElement)
        {
            //The ConnectivityView container was having a sizing issue when PushTwoButtonsToPairBluetooth UserControl was the visible control.  Shoehorned in show after hidding other controls to get around sizing issue.
            if (uiElement.Visibility != Visibility.Visible)
            {
                // When the target is already visible nothing changes. Otherwise every listed panel
                // except the target is set to Hidden, which keeps its layout space, and the target
                // is shown last.
                if (uiElement != InitialView)
                {
                    InitialView.Visibility = Visibility.Hidden;
                }
                if (uiElement != PushTwoButtonsToPairBluetoothPresenter)
                {
                    PushTwoButtonsToPairBluetoothPresenter.Visibility = Visibility.Hidden;
                }
                if (uiElement != PushTwoButtonsToPairUsbPresenter)
                {
                    PushTwoButtonsToPairUsbPresenter.Visibility = Visibility.Hidden;
                }
                if (uiElement != SpotlightPresenterPaired)
                {
                    SpotlightPresenterPaired.Visibility = Visibility.Hidden;
                }
                if (uiElement != BaffinPresenterPaired)
                {
                    BaffinPresenterPaired.Visibility = Visibility.Hidden;
                }
                if (uiElement != SpotlightPresenterAlreadyPaired)
                {
                    SpotlightPresenterAlreadyPaired.Visibility = Visibility.Hidden;
                }
                if (uiElement != BaffinPresenterAlreadyPaired)
                {
                    BaffinPresenterAlreadyPaired.Visibility = Visibility.Hidden;
                }
                if (uiElement != PairingError)
                {
                    PairingError.Visibility = Visibility.Hidden;
                }
                if (uiElement != PairNewReceiver)
                {
                    PairNewReceiver.Visibility = Visibility.Hidden;
                }
                if (uiElement != MultipleReceiversDetected)
                {
                    MultipleReceiversDetected.Visibility = Visibility.Hidden;
                }
                uiElement.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Checks run in order. A receiver unplugged during a unified pairing start returns to
        /// PairNewReceiver. A Timeout while _bIgnoreNextTimeout is set resets the page.
        /// UnsupportedDevice is dropped. Every other error sets the Error state, shows the error
        /// panel with a localized header and text, and reports the error name to analytics.
        /// </summary>
        private void ShowError(ReceiverLockErrorEventArgs receiverOpenLockErrorEventArgs)
        {
            // this happens when you move your receiver from it's current slot to another slot
            if (receiverOpenLockErrorEventArgs.Error == OpenLockError.ReceiverUnplugged)
            {
                if (this.PairingState == PairingState.UnifiedPairingStarted)
                {
                    //  Lets just abort the attempted Unify pairing and return to original view
                    if (_mainVm.EmptyReceiverView != null)
                    {
                        _mainVm.EmptyReceiverView.Hide();
                    }
                    ShowUiElement(PairNewReceiver);
                    return;
                }
                else if (this.PairingState == PairingState.BluetoothPairingStarted)
                {
                }
            }
            // this happens when you switch back and forth between advanced settings and the slides
            // there's a race condition because the lock is for some reason getting released after the
            // window loses focus.  that will cause the lock to be locked again after some 3-4 seconds
            // by checking to see if what we actually intended to open this lock we can silently
            // and ignore this error
            if ((receiverOpenLockErrorEventArgs.Error == OpenLockError.Timeout) && (_bIgnoreNextTimeout))
            {
                // The flag is consumed here, so only one stale timeout is dropped per reset.
                _bIgnoreNextTimeout = false;
                ResetView();
                return;
            }
            else if (receiverOpenLockErrorEventArgs.Error == OpenLockError.UnsupportedDevice)
            {
                return;
            }

            // The state changes before the panel is shown, so device events that arrive meanwhile
            // are handled as Error, where most handlers do nothing.
            this.PairingState = PairingState.Error;

            ShowUiElement(PairingError);

            // The header stays the generic error text for every case except Timeout. An error
            // without a case below leaves the description empty.
            string header = Localization.ERROR;
            string errorDescription = "";
            switch (receiverOpenLockErrorEventArgs.Error)
            {
                case OpenLockError.ConnectionSequenceTimeout:
                    errorDescription = Localization.ConnectionError_ConnectionSequenceTimeout;
                    break;
                case OpenLockError.DeviceOutOfMemory:
                    errorDescription = Localization.ConnectionError_DeviceOutOfMemory;
                    break;
                case OpenLockError.ReceiverOutOfMemory:
                    errorDescription = Localization.ConnectionError_ReceiverOutOfMemory;
                    break;
                case OpenLockError.Timeout:
                    header = Localization.PairingTimeout_Header;
                    errorDescription = Localization.ConnectionError_Timeout;
                    // Appending the presenter type that failed to the error message
                    DeviceTypeSelectedToTextConverter converter = new DeviceTypeSelectedToTextConverter();
                    // The converter is a multi-value converter that receives the selected device
                    // type, the constant 10 and the active device; its result is appended to the
                    // timeout text.
                    object[] values = new object[3];
                    values[0] = _mainVm.DeviceTypeSelected;
                    values[1] = 10;
                    values[2] = _mainVm.ActiveDevice;
                    
               
                    // Called directly rather than through a binding, with null target type,
                    // parameter and culture.
                    var text = converter.Convert(values, null, null, null);

                    // For the UsbHyperion selection the view model's BaffinExtendedModelId is set
                    // to 10 after the text has been built.
                    if (_mainVm.DeviceTypeSelected == DeviceTypeSelected.UsbHyperion)
                    {
                        _mainVm.BaffinExtendedModelId = 10;
                    }

                    // String concatenation calls ToString on the converter result, and a null
                    // result adds nothing.
                    errorDescription = errorDescription + text; // Append the text.
                    break;
                case OpenLockError.TooManyDevices:
                    errorDescription = Localization.ConnectionError_TooManyDevices;
                    break;
                case OpenLockError.UnsupportedDevice:
                    errorDescription = Localization.ConnectionError_UnsupportedDevice;
                    break;
                case OpenLockError.ReceiverUnplugged:
                    errorDescription = Localization.ConnectionError_UnpluggedReceiver;
                    break;
            }
            // Header and text are written after the error panel has been made visible.
            this.AdvancedSettingsError.ErrorHeader = header;
            this.AdvancedSettingsError.ErrorText = errorDescription;

            // The enum name of the error is sent, for example "Timeout".
            UIToAnalyticsMethods.SendAdvancedSettings_Connection_Failure(receiverOpenLockErrorEventArgs.Error.ToString());

        }

        private void ShowTwoButtonsUSB()
        {
            _bIgnoreNextTimeout = false;
            // Arms success detection in OnPresenterArrived for the unified path.
            deviceImageShown = true;
            _mainVm.AdvancedSettingsWindow.ShowConnectivityTab();
            ShowUiElement(PushTwoButtonsToPairUsbPresenter);
        }

        private void ShowTwoButtonsBluetooth()
        {
            _bIgnoreNextTimeout = false;
            deviceImageShown = true;
            // The system Bluetooth settings window is opened each time these instructions are
            // shown, including when OpenLockOpen fires with no first receiver.
            BLEHelper.OpenBluetoothSettingsWindow();
            ShowUiElement(PushTwoButtonsToPairBluetoothPresenter);
        }

        #endregion //common pair
        #region helpers

        /// <summary>
        /// Moves to the connectivity tab when the departing device is a Spotlight receiver, no
        /// Spotlight receivers remain, and a pointer, vibration or connectivity tab is checked.
        /// </summary>
        void ChangeTabShownIfNoLongerSpotlight( DeviceDepartedEventArgs e)
        {
            if (e == null)
                return;

            if (_mainVm == null || _mainVm.AdvancedSettingsWindow == null)
                return;

            if (DeviceHelpers.IsSpotlightReceiver(e.DeviceId) && _mainVm.SpotlightReceiverCount == 0)
            {
                if (_mainVm.AdvancedSettingsWindow.PointerTab.IsChecked == true ||
                    _mainVm.AdvancedSettingsWindow.VibrationTab.IsChecked == true ||
                    _mainVm.AdvancedSettingsWindow.ConnectivityTab.IsChecked == true)
                {
                    _mainVm.AdvancedSettingsWindow.ShowConnectivityTab();
                }
            }
        }

        #region unifiedFunctions

        /// <summary>
        /// Hides the empty-receiver window, records the slot, clears the ignore flag and sets
        /// UnifiedPairingStarted before asking the view model to start pairing, so lock and
        /// presenter events that follow see the new state and slot.
        /// </summary>
        private void TransitionToStartPairing(string slotNumber)
        {
            // close the window explaining that you need to plug in the receiver
            if (_mainVm.EmptyReceiverView != null)
            {
                _mainVm.EmptyReceiverView.Hide();
            }

            this._pairingReceiverSlotNumber = slotNumber;
            _bIgnoreNextTimeout = false;

            PairingState = PairingState.UnifiedPairingStarted;

            AdvancedSettingsVm.StartPairing(slotNumber);
        }

        /// <summary>
        /// Leaves PairingState unchanged, so the flow stays in UserRequestsUnifiedPairing while the
        /// already-paired panel is shown.
        /// </summary>
        private void TransitionToAlreadyPaired(DeviceArrivedEventArgs e)
        {
            // close the window explaining that you need to plug in the receiver
            if (_mainVm.EmptyReceiverView != null)
            {
                _mainVm.EmptyReceiverView.Hide();
            }

            // Spotlight is tested before Baffin; any other device falls back to the initial panel.
            if (DeviceHelpers.IsSpotlight(e.DeviceId)) 
            {
                ShowUiElement(SpotlightPresenterAlreadyPaired);
            }
            else if(DeviceHelpers.IsBaffin(e.DeviceId))
            {
                ShowUiElement(BaffinPresenterAlreadyPaired);
            }
            else
            {
                ShowUiElement(InitialView);
            }
        }

        /// <summary>
        /// The state is set first, then the page moves to the connectivity tab, and the panel is
        /// chosen from the presenter's DeviceId in the same order as the already-paired panel.
        /// </summary>
        private void TransitionToPairingSuccessful(DeviceArrivedEventArgs e)
        {
            this.PairingState = PairingState.PairingSuccesful;

            // close the window explaining that you need to plug in the receiver
            if (_mainVm.EmptyReceiverView != null)
            {
                _mainVm.EmptyReceiverView.Hide();
            }

            _mainVm.AdvancedSettingsWindow.ShowConnectivityTab();

            if (DeviceHelpers.IsSpotlight(e.DeviceId))
            {
                ShowUiElement(SpotlightPresenterPaired);
            }
            else if(DeviceHelpers.IsBaffin(e.DeviceId))
            {
                ShowUiElement(BaffinPresenterPaired);
            }
            else
            {
                ShowUiElement(InitialView);
            }
        }

        /// <summary>
        /// Allows one receiver for receiver-based pairing and none for the three Bluetooth types.
        /// Only a surplus fails: for Unifying, 2 receivers return false and abort, while 0 or 1
        /// return true.
        /// </summary>
        private bool ReceiverCountIsGood_HandleIfBad(ConnectionType connectionType)
        {
            bool retVal = true;
            uint receiverCount = _mainVm.CountReceivers;

            // pairing khepri with nexus is on a single receiver, so there is only one dongle
            uint weWantReceiverCount = 1;
            if( connectionType == ConnectionType.StandardBluetooth
                || connectionType == ConnectionType.Bluetooth
                || connectionType == ConnectionType.BluetoothLowEnergy)
            {
                weWantReceiverCount = 0;
            }

            if (receiverCount > weWantReceiverCount)
            {
                retVal = false;
                // The abort closes the lock, forgets the slot and arms _bIgnoreNextTimeout, so the
                // timeout from the abandoned lock is dropped rather than shown.
                AdvancedSettingsVm.CheckLock_CloseIfNecessary();
                _pairingReceiverSlotNumber = null;
                _bIgnoreNextTimeout = true;

                ShowUiElement(MultipleReceiversDetected);
                if (_mainVm.EmptyReceiverView != null)
                {
                    _mainVm.EmptyReceiverView.Hide();
                }
            }

            return retVal;
        }
        #endregion //unifiedFunctions
        #endregion //helpers
        #endregion //helper functions
        #endregion //private methods
    }
}
