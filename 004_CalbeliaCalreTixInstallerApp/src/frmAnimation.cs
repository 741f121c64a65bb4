/*
 * Runs the installer's first window, a borderless form that starts out topmost. It either walks
 * the user through a licence panel and an analytics consent panel or, for update, software-update
 * and silent runs, goes straight to the progress animation. A caller first invokes
 * ShouldProceedWithInstall, which stores the command-line flags, runs Setup.exe in check mode and
 * turns its exit code into the brand and update flags. frmAnimation_Load then reads those fields
 * to lay out the form, and either the Shown event or a consent button calls ProceedWithInstall,
 * which hands the collected state to AnimationControl.StartProgress. Embedded fonts must be in pfc
 * before any GetFontFromResource call, so Load loads them first.
 */
using Calbelia.CalreTix.InstallerApp.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Calbelia.CalreTix.InstallerApp
{
    public partial class frmAnimation : System.Windows.Forms.Form
    {
        #region [INSTANCE OBJECTS]
        /// <summary>
        /// Both are set by ShouldProceedWithInstall. The temp folder is where Setup.exe is looked
        /// up, for the check run and for the cancel clean-up run.
        /// </summary>
        private string m_strVersion = string.Empty;
        private string m_strTempPath = string.Empty;
        /// <summary>
        /// m_Update is set for the update exit code and for every silent run, and m_SwUpdate comes
        /// from the caller. Either one makes Load skip the panels and set bStartInstall, so Shown
        /// starts the install without user input.
        /// </summary>
        private bool m_Update;
        private bool m_SwUpdate;
        /// <summary>
        /// Set only when Setup.exe returns 20 or 21. It switches the displayed brand text and the
        /// link targets.
        /// </summary>
        private bool m_bCalvara;
        private bool bStartInstall;

        private System.Drawing.Point m_startPoint = System.Drawing.Point.Empty;
        private System.Drawing.Text.PrivateFontCollection pfc = new System.Drawing.Text.PrivateFontCollection();

        /// <summary>
        /// Passed to StartProgress. It is 15 for a fresh install and is raised to 35 by
        /// ShouldProceedWithInstall for update or software-update runs.
        /// </summary>
        private int m_animationTime = 15;
        private bool m_silent;
        /// <summary>
        /// Defaults to true, is overwritten by the caller's value, and is overwritten again by
        /// whichever consent button is clicked.
        /// </summary>
        private bool m_bAnalytics = true;
        private bool m_bAutoStart;
        private bool m_bAutoUpdate;

        /// <summary>
        /// Looked up inside m_strTempPath by both CheckPreRequisites and CleanUpAfterUserCancel.
        /// </summary>
        public const string InstallerExe = "Setup.exe";
        public const string BrokerExe = "CalreTix.exe";
        #endregion [INSTANCE OBJECTS]

        public frmAnimation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends one line, prefixed with LogInitial and ending in CR LF, to a log file in the
        /// user's temp folder, encoded as UTF-16. Any I/O failure is swallowed, so logging can
        /// never stop the installer.
        /// </summary>
        public void LogEvent(string strLogEntry)
        {
            const string LogInitial = "- - - - -     TorviRix:";
            string strLogFileEntry = LogInitial + strLogEntry + "\r\n";

            string tempPath = System.IO.Path.GetTempPath();
            string strLogPresenterFile = tempPath + "GarlanixPresenter.log";


            try
            {
                System.IO.File.AppendAllText(strLogPresenterFile, strLogFileEntry, System.Text.Encoding.Unicode);
            }
            catch (Exception)
            {
                // We can not log to the file... sorry, nothing to do at this point 
            }
        }


        /// <summary>
        /// The designer wires this handler both to the button and to the centered label drawn over
        /// it (see FormatOkCancelBtn), so a click on the text or on the button surface behaves the
        /// same. The other consent handlers are wired the same way.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // We didn't install anything, hence no uninstaller etc.
            // Just exit
            LogEvent("User cancelled, exiting");
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Only swaps the licence panel for the analytics panel. Installation starts from the
        /// analytics panel's buttons.
        /// </summary>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            LogEvent("User hit Install, starting the Anayltics");
            ProceedWithAnalyticsOptout();
        }

        /// <summary>
        /// Opt-in overwrites the value already stored by ShouldProceedWithInstall, then starts the
        /// install. A registry failure is only logged, so installation proceeds either way.
        /// </summary>
        private void btnInstallAna_Click(object sender, EventArgs e)
        {
            m_bAnalytics = true;
            LogEvent("btnInstall_Click -> Analytics OptIn/OptOut selection" + m_bAnalytics);
            SetAnalyticsSelectionInRegistry();
            LogEvent("User hit Install, starting the installation");
            ProceedWithInstall();
        }

        /// <summary>
        /// Declining analytics cancels nothing: false is stored and installation continues exactly
        /// as for opt-in.
        /// </summary>
        private void btnCancelAna_Click(object sender, EventArgs e)
        {
            LogEvent("User opted out of analytics");
            m_bAnalytics = false;
            LogEvent("btnCancelAna_Click -> Analytics OptIn/OptOut selection" + m_bAnalytics);
            SetAnalyticsSelectionInRegistry();
            LogEvent("User hit Cancel, continuing with the installation");
            // Just continue
            ProceedWithInstall();
        }

        /// <summary>
        /// Stores m_bAnalytics as the Enabled value of the Analytics subkey under HKLM, creating
        /// both keys as needed. Because SetValue receives a bool, the value is written as the
        /// string True or False, not as a DWORD. Without write access to HKLM the exception is
        /// logged and the method returns normally.
        /// </summary>
        private void SetAnalyticsSelectionInRegistry()
        {
            LogEvent("Enter SetAnalyticsSelectionInRegistry()");
            try
            {
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    using (var regKey = hklm.CreateSubKey(@"SOFTWARE\Calbelia\CalreTixUI\", RegistryKeyPermissionCheck.ReadWriteSubTree))
                    {
                        // A null key skips the write quietly instead of throwing.
                        if (regKey != null)
                        {
                            using (var subKey = regKey.CreateSubKey(@"Analytics", RegistryKeyPermissionCheck.ReadWriteSubTree))
                            {
                                if (subKey != null)
                                {
                                    subKey.SetValue("Enabled", m_bAnalytics);
                                    subKey.Close();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LogEvent(string.Format("Exception occurred when analytics registry is created: {0}", exc.Message));
            }

            LogEvent("Exit SetAnalyticsSelectionInRegistry()");
        }

        #region [WINFORM EVENTS]
        /// <summary>
        /// Chooses between a compact bottom-right window, a centered window and the full
        /// interactive panels, based on fields set by ShouldProceedWithInstall. Any exception is
        /// only traced, leaving the form in whatever partial state it had reached.
        /// </summary>
        private void frmAnimation_Load(object sender, EventArgs e)
        {
            try
            {
                // Both fonts must be in pfc before the GetFontFromResource calls below, which
                // index pfc.Families[0].
                InitBrownRegularFont();
                InitBrownBoldFont();

                // Invisible when silent
                this.Opacity = m_silent ? 0 : 100;

                // remove taskbar icon
                this.ShowInTaskbar = !m_silent;

                // Only the window title is changed here. Panel texts get the same swap through
                // FormatStringForDisplay.
                if (m_bCalvara)
                {
                    // Apply brand name change
                    string text = this.Text;
                    text = text.Replace("CALBELIA", "CALVARA");
                    text = text.Replace("Calbelia", "Calvara");
                    this.Text = text;
                }

                if ((m_Update) || (m_SwUpdate))
                {
                    if (m_SwUpdate)
                    {
                        // put bottom right corner
                        Rectangle workArea = Screen.PrimaryScreen.WorkingArea;

                        // Shrinks the form to 300 by 240 and anchors it against the primary work
                        // area's size. With a 1920 by 1040 work area the form lands at Left 1600
                        // and Top 800: 20 pixels from the right edge and flush with the bottom.
                        ctrlAnimation.Width = 300;
                        ctrlAnimation.Height = 240;
                        this.Width = 300;
                        this.Height = 240;

                        this.Left = workArea.Width - this.Width - 20;
                        this.Top = workArea.Height - this.Height;
                    }
                    else
                    {
                        // Centering example: 1920 by 1080 bounds and an 800 by 600 form give Left
                        // 560 and Top 240.
                        Rectangle rectangle = Screen.PrimaryScreen.Bounds;
                        this.Left = rectangle.Left + (rectangle.Width - this.Width) / 2;
                        this.Top = rectangle.Top + (rectangle.Height - this.Height) / 2;
                    }

                    // frmAnimation_Shown reads this flag and starts the install without user
                    // interaction.
                    this.bStartInstall = true;
                }
                else
                {
                    //center form to screen
                    Rectangle rectangle = Screen.PrimaryScreen.Bounds;
                    this.Left = rectangle.Left + (rectangle.Width - this.Width) / 2;
                    this.Top = rectangle.Top + (rectangle.Height - this.Height) / 2;

                    // Set all Fonts
                    // Eula panel buttons
                    btnInstall.Font = GetFontFromResource(11, true);
                    // Each control gets its own Font instance from GetFontFromResource. All eight
                    // button and label surfaces use 11-point bold.
                    lblInstall.Font = GetFontFromResource(11, true);
                    btnCancel.Font = GetFontFromResource(11, true);
                    lblCancel.Font = GetFontFromResource(11, true);

                    // Analytics opt-out panel buttons
                    btnInstallAna.Font = GetFontFromResource(11, true);
                    lblInstallAna.Font = GetFontFromResource(11, true);
                    btnCancelAna.Font = GetFontFromResource(11, true);
                    lblCancelAna.Font = GetFontFromResource(11, true);

                    // Labels
                    lblWelcomeTitle.Font = GetFontFromResource(25, true);
                    // Resource texts go through FormatStringForDisplay, so {0} markers become line
                    // breaks and brand names are swapped.
                    lblWelcomeTitle.Text = FormatStringForDisplay(Calbelia.CalreTix.InstallerApp.Properties.Resources.strWelcome);
                    lblAnalytics.Font = GetFontFromResource(25, true);
                    lblAnalytics.TextAlign = ContentAlignment.MiddleCenter;
                    lblAnalytics.Text = FormatStringForDisplay(Calbelia.CalreTix.InstallerApp.Properties.Resources.strAnalytics);

                    // Link labels
                    FormatLinkLabel(Calbelia.CalreTix.InstallerApp.Properties.Resources.strUserAgreement, llblEula);
                    FormatLinkLabel(Calbelia.CalreTix.InstallerApp.Properties.Resources.strAnalyticOptoutDesc, llblAnalytic);

                    // OK/Cancel buttons
                    FormatOkCancelBtn(Calbelia.CalreTix.InstallerApp.Properties.Resources.strCancel,  lblCancel, btnCancel);
                    FormatOkCancelBtn(Calbelia.CalreTix.InstallerApp.Properties.Resources.strInstall, lblInstall, btnInstall);
                    FormatOkCancelBtn(Calbelia.CalreTix.InstallerApp.Properties.Resources.strNoAnalytics, lblCancelAna, btnCancelAna);
                    FormatOkCancelBtn(Calbelia.CalreTix.InstallerApp.Properties.Resources.strYesAnalytics, lblInstallAna, btnInstallAna);

                    // Bringt the panel that will contain the clicks
                    pnlAnalyticOptOut.SendToBack();
                    // Puts the licence panel on top, with the analytics panel and the animation
                    // behind it. ProceedWithAnalyticsOptout and ProceedWithInstall later reorder
                    // them.
                    ctrlAnimation.SendToBack();
                    pnlEula.BringToFront();
                    pnlEula.Show();
                }

                this.Icon = Resources.icons;
                Activate();

                // Starts the timer that ends the topmost state set in the designer. Its interval
                // is 400 ms.
                this.tmrNoMoreTopmost.Enabled = true;
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.TraceInformation(exc.Message);
                System.Diagnostics.Trace.TraceInformation(exc.StackTrace);
            }
        }

        /// <summary>
        /// Returns null or empty input unchanged. Otherwise it applies the brand swap when
        /// m_bCalvara is set, then calls string.Format with Environment.NewLine as argument 0, so
        /// Line one{0}Line two becomes two lines. Any other literal brace in a resource string must
        /// be doubled, or Format throws.
        /// </summary>
        private string FormatStringForDisplay(string txt)
        {
            if (!string.IsNullOrEmpty(txt))
            {
                if (m_bCalvara)
                {
                    // We are Calvara based so must be the calvara values
                    txt = txt.Replace("CALBELIA", "CALVARA");
                    txt = txt.Replace("Calbelia", "Calvara");
                }

                return string.Format(txt, Environment.NewLine);
            }
            else
            {
                return txt;
            }
        }

        // Formats link labels based on the ISO culture
        private void FormatLinkLabel(string txt, LinkLabel lbl)
        {
            // Null or empty text leaves the label untouched.
            if (!string.IsNullOrEmpty(txt))
            {
                string cur_culture = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

                List<string> asian_langs = new List<string>
                { 
                    "zh", // Chinese
                    "ja"  // Japanese
                };

                // Chinese and Japanese UIs get 14-point regular text, and all others get
                // 11.5-point.
                if (asian_langs.Contains(cur_culture))
                {
                    // We handle these specifically as they may need to wrap differently
                    lbl.Font =  GetFontFromResource(14, false);
                }
                else
                {
                    lbl.Font =  GetFontFromResource(11.5f, false);
                }
                
                string fmt_string = FormatStringForDisplay(txt);

                fmt_string = fmt_string.Trim();

                // Bookend the link text with pipes
                int pLinkEnd = fmt_string.LastIndexOf("|");
                // Searches backwards from just before the closing pipe, so it finds the opening
                // pipe of the same pair.
                int pLinkStart = fmt_string.LastIndexOf("|", pLinkEnd - 1);

                // Remove the pipes
                fmt_string = fmt_string.Replace("|", "");
                lbl.Text = fmt_string;

                if (pLinkStart > 0 && pLinkEnd > 0)
                {
                    // For the text Read the |EULA| now, the pipes sit at 9 and 14. After they are
                    // removed the text is Read the EULA now, and the link area starts at 9 with
                    // length 14 - 9 - 1 = 4, covering EULA.
                    lbl.LinkArea = new LinkArea(pLinkStart, (pLinkEnd - pLinkStart - 1));
                }
            }
        }

        // Formats the Ok/Cancel button's and matching Labels
        private void FormatOkCancelBtn(string txt, System.Windows.Forms.Label lbl, System.Windows.Forms.Button btn)
        {
            // Don't forget to clear the original text
            btn.Text = "";

            // Set text of Ok/Cancel labels
            lbl.Text = txt;

            // Position Ok/Cancel labels to cetner of their respective button
            lbl.Left = btn.Left + (btn.Width - lbl.Width) / 2;
            // Centers the label on its button. A button at Left 100 with Width 200 and a label 80
            // wide gives the label Left 160. The button's own text was cleared above, so only the
            // label's text shows.
            lbl.Top = btn.Top + (btn.Height - lbl.Height) / 2;
        }

        /// <summary>
        /// Returns a new Font built from the first family in pfc, so the InitBrown font methods
        /// must have run first. A bold request falls back to regular when that family has no bold
        /// style.
        /// </summary>
        public Font GetFontFromResource(float fSize, bool bBold)
        {
            // libgdiplus (Mono) cannot draw with a PrivateFontCollection family, so there the
            // installed family of the same name is used.
            if (Type.GetType("Mono.Runtime") != null)
                return new Font(pfc.Families[0].Name, fSize, bBold ? FontStyle.Bold : FontStyle.Regular);
            if (bBold)
            {
                if (pfc.Families[0].IsStyleAvailable(FontStyle.Bold))
                {
                    return new Font(pfc.Families[0], fSize, FontStyle.Bold);
                }
                else
                {
                    return new Font(pfc.Families[0], fSize, FontStyle.Regular);
                }
            }
            else
            {
                return new Font(pfc.Families[0], fSize, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Copies the embedded font bytes into a CoTaskMem block, registers the block with pfc,
        /// then frees it. Load calls this before InitBrownBoldFont.
        /// </summary>
        public void InitBrownRegularFont()
        {
            int len = Calbelia.CalreTix.InstallerApp.Properties.Resources.BrownPro_Regular.Length;
            byte[] fontData = Calbelia.CalreTix.InstallerApp.Properties.Resources.BrownPro_Regular;
            IntPtr pFont = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(len);
            System.Runtime.InteropServices.Marshal.Copy(fontData, 0, pFont, len);
            pfc.AddMemoryFont(pFont, len);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pFont);
        }

        public void InitBrownBoldFont()
        {
            int len = Calbelia.CalreTix.InstallerApp.Properties.Resources.BrownPro_Bold.Length;
            byte[] fontData = Calbelia.CalreTix.InstallerApp.Properties.Resources.BrownPro_Bold;
            IntPtr pFont = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(len);
            System.Runtime.InteropServices.Marshal.Copy(fontData, 0, pFont, len);
            pfc.AddMemoryFont(pFont, len);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pFont);
        }

        /// <summary>
        /// The licence panel is hidden and pushed back before the analytics panel is brought on top
        /// and shown.
        /// </summary>
        private void ProceedWithAnalyticsOptout()
        {
            pnlEula.Hide();
            pnlEula.SendToBack();

            pnlAnalyticOptOut.BringToFront();
            pnlAnalyticOptOut.Show();
        }

        /// <summary>
        /// Common end point of both consent buttons and of Shown. It passes the state stored by
        /// ShouldProceedWithInstall, and m_bAnalytics is read here after any button has updated it.
        /// </summary>
        private void ProceedWithInstall()
        {
            // Make sure the analytics panel is hidden
            pnlAnalyticOptOut.SendToBack();
            pnlAnalyticOptOut.Hide();

            ctrlAnimation.Show();
            ctrlAnimation.StartProgress(0, 100, m_animationTime, m_strVersion, m_strTempPath, m_Update, m_SwUpdate,
                m_bCalvara, m_silent, m_bAnalytics);
        }
        #endregion [WINFORM EVENTS]

        #region [CULTURE and LANGUAGE SETTINGS]
        /// <summary>
        /// Returns false and leaves the thread culture unchanged for a null or empty name. An
        /// unknown name makes the CultureInfo constructor throw, and that exception is not caught
        /// here.
        /// </summary>
        public bool UpdateCurrentCulture(string culture)
        {
            if (string.IsNullOrEmpty(culture))
            {
                return false;
            }

            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            return true;
        }

        public bool UpdateCurrentUiCulture(string culture)
        {
            if (string.IsNullOrEmpty(culture))
            {
                return false;
            }

            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            return true;
        }

        /// <summary>
        /// With UseAppCultureInfo set, the culture names come from application settings. Otherwise
        /// the thread's own culture names are applied again. For the invariant culture that name is
        /// empty, so both updates return false and nothing changes.
        /// </summary>
        public void InitializeCultures()
        {
            if (Properties.Settings.Default.UseAppCultureInfo)
            {
                // override thread culture settings
                this.UpdateCurrentCulture(Properties.Settings.Default.AppCulture);
                this.UpdateCurrentUiCulture(Properties.Settings.Default.AppUICulture);
            }
            else
            {
                // use current thread culture settings.
                this.UpdateCurrentCulture(System.Threading.Thread.CurrentThread.CurrentCulture.ToString());
                this.UpdateCurrentUiCulture(System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
            }
        }

        /// <summary>
        /// The ComponentResourceManager in InitializeComponent reads the UI culture when the
        /// constructor runs, so designer resources follow this only if it is called before the form
        /// is created. Properties.Resources texts read in Load use the culture current at that
        /// time.
        /// </summary>
        public void ConfigureLocalization()
        {
            // initialize thread culture information
            this.InitializeCultures();
        }
        #endregion [CULTURE and LANGUAGE SETTINGS]

        /// <summary>
        /// Must run before the form loads, because frmAnimation_Load reads m_Update, m_SwUpdate,
        /// m_bCalvara and m_silent to choose between the panels and installing directly. Returns 0
        /// for a fresh install, 1 for an update, 99 when Setup.exe could not be started, or any
        /// other exit code unchanged.
        /// </summary>
        public int ShouldProceedWithInstall(string strVersion, string strTempPath, ref bool bCalvaRa, bool bSwUpdate, bool bSilent, bool bAnalytics, bool bAutoStart, bool bAutoUpdate)
        {
            m_strTempPath = strTempPath;
            m_strVersion = strVersion;
            m_SwUpdate = bSwUpdate;
            m_silent = bSilent;
            m_bAnalytics = bAnalytics;
            m_bAutoStart = bAutoStart;
            m_bAutoUpdate = bAutoUpdate;

            string tmpStr = "ShouldProceedWithInstall received the following parameters strVersion: "+strVersion+" strTempPath: "+strTempPath+" bSwUpdate: "+bSwUpdate+" bSilent: "+bSilent+" bAnalytics: "+bAnalytics+" bAutoStart: "+bAutoStart+" bAutoUpdate: "+bAutoUpdate;
            LogEvent(tmpStr);
            // The control receives the command-line flags before Setup.exe runs. StartProgress
            // later passes m_bAnalytics again with its final value.
            ctrlAnimation.SetCommandLineParameters(m_silent, m_bAnalytics, m_bAutoStart, m_bAutoUpdate);

            m_startPoint.X = 400;
            m_startPoint.Y = 10;

            // Blocks until the Setup.exe check run exits. The form is not shown yet at this point.
            int result = CheckPreRequisites(strTempPath, bSilent);
            tmpStr = "CheckPreRequisites returned " + Convert.ToString(result, 10);
            LogEvent(tmpStr);
            // Setup.exe signals the brand by adding 20 to its normal code. So 21 becomes brand
            // plus update (1), and 20 becomes brand plus fresh install (0). Any other code,
            // including 99, leaves m_bCalvara false and passes through unchanged.
            if (result == 21)
            {
                m_bCalvara = true;
                result = 1;
            }
            else if (result == 20)
            {
                m_bCalvara = true;
                result = 0;
            }

            tmpStr = "After Calvara check,  m_bCalvara = " + Convert.ToString(m_bCalvara) + ", result = " + Convert.ToString(result, 10);
            LogEvent(tmpStr);

            // Only the update code sets m_Update. Codes 0, 99 and any others leave it false unless
            // the run is silent.
            if (result == 1)
            {
                m_Update = true;
            }

            // Silent runs are forced down the update path. frmAnimation_Load then skips both panels and
            // installs straight from Shown.
            if (m_silent)
            {
                m_Update = true;
            }

            // Set chosen Analytics value in case we do not go to Analytics screen
            LogEvent("Analytics OptIn/OptOut selection" + m_bAnalytics);
            // Writes the command-line analytics value now, because update and silent runs never
            // show the consent panel and so never reach the button handlers.
            SetAnalyticsSelectionInRegistry();

            if ((m_Update) || (m_SwUpdate))
            {
                // 15 plus 20 gives 35 for update and software-update runs, which include every
                // silent run.
                m_animationTime += 20;
            }

            bCalvaRa = m_bCalvara;
            return result;
        }

        /// <summary>
        /// Runs Setup.exe from the given folder with /check=yes, plus /S when silent (giving
        /// /check=yes /S), and waits for it to exit. It returns the exit code, 0 when the folder is
        /// empty or holds no Setup.exe, and 99 when Start returns false or throws.
        /// </summary>
        private int CheckPreRequisites(string pathPrereq, bool bSilent)
        {
            int result = 0;

            bool hasStarted = false;

            const string cCheckPrereq = "/check=yes";
            string cmds = cCheckPrereq;

            string tmpLogEntry = " - - - - >>>CheckPreRequisites: bSilent flag = " + Convert.ToString(bSilent);
            LogEvent(tmpLogEntry);

            if (bSilent)
            {
                cmds = cmds + " /S";
            }

            tmpLogEntry = "CheckPreRequisites cmds= " + cmds;
            LogEvent(tmpLogEntry);

            if (!string.IsNullOrEmpty(pathPrereq))
            {
                string installerPath = System.IO.Path.Combine(pathPrereq, InstallerExe);
                if (System.IO.File.Exists(installerPath))
                {
                    Process process = new Process();
                    process.StartInfo.FileName = installerPath;
                    process.StartInfo.Arguments = cmds;
                    try
                    {
                        LogEvent("[IPC] Starting " + process.StartInfo.FileName);
                        hasStarted = process.Start();
                        if (hasStarted)
                        {
                            process.WaitForExit();
                            result = process.ExitCode; // PF setup should return 20 of 21 for Calvara
                            tmpLogEntry = "Result code received from PFSetup = " + Convert.ToString(result, 10);
                            LogEvent(tmpLogEntry);
                        }
                        else
                        {
                            result = 99;
                        }
                    }
                    catch
                    {
                        // UAC message was canceled, return 99 (error)
                        result = 99;
                    }
                    process.Dispose();
                }
            }

            tmpLogEntry = "Result code returned by CheckPreRequisites is = " + Convert.ToString(result, 10);
            LogEvent(tmpLogEntry);
            return result;
        }

        /// <summary>
        /// Runs Setup.exe from m_strTempPath with /cancelcleanup=yes and waits for it, returning
        /// results by the same rules as CheckPreRequisites. It writes its start message to Trace
        /// rather than to the log file.
        /// </summary>
        private int CleanUpAfterUserCancel()
        {
            LogEvent("Cleaning up the Program Files directory");
            int result = 0;
            bool hasStarted = false;

            const string cCleanupCancelPrereq = "/cancelcleanup=yes";
            if (!string.IsNullOrEmpty(m_strTempPath))
            {
                string strInstaller = System.IO.Path.Combine(m_strTempPath, InstallerExe);
                if (System.IO.File.Exists(strInstaller))
                {
                    Process process = new Process();
                    process.StartInfo.FileName = strInstaller;
                    process.StartInfo.Arguments = cCleanupCancelPrereq;
                    try
                    {
                        Trace.TraceInformation("[IPC] Starting " + process.StartInfo.FileName);
                        hasStarted = process.Start();
                        if (hasStarted)
                        {
                            process.WaitForExit();
                            result = process.ExitCode;
                        }
                        else
                        {
                            result = 99;
                        }
                    }
                    catch
                    {
                        // UAC message was canceled, return 99 (error)
                        result = 99;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Shown fires after Load, so the form is already placed, and transparent when silent,
        /// before the animation starts.
        /// </summary>
        private void frmAnimation_Shown(object sender, EventArgs e)
        {
            if (this.bStartInstall)
            {
                // Install starts here only when frmAnimation_Load set bStartInstall, that is, for update,
                // software-update or silent runs.
                pnlAnalyticOptOut.SendToBack();
                pnlAnalyticOptOut.Hide();
                this.ctrlAnimation.Show();
                ProceedWithInstall();
            }
        }

        /// <summary>
        /// The timer disables itself on its first tick, so the form stays above other windows for
        /// about 400 ms after Load.
        /// </summary>
        private void tmrNoMoreTopmost_Tick(object sender, EventArgs e)
        {
            // Turn off topmost once the timer has elapsed
            tmrNoMoreTopmost.Enabled = false;
            TopMost = false;
        }

        /// <summary>
        /// Opens the privacy-policy page through the shell. The site is chosen by the brand flag
        /// derived from Setup.exe's exit code.
        /// </summary>
        private void llblAnalytic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_bCalvara)
            {
                Process.Start("https://www.brand-jp.example/legal/product-privacy-policy.html");
            }
            else
            {
                Process.Start("https://www.brand.example/legal/product-privacy-policy.html");
            }

        }

        /// <summary>
        /// Opens the licence PDF through the shell, choosing the site by the same brand flag.
        /// </summary>
        private void llblEula_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_bCalvara)
            {
                Process.Start("http://www.brand-jp.example/presentation/eula/PresentationEULA.pdf");
            }
            else
            {
                Process.Start("http://www.brand.example/presentation/eula/PresentationEULA.pdf");
            }
        }

        protected void ReallyCenterToScreen()
        {
        }
    }
}
