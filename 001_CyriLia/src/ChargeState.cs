/*
 * Waits for a presenter to start charging. When the animation ends, it moves to Charging if the
 * stored presenter is connected and charging. Otherwise it gives the user 30 seconds, checks again
 * in OnTimer, and raises PlugCableTimeout if the presenter still isn't charging.
 */
namespace CyriLia
{
	using TaltaRel;

	internal sealed class ChargeState : OnboardingState
	{
		public ChargeState(Onboarding onboarding)
			: base(onboarding)
		{
		}

		public override void AnimationCompleted()
		{
			base.AnimationCompleted();

			var presenter = Presenter;
			if (presenter != null && presenter.IsConnected() && presenter.IsCharging())
			{
				Onboarding.SetState(Onboarding.Charging, presenter);
			}
			else
			{
				StartTimer(30000);
			}
		}

		protected override void OnTimer()
		{
			var presenter = Presenter;
			if (presenter != null && presenter.IsConnected() && presenter.IsCharging())
			{
				Onboarding.SetState(Onboarding.Charging, presenter);
			}
			else
			{
				// we failed!
				Onboarding.RaiseError(this, OnboardingError.PlugCableTimeout);
			}
		}

		/// <summary>
		/// A connected device 439555 whose charge level is above 5 goes straight to Charged and
		/// skips Charging, even while the 30-second timer is running.
		/// </summary>
		public override void PresenterArrived(DeviceArrivedEventArgs presenter)
		{
			if (presenter.IsConnected() && presenter.DeviceId == 439555u && !presenter.HasBatteryCritical())
			{
				Onboarding.SetState(Onboarding.Charged, presenter);
			}
		}
	}
}
