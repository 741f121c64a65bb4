/*
 * Drives an installer's progress splash. StartProgress runs Setup.exe on a background thread and
 * starts timer1, whose ticks grow a filled ellipse out from the control's center and count a label
 * up to nEndValue. Past 90% the count holds until m_InstallComplete is set. On Windows that
 * happens in a thread-pool callback on a cross-process named event registered in Load; under Mono
 * it happens when Setup.exe exits. At the end the update path relaunches the app through RunNe.exe
 * and the install path launches onboarding; then timer3 shrinks the ellipse to a check image, or
 * timer2 ends the app or closes the form. The TRACE define keeps the Trace calls in this file
 * compiled in.
 */
#define TRACE

using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Resources;
using System.Drawing.Drawing2D;
using SpecialFolder = Calbelia.CalreTix.InstallerApp.SpecialFolder;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Drawing.Text;
using System.Xml;

namespace Calbelia.CalreTix.InstallerApp
{
    public partial class AnimationControl : UserControl
    {
        public const string CyriLiaExe = "CalreTixOnboarding.exe";
        /// <summary>
        /// Exact ellipse position and size are kept as floats and vRect is rebuilt from them on
        /// every tick, so truncating to int never builds up from one tick to the next.
        /// </summary>
        private float fXLoc;
        private float fYLoc;
        private float fWidth;
        private float fHeight;
        /// <summary>
        /// Amount the ellipse grows on each side per tick. StartProgress sets it so that a 0..100
        /// run grows the diameter to the control's diagonal; Load resets it to 0.
        /// </summary>
        private float fIncr;
        /// <summary>
        /// Current counter value. timer1 advances it from nMinValue up to 104, where the finish
        /// branch runs and it goes back to 0.
        /// </summary>
        private int nStartValue;
        private int nEndValue;
        /// <summary>
        /// Counts timer2 ticks. timer2_Fade acts only once it passes 30, and it is reset to 0 when
        /// onboarding polling starts and again when polling ends.
        /// </summary>
        private int nWaitSplash = 0;
        /// <summary>
        /// Version passed to StartProgress; StartOnBoarding launches nothing while it is null or
        /// empty.
        /// </summary>
        private string m_strVersion;

        private bool m_SwUpdate;
        private bool m_Update;
        /// <summary>
        /// Written from a thread-pool thread by the named-event callback, or by the install thread
        /// under Mono, and read by timer1 to release the hold at 90%. Nothing sets it back to
        /// false.
        /// </summary>
        private bool m_InstallComplete;
        /// <summary>
        /// While true, timer2_Fade polls for the onboarding window instead of closing the form.
        /// </summary>
        private bool bCheckForOnBoardingIsRunning;
        private bool m_bAnalytics = true;
        /// <summary>
        /// Bounds of the ellipse painted in OnPaintBackground; at zero size nothing is drawn until
        /// timer1 grows it.
        /// </summary>
        private Rectangle vRect = new Rectangle(0, 0, 0, 0);
        private Color redColor = Color.FromArgb(255,0,0);
        /// <summary>
        /// Fill for the ellipse, in the same color as btnClose; Dispose releases it along with the
        /// components.
        /// </summary>
        private SolidBrush bBrush = new SolidBrush(Color.FromArgb(220, 253, 0));
        /// <summary>
        /// Chooses the Calvara folder instead of the Calbelia folder under Program Files for every
        /// path launched here.
        /// </summary>
        private bool m_bCalvara;
        private bool m_bSilentMode;
        /// <summary>
        /// Only SetCommandLineParameters assigns m_bAutoStart and m_bAutoUpdate; the silent branch
        /// of StartAppAfterManualUpdate reads them.
        /// </summary>
        private bool m_bAutoStart;
        private bool m_bAutoUpdate;

        frmReboot rebootPrompt;

        public AnimationControl()
        {
            InitializeComponent();
            // Double buffering with all painting done in WM_PAINT keeps the repaint on every tick
            // from flickering while the ellipse redraws behind the labels.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        //Remoted Call
        public void LogEvent(string strLogEntry)
        {
            // Appends one tagged line as UTF-16 to a log in the temp folder. It is called from the
            // UI, install and launch threads; any write failure, such as the file being held by
            // another writer, is swallowed and that entry is lost.
            string strEntry = "- - - - -     TorviRix:" + strLogEntry + "\r\n";
            string strPath = Path.GetTempPath();
            string strFileName = strPath + "GarlanixPresenter.log"; //USE THE SAME AS INSTALLER

            try
            {
                File.AppendAllText(strFileName, strEntry, System.Text.Encoding.Unicode);
            }
            catch (Exception) 
            {
            }
        }

        /// <summary>
        /// Runs when the control first loads. The event wait is registered before any progress can
        /// start, the control takes the parent's full size, and the ellipse starts as a point at
        /// the center.
        /// </summary>
        private void AnimationControl_Load(object sender, EventArgs e)
        {
            string strLogEntry = " - - - - >>> AnimationControl_Load: update flag = " + Convert.ToString(m_Update) + "   SWUpdate flag = " + Convert.ToString(m_SwUpdate);
            LogEvent(strLogEntry);

            RegisterGlobalShutdownEvent();

            // StartProgress computes fIncr from the size set here, and Load zeroes fIncr below, so
            // StartProgress has to run after Load or the ellipse never grows.
            Width = Parent.Width;
            Height = Parent.Height;
            Left = 0;
            Top = 0;
            this.lblInstalling.Left = 10;
            this.lblInstalling.Width = this.Width - 20;
            this.lblMessage.Left = 10;
            this.lblMessage.Width = this.Width - 20;

            // Integer center of the control, e.g. a 600x400 control puts the zero-size ellipse at
            // (300, 200).
            fXLoc = this.Width / 2;
            fYLoc = this.Height / 2;
            fWidth = 0;
            fHeight = 0;
            fIncr = 0;

            vRect.Width = (int)fWidth;
            vRect.Height = (int)fHeight;
            this.Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Repaint the whole control so the ellipse is redrawn against the new size.
            this.Invalidate();
        }

        /// <summary>
        /// Stores the four switches for the finish sequence. StartProgress also writes
        /// m_bSilentMode and m_bAnalytics, so whichever of the two methods runs last decides those
        /// two values.
        /// </summary>
        public void SetCommandLineParameters(bool bSilentMode, bool bAnalytics, bool bAutoStart, bool bAutoUpdate)
        {
            string strLogEntry = "SetCommandLineParameters received the following parameters :  bSilent: " + bSilentMode
                                    + " bAnalytics: " + bAnalytics + " bAutoStart: " + bAutoStart + " bAutoUpdate: " + bAutoUpdate;

            LogEvent(strLogEntry);

            m_bSilentMode = bSilentMode;
            m_bAnalytics = bAnalytics;
            m_bAutoStart = bAutoStart;
            m_bAutoUpdate = bAutoUpdate;

        }

        /// <summary>
        /// Each tick advances the counter by one and moves the ellipse outward by fIncr on every
        /// side, so its width and height grow by 2*fIncr per tick. At 104 the finish sequence runs
        /// once.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            string strLogEntry = " - - - - >>> timer1_Tick: update flag = " + Convert.ToString(m_Update) + "  SWUpdate flag = " + Convert.ToString(m_SwUpdate)
                                    + "  m_InstallComplete = " + Convert.ToString(m_InstallComplete) + "  SilentMode =  " + Convert.ToString(m_bSilentMode)
                                    + "  Analytics =  " + Convert.ToString(m_bAnalytics) + "  AutoStart =  " + Convert.ToString(m_bAutoStart) + "  AutoUpdate =  " + Convert.ToString(m_bAutoUpdate);

            LogEvent(strLogEntry);

            // Integer 90% of the end value. With nEndValue 100 this gives 90: a tick starting at
            // 90 still advances to 91, but after that every tick returns early, so the display
            // holds at 91 until the install is reported complete.
            int nStopUpdating = (nEndValue * 90) / 100;  // 90%
            if (nStartValue > nStopUpdating)
            {
                // Have to wait for PFSetup work to be DONE
                if (m_InstallComplete) {
                    // It's done
                } else {
                   strLogEntry = " - - - - >>> timer1_Tick: PFsetup not done yet: nStartValue = " + Convert.ToString(nStartValue);
                   LogEvent(strLogEntry);
                   return;
                }
            }

            // Growth is capped at 100 whatever nEndValue is. With a 0..100 range the diameter
            // reaches 100 × 2 × diagonal/200, which is the full diagonal, so the circle covers
            // every corner. Values 101 to 103 change nothing on screen, which gives a short pause
            // before 104.
            nStartValue++;
            if (nStartValue <= 100)
            {
                fXLoc -= fIncr;
                fYLoc -= fIncr;
                fWidth += (2 * fIncr);
                fHeight += (2 * fIncr);

                vRect.X = (int)fXLoc;
                vRect.Y = (int)fYLoc;
                vRect.Width = (int)fWidth;
                vRect.Height = (int)fHeight;

                //
                // show the counter to the 100 mark then hide it.
                // trying to make to synchhronized with the % sign
                // NOTE: The timer will go to 103 as per requirments from the UI/UX team.
                // ***
                if (nStartValue <= nEndValue)
                {
                    lblCounter.Text = nStartValue.ToString();
                    lblCounter.Left = this.Width / 2 - lblCounter.Width / 2;
                    // At the final value the counter shifts 8 more pixels left, away from
                    // lblPercent on its right.
                    if (nStartValue == nEndValue)
                    {
                        lblCounter.Left = this.Width / 2 - lblCounter.Width / 2 - 8 ;  // c273496 GARLANIX-7024 Minor Overlap when upgrading LPQ Tool ( For non-english lang)
                    }
                }
                this.Invalidate();
            }

            // Disabling timer1 first keeps this finish branch from running again on later ticks.
            if (nStartValue >= 104)
            {

                LogEvent(" - - - - >>> timer1_Tick: hide the progress text");
                this.timer1.Enabled = false;
                nStartValue = 0;

                // For a software update the counter, message and percent labels move below the
                // visible area and the check image hides. The close button starts just below the
                // bottom edge, and timer3 shrinks the ellipse while sliding the button up.
                if (m_Update || m_SwUpdate)
                { 
                   // the SW update case; change the text to U P D A T E D
                   LogEvent(" - - - - >>> timer1_Tick: Switch to Finish page text");
                   lblInstalling.Text = Properties.Resources.strUpdated;

                   if (m_SwUpdate )
                   {
                      LogEvent(" - - - - >>> timer1_Tick: Sw update case");
                       lblCounter.Top = this.Height;
                       lblPercent.Top = this.Height;
                       lblMessage.Top = this.Height;
                       pctCheck.Visible = false;
                       
                       btnClose.Top = this.Height;
                       btnClose.Width = this.Width;
                       btnClose.Left = 0;
                       btnClose.Visible = true;
                       btnClose.BringToFront();
                       // A 4 ms interval asks for ticks as fast as possible; the real rate of the
                       // Windows Forms timer is limited by the system timer resolution.
                       timer3.Interval = 4 ;
                       timer3.Start();
                   }
                   else
                   {
                      LogEvent(" - - - - >>> timer1_Tick: Non-SW update case");
                       this.timer2.Interval = 18  ;
                       this.timer2.Start();
                   }
                    // Non-silent runs launch the app synchronously on the UI thread. Silent runs
                    // use a foreground thread, which keeps the process alive until the launch and
                    // the options.xml write finish, even after timer2 exits the app.
                    if (!m_bSilentMode)
                    {
                        LogEvent(" - - - - >>> timer1_Tick: call StartAppAfterManualUpdate");
                        StartAppAfterManualUpdate(m_bSilentMode);
                    }
                    else
                    {
                        LogEvent(" - - - - >>> timer1_Tick: silent install case: calling StartAppAfterManualUpdate with isSilent: " + m_bSilentMode);
                        new Thread(() =>
                        {
                            Thread.CurrentThread.IsBackground = false;
                            StartAppAfterManualUpdate(m_bSilentMode);
                        }).Start();
                       // In the non-SW update case timer2 was already started above, and calling
                       // Start again only leaves it running. In a silent software update it runs
                       // alongside timer3 and closes the form after its wait.
                       this.timer2.Interval = 18  ;
                       this.timer2.Start();
                    }
                }
                else
                {
                    // Install path: timer2 first waits, then polls for the onboarding window, then
                    // closes the form. The launch runs on a foreground thread so that closing the
                    // form does not cut it short.
                    bCheckForOnBoardingIsRunning = true;
                    nWaitSplash = 0;  
                    LogEvent(" - - - - >>> timer1_Tick: Manual install case: calling StartOnBoarding");
                    new Thread(() =>
                    {
                        Thread.CurrentThread.IsBackground = false;
                        StartOnBoarding();
                    }).Start();
                    this.timer2.Interval = 18;
                    this.timer2.Start();
                }
            }
        }

        /// <summary>
        /// Runs every 18 ms after the finish branch, and nothing happens for the first 31 ticks.
        /// After that an update ends the app. An install instead polls each tick until the window
        /// is found or nWaitSplash passes 300, then the counter resets and the form closes 31 ticks
        /// later; e.g. a window found at tick 120 resets the count, and the close comes when it
        /// reaches 31 again.
        /// </summary>
        private void timer2_Fade(object sender, EventArgs e)
        {
            string strLogEntry = " - - - - >>> timer2_Fade: update flag = " + Convert.ToString(m_Update) + "   SWUpdate flag = " + Convert.ToString(m_SwUpdate);

            if (nWaitSplash > 30)
            {
                if (m_Update)
                {
                    Application.Exit();
                }
                else
                {
                    // Wait for the onboarding window to appear,
                    // or stop waiting after 300 increments
                    if (bCheckForOnBoardingIsRunning)
                    {
                       // IsOnBoardingStarted scans every running process, so each polling tick
                       // costs a full process enumeration.
                       bool isOnBoardingOn = IsOnBoardingStarted();
                        if ( isOnBoardingOn || nWaitSplash > 300)
                        {
                            nWaitSplash = 0;
                            bCheckForOnBoardingIsRunning = false;
                        }
                    }
                    else
                    {
                        timer2.Enabled = false;
                        // Disabling timer2 before closing stops any further tick from calling
                        // Close again.
                        this.ParentForm.Close();
                    }
                }
               
            }
            nWaitSplash++;
        }

        /// <summary>
        /// Shrinks the ellipse by 4*fIncr per tick in each dimension, twice the growth rate, while
        /// moving its corner by half that so it stays centered. It stops once the width is no
        /// larger than pctCheck. A 0..100 run reaches the diagonal, so the shrink takes about 50
        /// ticks minus the share covered by the check width; then the check image is centered and
        /// shown.
        /// </summary>
        private void timer3_Tick(object sender, System.EventArgs e)
        {
            string strLogEntry = " - - - - >>> timer3_Tick: update flag = " + Convert.ToString(m_Update) + "   SWUpdate flag = " + Convert.ToString(m_SwUpdate);
            LogEvent(strLogEntry);

            if (vRect.Width > pctCheck.Width)
            {
                fXLoc += 2 * fIncr;
                fYLoc += 2 * fIncr;
                fWidth -= 4 * fIncr;
                fHeight -= 4 * fIncr;

                vRect.X = (int)fXLoc;
                vRect.Y = (int)fYLoc;
                vRect.Width = (int)fWidth;
                vRect.Height = (int)fHeight;

                this.Invalidate();
                //
                // Slide up the finish button
                //
                if (btnClose.Top > this.Height - btnClose.Height)
                {
                    btnClose.Top = btnClose.Top - 1;
                }
            }
            else
            {
                timer3.Enabled = false;
                // Place the check image at the center, where the ellipse collapsed, and reveal it.
                this.pctCheck.Left = (this.Width - this.pctCheck.Width) / 2;
                pctCheck.Top = (this.Height - this.pctCheck.Height) / 2;
                this.pctCheck.Visible = true;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The base call paints the plain background color first, then the ellipse is drawn
            // over it. Because this happens in the background pass, the labels with transparent
            // backgrounds show it behind their text.
            base.OnPaintBackground(e);

            // Change making a rectangule to making a circle which is consistent with the final animation (emanating in all directions)
            // the - growing - masks the background image to make it look as though it is behind the other forms.
            e.Graphics.FillEllipse(bBrush, vRect);

        }


        /// <summary>
        /// Launches RunNE.exe from the chosen Program Files folder, passing the CalreTix.exe path
        /// followed by @/StartOnBoarding as its argument text. Nothing starts unless m_strVersion
        /// is set and RunNE.exe exists. A start exception gives false, and the thread that calls
        /// this ignores the result.
        /// </summary>
        private bool StartOnBoarding()
        {
            string strLogEntry = " - - - - >>> StartOnBoarding: update flag = " + Convert.ToString(m_Update) + "   SWUpdate flag = " + Convert.ToString(m_SwUpdate);
            LogEvent(strLogEntry);

            bool result = false;

            string strPath;
            if (m_bCalvara)
            {
                strPath = string.Format("C:\\Program Files\\Calvara\\CalreTix\\{0}", "CalreTix.exe @/StartOnBoarding");
            }
            else
            {
                strPath = string.Format("C:\\Program Files\\Calbelia\\CalreTix\\{0}", "CalreTix.exe @/StartOnBoarding");
            }
            strLogEntry = " OnBoarding path = " + strPath;
            LogEvent(strLogEntry);

            if (!string.IsNullOrEmpty(m_strVersion))
            {
                {
                    // See PF-1127?
                    string strPathLptUI;
                    if (m_bCalvara)
                    {
                        strPathLptUI = "C:\\Program Files\\Calvara\\CalreTix\\RunNE.exe";
                    }
                    else
                    {
                        strPathLptUI = "C:\\Program Files\\Calbelia\\CalreTix\\RunNE.exe";
                    }

                    if (File.Exists(strPathLptUI))
                    {
                        Process onBoardingProcess = new Process();
                        onBoardingProcess.StartInfo.FileName = strPathLptUI;
                        onBoardingProcess.StartInfo.Arguments = strPath;
                        try
                        {
                            Trace.TraceInformation ("[IPC] Starting " + onBoardingProcess.StartInfo.FileName);
                            result = onBoardingProcess.Start();
                        }
                        catch
                        {
                            result = false;
                        }
                        // Disposing releases only this Process object; the process it started
                        // keeps running.
                        onBoardingProcess.Dispose();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the named event in the Global namespace, creating it if it is absent, with an
        /// access rule giving Everyone full control so that a process under another account or
        /// session can open and set it. The thread-pool wait uses an infinite timeout (-1) and is
        /// set to run once, so the callback fires a single time when the event is set.
        /// </summary>
        private void RegisterGlobalShutdownEvent()
        {
            bool createdNew;
            string GlobalShutdownEventKey = "Global\\LPresenterInstallDoneGlobal-{8644BAC0-C5C3-4a6f-B1E3-C30D7DC8ABD1}";
            Trace.TraceInformation("RegisterGlobalShutdownEvent() - Global Shutdown event key: {0}", GlobalShutdownEventKey);

            EventWaitHandleSecurity eventSecurity = new EventWaitHandleSecurity();
            Trace.TraceInformation("RegisterGlobalShutdownEvent() - Obtained EventWaitHandleSecurity: {0}", eventSecurity.ToString());
            IdentityReference identity = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            eventSecurity.AddAccessRule(new EventWaitHandleAccessRule(identity, EventWaitHandleRights.FullControl, AccessControlType.Allow));
            Trace.TraceInformation("RegisterGlobalShutdownEvent() - Added EventWaitHandleAccessRule for Everyone");

            // Manual reset means a set event stays set, so an event that already exists in the set
            // state triggers the callback right away.
            EventWaitHandle result = new EventWaitHandle(false, EventResetMode.ManualReset, GlobalShutdownEventKey, out createdNew, eventSecurity);
            Trace.TraceInformation("RegisterGlobalShutdownEvent() - EventWaitHandle result (createdNew={0}): {1}", createdNew, result.ToString());

            ThreadPool.RegisterWaitForSingleObject(result, new WaitOrTimerCallback(RegisterGlobalEventInstallDone_Callback), null, -1, true);
            Trace.TraceInformation("RegisterGlobalShutdownEvent() - Registered threadpool wait handle callback (done)");
        }

        /// <summary>
        /// Runs on a thread-pool thread; timedOut cannot be true with the infinite wait registered
        /// above.
        /// </summary>
        private void RegisterGlobalEventInstallDone_Callback(Object state, bool timedOut)
        {
            m_InstallComplete = true;
        }

        /// <summary>
        /// Must run on the UI thread after Load, with ParentForm being a frmAnimation because the
        /// font lookups cast it. nMaxValue must differ from nMinValue, since the interval and fIncr
        /// both divide by the difference, and the interval must come out at 1 ms or more. Example:
        /// 0, 100 and 20 s give a 200 ms tick; a 1000x600 control has a diagonal of about 1166, so
        /// fIncr is about 5.83.
        /// </summary>
        public void StartProgress(int nMinValue, int nMaxValue, int nTimeSeconds, string strVersion, string strTempPath, bool bUpdate = false, bool bSwUpdate=false, bool bCalvara = false, bool bSilentMode = false, bool bAnalytics = true)
        {
            string strLogEntry = " - - - - >>> StartProgress: update flag = " + Convert.ToString(m_Update) + "   SWUpdate flag = " + Convert.ToString(m_SwUpdate);
            LogEvent(strLogEntry);

            m_bCalvara = bCalvara;
            m_strVersion = strVersion;      // used in StartOnBoarding()
            m_Update = bUpdate;
            m_SwUpdate = bSwUpdate;
            m_bSilentMode = bSilentMode;
            m_bAnalytics = bAnalytics;

            // Setup.exe is waited on off the UI thread so the ticks continue. As a background
            // thread it does not keep the process alive once the app exits.
            new Thread(() =>
            {
                Thread.CurrentThread.IsBackground = true;
                StartInstallation(strVersion,  strTempPath, m_bCalvara, bSilentMode);
            }).Start();

            this.timer1.Interval = nTimeSeconds * 1000 / (nMaxValue - nMinValue);
            this.timer1.Start();
            this.nStartValue = nMinValue;
            this.nEndValue = nMaxValue;
            this.fIncr = (float)Math.Sqrt(this.Height * this.Height + this.Width * this.Width) / ((nMaxValue - nMinValue) * 2);

            // nYOffset pulls the counter up into the heading, and nClose1 moves the percent sign
            // closer. The software update case uses smaller fonts with tighter values.
            int nYOffset = 4;
            int nClose1 = 0;
            if (m_Update || m_SwUpdate)
            {
                // The SW Update case
                // tighten up the space between lines.
                if (m_SwUpdate)
                {
                    lblInstalling.Font = ((frmAnimation)ParentForm).GetFontFromResource(16.0f, true);
                    lblCounter.Font = ((frmAnimation)ParentForm).GetFontFromResource(30.0f, true);
                    lblPercent.Font = ((frmAnimation)ParentForm).GetFontFromResource(10.0f, true);
                    nClose1 = -10;
                    nYOffset = 10;
                } else {
                    lblInstalling.Font = ((frmAnimation)ParentForm).GetFontFromResource(31.0f, true);
                    lblCounter.Font = ((frmAnimation)ParentForm).GetFontFromResource(56.0f, true);
                    lblPercent.Font = ((frmAnimation)ParentForm).GetFontFromResource(14.0f, true);
                }

                lblMessage.Font = ((frmAnimation)ParentForm).GetFontFromResource(11.5f, false);
                btnClose.Font = ((frmAnimation)ParentForm).GetFontFromResource(11.5f, true);
                btnClose.Text = Properties.Resources.strClose;
                lblInstalling.Text = Properties.Resources.strUpdating;
            }
            else
            {
                lblInstalling.Font = ((frmAnimation)ParentForm).GetFontFromResource(31.0f, true);
                lblCounter.Font = ((frmAnimation)ParentForm).GetFontFromResource(56.0f, true);
                lblPercent.Font = ((frmAnimation)ParentForm).GetFontFromResource(14.0f, true);
                lblMessage.Font = ((frmAnimation)ParentForm).GetFontFromResource(11.5f, false);
                lblInstalling.Text = Properties.Resources.strInstalling;
                lblCounter.BringToFront();
            }
            
            lblMessage.Text = Properties.Resources.strMsg;
            // The percent sign sits 14 px to the right of the centered counter, or 4 px for a
            // software update through nClose1.
            this.lblCounter.Left = this.Width / 2 - this.lblCounter.Width / 2;
            this.lblPercent.Left = this.lblCounter.Left + this.lblCounter.Width + 14 + nClose1;
            // The stacked labels plus 2*nYOffset are centered vertically. Example: heights 50, 80
            // and 20 with an offset of 4 in a 400 px control give lblInstalling.Top = (400-158)/2
            // = 121, lblCounter.Top = 121+50-4 = 167, lblMessage.Top = 247 and lblPercent.Top =
            // 161.
            int height = this.lblInstalling.Height + this.lblCounter.Height + this.lblMessage.Height ;
            this.lblInstalling.Top = (this.Height - (height + 2 * nYOffset)) / 2;
            this.lblCounter.Top = this.lblInstalling.Top + this.lblInstalling.Height - nYOffset;
            this.lblMessage.Top = this.lblCounter.Top + this.lblCounter.Height;  // c272443 GARLANIX-7024
            this.lblPercent.Top = this.lblCounter.Top - 6;
            this.lblPercent.BringToFront();
        }

        /// <summary>
        /// Runs Setup.exe from strTempPath, with /S when silent, and blocks this thread until it
        /// exits. It returns true when the path is empty, when Setup.exe is missing and after any
        /// exit code, including the reboot case. It returns false only if something inside the
        /// launch-and-wait block throws.
        /// </summary>
        public bool StartInstallation(string strVersion, string strTempPath, bool bCalvaRa, bool bSilentMode){
            string strLogEntry = " - - - - >>> StartInstallation: update flag = " + Convert.ToString(m_Update) + "   SWUpdate flag = " + Convert.ToString(m_SwUpdate)+ "   bSilent flag = " + Convert.ToString(bSilentMode);
            LogEvent(strLogEntry);

            string setupCmds = string.Empty;

            if (bSilentMode) {
                setupCmds += " /S";
            }
            LogEvent("StartInstallation cmds= " + setupCmds);


            if (!string.IsNullOrEmpty(strTempPath))
            {
                string strPath = Path.Combine(strTempPath, "Setup.exe");

                if (File.Exists(strPath))
                {
                    Process mainInstallProcess = new Process();
                    mainInstallProcess.StartInfo.FileName = strPath;
                    mainInstallProcess.StartInfo.Arguments = setupCmds;
                    try
                    { 
                        // Call the main installer (in CalreTix named "Setup.exe")
                        LogEvent("start main install at " + mainInstallProcess.StartInfo.FileName);
                        Trace.TraceInformation ("[IPC] Starting " + mainInstallProcess.StartInfo.FileName);
                        bool result = mainInstallProcess.Start();


                       if (result)
                       {

                          LogEvent("installCheck.WaitForExit {{");
                          // This blocking wait is why StartProgress runs this method on its own
                          // thread rather than on the UI thread.
                          mainInstallProcess.WaitForExit();
                          LogEvent("installCheck.WaitForExit }}");
                          // Under Mono a named event reaches only the process that made it, so
                          // Setup.exe cannot signal it; there its exit stands for the signal.
                          if (Type.GetType("Mono.Runtime") != null)
                              m_InstallComplete = true;

                          // Exit codes other than the reboot code are only logged; on Windows the
                          // progress is released by the named event, not by this exit.
                          int nResult = mainInstallProcess.ExitCode;
                          LogEvent(string.Format("- - - - -     processInstallation.ExitCode = {0}", nResult));

                         
                           // Exit code 7 from Setup.exe is handled as failure caused by locked
                           // files. In silent mode the app quits. Otherwise, on the UI thread, all
                           // timers stop, the splash is hidden, and the reboot form is shown as a
                           // dialog; this background thread waits until it closes.
                           if (nResult == (int)InstallerReturnType.INSTALLER_REQUIRES_REBOOT) 
                           {
                                if(bSilentMode)    
                                {
                                     LogEvent("!!!!!!!!!!!!!!!  QUITTING AS THE INSTALLATION FAILED DUE TO LOCKED FILES. RESTART YOUR COMPUTER & RE-INITITATE THE INSTALLATION      !!!!!!!!!!!!!!!\r\n");
                                    // Application.Exit is called from this background thread, and
                                    // the method still goes on to dispose the process and return
                                    // true.
                                    Application.Exit();
                                }
                               else
                               {
                                    LogEvent("- - - - -     TorviRix: Showing Reboot prompt to user\r\n");
                                    Invoke((MethodInvoker)delegate
                                    {
                                    this.timer1.Enabled = false;
                                    this.timer2.Enabled = false;
                                    this.timer3.Enabled = false;

                                    ParentForm.Hide();

                                    frmReboot rebootPrompt = new frmReboot();
                                    rebootPrompt.SetParent(true, ParentForm, bCalvaRa);
                                    // ShowDialog blocks until the reboot form is closed, and Invoke
                                    // blocks this thread as long. After that the method still
                                    // returns true.
                                    rebootPrompt.ShowDialog();
                                    });
                                    LogEvent("- - - - -     TorviRix: Returning 7 to the PFSetup.nsi so that it can setup RunOnce command for installation to complete");
                               } 

                           }
                       }
                    }
                    catch
                    {
                        return false;
                    }
                    // Reached only when nothing threw; an exception returns before this point.
                    mainInstallProcess.Dispose();
                }//if file Exists
            }//if not string empty

            return true;
        }

        /// <summary>
        /// Ends the app; timer1 reveals this button during the software update finish.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            LogEvent("btnClose_Click: exiting");
            Application.Exit();
        }

        private bool IsOnBoardingStarted()
        {
            IntPtr onBoardingHwnd = IntPtr.Zero;

            // Snapshot of every process at the moment of the call, taken again on each polling
            // tick of timer2.
            Process[] processlist = Process.GetProcesses();

            foreach (Process theprocess in processlist)
            {
                // Matched case-insensitively as a substring of the process name. The window counts
                // as started only once the first match has a main window handle.
                // Mono reads the name from the live process, which throws once it has exited.
                string processName;
                try { processName = theprocess.ProcessName; } catch (InvalidOperationException) { continue; }
                if (processName.ToLower().Contains("CalreTixOnboarding".ToLower()))  // PF-1127
                {
                    onBoardingHwnd = theprocess.MainWindowHandle;
                    break;
                }
            }

            bool result = (onBoardingHwnd != IntPtr.Zero);

            string strLogEntry = " - - - - >>> IsOnBoardingStarted: update flag = " + Convert.ToString(m_Update) + "   SWUpdate flag = " + Convert.ToString(m_SwUpdate)  + "   result = " + Convert.ToString(result);

            LogEvent(strLogEntry);

            return result;

        }


        /// <summary>
        /// Launches RunNe.exe with the CalreTix.exe path plus switches as its argument text, and
        /// does nothing if RunNe.exe is missing. Example, silent in the default folder with
        /// analytics on, autostart off and auto-update on: C:\Program
        /// Files\Calbelia\CalreTix\CalreTix.exe @/s:1 /a:1 /as:0 /au:1. Non-silent runs add only
        /// @/s:0 /showmenu and skip the options.xml write.
        /// </summary>
        public void StartAppAfterManualUpdate(bool isSilent)
        {
            string strLogEntry = " - - - - >>> StartAppAfterManualUpdate: update flag = " + Convert.ToString(m_Update) + "   SWUpdate flag = " + Convert.ToString(m_SwUpdate);
            LogEvent(strLogEntry);

            string strPath;
            string strPathLPTUI;
            if (m_bCalvara)
            {
                strPath = "C:\\Program Files\\Calvara\\CalreTix";
                strPathLPTUI = "C:\\Program Files\\Calvara\\CalreTix\\RunNe.exe";
            }
            else
            {
                strPath = "C:\\Program Files\\Calbelia\\CalreTix";
                strPathLPTUI = "C:\\Program Files\\Calbelia\\CalreTix\\RunNe.exe";
            }

            string strArgs = Path.Combine(strPath, "CalreTix.exe");

            strLogEntry = "StartAppAfterManualUpdate: path to UI = " + strPathLPTUI;
            LogEvent(strLogEntry);
            if (File.Exists(strPathLPTUI))
            {
                
                
                Process proc = new Process();
                 proc.StartInfo.FileName = strPathLPTUI;   //  

                if (!isSilent)
                   {
                      strArgs = strArgs + " @/s:0";    // hide the configuration panel
                      strLogEntry = "Arguments = " + Convert.ToString(proc.StartInfo.Arguments);
                      LogEvent(strLogEntry);
                      proc.StartInfo.Arguments = strArgs + " /showmenu";
                      strLogEntry = "StartAppAfterManualUpdate: Arguments = " + Convert.ToString(proc.StartInfo.Arguments);
                      LogEvent(strLogEntry);
                   }
                else
                  {
                      strArgs = strArgs + " @/s:1";     // show the configuration panel

                      strLogEntry = "Arguments = " + Convert.ToString(strArgs);
                      LogEvent(strLogEntry);

                      if (m_bAnalytics) 
                      {
                          strArgs = strArgs + " /a:1";    // Enable Analytics - default
                          strLogEntry = "Arguments = " + Convert.ToString(strArgs);
                          LogEvent(strLogEntry);
                      }   
                      else
                      {
                          strArgs = strArgs + " /a:0";    // Disable Analytics
                          strLogEntry = "Arguments = " + Convert.ToString(strArgs);
                          LogEvent(strLogEntry);
                      }

                      if (m_bAutoStart) 
                      {
                          strArgs = strArgs + " /as:1";
                          strLogEntry = "Arguments = " + Convert.ToString(strArgs);
                          LogEvent(strLogEntry);
                      }
                      else
                    { 
                          strArgs = strArgs + " /as:0";
                          strLogEntry = "Arguments = " + Convert.ToString(strArgs);
                          LogEvent(strLogEntry);
                    }

                      if (m_bAutoUpdate) 
                      {
                          strArgs = strArgs + " /au:1";     // Enable Auto-Update
                          strLogEntry = "Arguments = " + Convert.ToString(strArgs);
                          LogEvent(strLogEntry);
                      }
                      else 
                    { 
                          strArgs = strArgs + " /au:0";     // Disable Auto-Update
                          strLogEntry = "Arguments = " + Convert.ToString(strArgs);
                          LogEvent(strLogEntry);
                    }

                         proc.StartInfo.Arguments = strArgs;
                         strLogEntry = "StartAppAfterManualUpdate: Arguments = " + Convert.ToString(proc.StartInfo.Arguments);
                         LogEvent(strLogEntry);

                      // Write the settings to Program Data
                 
                         strLogEntry = "Before calling SaveSoftwareSettingsInProgramData with Arguments = " + Convert.ToString(strArgs);
                         LogEvent(strLogEntry);

                         // Runs before proc.Start below, so options.xml is already rewritten when
                         // the app is launched.
                         SaveSoftwareSettingsInProgramData(m_bAutoUpdate, m_bAutoStart, m_bAnalytics, m_bSilentMode );
                         LogEvent("After SaveSoftwareSettingsInProgramData is executed");
                  }
                strLogEntry = "StartAppAfterManualUpdate: launch UI";
                    LogEvent(strLogEntry);


                try
                {
                    LogEvent("start app for manual upgrade case at " + proc.StartInfo.FileName);
                    Trace.TraceInformation("[IPC] Starting " + proc.StartInfo.FileName);
                    // Start failures are swallowed; only the earlier log entries record the
                    // attempt.
                    proc.Start();
                }
                catch
                {
                }
                proc.Dispose();
            }
            else{
                strLogEntry = "could not find UI path";
                    LogEvent(strLogEntry);
            }
        }

        /// <summary>
        /// Rewrites four value attributes in options.xml as "1" or "0". Everything is inside one
        /// try. A missing file, or a missing useroption whose null attribute makes its assignment
        /// throw, is only logged, and the file stays unsaved because Save comes after all four
        /// edits.
        /// </summary>
        private void SaveSoftwareSettingsInProgramData(bool autoUpdate, bool autoStart, bool analytics, bool hiddenMode) 
        {
            try
            {
                LogEvent(string.Format("Enter SaveSoftwareSettingsInProgramData() with autoUpdate value: {0}, autostart value: {1}, analytics value: {2} and hidden mode value: {3}", autoUpdate, autoStart, analytics, hiddenMode));
                string softwareSettingsXmlPath = Path.Combine(SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.MainAppLocation), "options.xml");
                LogEvent(string.Format("SoftwareSettingsXmlPath:{0}", softwareSettingsXmlPath));
                string softwareSettings = File.ReadAllText(softwareSettingsXmlPath);
                LogEvent(string.Format("SoftwareSettings fetched from the file: {0}", softwareSettings));
                XmlDocument doc = new XmlDocument();
                // A null resolver stops loading from fetching external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml(softwareSettings);
                if (doc != null)
                {
                    // The XPath selects the value attribute of the useroption whose name matches;
                    // the as-cast gives null when no such attribute exists.
                    XmlAttribute autoUpdateXmlNode = doc.SelectSingleNode("//useroptions/useroption[@name='automaticCheckForUpdates']/@value") as XmlAttribute;
                    autoUpdateXmlNode.Value = autoUpdate ? "1" : "0";      // Auto Update and Auto-start = defaults
                    XmlAttribute autoStartXmlNode = doc.SelectSingleNode("//useroptions/useroption[@name='spotlightOnStartUp']/@value") as XmlAttribute;
                    autoStartXmlNode.Value = autoStart ? "1" : "0";         
                    XmlAttribute analyticsXmlNode = doc.SelectSingleNode("//useroptions/useroption[@name='collectAnonymousData']/@value") as XmlAttribute;
                    analyticsXmlNode.Value = analytics ? "1" : "0";         // Analytics flag is received via command line
                    XmlAttribute hiddenModeXmlNode = doc.SelectSingleNode("//useroptions/useroption[@name='hiddenMode']/@value") as XmlAttribute;
                    hiddenModeXmlNode.Value = hiddenMode ? "1" : "0";         // Hidden Mode flag is received via command line
                    doc.Save(softwareSettingsXmlPath);
                    LogEvent("Save the options.xml in ProgramData");
                    LogEvent(string.Format("Completed assigning the new software settings -> autoUpdate value :{0}, autostart value: {1}, analytics value: {2} and hidden mode value: {3}", autoUpdateXmlNode.Value, autoStartXmlNode.Value, analyticsXmlNode.Value, hiddenModeXmlNode.Value));
                }
                // Logs the text as first read from disk, not the edited document.
                LogEvent(string.Format("Exit SaveSoftwareSettingsInProgramData with software settings data:{0}.", softwareSettings));
            }
            catch (Exception ex)
            {
                LogEvent(string.Format("SaveSoftwareSettingsInProgramData() Exception message {0}", ex.Message));
            }

        }
    }
}
