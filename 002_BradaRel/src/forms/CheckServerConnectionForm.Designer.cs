namespace BradaRel.forms
{
    partial class CheckServerConnectionForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckServerConnectionForm));
            this.cscStep1 = new BradaRel.forms.CheckServerConnectionStep();
            this.btnStart = new System.Windows.Forms.Button();
            this.cscStep2 = new BradaRel.forms.CheckServerConnectionStep();
            this.cscStep3 = new BradaRel.forms.CheckServerConnectionStep();
            this.cscStep4 = new BradaRel.forms.CheckServerConnectionStep();
            this.cscStep5 = new BradaRel.forms.CheckServerConnectionStep();
            this.btnClose = new System.Windows.Forms.Button();
            this.tbResult = new System.Windows.Forms.TextBox();
            this.lbExternalIp = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cscStep1
            // 
            this.cscStep1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cscStep1.Location = new System.Drawing.Point(13, 13);
            this.cscStep1.Name = "cscStep1";
            this.cscStep1.Size = new System.Drawing.Size(30, 56);
            this.cscStep1.TabIndex = 0;
            // 
            // btnStart
            // 
            this.btnStart.AutoSize = true;
            this.btnStart.Location = new System.Drawing.Point(13, 156);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 1;
            this.btnStart.Text = "Testen";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Visible = false;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // cscStep2
            // 
            this.cscStep2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cscStep2.Location = new System.Drawing.Point(49, 13);
            this.cscStep2.Name = "cscStep2";
            this.cscStep2.Size = new System.Drawing.Size(31, 56);
            this.cscStep2.TabIndex = 2;
            // 
            // cscStep3
            // 
            this.cscStep3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cscStep3.Location = new System.Drawing.Point(86, 13);
            this.cscStep3.Name = "cscStep3";
            this.cscStep3.Size = new System.Drawing.Size(30, 56);
            this.cscStep3.TabIndex = 3;
            // 
            // cscStep4
            // 
            this.cscStep4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cscStep4.Location = new System.Drawing.Point(122, 13);
            this.cscStep4.Name = "cscStep4";
            this.cscStep4.Size = new System.Drawing.Size(31, 56);
            this.cscStep4.TabIndex = 4;
            // 
            // cscStep5
            // 
            this.cscStep5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cscStep5.Location = new System.Drawing.Point(159, 13);
            this.cscStep5.Name = "cscStep5";
            this.cscStep5.Size = new System.Drawing.Size(30, 56);
            this.cscStep5.TabIndex = 5;
            // 
            // btnClose
            // 
            this.btnClose.AutoSize = true;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(64, 156);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Sluiten";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // tbResult
            // 
            this.tbResult.BackColor = System.Drawing.SystemColors.Control;
            this.tbResult.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbResult.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.tbResult.Location = new System.Drawing.Point(13, 75);
            this.tbResult.Multiline = true;
            this.tbResult.Name = "tbResult";
            this.tbResult.ReadOnly = true;
            this.tbResult.Size = new System.Drawing.Size(176, 45);
            this.tbResult.TabIndex = 7;
            this.tbResult.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lbExternalIp
            // 
            this.lbExternalIp.AutoSize = true;
            this.lbExternalIp.Location = new System.Drawing.Point(13, 127);
            this.lbExternalIp.Name = "lbExternalIp";
            this.lbExternalIp.Size = new System.Drawing.Size(0, 13);
            this.lbExternalIp.TabIndex = 8;
            // 
            // CheckServerConnectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(201, 190);
            this.Controls.Add(this.lbExternalIp);
            this.Controls.Add(this.tbResult);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.cscStep5);
            this.Controls.Add(this.cscStep4);
            this.Controls.Add(this.cscStep3);
            this.Controls.Add(this.cscStep2);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.cscStep1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CheckServerConnectionForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Verbinding testen";
            this.Shown += new System.EventHandler(this.frm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private CheckServerConnectionStep cscStep1;
        private System.Windows.Forms.Button btnStart;
        private CheckServerConnectionStep cscStep2;
        private CheckServerConnectionStep cscStep3;
        private CheckServerConnectionStep cscStep4;
        private CheckServerConnectionStep cscStep5;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TextBox tbResult;
        private System.Windows.Forms.Label lbExternalIp;
    }
}
