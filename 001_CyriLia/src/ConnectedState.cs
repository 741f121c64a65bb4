/*
 * Two seconds after its animation it routes the stored presenter by battery. Above charge level 5
 * it goes to StartTour; at 5 or below it goes to Charging if charging, or to Charge if not. Any
 * presenter departure returns to PlugReceiver.
 */
namespace CyriLia
{
	using TaltaRel;

	internal sealed class ConnectedState : OnboardingState
	{
		public ConnectedState(Onboarding onboarding)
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
			var presenter = Presenter;
			// With no stored presenter the timer expires without a transition.
			if (presenter != null)
			{
				if (presenter.HasBatteryCritical())
				{
					if (presenter.IsCharging())
					{
						Onboarding.SetState(Onboarding.Charging, presenter);
					}
					else
					{
						Onboarding.SetState(Onboarding.Charge, presenter);
					}
				}
				else
				{
					Onboarding.SetState(Onboarding.StartTour, presenter);
				}
			}
		}

		public override void PresenterDeparted(DeviceArrivedEventArgs presenter)
		{
			Onboarding.SetState(Onboarding.PlugReceiver, presenter);
		}
	}
}
