namespace BradaRel.panels.problemoverviews
{
    partial class ProblemOverviewPanel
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
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.collapsePictureBox = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.problemsGrid = new ProblemsGrid();
            this.problemsGridToggle = new ProblemsGridToggle();
            ((System.ComponentModel.ISupportInitialize)(this.collapsePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.problemsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // categoryLabel
            // 
            this.categoryLabel.AccessibleDescription = "Welke categorie is dit probleemoverzicht";
            this.categoryLabel.AccessibleName = "Categorie";
            this.categoryLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.categoryLabel.AutoSize = true;
            this.categoryLabel.Font = new System.Drawing.Font("Lato", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.categoryLabel.Location = new System.Drawing.Point(48, 10);
            this.categoryLabel.Name = "categoryLabel";
            this.categoryLabel.Size = new System.Drawing.Size(45, 16);
            this.categoryLabel.TabIndex = 12;
            this.categoryLabel.Text = "Cat (0)";
            this.categoryLabel.Click += new System.EventHandler(this.categoryLabel_Click);
            // 
            // collapsePictureBox
            // 
            this.collapsePictureBox.AccessibleDescription = "Probleemoverzicht wel of niet tonen";
            this.collapsePictureBox.AccessibleName = "Probleemoverzicht wel of niet tonen";
            this.collapsePictureBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Indicator;
            this.collapsePictureBox.Image = global::BradaRel.Properties.Resources.arrow_down_48px_128;
            this.collapsePictureBox.Location = new System.Drawing.Point(25, 8);
            this.collapsePictureBox.Name = "collapsePictureBox";
            this.collapsePictureBox.Size = new System.Drawing.Size(22, 20);
            this.collapsePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.collapsePictureBox.TabIndex = 25;
            this.collapsePictureBox.TabStop = false;
            this.collapsePictureBox.Click += new System.EventHandler(this.collapsePictureBox_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 21);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(0, 0);
            this.flowLayoutPanel1.TabIndex = 28;
            // 
            // btnPrev
            // 
            this.btnPrev.AccessibleDescription = "Naar vorig probleem gaan in de tekst";
            this.btnPrev.AccessibleName = "Vorig probleem";
            this.btnPrev.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnPrev.FlatAppearance.BorderSize = 0;
            this.btnPrev.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrev.Image = global::BradaRel.Properties.Resources.arrow_left;
            this.btnPrev.Location = new System.Drawing.Point(199, 12);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(16, 16);
            this.btnPrev.TabIndex = 13;
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnNext
            // 
            this.btnNext.AccessibleDescription = "Naar volgend probleem gaan in de tekst";
            this.btnNext.AccessibleName = "Volgend problem";
            this.btnNext.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnNext.FlatAppearance.BorderSize = 0;
            this.btnNext.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNext.Image = global::BradaRel.Properties.Resources.arrow_right;
            this.btnNext.Location = new System.Drawing.Point(223, 12);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(16, 16);
            this.btnNext.TabIndex = 14;
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // problemsGrid
            // 
            this.problemsGrid.AllowUserToAddRows = false;
            this.problemsGrid.AllowUserToDeleteRows = false;
            this.problemsGrid.AllowUserToResizeColumns = false;
            this.problemsGrid.AllowUserToResizeRows = false;
            this.problemsGrid.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.problemsGrid.BarCalibrationPoint = 0.333D;
            this.problemsGrid.BarLength = 200;
            this.problemsGrid.BarWidth = 4;
            this.problemsGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.problemsGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.problemsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.problemsGrid.ColumnHeadersVisible = false;
            this.problemsGrid.ContentPadding = 5;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Lato", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.problemsGrid.DefaultCellStyle = defaultCellStyle;
            this.problemsGrid.Location = new System.Drawing.Point(0, 38);
            this.problemsGrid.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.problemsGrid.MaximumSize = new System.Drawing.Size(244, 5000);
            this.problemsGrid.MultiSelect = false;
            this.problemsGrid.Name = "problemsGrid";
            this.problemsGrid.ParentPanel = null;
            this.problemsGrid.RowHeadersVisible = false;
            rowsCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            rowsCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.problemsGrid.RowsDefaultCellStyle = rowsCellStyle;
            this.problemsGrid.RowTemplate.Height = 35;
            this.problemsGrid.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.problemsGrid.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.problemsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.problemsGrid.Size = new System.Drawing.Size(244, 65);
            this.problemsGrid.TabIndex = 23;
            // 
            // problemsGridToggle
            // 
            this.problemsGridToggle.AccessibleDescription = "Alle problemen in deze categorie aan- of uitzetten";
            this.problemsGridToggle.AccessibleName = "Alle problemen aan of uit";
            this.problemsGridToggle.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.problemsGridToggle.AutoSize = true;
            this.problemsGridToggle.Font = new System.Drawing.Font("Lato", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.problemsGridToggle.Location = new System.Drawing.Point(2, 12);
            this.problemsGridToggle.Name = "problemsGridToggle";
            this.problemsGridToggle.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.problemsGridToggle.Size = new System.Drawing.Size(20, 14);
            this.problemsGridToggle.TabIndex = 11;
            this.problemsGridToggle.UseVisualStyleBackColor = true;
            // 
            // ProblemOverviewPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.problemsGrid);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.problemsGridToggle);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.collapsePictureBox);
            this.Controls.Add(this.categoryLabel);
            this.MaximumSize = new System.Drawing.Size(244, 5000);
            this.Name = "ProblemOverviewPanel";
            this.Size = new System.Drawing.Size(244, 103);
            ((System.ComponentModel.ISupportInitialize)(this.collapsePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.problemsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ProblemsGrid problemsGrid;
        private System.Windows.Forms.Label categoryLabel;
        private System.Windows.Forms.PictureBox collapsePictureBox;
        private ProblemsGridToggle problemsGridToggle;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnNext;
    }
}
