namespace Gui
{
    partial class InstallationTypeStep
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallationTypeStep));
            this.radioOnline = new System.Windows.Forms.RadioButton();
            this.radioOffline = new System.Windows.Forms.RadioButton();
            this.lblInstallationType = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // radioOnline
            // 
            resources.ApplyResources(this.radioOnline, "radioOnline");
            this.radioOnline.Name = "radioOnline";
            this.radioOnline.TabStop = true;
            this.radioOnline.UseVisualStyleBackColor = true;
            // 
            // radioOffline
            // 
            resources.ApplyResources(this.radioOffline, "radioOffline");
            this.radioOffline.Name = "radioOffline";
            this.radioOffline.TabStop = true;
            this.radioOffline.UseVisualStyleBackColor = true;
            // 
            // lblInstallationType
            // 
            resources.ApplyResources(this.lblInstallationType, "lblInstallationType");
            this.lblInstallationType.Name = "lblInstallationType";
            // 
            // InstallationTypeStep
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblInstallationType);
            this.Controls.Add(this.radioOffline);
            this.Controls.Add(this.radioOnline);
            this.Name = "InstallationTypeStep";
            this.MoveNext += new System.EventHandler<SharpSetup.Base.ChangeStepEventArgs>(this.InstallationTypeStep_MoveNext);
            this.Entered += new System.EventHandler<System.EventArgs>(this.InstallationTypeStep_Entered);
            this.Controls.SetChildIndex(this.radioOnline, 0);
            this.Controls.SetChildIndex(this.radioOffline, 0);
            this.Controls.SetChildIndex(this.lblInstallationType, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton radioOnline;
        private System.Windows.Forms.RadioButton radioOffline;
        private System.Windows.Forms.Label lblInstallationType;
    }
}
