/*
 * Overrides the inherited arrival handling so a connected device 439555 restarts from Connected
 * instead of raising an error. Departures still raise PresenterDeparted.
 */
namespace CyriLia
{
	using TaltaRel;

	internal sealed class PulsingState : ConnectedBaseState
	{
		public PulsingState(Onboarding onboarding)
			: base(onboarding)
		{
		}

		public override void PresenterArrived(DeviceArrivedEventArgs presenter)
		{
			if (presenter.DeviceId == 439555u && presenter.IsConnected())
			{
				// relaunch onboarding
				Onboarding.SetState(Onboarding.Connected, presenter);
			}
		}
	}
}
