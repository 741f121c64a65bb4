/*
 * Routes onward from the splash screen two seconds after its animation. Arriving from the feature
 * tour (App.beginTourSkipDevicePicker without App.forceFullPath) goes straight to Introducing.
 * Otherwise device availability decides: neither or both go to DevicePicker, and Spotlight only
 * goes to Introducing. Baffin only hands off to the main UI: it posts SelectDefaultDeviceType,
 * shows the main menu, restores settings and shuts down.
 */
using FenleRix.Util;
using TaltaRel;
using System.Linq;
using System.Windows;

namespace CyriLia
{
	internal sealed class SplashState : OnboardingState
	{
		public SplashState(Onboarding onboarding)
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
			// forceFullPath overrides the tour shortcut, so with both flags set the device checks
			// below still run.
			if ( App.beginTourSkipDevicePicker == true && !App.forceFullPath)
			{
				Logger.Instance.LogDebug(string.Format("User arrived from Feature Tour so setting the state as Introducing state , App.beginTourSkipDevicePicker:{0}", App.beginTourSkipDevicePicker));
				Onboarding.SetState(Onboarding.Introducing);
			}
			else
			{

				Logger.Instance.LogDebug(string.Format("In SplashState with SpotlightDeviceAvailable:{0} BaffinDeviceAvailable:{1} EmptyReceiversCount:{2}", Onboarding.SpotlightDeviceAvailable, Onboarding.BaffinDeviceAvailable, Onboarding.EmptyReceivers.Count()));
				// The empty-receiver count is logged but plays no part in this choice, unlike in
				// FirstState.
				if ((Onboarding.SpotlightDeviceAvailable == false && Onboarding.BaffinDeviceAvailable == false) ||
						(Onboarding.SpotlightDeviceAvailable == true && Onboarding.BaffinDeviceAvailable == true))
				{
					Logger.Instance.LogDebug("In SplashState setting the state to be device picker");
					Onboarding.SetState(Onboarding.DevicePicker);
				}
				else if (Onboarding.SpotlightDeviceAvailable == true && Onboarding.BaffinDeviceAvailable == false)
				{
					Logger.Instance.LogDebug("In SplashState setting the state to be introducing");
					Onboarding.SetState(Onboarding.Introducing);
				}
				else if (Onboarding.SpotlightDeviceAvailable == false && Onboarding.BaffinDeviceAvailable == true)
				{
					Logger.Instance.LogDebug("In SplashState device picked by the user is Baffin");
					Onboarding.DevicePickedByUser = Interop.DeviceTypeSelected.BaffinOnly;
					Logger.Instance.LogInfo(string.Format("Device Type Selected in Onboarding :{0}", (System.IntPtr)Interop.DeviceTypeSelected.BaffinOnly));
					Interop.PostMessage(Interop.GetUIWindowHandle(), (int)ApplicationMessage.SelectDefaultDeviceType, (System.IntPtr)Interop.DeviceTypeSelected.BaffinOnly, System.IntPtr.Zero);
					Onboarding.ShowUIMainMenu();
					Onboarding.RestoreSettings();
					Logger.Instance.LogDebug("In SplashState-> Baffin Device just before sending Application current shutdown command");
					Application.Current.Shutdown();
				}
			}
		}
	}
}
