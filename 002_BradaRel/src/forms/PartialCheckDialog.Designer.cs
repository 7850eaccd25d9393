namespace BradaRel.forms
{
    partial class PartialCheckDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PartialCheckDialog));
            this.evalSelectionBtn = new System.Windows.Forms.Button();
            this.evalAllBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // evalSelectionBtn
            // 
            resources.ApplyResources(this.evalSelectionBtn, "evalSelectionBtn");
            this.evalSelectionBtn.Name = "evalSelectionBtn";
            this.evalSelectionBtn.UseVisualStyleBackColor = true;
            this.evalSelectionBtn.Click += new System.EventHandler(this.evalSelectionBtn_Click);
            // 
            // evalAllBtn
            // 
            resources.ApplyResources(this.evalAllBtn, "evalAllBtn");
            this.evalAllBtn.Name = "evalAllBtn";
            this.evalAllBtn.UseVisualStyleBackColor = true;
            this.evalAllBtn.Click += new System.EventHandler(this.evalAllBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // PartialCheckDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.evalAllBtn);
            this.Controls.Add(this.evalSelectionBtn);
            this.Name = "PartialCheckDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button evalSelectionBtn;
        private System.Windows.Forms.Button evalAllBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Label label1;
    }
}
