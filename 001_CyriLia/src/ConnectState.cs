/*
 * Waits up to 30 seconds for device 439555 to report connected, then moves to Connected. On
 * timeout it raises a connect error whose kind depends on ChargingAttemptCount. If the receiver
 * departs, or the USB device in the stored presenter's slot departs, it returns to PlugReceiver.
 */
namespace CyriLia
{
	using TaltaRel;
	using FenleRix.IPC.Types;

	internal sealed class ConnectState : OnboardingState
	{
		public ConnectState(Onboarding onboarding)
			: base(onboarding)
		{
		}

		public override void AnimationCompleted()
		{
			base.AnimationCompleted();

			StartTimer(30000);
			Onboarding.BringToFront();
		}

		protected override void OnTimer()
		{
			// With ChargingAttemptCount at 1 the plain ConnectTimeout is raised; at 2 or more it
			// is ConnectTimeoutDeviceProblem.
			if (Onboarding.ChargingAttemptCount > 1)
			{
				// we have failed to connect 2nd time
				Onboarding.RaiseError(this, OnboardingError.ConnectTimeoutDeviceProblem);
			}
			else
			{
				Onboarding.RaiseError(this, OnboardingError.ConnectTimeout);
			}

		}

		public override void PresenterArrived(DeviceArrivedEventArgs presenter)
		{
			if (presenter.IsConnected() && presenter.DeviceId == 439555u)
			{
				Onboarding.SetState(Onboarding.Connected, presenter);
			}
		}

		public override void PresenterDeparted(DeviceArrivedEventArgs presenter)
		{
			// move to plug receiver
			if (presenter.ConnectivityType == ConnectionType.USB)
			{
				// Only a USB departure from the same slot as the stored presenter counts; other
				// USB devices, or a null Presenter, are ignored.
				if (Presenter != null && presenter.SlotNumber == Presenter.SlotNumber)
				{
					Onboarding.SetState(Onboarding.PlugReceiver, presenter);
				}
			}
		}

		public override void ReceiverDeparted()
		{
			Onboarding.SetState(Onboarding.PlugReceiver);
		}
	}
}
