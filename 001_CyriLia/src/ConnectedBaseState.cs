/*
 * Shared base for the slide states. For device 439555 it reports problems as errors instead of
 * changing state: a departure raises PresenterDeparted, and an arrival raises None when connected
 * and PresenterDeparted when not.
 */
namespace CyriLia
{
	using TaltaRel;

	internal abstract class ConnectedBaseState : OnboardingState
	{
		public ConnectedBaseState(Onboarding onboarding)
			: base(onboarding)
		{
		}

		public override void PresenterDeparted(DeviceArrivedEventArgs presenter)
		{
			if (presenter.DeviceId == 439555u)
			{
				Onboarding.RaiseError(this, OnboardingError.PresenterDeparted);
			}
		}

		public override void PresenterArrived(DeviceArrivedEventArgs presenter)
		{
			if (presenter.DeviceId == 439555u)
			{
				if (presenter.IsConnected())
				{
					// Raises OnboardingError.None, the same value StateExit raises when a state is
					// left.
					Onboarding.RaiseError(this, OnboardingError.None);
				}
				else
				{
					Onboarding.RaiseError(this, OnboardingError.PresenterDeparted);
				}
			}
		}
	}
}
