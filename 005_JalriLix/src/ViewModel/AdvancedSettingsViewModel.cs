using System;
using GalaSoft.MvvmLight;
using FenleRix.Util;
using JalriLix.Views;
using Newtonsoft.Json;

namespace JalriLix.ViewModel
{
    /// <summary>
    /// Backs the advanced settings window. settings.json keeps it under "AdvancedSettings", so only
    /// the members marked JsonProperty are written there.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AdvancedSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Class variables
        /// </summary>
        IMainViewModel _mainVm;
        bool _softwareAutoUpdate = true;
        bool _isLockOpen;
        String _lockSlotNumber;

        /// <Summary>
        /// Properties
        /// </Summary>
        public IMainViewModel MainVm
        {
            get { return _mainVm; }
            set { _mainVm = value; }
        }

        public ConnectivityView ConnectivityVw { get; set; }

        [JsonProperty("SoftwareAutoUpdate")]
        public bool SoftwareAutoUpdate
        {
            get { return _softwareAutoUpdate; }
            set
            {
                _softwareAutoUpdate = value;
                RaisePropertyChanged(() => SoftwareAutoUpdate);
            }
        }

        /// <summary>
        /// Opens the lock of the receiver in the given slot, so a presenter can pair with it.
        /// </summary>
        public void StartPairing(String slotNumber)
        {
            Logger.Instance.LogDebug(String.Format("AdvancedSettingsViewModel: StartPairing slot '{0}'", slotNumber));
            _isLockOpen = true;
            _lockSlotNumber = slotNumber;
            MainVm.IpcCommunicator.StartPairing(slotNumber);
        }

        public void Unpair(String slotNumber)
        {
            Logger.Instance.LogDebug(String.Format("AdvancedSettingsViewModel: Unpair slot '{0}'", slotNumber));
            MainVm.IpcCommunicator.StartUnpair(slotNumber);
        }

        /// <summary>
        /// Closes the lock only when StartPairing opened it and no close has been reported since.
        /// </summary>
        public void CheckLock_CloseIfNecessary()
        {
            if (_isLockOpen)
            {
                Logger.Instance.LogDebug(String.Format("AdvancedSettingsViewModel: closing the lock of slot '{0}'", _lockSlotNumber));
                MainVm.IpcCommunicator.CloseLock(_lockSlotNumber);
                MarkLockClosed();
            }
        }

        public void MarkLockClosed()
        {
            _isLockOpen = false;
            _lockSlotNumber = null;
        }
    }
}
