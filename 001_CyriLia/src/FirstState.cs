/*
 * Makes the first routing decision two seconds after the opening animation, using Spotlight and
 * Baffin availability and the number of empty receivers. A Baffin-only setup, or empty receivers
 * with neither device available, hands off to the main UI. The hand-off records the choice, posts
 * SelectDefaultDeviceType to the UI window, shows the main menu, restores settings and shuts this
 * application down. The remaining cases record SpotlightOnly or Unknown and move to Splash. With
 * App.forceFullPath set, the empty-receiver branch is skipped and only the Baffin, Spotlight and
 * both-present cases are tested.
 */
using FenleRix.Util;
using TaltaRel;
using System;
using System.Linq;
using System.Windows;

namespace CyriLia
{
    internal sealed class FirstState : OnboardingState
    {
        public FirstState(Onboarding onboarding)
            : base(onboarding)
        {
        }

        public override void AnimationCompleted()
        {
            base.AnimationCompleted();

            StartTimer(2000);
        }

        protected override void OnTimer()
        {
            Logger.Instance.LogDebug(string.Format("In First State with SpotlightDeviceAvailable:{0} BaffinDeviceAvailable:{1} EmptyReceiversCount:{2}", Onboarding.SpotlightDeviceAvailable, Onboarding.BaffinDeviceAvailable, Onboarding.EmptyReceivers.Count()));
            // Under forceFullPath, when neither device is available none of these branches is
            // taken, and the return keeps the normal checks below from running.
            if (App.forceFullPath)
            {
                if (Onboarding.SpotlightDeviceAvailable == false && Onboarding.BaffinDeviceAvailable == true)
                {
                    Logger.Instance.LogDebug("In First State -> Baffin");
                    Onboarding.DevicePickedByUser = Interop.DeviceTypeSelected.BaffinOnly;
                    Logger.Instance.LogInfo(string.Format("Device Type Selected in Onboarding :{0}", (IntPtr)Interop.DeviceTypeSelected.BaffinOnly));
                    // The chosen device type travels as the message's wParam, cast to IntPtr, and
                    // lParam is zero.
                    Interop.PostMessage(Interop.GetUIWindowHandle(), (int)ApplicationMessage.SelectDefaultDeviceType, (IntPtr)Interop.DeviceTypeSelected.BaffinOnly, IntPtr.Zero);
                    Onboarding.ShowUIMainMenu();
                    Onboarding.RestoreSettings();
                    // The main menu and settings are handled before Shutdown closes this
                    // application.
                    Application.Current.Shutdown();
                }
                else if (Onboarding.SpotlightDeviceAvailable == true && Onboarding.BaffinDeviceAvailable == false)
                {
                    Onboarding.DevicePickedByUser = Interop.DeviceTypeSelected.SpotlightOnly;
                    Onboarding.SetState(Onboarding.Splash);
                }
                else if (Onboarding.SpotlightDeviceAvailable && Onboarding.BaffinDeviceAvailable)
                {
                    Onboarding.DevicePickedByUser = Interop.DeviceTypeSelected.Unknown;
                    Onboarding.SetState(Onboarding.Splash);
                }
                return;
            }

            // Checked first, so empty receivers with no device select Presenter as the default
            // type instead of reaching the Unknown case at the end.
            if (Onboarding.EmptyReceivers.Count() > 0 && Onboarding.SpotlightDeviceAvailable == false && Onboarding.BaffinDeviceAvailable == false)
            {
                Logger.Instance.LogDebug("In First State -> EmptyReceiver");
                Onboarding.DevicePickedByUser = Interop.DeviceTypeSelected.Presenter;
                Logger.Instance.LogInfo(string.Format("Device Type Selected in Onboarding :{0}", (IntPtr)Interop.DeviceTypeSelected.Presenter));
                Interop.PostMessage(Interop.GetUIWindowHandle(), (int)ApplicationMessage.SelectDefaultDeviceType, (IntPtr)Interop.DeviceTypeSelected.Presenter, IntPtr.Zero);
                Onboarding.ShowUIMainMenu();
                Onboarding.RestoreSettings();
                Application.Current.Shutdown();
            }
            else if (Onboarding.SpotlightDeviceAvailable == false && Onboarding.BaffinDeviceAvailable == true)
            {
                Logger.Instance.LogDebug("In First State -> Baffin");
                Onboarding.DevicePickedByUser = Interop.DeviceTypeSelected.BaffinOnly;
                Logger.Instance.LogInfo(string.Format("Device Type Selected in Onboarding :{0}", (IntPtr)Interop.DeviceTypeSelected.BaffinOnly));
                Interop.PostMessage(Interop.GetUIWindowHandle(), (int)ApplicationMessage.SelectDefaultDeviceType, (IntPtr)Interop.DeviceTypeSelected.BaffinOnly, IntPtr.Zero);
                Onboarding.ShowUIMainMenu();
                Onboarding.RestoreSettings();
                Application.Current.Shutdown();
            }
            else if (Onboarding.SpotlightDeviceAvailable == true && Onboarding.BaffinDeviceAvailable == false)
            {
                Onboarding.DevicePickedByUser = Interop.DeviceTypeSelected.SpotlightOnly;
                Onboarding.SetState(Onboarding.Splash);
            }
            else if (Onboarding.SpotlightDeviceAvailable == true && Onboarding.BaffinDeviceAvailable == true
                || Onboarding.SpotlightDeviceAvailable == false && Onboarding.BaffinDeviceAvailable == false)
            {
                Onboarding.DevicePickedByUser = Interop.DeviceTypeSelected.Unknown;
                Onboarding.SetState(Onboarding.Splash);
            }
        }
    }
}
