/*
 * Shows a borderless, topmost reboot prompt whose two buttons end the whole process with exit code
 * 8 (Yes) or 7 (No). The constructor applies culture settings first, so the resource strings read
 * later in Load come in the chosen UI culture. SetParent, if called before the form is shown,
 * decides whether Load centers it over another form or on the primary screen. Load also fills the
 * private font collection that GetFontFromResource depends on. Progress is appended to a log file
 * in the temp folder.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Resources;
using Calbelia.CalreTix.InstallerApp.Properties;

namespace Calbelia.CalreTix.InstallerApp
{
    public partial class frmReboot : Form
    {
       
        /// <summary>
        /// Centering over centerToThisForm happens only when this flag is true and that form is
        /// non-null; otherwise the form is centered on the primary screen.
        /// </summary>
        private bool bCenterParent = false;
        private System.Windows.Forms.Form centerToThisForm;
        /// <summary>
        /// Only the description text goes through the name replacement this flag turns on; the
        /// title and button captions do not.
        /// </summary>
        private bool bCalvaRa = false;
        /// <summary>
        /// Holds the two embedded fonts for the form's lifetime; it stays empty until Load runs the
        /// two Init methods.
        /// </summary>
        private PrivateFontCollection pfc = new PrivateFontCollection();


        #region Form Init
        public frmReboot()
        {
            InitializeComponent();
            // Runs before any resource string is read in Load, so Properties.Resources resolves
            // them with the UI culture set here.
            InitializeCultures();
   
        }

        // Set parent so we can center this form properly is any other form passed in that has a parent
        public void SetParent(bool centerParent = false, Form pForm = null, bool calvaRa = false )
        { 
            // Must be called before the form is shown, because only Load reads these values.
            bCenterParent = centerParent;
            centerToThisForm = pForm;
            bCalvaRa = calvaRa;
        }

        #endregion

        private void frmReboot_Load(object sender, EventArgs e)
        {
            try
            {
                // Both fonts must be added before any GetFontFromResource call below, since that
                // method reads pfc.Families[0].
                InitBrownRegularFont();
                InitBrownBoldFont();

                LogEvent("In the frmReboot_Load()");

                //  Center our form on the parent app if available or screen otherwise
                if (bCenterParent && (centerToThisForm != null))
                {
                    string tempStr = ">>>> frmReboot_Load with centerParent = " + Convert.ToString(bCenterParent) +
                        ", centerToThisForm = " + Convert.ToString(centerToThisForm.Name);
                    LogEvent(tempStr);

                    // Integer division centers the form: a parent at Left 100 with Width 800 and
                    // this 400-wide form gives 100 + (800 - 400) / 2 = 300.
                    Left = centerToThisForm.Left + ((centerToThisForm.Width - this.Width) / 2);
                    Top = centerToThisForm.Top + ((centerToThisForm.Height - this.Height) / 2);
                    Location = new Point(Left, Top);
                }
                else
                {
                    // WorkingArea excludes the taskbar. A 1920 x 1040 area at the origin gives
                    // Left (1920 - 400) / 2 = 760 and Top (1040 - 300) / 2 = 370.
                    Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
                    Left = workingArea.Left + ((workingArea.Width - Width) / 2);
                    Top = workingArea.Top + ((workingArea.Height - Height) / 2);
                    this.StartPosition = FormStartPosition.Manual;
                    Location = new Point(Left, Top);
                }

                LogEvent(">>>> frmReboot_Load before setting font/text");
                
                lblRebootTitle.Font = this.GetFontFromResource(11, true);
                lblRebootTitle.Text = Properties.Resources.strRebootTitle;

                lblRebootDescription.Font = this.GetFontFromResource(10, false);
                lblRebootDescription.Text = FormatStringForDisplay(Properties.Resources.strRebootDesc);
                
                btnReboot.Font = this.GetFontFromResource(10, false);
                btnReboot.Text = Properties.Resources.strReboot;

                btnQuit.Font = this.GetFontFromResource(10, false);
                btnQuit.ForeColor = Color.White;
                btnQuit.Text = Properties.Resources.strQuit;

                LogEvent(">>>> frmReboot_Load after setting font/text");

                TopMost = true;

                Activate();

                LogEvent(">>>> frmReboot_Load end");
            }
            catch (System.Exception ex)
            {
                // Any failure, such as a FormatException from the description text, ends Load
                // early. The remaining controls then keep their designer text and fonts, and the
                // error is only traced.
                System.Diagnostics.Trace.TraceInformation(ex.Message);
                System.Diagnostics.Trace.TraceInformation(ex.StackTrace);
            }
           
        }
        public void InitBrownRegularFont()
        {
            int fontLength = Calbelia.CalreTix.InstallerApp.Properties.Resources.BrownPro_Regular.Length;
            byte[] fontdata = Calbelia.CalreTix.InstallerApp.Properties.Resources.BrownPro_Regular;

            // The resource bytes are copied into unmanaged memory because AddMemoryFont takes a
            // pointer and a length.
            IntPtr data = Marshal.AllocCoTaskMem(fontLength);
            Marshal.Copy(fontdata, 0, data, fontLength);
            pfc.AddMemoryFont(data, fontLength);
            Marshal.FreeCoTaskMem(data);
        }
        public void InitBrownBoldFont()
        {
            int fontLength = Calbelia.CalreTix.InstallerApp.Properties.Resources.BrownPro_Bold.Length;
            byte[] fontdata = Calbelia.CalreTix.InstallerApp.Properties.Resources.BrownPro_Bold;

            IntPtr data = Marshal.AllocCoTaskMem(fontLength);
            Marshal.Copy(fontdata, 0, data, fontLength);
            pfc.AddMemoryFont(data, fontLength);
            Marshal.FreeCoTaskMem(data);
        }
        /// <summary>
        /// Throws IndexOutOfRangeException if called before the Init methods have added a font,
        /// since Families is then empty. A bold request falls back to Regular when the first family
        /// has no Bold style.
        /// </summary>
        public Font GetFontFromResource(float fSize, bool bBold)
        {           
          
            // libgdiplus (Mono) cannot draw with a PrivateFontCollection family, so there the
            // installed family of the same name is used.
            if (Type.GetType("Mono.Runtime") != null)
                return new Font(pfc.Families[0].Name, fSize, bBold ? FontStyle.Bold : FontStyle.Regular);
            if (bBold == true)
            {
                if(pfc.Families[0].IsStyleAvailable(FontStyle.Bold))
                    return new Font(pfc.Families[0], fSize, FontStyle.Bold);
                else
                    return new Font(pfc.Families[0], fSize, FontStyle.Regular);           
            }
            return new Font(pfc.Families[0], fSize, FontStyle.Regular);
           
        }      
        private string FormatStringForDisplay(string txt)
        {
            // Format the message to fit better on this form
            if (string.IsNullOrEmpty(txt) == false)
            {              
                // Replace Calbelia with Calvara if needed
                if (bCalvaRa)
                {
                    // Only these two exact casings are replaced; other spellings pass through
                    // unchanged.
                    txt = txt.Replace("CALBELIA", "CALVARA");
                    txt = txt.Replace("Calbelia", "Calvara");
                }

                // Each {0} in the resource becomes a line break, so "Restart{0}now" shows on two
                // lines. A literal brace elsewhere in the text makes String.Format throw.
                return String.Format(txt, Environment.NewLine);
            }
            // Null or empty text is returned unchanged.
            return txt;
        }
        // Get our culture information from settings
        public void InitializeCultures()
        {
            LogEvent(">>>> frmReboot InitializeCultures()");
            // Both names come from application settings; an empty one leaves that culture as it
            // was.
            if (Properties.Settings.Default.UseAppCultureInfo == true)
            {
                UpdateCurrentCulture(Properties.Settings.Default.AppCulture);
                UpdateCurrentUiCulture(Properties.Settings.Default.AppUICulture);
            }
            // Use the main system culture settings
            else
            {
                UpdateCurrentCulture(Thread.CurrentThread.CurrentCulture.ToString());
                // Both cultures are set from CurrentCulture, so the UI culture follows the
                // thread's formatting culture rather than its own current value.
                UpdateCurrentUiCulture(Thread.CurrentThread.CurrentCulture.ToString());
            }
        }

        public bool UpdateCurrentCulture(string culture)
        {
            string tempStr = ">>>> frmReboot  UpdateCurrentCulture()" + culture;
            LogEvent(tempStr);

            if (!string.IsNullOrEmpty(culture))
            {
                // An unknown culture name makes the CultureInfo constructor throw. Nothing here
                // catches it, so it escapes InitializeCultures and the form constructor.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);              
                return true;
            }
            return false;
        }

        public bool UpdateCurrentUiCulture(string culture)
        {
            string tempStr = ">>>> frmReboot  UpdateCurrentUiCulture()" + culture;
            LogEvent(tempStr);

            if (!string.IsNullOrEmpty(culture))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);                
                return true;
            }
            return false;
        }

        public void LogEvent(string strLogEntry)
        {
            string LogEntry = "- - - - -     TorviRix:" + strLogEntry + "\r\n";
            string sTmpFilePath = System.IO.Path.GetTempPath();
            // GetTempPath ends with a directory separator, so plain concatenation gives a valid
            // file path.
            string LogFile = sTmpFilePath + "GarlanixPresenter.log";
            try
            {
                // Each call opens the file, appends in UTF-16 and closes it; any I/O failure is
                // dropped so logging never interrupts the form.
                System.IO.File.AppendAllText(LogFile, LogEntry, Encoding.Unicode);
            }
            catch (System.Exception)
            {
            }
        }

        #region BUTTON CLICKS
        private void btnReboot_Click(object sender, EventArgs e)
        {
            LogEvent("btnReboot_Click: Rebooting the system");
            // Exit ends the process at once without closing forms normally. Exit code 8 is the
            // only signal of the Yes choice, and no restart is started here.
            System.Environment.Exit(8);
        }

        private void btnQuit_Click(object sender, EventArgs e)
        {
            LogEvent("btnQuit_Click: quitting with code = 7");
            // Exit code 7 distinguishes the No choice from the 8 used for Yes.
            System.Environment.Exit(7);
        }
        #endregion    
    }
}
