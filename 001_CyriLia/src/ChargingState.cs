/*
 * Shows charging progress and moves on to Charged with the same presenter when its animation ends.
 * A connected device 439555 above the critical level moves there earlier.
 */
namespace CyriLia
{
	using TaltaRel;

	internal sealed class ChargingState : OnboardingState
	{
		public ChargingState(Onboarding onboarding)
			: base(onboarding)
		{
		}

		public override void AnimationCompleted()
		{
			base.AnimationCompleted();

			Onboarding.SetState(Onboarding.Charged, Presenter);
			Onboarding.BringToFront();
		}

		public override void PresenterArrived(DeviceArrivedEventArgs presenter)
		{
			if (presenter.IsConnected() && presenter.DeviceId == 439555u && !presenter.HasBatteryCritical())
			{
				Onboarding.SetState(Onboarding.Charged, presenter);
			}
		}
	}
}
