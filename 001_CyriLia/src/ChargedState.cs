/*
 * Confirms the presenter has enough charge to continue. On entry it brings the window forward and
 * asks for a fresh battery status. Two seconds after the animation it re-reads the live presenter
 * list and routes to Charge, StartTour, Connect or PlugReceiver.
 */
namespace CyriLia
{
	using System.Linq;
	using TaltaRel;

	internal sealed class ChargedState : OnboardingState
	{
		public ChargedState(Onboarding onboarding)
			: base(onboarding)
		{
		}

		public override void StateEntry(DeviceArrivedEventArgs presenter)
		{
			base.StateEntry(presenter);
			Onboarding.BringToFront();

			if (presenter != null)
			{
				// The battery query is sent only when a presenter was passed in; entering with
				// null skips it.
				Onboarding.SendQueryBatteryStatus(presenter.DeviceId, presenter.UnitId);
			}
		}

		public override void AnimationCompleted()
		{
			base.AnimationCompleted();

			StartTimer(2000);
		}

		protected override void OnTimer()
		{
			var presenters = Onboarding.Presenters;

			if (presenters.Any())
			{
				// Reads the live list rather than the stored Presenter, so a device that dropped
				// its connection in the meantime sends the flow to Connect.
				var presenter = presenters.FirstOrDefault(p => p.IsConnected() && p.DeviceId == 439555u);
				if (presenter != null)
				{
					if (presenter.HasBatteryCritical())
					{
						Onboarding.SetState(Onboarding.Charge, presenter);
					}
					else
					{
						Onboarding.SetState(Onboarding.StartTour, presenter);
					}
				}
				else
				{
					Onboarding.SetState(Onboarding.Connect);
				}
			}
			else
			{
				// An empty presenter list means no device is known at all.
				Onboarding.SetState(Onboarding.PlugReceiver);
			}
		}
	}
}
