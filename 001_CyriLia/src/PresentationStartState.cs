/*
 * A short lead-in step: once its animation completes it starts a one-second timer, and when that
 * timer fires it moves onboarding to the Presentation state.
 */
using TaltaRel;
using System.Timers;

namespace CyriLia
{
    class PresentationStartState : ConnectedBaseState
    {
        public PresentationStartState(Onboarding onboarding)
            : base(onboarding)
        {
        }

        public override void AnimationCompleted()
        {
            base.AnimationCompleted();

            StartTimer(1000);
        }
        protected override void OnTimer()
        {
            Onboarding.SetState(Onboarding.Presentation);
        }
    }
}
