/*
 * Opens the system Bluetooth settings after its animation, then polls every two seconds until
 * Onboarding reports Bluetooth on and moves to HoldButtons. The polling has no limit of its own.
 */
namespace CyriLia
{
	using TaltaRel;

	internal sealed class TurnOnBluetoothState : OnboardingState
	{
		public TurnOnBluetoothState(Onboarding onboarding)
			: base(onboarding)
		{
		}

		public override void AnimationCompleted()
		{
			base.AnimationCompleted();
			Utils.BLEHelper.OpenBluetoothSettingsWindow();
			StartTimer(2000);
		}

		protected override void OnTimer()
		{
			Onboarding.CheckBLEStatus();
			if (Onboarding.IsBLETurnedOn)
			{
				Onboarding.SetState(Onboarding.HoldButtons);
			}
			else
			{
				// Each poll starts a fresh timer, because the previous one disposed itself when it
				// fired.
				StartTimer(2000);
			}
		}

		/// <summary>
		/// A receiver 50494 or presenter 439555 arriving during polling ends it: to Connected if
		/// the device reports connected, otherwise to Connect.
		/// </summary>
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
