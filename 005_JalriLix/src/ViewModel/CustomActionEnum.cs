/*
 * Actions that the next and back buttons can be set to, as IMainViewModel's two action selections
 * store them.
 */
namespace JalriLix.ViewModel
{
    public enum CustomActionEnum
    {
        FastForward ,
        FastBackward ,
        BlankScreen ,
        Scroll,
        DoNothingNext ,
        DoNothingBack ,
        StartPresentation ,
        BackToPresentation ,
        VolumeControl,
        CustomKeystroke,
    }
}
