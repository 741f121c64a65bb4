/*
 * An onboarding step that adds no behavior to its connected base state.
 */
using TaltaRel;
using System.Timers;

namespace CyriLia
{
    class GotBasicsState : ConnectedBaseState
    {
        public GotBasicsState(Onboarding onboarding)
            : base(onboarding)
        {
        }

    }
}
