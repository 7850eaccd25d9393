namespace BradaRel.panels.meetlat
{
    partial class MeetlatPanel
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

        protected override void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeetlatPanel));
            this.cbTextType = new System.Windows.Forms.ComboBox();
            this.lbTextType = new System.Windows.Forms.Label();
            this.lbScore = new System.Windows.Forms.Label();
            this.btnSelectKindOfText = new System.Windows.Forms.Button();
            this.tbScore = new System.Windows.Forms.TextBox();
            this.btnRestart = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnCloseResults = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.lbKTMarkings = new System.Windows.Forms.Label();
            this.tbKTMarkings = new System.Windows.Forms.TextBox();
            this.problemOverviewsPanel = new BradaRel.panels.problemoverviews.ProblemOverviewsPanel();
            this.rtbResults = new System.Windows.Forms.RichTextBox();
            this.questionUI = new BradaRel.panels.meetlat.ui.QuestionUI();
            this.SuspendLayout();
            // 
            // cbTextType
            // 
            this.cbTextType.BackColor = System.Drawing.Color.White;
            this.cbTextType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTextType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbTextType.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbTextType.FormattingEnabled = true;
            this.cbTextType.Location = new System.Drawing.Point(101, 36);
            this.cbTextType.Margin = new System.Windows.Forms.Padding(2);
            this.cbTextType.Name = "cbTextType";
            this.cbTextType.Size = new System.Drawing.Size(144, 20);
            this.cbTextType.TabIndex = 2;
            this.cbTextType.Visible = false;
            // 
            // lbTextType
            // 
            this.lbTextType.AutoSize = true;
            this.lbTextType.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTextType.Location = new System.Drawing.Point(14, 39);
            this.lbTextType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbTextType.Name = "lbTextType";
            this.lbTextType.Size = new System.Drawing.Size(62, 13);
            this.lbTextType.TabIndex = 3;
            this.lbTextType.Text = "Tekstsoort:";
            this.lbTextType.Visible = false;
            // 
            // lbScore
            // 
            this.lbScore.AutoSize = true;
            this.lbScore.Font = new System.Drawing.Font("Lato", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbScore.ForeColor = System.Drawing.Color.Green;
            this.lbScore.Location = new System.Drawing.Point(13, 15);
            this.lbScore.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbScore.Name = "lbScore";
            this.lbScore.Size = new System.Drawing.Size(91, 19);
            this.lbScore.TabIndex = 5;
            this.lbScore.Text = "Totaalscore";
            this.lbScore.UseMnemonic = false;
            // 
            // btnSelectKindOfText
            // 
            this.btnSelectKindOfText.AutoSize = true;
            this.btnSelectKindOfText.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSelectKindOfText.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnSelectKindOfText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectKindOfText.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectKindOfText.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectKindOfText.Image")));
            this.btnSelectKindOfText.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSelectKindOfText.Location = new System.Drawing.Point(169, 100);
            this.btnSelectKindOfText.Margin = new System.Windows.Forms.Padding(2);
            this.btnSelectKindOfText.Name = "btnSelectKindOfText";
            this.btnSelectKindOfText.Padding = new System.Windows.Forms.Padding(2);
            this.btnSelectKindOfText.Size = new System.Drawing.Size(76, 29);
            this.btnSelectKindOfText.TabIndex = 7;
            this.btnSelectKindOfText.Text = "Volgende";
            this.btnSelectKindOfText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelectKindOfText.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnSelectKindOfText.UseVisualStyleBackColor = false;
            this.btnSelectKindOfText.Visible = false;
            this.btnSelectKindOfText.Click += new System.EventHandler(this.btnSelectKindOfText_Click);
            // 
            // tbScore
            // 
            this.tbScore.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbScore.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbScore.CausesValidation = false;
            this.tbScore.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbScore.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tbScore.Location = new System.Drawing.Point(16, 63);
            this.tbScore.Multiline = true;
            this.tbScore.Name = "tbScore";
            this.tbScore.ReadOnly = true;
            this.tbScore.Size = new System.Drawing.Size(228, 376);
            this.tbScore.TabIndex = 8;
            this.tbScore.TabStop = false;
            this.tbScore.Visible = false;
            // 
            // btnRestart
            // 
            this.btnRestart.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnRestart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestart.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRestart.Location = new System.Drawing.Point(70, 186);
            this.btnRestart.Margin = new System.Windows.Forms.Padding(2);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(118, 26);
            this.btnRestart.TabIndex = 9;
            this.btnRestart.Text = "Herstart Meetlat";
            this.btnRestart.UseVisualStyleBackColor = false;
            this.btnRestart.Visible = false;
            this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
            // 
            // progressBar
            // 
            this.progressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progressBar.Location = new System.Drawing.Point(4, 5);
            this.progressBar.MarqueeAnimationSpeed = 30;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(255, 8);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 27;
            this.progressBar.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.AutoSize = true;
            this.btnClose.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.Location = new System.Drawing.Point(71, 452);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(118, 26);
            this.btnClose.TabIndex = 28;
            this.btnClose.Text = "Bekijk beoordeling";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Visible = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnCloseResults
            // 
            this.btnCloseResults.AutoSize = true;
            this.btnCloseResults.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnCloseResults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCloseResults.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCloseResults.Location = new System.Drawing.Point(70, 140);
            this.btnCloseResults.Margin = new System.Windows.Forms.Padding(2);
            this.btnCloseResults.Name = "btnCloseResults";
            this.btnCloseResults.Size = new System.Drawing.Size(120, 26);
            this.btnCloseResults.TabIndex = 29;
            this.btnCloseResults.Text = "Scores per categorie";
            this.btnCloseResults.UseVisualStyleBackColor = false;
            this.btnCloseResults.Visible = false;
            this.btnCloseResults.Click += new System.EventHandler(this.btnCloseResults_Click);
            // 
            // btnPrevious
            // 
            this.btnPrevious.AutoSize = true;
            this.btnPrevious.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnPrevious.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnPrevious.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrevious.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrevious.Image = ((System.Drawing.Image)(resources.GetObject("btnPrevious.Image")));
            this.btnPrevious.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrevious.Location = new System.Drawing.Point(14, 184);
            this.btnPrevious.Margin = new System.Windows.Forms.Padding(2);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Padding = new System.Windows.Forms.Padding(2);
            this.btnPrevious.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnPrevious.Size = new System.Drawing.Size(71, 29);
            this.btnPrevious.TabIndex = 30;
            this.btnPrevious.Text = "   Vorige";
            this.btnPrevious.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrevious.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPrevious.UseVisualStyleBackColor = false;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnNext
            // 
            this.btnNext.AutoSize = true;
            this.btnNext.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnNext.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNext.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
            this.btnNext.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNext.Location = new System.Drawing.Point(160, 184);
            this.btnNext.Margin = new System.Windows.Forms.Padding(2);
            this.btnNext.Name = "btnNext";
            this.btnNext.Padding = new System.Windows.Forms.Padding(2);
            this.btnNext.Size = new System.Drawing.Size(76, 29);
            this.btnNext.TabIndex = 31;
            this.btnNext.Text = "Volgende";
            this.btnNext.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNext.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // lbKTMarkings
            // 
            this.lbKTMarkings.AutoSize = true;
            this.lbKTMarkings.Font = new System.Drawing.Font("Lato", 6.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbKTMarkings.Location = new System.Drawing.Point(15, 235);
            this.lbKTMarkings.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbKTMarkings.Name = "lbKTMarkings";
            this.lbKTMarkings.Size = new System.Drawing.Size(71, 12);
            this.lbKTMarkings.TabIndex = 32;
            this.lbKTMarkings.Text = "Aanstrepingen";
            // 
            // tbKTMarkings
            // 
            this.tbKTMarkings.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbKTMarkings.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbKTMarkings.CausesValidation = false;
            this.tbKTMarkings.Cursor = System.Windows.Forms.Cursors.Default;
            this.tbKTMarkings.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbKTMarkings.Location = new System.Drawing.Point(15, 259);
            this.tbKTMarkings.Margin = new System.Windows.Forms.Padding(2);
            this.tbKTMarkings.Multiline = true;
            this.tbKTMarkings.Name = "tbKTMarkings";
            this.tbKTMarkings.ReadOnly = true;
            this.tbKTMarkings.Size = new System.Drawing.Size(232, 20);
            this.tbKTMarkings.TabIndex = 33;
            this.tbKTMarkings.TabStop = false;
            this.tbKTMarkings.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // problemOverviewsPanel
            // 
            this.problemOverviewsPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.problemOverviewsPanel.Font = new System.Drawing.Font("Lato", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.problemOverviewsPanel.Location = new System.Drawing.Point(17, 283);
            this.problemOverviewsPanel.Margin = new System.Windows.Forms.Padding(2);
            this.problemOverviewsPanel.Name = "problemOverviewsPanel";
            this.problemOverviewsPanel.Size = new System.Drawing.Size(228, 95);
            this.problemOverviewsPanel.TabIndex = 6;
            // 
            // rtbResults
            // 
            this.rtbResults.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.rtbResults.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbResults.CausesValidation = false;
            this.rtbResults.Cursor = System.Windows.Forms.Cursors.Default;
            this.rtbResults.Font = new System.Drawing.Font("Lato", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtbResults.Location = new System.Drawing.Point(16, 49);
            this.rtbResults.Name = "rtbResults";
            this.rtbResults.ReadOnly = true;
            this.rtbResults.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtbResults.Size = new System.Drawing.Size(228, 32);
            this.rtbResults.TabIndex = 34;
            this.rtbResults.TabStop = false;
            this.rtbResults.Text = "";
            this.rtbResults.TextChanged += new System.EventHandler(this.resultTextBox_TextChanged);
            // 
            // questionUI
            // 
            this.questionUI.AutoSize = true;
            this.questionUI.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.questionUI.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.questionUI.CausesValidation = false;
            this.questionUI.Font = new System.Drawing.Font("Lato", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.questionUI.ForeColor = System.Drawing.SystemColors.ControlText;
            this.questionUI.Location = new System.Drawing.Point(0, 18);
            this.questionUI.Margin = new System.Windows.Forms.Padding(2);
            this.questionUI.Name = "questionUI";
            this.questionUI.QuestionsPerRow = 5;
            this.questionUI.Size = new System.Drawing.Size(248, 153);
            this.questionUI.TabIndex = 1;
            // 
            // MeetlatPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tbKTMarkings);
            this.Controls.Add(this.lbKTMarkings);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.btnCloseResults);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.btnSelectKindOfText);
            this.Controls.Add(this.problemOverviewsPanel);
            this.Controls.Add(this.lbScore);
            this.Controls.Add(this.lbTextType);
            this.Controls.Add(this.cbTextType);
            this.Controls.Add(this.rtbResults);
            this.Controls.Add(this.tbScore);
            this.Controls.Add(this.questionUI);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Lato", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "MeetlatPanel";
            this.Size = new System.Drawing.Size(262, 731);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private BradaRel.panels.meetlat.ui.QuestionUI questionUI;
        private System.Windows.Forms.ComboBox cbTextType;
        private System.Windows.Forms.Label lbTextType;
        private System.Windows.Forms.Label lbScore;
        private BradaRel.panels.problemoverviews.ProblemOverviewsPanel problemOverviewsPanel;
        private System.Windows.Forms.Button btnSelectKindOfText;
        private System.Windows.Forms.TextBox tbScore;
        private System.Windows.Forms.Button btnRestart;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnCloseResults;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Label lbKTMarkings;
        private System.Windows.Forms.TextBox tbKTMarkings;
        private System.Windows.Forms.RichTextBox rtbResults;
    }
}
