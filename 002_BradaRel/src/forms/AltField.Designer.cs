namespace BradaRel.forms
{
    partial class AltField
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button plusBtn;
        private System.Windows.Forms.TextBox altTextBox;
        private System.Windows.Forms.Button minBtn;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AltField));
            this.plusBtn = new System.Windows.Forms.Button();
            this.altTextBox = new System.Windows.Forms.TextBox();
            this.minBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // plusBtn
            // 
            this.plusBtn.FlatAppearance.BorderSize = 0;
            this.plusBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.plusBtn.Image = ((System.Drawing.Image)(resources.GetObject("plusBtn.Image")));
            this.plusBtn.Location = new System.Drawing.Point(261, 4);
            this.plusBtn.Name = "plusBtn";
            this.plusBtn.Size = new System.Drawing.Size(17, 17);
            this.plusBtn.TabIndex = 16;
            this.plusBtn.UseVisualStyleBackColor = true;
            this.plusBtn.Click += new System.EventHandler(this.plusBtn_Click);
            // 
            // altTextBox
            // 
            this.altTextBox.Font = new System.Drawing.Font("Lato", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.altTextBox.Location = new System.Drawing.Point(3, 3);
            this.altTextBox.Name = "altTextBox";
            this.altTextBox.Size = new System.Drawing.Size(217, 21);
            this.altTextBox.TabIndex = 15;
            // 
            // minBtn
            // 
            this.minBtn.FlatAppearance.BorderSize = 0;
            this.minBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.minBtn.Image = global::BradaRel.Properties.Resources.icon_minus;
            this.minBtn.Location = new System.Drawing.Point(238, 4);
            this.minBtn.Name = "minBtn";
            this.minBtn.Size = new System.Drawing.Size(17, 17);
            this.minBtn.TabIndex = 17;
            this.minBtn.UseVisualStyleBackColor = true;
            this.minBtn.Click += new System.EventHandler(this.minBtn_Click);
            // 
            // AltField
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.minBtn);
            this.Controls.Add(this.plusBtn);
            this.Controls.Add(this.altTextBox);
            this.Font = new System.Drawing.Font("Lato", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "AltField";
            this.Size = new System.Drawing.Size(283, 26);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
