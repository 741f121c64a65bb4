namespace Calbelia.CalreTix.InstallerApp
{
    partial class frmReboot
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnReboot = new System.Windows.Forms.Button();
            this.lblRebootTitle = new System.Windows.Forms.Label();
            this.lblRebootDescription = new System.Windows.Forms.Label();
            this.btnQuit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnReboot
            // 
            this.btnReboot.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(253)))), ((int)(((byte)(0)))));
            this.btnReboot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReboot.Location = new System.Drawing.Point(0, 250);
            this.btnReboot.Margin = new System.Windows.Forms.Padding(4);
            this.btnReboot.Name = "btnReboot";
            this.btnReboot.Size = new System.Drawing.Size(200, 50);
            this.btnReboot.TabIndex = 0;
            this.btnReboot.Text = "Yes";
            this.btnReboot.UseCompatibleTextRendering = true;
            this.btnReboot.UseMnemonic = false;
            this.btnReboot.UseVisualStyleBackColor = false;
            this.btnReboot.Click += new System.EventHandler(this.btnReboot_Click);
            // 
            // lblRebootTitle
            // 
            this.lblRebootTitle.CausesValidation = false;
            this.lblRebootTitle.Location = new System.Drawing.Point(0, 0);
            this.lblRebootTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRebootTitle.Name = "lblRebootTitle";
            this.lblRebootTitle.Padding = new System.Windows.Forms.Padding(16, 0, 16, 0);
            this.lblRebootTitle.Size = new System.Drawing.Size(400, 50);
            this.lblRebootTitle.TabIndex = 1;
            this.lblRebootTitle.Text = "REBOOT REQUIRED";
            this.lblRebootTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRebootTitle.UseCompatibleTextRendering = true;
            this.lblRebootTitle.UseMnemonic = false;
            // 
            // lblRebootDescription
            // 
            this.lblRebootDescription.Location = new System.Drawing.Point(0, 60);
            this.lblRebootDescription.Margin = new System.Windows.Forms.Padding(0);
            this.lblRebootDescription.Name = "lblRebootDescription";
            this.lblRebootDescription.Padding = new System.Windows.Forms.Padding(16, 0, 16, 0);
            this.lblRebootDescription.Size = new System.Drawing.Size(400, 170);
            this.lblRebootDescription.TabIndex = 2;
            this.lblRebootDescription.Text = "The computer needs to be restarted before Setup can continue further. Setup will continue after restart. Click Yes to restart now or No if you plan to restart manually later.";
            this.lblRebootDescription.UseCompatibleTextRendering = true;
            this.lblRebootDescription.UseMnemonic = false;
            // 
            // btnQuit
            // 
            this.btnQuit.BackColor = System.Drawing.Color.Black;
            this.btnQuit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQuit.Location = new System.Drawing.Point(200, 250);
            this.btnQuit.Margin = new System.Windows.Forms.Padding(4);
            this.btnQuit.Name = "btnQuit";
            this.btnQuit.Size = new System.Drawing.Size(200, 50);
            this.btnQuit.TabIndex = 3;
            this.btnQuit.Text = "No";
            this.btnQuit.UseCompatibleTextRendering = true;
            this.btnQuit.UseMnemonic = false;
            this.btnQuit.UseVisualStyleBackColor = false;
            this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
            // 
            // frmReboot
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(197)))), ((int)(((byte)(200)))));
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Controls.Add(this.btnQuit);
            this.Controls.Add(this.lblRebootDescription);
            this.Controls.Add(this.lblRebootTitle);
            this.Controls.Add(this.btnReboot);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmReboot";
            this.ShowInTaskbar = false;
            this.Text = "frmReboot";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmReboot_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnReboot;
        private System.Windows.Forms.Label lblRebootTitle;
        private System.Windows.Forms.Label lblRebootDescription;
        private System.Windows.Forms.Button btnQuit;
    }
}
