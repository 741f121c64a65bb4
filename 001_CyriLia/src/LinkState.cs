/*
 * An onboarding step that relies entirely on the connected base state's behavior.
 */
using TaltaRel;
using System.Timers;

namespace CyriLia
{
    class LinkState : ConnectedBaseState
    {
        public LinkState(Onboarding onboarding)
            : base(onboarding)
        {
        }

    }
}
