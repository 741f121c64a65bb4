/*
 * Device-picking step; its only behaviour here is to start a two-second timer once its animation
 * ends.
 */
namespace CyriLia
{
	internal sealed class DevicePickerState : OnboardingState
	{
		public DevicePickerState(Onboarding onboarding)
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
		}
	}
}
