/*
 * A connected onboarding step: a long press of the Cursor button moves on to the Link state, and
 * when the step's animation ends the mouse pointer is centered on the primary screen.
 */
using TaltaRel;
using System.Timers;

namespace CyriLia
{
    class CursorState : ConnectedBaseState
    {
        public CursorState(Onboarding onboarding)
            : base(onboarding)
        {
        }

        public override void ButtonLongPress(BosphorusButton button)
        {
            if (button == BosphorusButton.Cursor)
            {
                Onboarding.SetState(Onboarding.Link);
            }
        }
        public override void AnimationCompleted()
        {
            base.AnimationCompleted();

            // Both coordinates come from the primary screen's pixel bounds; on a 1920x1080 screen
            // the pointer goes to (960, 540).
            var bound = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            System.Windows.Forms.Cursor.Position = new System.Drawing.Point(bound.Width / 2, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2);
        }
    }
}
