/*
 * Waits up to 60 seconds for a receiver or presenter to appear, checking Bluetooth status on entry
 * and again at timeout. Receiver 50494 or presenter 439555 goes to Connected when connected and to
 * Connect otherwise. The timeout raises PlugReceiverTimeout.
 */
namespace CyriLia
{
	using System.Linq;
	using TaltaRel;

	internal sealed class PlugReceiverState : OnboardingState
	{
		public PlugReceiverState(Onboarding onboarding)
			: base(onboarding)
		{
		}

		public override void StateEntry(DeviceArrivedEventArgs presenter)
		{
			base.StateEntry(presenter);

			Onboarding.CheckBLEStatus();

			var receivers = Onboarding.Receivers;
			// If any known receiver already reports connected, the step moves straight to Connect
			// from inside StateEntry, before its animation can complete.
			if (receivers.Count(rec => rec.ConnectivityStatus) > 0)
			{
				Onboarding.SetState(Onboarding.Connect);
			}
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

		public override void AnimationCompleted()
		{
			base.AnimationCompleted();

			StartTimer(60000);
		}

		protected override void OnTimer()
		{
			Onboarding.CheckBLEStatus();

			// failed to connect
			Onboarding.RaiseError(this, OnboardingError.PlugReceiverTimeout);
		}
	}
}
