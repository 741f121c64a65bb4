/*
 * First tour step. It brings the window forward on entry, advances to NextSlide on a Next press
 * once the animation is done, and returns to PlugReceiver on any presenter departure.
 */
namespace CyriLia
{
	using TaltaRel;

	internal sealed class StartTourState : OnboardingState
	{
		public StartTourState(Onboarding onboarding)
			: base(onboarding)
		{
		}

		public override void StateEntry(DeviceArrivedEventArgs presenter)
		{
			base.StateEntry(presenter);
			Onboarding.BringToFront();
		}

		public override void ButtonPress(BosphorusButton button)
		{
			if (_animationCompleted && button == BosphorusButton.Next)
			{
				Onboarding.SetState(Onboarding.NextSlide);
			}
		}

		public override void PresenterDeparted(DeviceArrivedEventArgs presenter)
		{
			Onboarding.SetState(Onboarding.PlugReceiver, presenter);
		}
	}
}
