/*
 * Slide step that brings the window forward on entry. Once its animation has finished, a Next
 * press moves to PreviousSlide.
 */
namespace CyriLia
{
	using TaltaRel;

	internal sealed class NextSlideState : ConnectedBaseState
	{
		public NextSlideState(Onboarding onboarding)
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
				Onboarding.SetState(Onboarding.PreviousSlide);
			}
		}
	}
}
