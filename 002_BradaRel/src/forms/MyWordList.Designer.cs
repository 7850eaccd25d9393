namespace BradaRel.forms
{
    partial class MyWordList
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyWordList));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.myWordListGrid = new System.Windows.Forms.DataGridView();
            this.btnClose = new System.Windows.Forms.Button();
            this.labelExplanation = new System.Windows.Forms.Label();
            this.btnAddWord = new System.Windows.Forms.Button();
            this.comboAnnotationType = new System.Windows.Forms.ComboBox();
            this.txtboxNewWord = new System.Windows.Forms.TextBox();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblWord = new System.Windows.Forms.Label();
            this.newWordLabel = new System.Windows.Forms.Label();
            this.lblAlternatives = new System.Windows.Forms.Label();
            this.outerAlternativesPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.alternativesPanel = new AltFields();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.newWordPanel = new System.Windows.Forms.Panel();
            this.closeBtnPanel = new System.Windows.Forms.Panel();
            this.newWordAndClosePanel = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.myWordListGrid)).BeginInit();
            this.outerAlternativesPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.newWordPanel.SuspendLayout();
            this.closeBtnPanel.SuspendLayout();
            this.newWordAndClosePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // myWordListGrid
            // 
            resources.ApplyResources(this.myWordListGrid, "myWordListGrid");
            this.myWordListGrid.AllowUserToAddRows = false;
            this.myWordListGrid.AllowUserToDeleteRows = false;
            this.myWordListGrid.AllowUserToResizeColumns = false;
            this.myWordListGrid.AllowUserToResizeRows = false;
            this.myWordListGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.myWordListGrid.BackgroundColor = System.Drawing.SystemColors.Control;
            this.myWordListGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.myWordListGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Lato", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.myWordListGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.myWordListGrid.GridColor = System.Drawing.SystemColors.Control;
            this.myWordListGrid.Name = "myWordListGrid";
            this.myWordListGrid.ReadOnly = true;
            this.myWordListGrid.RowHeadersVisible = false;
            this.myWordListGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // labelExplanation
            // 
            resources.ApplyResources(this.labelExplanation, "labelExplanation");
            this.labelExplanation.Name = "labelExplanation";
            // 
            // btnAddWord
            // 
            resources.ApplyResources(this.btnAddWord, "btnAddWord");
            this.btnAddWord.Name = "btnAddWord";
            this.btnAddWord.UseVisualStyleBackColor = true;
            this.btnAddWord.Click += new System.EventHandler(this.btnAddWord_Click);
            // 
            // comboAnnotationType
            // 
            resources.ApplyResources(this.comboAnnotationType, "comboAnnotationType");
            this.comboAnnotationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAnnotationType.FormattingEnabled = true;
            this.comboAnnotationType.Name = "comboAnnotationType";
            this.comboAnnotationType.SelectedIndexChanged += new System.EventHandler(this.comboAnnotationType_onChange);
            // 
            // txtboxNewWord
            // 
            resources.ApplyResources(this.txtboxNewWord, "txtboxNewWord");
            this.txtboxNewWord.Name = "txtboxNewWord";
            // 
            // lblCategory
            // 
            resources.ApplyResources(this.lblCategory, "lblCategory");
            this.lblCategory.Name = "lblCategory";
            // 
            // lblWord
            // 
            resources.ApplyResources(this.lblWord, "lblWord");
            this.lblWord.Name = "lblWord";
            // 
            // newWordLabel
            // 
            resources.ApplyResources(this.newWordLabel, "newWordLabel");
            this.newWordLabel.Name = "newWordLabel";
            // 
            // lblAlternatives
            // 
            resources.ApplyResources(this.lblAlternatives, "lblAlternatives");
            this.lblAlternatives.Name = "lblAlternatives";
            // 
            // outerAlternativesPanel
            // 
            resources.ApplyResources(this.outerAlternativesPanel, "outerAlternativesPanel");
            this.outerAlternativesPanel.Controls.Add(this.alternativesPanel);
            this.outerAlternativesPanel.Controls.Add(this.buttonsPanel);
            this.outerAlternativesPanel.Name = "outerAlternativesPanel";
            // 
            // alternativesPanel
            // 
            resources.ApplyResources(this.alternativesPanel, "alternativesPanel");
            this.alternativesPanel.Name = "alternativesPanel";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.btnAddWord);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // newWordPanel
            // 
            resources.ApplyResources(this.newWordPanel, "newWordPanel");
            this.newWordPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.newWordPanel.Controls.Add(this.newWordLabel);
            this.newWordPanel.Controls.Add(this.lblWord);
            this.newWordPanel.Controls.Add(this.txtboxNewWord);
            this.newWordPanel.Controls.Add(this.lblCategory);
            this.newWordPanel.Controls.Add(this.comboAnnotationType);
            this.newWordPanel.Controls.Add(this.lblAlternatives);
            this.newWordPanel.Controls.Add(this.outerAlternativesPanel);
            this.newWordPanel.Name = "newWordPanel";
            // 
            // closeBtnPanel
            // 
            resources.ApplyResources(this.closeBtnPanel, "closeBtnPanel");
            this.closeBtnPanel.Controls.Add(this.btnClose);
            this.closeBtnPanel.Name = "closeBtnPanel";
            // 
            // newWordAndClosePanel
            // 
            resources.ApplyResources(this.newWordAndClosePanel, "newWordAndClosePanel");
            this.newWordAndClosePanel.Controls.Add(this.newWordPanel);
            this.newWordAndClosePanel.Controls.Add(this.closeBtnPanel);
            this.newWordAndClosePanel.Name = "newWordAndClosePanel";
            // 
            // MyWordList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.newWordAndClosePanel);
            this.Controls.Add(this.labelExplanation);
            this.Controls.Add(this.myWordListGrid);
            this.Name = "MyWordList";
            this.VisibleChanged += new System.EventHandler(this.MyWordList_VisibilityChanged);
            ((System.ComponentModel.ISupportInitialize)(this.myWordListGrid)).EndInit();
            this.outerAlternativesPanel.ResumeLayout(false);
            this.outerAlternativesPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.newWordPanel.ResumeLayout(false);
            this.newWordPanel.PerformLayout();
            this.closeBtnPanel.ResumeLayout(false);
            this.newWordAndClosePanel.ResumeLayout(false);
            this.newWordAndClosePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView myWordListGrid;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label labelExplanation;
        private System.Windows.Forms.Button btnAddWord;
        private System.Windows.Forms.ComboBox comboAnnotationType;
        private System.Windows.Forms.TextBox txtboxNewWord;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblWord;
        private System.Windows.Forms.Label newWordLabel;
        private System.Windows.Forms.Label lblAlternatives;
        private System.Windows.Forms.FlowLayoutPanel outerAlternativesPanel;
        private System.Windows.Forms.Panel buttonsPanel;
        private AltFields alternativesPanel;
        private System.Windows.Forms.Panel newWordPanel;
        private System.Windows.Forms.Panel closeBtnPanel;
        private System.Windows.Forms.FlowLayoutPanel newWordAndClosePanel;
    }
}
