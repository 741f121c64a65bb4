namespace Calbelia.CalreTix.InstallerApp
{
    partial class frmAnimation
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer tmrNoMoreTopmost;
        private System.Windows.Forms.Panel pnlAnalyticOptOut;
        private System.Windows.Forms.PictureBox pbxAnalytic;
        private System.Windows.Forms.Button btnCancelAna;
        private System.Windows.Forms.Button btnInstallAna;
        private System.Windows.Forms.LinkLabel llblAnalytic;
        private AnimationControl ctrlAnimation;
        private System.Windows.Forms.Panel pnlEula;
        private System.Windows.Forms.LinkLabel llblEula;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.Label lblWelcomeTitle;
        private System.Windows.Forms.Label lblInstall;
        private System.Windows.Forms.Label lblCancel;
        private System.Windows.Forms.Label lblAnalytics;
        private System.Windows.Forms.Label lblInstallAna;
        private System.Windows.Forms.Label lblCancelAna;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAnimation));
            this.tmrNoMoreTopmost = new System.Windows.Forms.Timer(this.components);
            this.pnlAnalyticOptOut = new System.Windows.Forms.Panel();
            this.lblInstallAna = new System.Windows.Forms.Label();
            this.lblCancelAna = new System.Windows.Forms.Label();
            this.lblAnalytics = new System.Windows.Forms.Label();
            this.llblAnalytic = new System.Windows.Forms.LinkLabel();
            this.btnCancelAna = new System.Windows.Forms.Button();
            this.btnInstallAna = new System.Windows.Forms.Button();
            this.pbxAnalytic = new System.Windows.Forms.PictureBox();
            this.pnlEula = new System.Windows.Forms.Panel();
            this.lblInstall = new System.Windows.Forms.Label();
            this.lblCancel = new System.Windows.Forms.Label();
            this.llblEula = new System.Windows.Forms.LinkLabel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnInstall = new System.Windows.Forms.Button();
            this.lblWelcomeTitle = new System.Windows.Forms.Label();
            this.ctrlAnimation = new AnimationControl();
            this.pnlAnalyticOptOut.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxAnalytic)).BeginInit();
            this.pnlEula.SuspendLayout();
            this.SuspendLayout();
            // 
            // tmrNoMoreTopmost
            // 
            this.tmrNoMoreTopmost.Interval = 400;
            this.tmrNoMoreTopmost.Tick += new System.EventHandler(this.tmrNoMoreTopmost_Tick);
            // 
            // pnlAnalyticOptOut
            // 
            this.pnlAnalyticOptOut.Controls.Add(this.lblInstallAna);
            this.pnlAnalyticOptOut.Controls.Add(this.lblCancelAna);
            this.pnlAnalyticOptOut.Controls.Add(this.lblAnalytics);
            this.pnlAnalyticOptOut.Controls.Add(this.llblAnalytic);
            this.pnlAnalyticOptOut.Controls.Add(this.btnCancelAna);
            this.pnlAnalyticOptOut.Controls.Add(this.btnInstallAna);
            this.pnlAnalyticOptOut.Controls.Add(this.pbxAnalytic);
            resources.ApplyResources(this.pnlAnalyticOptOut, "pnlAnalyticOptOut");
            this.pnlAnalyticOptOut.Name = "pnlAnalyticOptOut";
            // 
            // lblInstallAna
            // 
            resources.ApplyResources(this.lblInstallAna, "lblInstallAna");
            this.lblInstallAna.BackColor = System.Drawing.Color.FromArgb(220, 253, 0);
            this.lblInstallAna.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblInstallAna.ForeColor = System.Drawing.Color.Black;
            this.lblInstallAna.Name = "lblInstallAna";
            this.lblInstallAna.Click += new System.EventHandler(this.btnInstallAna_Click);
            // 
            // lblCancelAna
            // 
            resources.ApplyResources(this.lblCancelAna, "lblCancelAna");
            this.lblCancelAna.BackColor = System.Drawing.Color.Black;
            this.lblCancelAna.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblCancelAna.ForeColor = System.Drawing.Color.White;
            this.lblCancelAna.Name = "lblCancelAna";
            this.lblCancelAna.Click += new System.EventHandler(this.btnCancelAna_Click);
            // 
            // lblAnalytics
            // 
            resources.ApplyResources(this.lblAnalytics, "lblAnalytics");
            this.lblAnalytics.Name = "lblAnalytics";
            this.lblAnalytics.UseCompatibleTextRendering = true;
            this.lblAnalytics.UseMnemonic = false;
            // 
            // llblAnalytic
            // 
            this.llblAnalytic.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.llblAnalytic, "llblAnalytic");
            this.llblAnalytic.LinkColor = System.Drawing.Color.Blue;
            this.llblAnalytic.Name = "llblAnalytic";
            this.llblAnalytic.TabStop = true;
            this.llblAnalytic.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblAnalytic_LinkClicked);
            // 
            // btnCancelAna
            // 
            this.btnCancelAna.BackColor = System.Drawing.Color.Black;
            this.btnCancelAna.FlatAppearance.BorderSize = 0;
            this.btnCancelAna.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.btnCancelAna.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnCancelAna, "btnCancelAna");
            this.btnCancelAna.ForeColor = System.Drawing.Color.White;
            this.btnCancelAna.Name = "btnCancelAna";
            this.btnCancelAna.UseCompatibleTextRendering = true;
            this.btnCancelAna.UseVisualStyleBackColor = false;
            this.btnCancelAna.Click += new System.EventHandler(this.btnCancelAna_Click);
            // 
            // btnInstallAna
            // 
            this.btnInstallAna.BackColor = System.Drawing.Color.FromArgb(220, 253, 0);
            this.btnInstallAna.FlatAppearance.BorderSize = 0;
            this.btnInstallAna.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(220, 253, 0);
            this.btnInstallAna.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(220, 253, 0);
            resources.ApplyResources(this.btnInstallAna, "btnInstallAna");
            this.btnInstallAna.ForeColor = System.Drawing.Color.Black;
            this.btnInstallAna.Name = "btnInstallAna";
            this.btnInstallAna.UseCompatibleTextRendering = true;
            this.btnInstallAna.UseVisualStyleBackColor = false;
            this.btnInstallAna.Click += new System.EventHandler(this.btnInstallAna_Click);
            // 
            // pbxAnalytic
            // 
            this.pbxAnalytic.Image = Calbelia.CalreTix.InstallerApp.Properties.Resources.analytics_2x;
            resources.ApplyResources(this.pbxAnalytic, "pbxAnalytic");
            this.pbxAnalytic.Name = "pbxAnalytic";
            this.pbxAnalytic.TabStop = false;
            // 
            // pnlEula
            // 
            this.pnlEula.Controls.Add(this.lblInstall);
            this.pnlEula.Controls.Add(this.lblCancel);
            this.pnlEula.Controls.Add(this.llblEula);
            this.pnlEula.Controls.Add(this.btnCancel);
            this.pnlEula.Controls.Add(this.btnInstall);
            this.pnlEula.Controls.Add(this.lblWelcomeTitle);
            resources.ApplyResources(this.pnlEula, "pnlEula");
            this.pnlEula.Name = "pnlEula";
            // 
            // lblInstall
            // 
            resources.ApplyResources(this.lblInstall, "lblInstall");
            this.lblInstall.BackColor = System.Drawing.Color.FromArgb(220, 253, 0);
            this.lblInstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblInstall.ForeColor = System.Drawing.Color.Black;
            this.lblInstall.Name = "lblInstall";
            this.lblInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // lblCancel
            // 
            resources.ApplyResources(this.lblCancel, "lblCancel");
            this.lblCancel.BackColor = System.Drawing.Color.Black;
            this.lblCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblCancel.ForeColor = System.Drawing.Color.White;
            this.lblCancel.Name = "lblCancel";
            this.lblCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // llblEula
            // 
            resources.ApplyResources(this.llblEula, "llblEula");
            this.llblEula.Name = "llblEula";
            this.llblEula.TabStop = true;
            this.llblEula.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblEula_LinkClicked);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Black;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseCompatibleTextRendering = true;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnInstall
            // 
            this.btnInstall.BackColor = System.Drawing.Color.FromArgb(220, 253, 0);
            this.btnInstall.FlatAppearance.BorderSize = 0;
            this.btnInstall.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(220, 253, 0);
            this.btnInstall.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(220, 253, 0);
            resources.ApplyResources(this.btnInstall, "btnInstall");
            this.btnInstall.ForeColor = System.Drawing.Color.Black;
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.UseCompatibleTextRendering = true;
            this.btnInstall.UseVisualStyleBackColor = false;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // lblWelcomeTitle
            // 
            resources.ApplyResources(this.lblWelcomeTitle, "lblWelcomeTitle");
            this.lblWelcomeTitle.Name = "lblWelcomeTitle";
            this.lblWelcomeTitle.UseCompatibleTextRendering = true;
            this.lblWelcomeTitle.UseMnemonic = false;
            // 
            // ctrlAnimation
            // 
            this.ctrlAnimation.BackColor = System.Drawing.Color.FromArgb(195, 197, 200);
            resources.ApplyResources(this.ctrlAnimation, "ctrlAnimation");
            this.ctrlAnimation.Name = "ctrlAnimation";
            // 
            // frmAnimation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(195, 197, 200);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlAnalyticOptOut);
            this.Controls.Add(this.pnlEula);
            this.Controls.Add(this.ctrlAnimation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAnimation";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmAnimation_Load);
            this.Shown += new System.EventHandler(this.frmAnimation_Shown);
            this.pnlAnalyticOptOut.ResumeLayout(false);
            this.pnlAnalyticOptOut.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxAnalytic)).EndInit();
            this.pnlEula.ResumeLayout(false);
            this.pnlEula.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
