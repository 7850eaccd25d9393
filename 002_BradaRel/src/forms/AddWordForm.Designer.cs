namespace BradaRel.forms
{
    partial class AddWordForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnSendWord;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label headerLabel;
        private System.Windows.Forms.Label categoriesLabel;
        private System.Windows.Forms.FlowLayoutPanel categoriesPanel;
        private System.Windows.Forms.Label altsLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private AltFields alternativesPanel;
        private System.Windows.Forms.TextBox textBoxWord;
        private System.Windows.Forms.Label labelWord;
        private System.Windows.Forms.Label lblComments;
        private System.Windows.Forms.TextBox tbComments;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddWordForm));
            this.btnSendWord = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.headerLabel = new System.Windows.Forms.Label();
            this.categoriesLabel = new System.Windows.Forms.Label();
            this.categoriesPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelWord = new System.Windows.Forms.Label();
            this.textBoxWord = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lblComments = new System.Windows.Forms.Label();
            this.tbComments = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.altsLabel = new System.Windows.Forms.Label();
            this.alternativesPanel = new BradaRel.forms.AltFields();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSendWord
            // 
            resources.ApplyResources(this.btnSendWord, "btnSendWord");
            this.btnSendWord.Name = "btnSendWord";
            this.btnSendWord.UseVisualStyleBackColor = true;
            this.btnSendWord.Click += new System.EventHandler(this.btnSendWord_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // headerLabel
            // 
            resources.ApplyResources(this.headerLabel, "headerLabel");
            this.headerLabel.Name = "headerLabel";
            // 
            // categoriesLabel
            // 
            resources.ApplyResources(this.categoriesLabel, "categoriesLabel");
            this.categoriesLabel.Name = "categoriesLabel";
            // 
            // categoriesPanel
            // 
            resources.ApplyResources(this.categoriesPanel, "categoriesPanel");
            this.categoriesPanel.Name = "categoriesPanel";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.categoriesLabel);
            this.panel1.Controls.Add(this.labelWord);
            this.panel1.Controls.Add(this.textBoxWord);
            this.panel1.Controls.Add(this.headerLabel);
            this.panel1.Controls.Add(this.categoriesPanel);
            this.panel1.Name = "panel1";
            // 
            // labelWord
            // 
            resources.ApplyResources(this.labelWord, "labelWord");
            this.labelWord.Name = "labelWord";
            // 
            // textBoxWord
            // 
            resources.ApplyResources(this.textBoxWord, "textBoxWord");
            this.textBoxWord.Name = "textBoxWord";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnSendWord);
            this.panel3.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.lblComments);
            this.panel4.Controls.Add(this.tbComments);
            this.panel4.Name = "panel4";
            // 
            // lblComments
            // 
            resources.ApplyResources(this.lblComments, "lblComments");
            this.lblComments.Name = "lblComments";
            // 
            // tbComments
            // 
            resources.ApplyResources(this.tbComments, "tbComments");
            this.tbComments.Name = "tbComments";
            // 
            // flowLayoutPanel
            // 
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.Controls.Add(this.panel1);
            this.flowLayoutPanel.Controls.Add(this.altsLabel);
            this.flowLayoutPanel.Controls.Add(this.alternativesPanel);
            this.flowLayoutPanel.Controls.Add(this.panel4);
            this.flowLayoutPanel.Controls.Add(this.panel3);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // altsLabel
            // 
            resources.ApplyResources(this.altsLabel, "altsLabel");
            this.altsLabel.Name = "altsLabel";
            // 
            // alternativesPanel
            // 
            resources.ApplyResources(this.alternativesPanel, "alternativesPanel");
            this.alternativesPanel.Name = "alternativesPanel";
            // 
            // AddWordForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel);
            this.Name = "AddWordForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
