/*
 * The Presentation onboarding step sends two haptic pulses, then moves on to GotBasics after its
 * animation. Entry starts a timer that first fires at 5700 ms and then again 10200 ms later, for
 * pulses about 5.7 s and 15.9 s after entry, and exit stops the timer. When its animation ends, a
 * 1500 ms timer leads to GotBasics.
 */
using TaltaRel;
using System.Timers;

namespace CyriLia
{
    class PresentationState : ConnectedBaseState
    {
        /// <summary>
        /// A System.Timers.Timer, so Elapsed is raised on a thread-pool thread rather than the UI
        /// thread.
        /// </summary>
        private Timer hapticTimer = new Timer();

        public PresentationState(Onboarding onboarding)
            : base(onboarding)
        {
            hapticTimer.Elapsed += hapticTimer_Elapsed;
        }

        public override void StateEntry(DeviceArrivedEventArgs presenter)
        {
            base.StateEntry(presenter);

            hapticTimer.Interval = 5700;
            hapticTimer.Start();
        }

        private void hapticTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The interval doubles as a counter: 5700 marks the first pulse and switches to 10200;
            // any other value marks the second pulse and stops the timer.
            if (hapticTimer.Interval == 5700)
            {
                hapticTimer.Interval = 10200;
            }
            else
            {
                hapticTimer.Stop();
            }

            Onboarding.SendHapticFeedback(128);
        }

        public override void StateExit()
        {
            base.StateExit();

            // Stopping on exit keeps the remaining pulses from firing after onboarding has left
            // this state.
            hapticTimer.Stop();
        }

        public override void AnimationCompleted()
        {
            base.AnimationCompleted();

            StartTimer(1500);
        }
        protected override void OnTimer()
        {
            Onboarding.SetState(Onboarding.GotBasics);
        }
    }
}
