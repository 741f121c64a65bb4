namespace Calbelia.CalreTix.InstallerApp
{
    partial class AnimationControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (bBrush != null)
            {
                bBrush.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationControl));
            this.lblCounter = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.lblPercent = new System.Windows.Forms.Label();
            this.lblInstalling = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.pctCheck = new System.Windows.Forms.PictureBox();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pctCheck)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCounter
            // 
            resources.ApplyResources(this.lblCounter, "lblCounter");
            this.lblCounter.BackColor = System.Drawing.Color.Transparent;
            this.lblCounter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblCounter.Name = "lblCounter";
            this.lblCounter.UseCompatibleTextRendering = true;
            this.lblCounter.UseMnemonic = false;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Fade);
            // 
            // lblPercent
            // 
            resources.ApplyResources(this.lblPercent, "lblPercent");
            this.lblPercent.BackColor = System.Drawing.Color.Transparent;
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.UseCompatibleTextRendering = true;
            // 
            // lblInstalling
            // 
            this.lblInstalling.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblInstalling, "lblInstalling");
            this.lblInstalling.Name = "lblInstalling";
            this.lblInstalling.UseCompatibleTextRendering = true;
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.UseCompatibleTextRendering = true;
            // 
            // timer3
            // 
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // pctCheck
            // 
            this.pctCheck.Image = global::Calbelia.CalreTix.InstallerApp.Properties.Resources.group;
            this.pctCheck.InitialImage = global::Calbelia.CalreTix.InstallerApp.Properties.Resources.group;
            resources.ApplyResources(this.pctCheck, "pctCheck");
            this.pctCheck.Name = "pctCheck";
            this.pctCheck.TabStop = false;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackColor = System.Drawing.Color.FromArgb(220, 253, 0);
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(220, 253, 0);
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(220, 253, 0);
            this.btnClose.ForeColor = System.Drawing.Color.Black;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseCompatibleTextRendering = true;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // AnimationControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(195, 197, 200);
            this.Controls.Add(this.lblCounter);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.pctCheck);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblInstalling);
            this.Controls.Add(this.lblPercent);
            resources.ApplyResources(this, "$this");
            this.Name = "AnimationControl";
            this.Load += new System.EventHandler(this.AnimationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pctCheck)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblCounter;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Label lblPercent;
        private System.Windows.Forms.Label lblInstalling;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Timer timer3;
        private System.Windows.Forms.PictureBox pctCheck;
        private System.Windows.Forms.Button btnClose;
    }
}
