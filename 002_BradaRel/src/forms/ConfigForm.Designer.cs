namespace BradaRel.forms
{
    partial class ConfigForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbShowPanel = new System.Windows.Forms.CheckBox();
            this.comboBoxLangLevel = new System.Windows.Forms.ComboBox();
            this.lblDefaultLevel = new System.Windows.Forms.Label();
            this.cbExtendedLogging = new System.Windows.Forms.CheckBox();
            this.cbAwarenessNotice = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cbShowPanel
            // 
            resources.ApplyResources(this.cbShowPanel, "cbShowPanel");
            this.cbShowPanel.Name = "cbShowPanel";
            this.cbShowPanel.UseVisualStyleBackColor = true;
            // 
            // comboBoxLangLevel
            // 
            resources.ApplyResources(this.comboBoxLangLevel, "comboBoxLangLevel");
            this.comboBoxLangLevel.FormattingEnabled = true;
            this.comboBoxLangLevel.Items.AddRange(new object[] {
            resources.GetString("comboBoxLangLevel.Items"),
            resources.GetString("comboBoxLangLevel.Items1"),
            resources.GetString("comboBoxLangLevel.Items2"),
            resources.GetString("comboBoxLangLevel.Items3"),
            resources.GetString("comboBoxLangLevel.Items4"),
            resources.GetString("comboBoxLangLevel.Items5")});
            this.comboBoxLangLevel.Name = "comboBoxLangLevel";
            // 
            // lblDefaultLevel
            // 
            resources.ApplyResources(this.lblDefaultLevel, "lblDefaultLevel");
            this.lblDefaultLevel.Name = "lblDefaultLevel";
            // 
            // cbExtendedLogging
            // 
            resources.ApplyResources(this.cbExtendedLogging, "cbExtendedLogging");
            this.cbExtendedLogging.Name = "cbExtendedLogging";
            this.cbExtendedLogging.UseVisualStyleBackColor = true;
            // 
            // cbAwarenessNotice
            // 
            resources.ApplyResources(this.cbAwarenessNotice, "cbAwarenessNotice");
            this.cbAwarenessNotice.Name = "cbAwarenessNotice";
            this.cbAwarenessNotice.UseVisualStyleBackColor = true;
            // 
            // ConfigForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbAwarenessNotice);
            this.Controls.Add(this.cbExtendedLogging);
            this.Controls.Add(this.lblDefaultLevel);
            this.Controls.Add(this.comboBoxLangLevel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cbShowPanel);
            this.Controls.Add(this.btnSave);
            this.Name = "ConfigForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblDefaultLevel;
        private System.Windows.Forms.ComboBox comboBoxLangLevel;
        private System.Windows.Forms.CheckBox cbShowPanel;
        private System.Windows.Forms.CheckBox cbExtendedLogging;
        private System.Windows.Forms.CheckBox cbAwarenessNotice;
    }
}
