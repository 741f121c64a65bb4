/*
 * Slide step that brings the window forward on entry. Once its animation has finished, a Back
 * press moves to Cursor; other buttons are ignored.
 */
namespace CyriLia
{
	using TaltaRel;

	internal sealed class PreviousSlideState : ConnectedBaseState
	{
		public PreviousSlideState(Onboarding onboarding)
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
			if (_animationCompleted && button == BosphorusButton.Back)
			{
				Onboarding.SetState(Onboarding.Cursor);
			}
		}
	}
}
