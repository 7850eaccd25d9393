namespace BradaRel.panels.meetlat.ui
{
    partial class QuestionUI
    {
        private System.Windows.Forms.TextBox tbKTScore;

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
            this.tbQuestion = new System.Windows.Forms.TextBox();
            this.lbCategory = new System.Windows.Forms.Label();
            this.lbCurrentQuestion = new System.Windows.Forms.Label();
            this.pnlAnswers = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // tbQuestion
            // 
            this.tbQuestion.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbQuestion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbQuestion.CausesValidation = false;
            this.tbQuestion.Cursor = System.Windows.Forms.Cursors.Default;
            this.tbQuestion.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbQuestion.Location = new System.Drawing.Point(14, 67);
            this.tbQuestion.Margin = new System.Windows.Forms.Padding(2);
            this.tbQuestion.Multiline = true;
            this.tbQuestion.Name = "tbQuestion";
            this.tbQuestion.ReadOnly = true;
            this.tbQuestion.Size = new System.Drawing.Size(232, 84);
            this.tbQuestion.TabIndex = 0;
            this.tbQuestion.TabStop = false;
            this.tbQuestion.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // lbCategory
            // 
            this.lbCategory.AutoSize = true;
            this.lbCategory.Font = new System.Drawing.Font("Lato", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCategory.ForeColor = System.Drawing.Color.Green;
            this.lbCategory.Location = new System.Drawing.Point(13, 9);
            this.lbCategory.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbCategory.Name = "lbCategory";
            this.lbCategory.Size = new System.Drawing.Size(70, 17);
            this.lbCategory.TabIndex = 7;
            this.lbCategory.Text = "Categorie:";
            this.lbCategory.UseMnemonic = false;
            // 
            // lbCurrentQuestion
            // 
            this.lbCurrentQuestion.AutoSize = true;
            this.lbCurrentQuestion.Font = new System.Drawing.Font("Lato", 6.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCurrentQuestion.Location = new System.Drawing.Point(15, 40);
            this.lbCurrentQuestion.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbCurrentQuestion.Name = "lbCurrentQuestion";
            this.lbCurrentQuestion.Size = new System.Drawing.Size(30, 12);
            this.lbCurrentQuestion.TabIndex = 8;
            this.lbCurrentQuestion.Text = "Vraag";
            // 
            // pnlAnswers
            // 
            this.pnlAnswers.AutoSize = true;
            this.pnlAnswers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlAnswers.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pnlAnswers.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.pnlAnswers.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlAnswers.Location = new System.Drawing.Point(30, 143);
            this.pnlAnswers.Margin = new System.Windows.Forms.Padding(0);
            this.pnlAnswers.Name = "pnlAnswers";
            this.pnlAnswers.Size = new System.Drawing.Size(0, 0);
            this.pnlAnswers.TabIndex = 9;
            // 
            // QuestionUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CausesValidation = false;
            this.Controls.Add(this.pnlAnswers);
            this.Controls.Add(this.lbCurrentQuestion);
            this.Controls.Add(this.lbCategory);
            this.Controls.Add(this.tbQuestion);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Lato", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "QuestionUI";
            this.Size = new System.Drawing.Size(248, 153);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox tbQuestion;
        private System.Windows.Forms.Label lbCategory;
        private System.Windows.Forms.Label lbCurrentQuestion;
        private System.Windows.Forms.FlowLayoutPanel pnlAnswers;
    }
}
