namespace BradaRel.forms
{
    partial class AboutTorbeRel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.LinkLabel linkHandleiding;
        private System.Windows.Forms.LinkLabel linkLogs;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.LinkLabel linkLabelContact;
        private System.Windows.Forms.LinkLabel linkAzureAd;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutTorbeRel));
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.linkLabelContact = new System.Windows.Forms.LinkLabel();
            this.labelAddress = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.linkHandleiding = new System.Windows.Forms.LinkLabel();
            this.linkLogs = new System.Windows.Forms.LinkLabel();
            this.linkAzureAd = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBoxLogo.Image = global::BradaRel.Properties.Resources.torberel_logo;
            resources.ApplyResources(this.pictureBoxLogo, "pictureBoxLogo");
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.TabStop = false;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.linkLabelContact);
            this.panel1.Controls.Add(this.labelAddress);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // linkLabelContact
            // 
            resources.ApplyResources(this.linkLabelContact, "linkLabelContact");
            this.linkLabelContact.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabelContact.Name = "linkLabelContact";
            this.linkLabelContact.TabStop = true;
            this.linkLabelContact.UseCompatibleTextRendering = true;
            this.linkLabelContact.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelContact_LinkClicked);
            // 
            // labelAddress
            // 
            resources.ApplyResources(this.labelAddress, "labelAddress");
            this.labelAddress.Name = "labelAddress";
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            // 
            // linkHandleiding
            // 
            resources.ApplyResources(this.linkHandleiding, "linkHandleiding");
            this.linkHandleiding.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkHandleiding.Name = "linkHandleiding";
            this.linkHandleiding.TabStop = true;
            this.linkHandleiding.UseCompatibleTextRendering = true;
            this.linkHandleiding.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHandleiding_LinkClicked);
            // 
            // linkLogs
            // 
            resources.ApplyResources(this.linkLogs, "linkLogs");
            this.linkLogs.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLogs.Name = "linkLogs";
            this.linkLogs.TabStop = true;
            this.linkLogs.UseCompatibleTextRendering = true;
            this.linkLogs.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLogs_LinkClicked);
            // 
            // linkAzureAd
            // 
            resources.ApplyResources(this.linkAzureAd, "linkAzureAd");
            this.linkAzureAd.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkAzureAd.Name = "linkAzureAd";
            this.linkAzureAd.TabStop = true;
            this.linkAzureAd.UseCompatibleTextRendering = true;
            this.linkAzureAd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAzureAd_LinkClicked);
            // 
            // AboutTorbeRel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkAzureAd);
            this.Controls.Add(this.linkLogs);
            this.Controls.Add(this.linkHandleiding);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.pictureBoxLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "AboutTorbeRel";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
