/*
 * Opens the Bluetooth settings window after its animation and gives the user 60 seconds to pair
 * before raising PairingTimeout. If receiver 50494 or presenter 439555 arrives first, it moves on
 * early: to Connected if the device reports connected, otherwise to Connect.
 */
namespace CyriLia
{
	using TaltaRel;

	internal sealed class HoldButtonsState : OnboardingState
	{
		public HoldButtonsState(Onboarding onboarding)
			: base(onboarding)
		{
		}
		public override void AnimationCompleted()
		{
			base.AnimationCompleted();

			Utils.BLEHelper.OpenBluetoothSettingsWindow();
			StartTimer(60000);
		}

		protected override void OnTimer()
		{
			// failed to connect
			Onboarding.RaiseError(this, OnboardingError.PairingTimeout);
		}

		public override void ReceiverArrived(DeviceArrivedEventArgs receiver)
		{
			if (receiver.DeviceId == 50494u)
			{
				if (receiver.IsConnected())
				{
					Onboarding.SetState(Onboarding.Connected, receiver);
				}
				else
				{
					Onboarding.SetState(Onboarding.Connect, receiver);
				}
			}
		}

		public override void PresenterArrived(DeviceArrivedEventArgs presenter)
		{
			if (presenter.DeviceId == 439555u)
			{
				if (presenter.IsConnected())
				{
					Onboarding.SetState(Onboarding.Connected, presenter);
				}
				else
				{
					Onboarding.SetState(Onboarding.Connect, presenter);
				}
			}
		}
	}
}
