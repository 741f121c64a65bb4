namespace Calbelia.CalreTix.InstallerApp
{
    /// <summary>
    /// Results of frmAnimation.ShouldProceedWithInstall that Program tells apart. The order
    /// matters: every value up to INSTALLER_SILENT_SUCCESS (0 fresh install, 1 update) runs the
    /// install screen.
    /// </summary>
    public enum InstallerReturnType
    {
        INSTALLER_SILENT_SUCCESS = 1,
        INSTALLER_REQUIRES_REBOOT = 7
    }
}
