namespace BradaRel.forms
{
    partial class AboutBox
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBox));
            this.PluginName = new System.Windows.Forms.Label();
            this.PluginVersion = new System.Windows.Forms.Label();
            this.developed_by_box = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.link_WLB_site = new System.Windows.Forms.LinkLabel();
            this.link_KT_site = new System.Windows.Forms.LinkLabel();
            this.link_GridLine_site = new System.Windows.Forms.LinkLabel();
            this.info_about_GridLine_KT = new System.Windows.Forms.Label();
            this.btn_close = new System.Windows.Forms.Button();
            this.developed_by_box.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // PluginName
            // 
            this.PluginName.AutoSize = true;
            this.PluginName.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.PluginName.Location = new System.Drawing.Point(12, 9);
            this.PluginName.Name = "PluginName";
            this.PluginName.Size = new System.Drawing.Size(162, 18);
            this.PluginName.TabIndex = 0;
            this.PluginName.Text = "Fryske Staveringshifker";
            // 
            // PluginVersion
            // 
            this.PluginVersion.AutoSize = true;
            this.PluginVersion.Location = new System.Drawing.Point(12, 30);
            this.PluginVersion.Name = "PluginVersion";
            this.PluginVersion.Size = new System.Drawing.Size(133, 13);
            this.PluginVersion.TabIndex = 1;
            this.PluginVersion.Text = "Versie 0.11.0, 15 juni 2015";
            // 
            // developed_by_box
            // 
            this.developed_by_box.Controls.Add(this.pictureBox2);
            this.developed_by_box.Controls.Add(this.pictureBox1);
            this.developed_by_box.Controls.Add(this.link_WLB_site);
            this.developed_by_box.Controls.Add(this.link_KT_site);
            this.developed_by_box.Controls.Add(this.link_GridLine_site);
            this.developed_by_box.Controls.Add(this.info_about_GridLine_KT);
            this.developed_by_box.Location = new System.Drawing.Point(12, 56);
            this.developed_by_box.Name = "developed_by_box";
            this.developed_by_box.Size = new System.Drawing.Size(316, 177);
            this.developed_by_box.TabIndex = 2;
            this.developed_by_box.TabStop = false;
            this.developed_by_box.Text = "Ontwikkeld door";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::BradaRel.Properties.Resources.TorbeRel_logo;
            this.pictureBox2.Location = new System.Drawing.Point(155, 34);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(151, 92);
            this.pictureBox2.TabIndex = 5;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BradaRel.Properties.Resources.GridLine_logo;
            this.pictureBox1.Location = new System.Drawing.Point(9, 34);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(130, 92);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // link_WLB_site
            // 
            this.link_WLB_site.AutoSize = true;
            this.link_WLB_site.Location = new System.Drawing.Point(152, 151);
            this.link_WLB_site.Name = "link_WLB_site";
            this.link_WLB_site.Size = new System.Drawing.Size(133, 13);
            this.link_WLB_site.TabIndex = 3;
            this.link_WLB_site.TabStop = true;
            this.link_WLB_site.Text = "www.termlistservice.example";
            this.link_WLB_site.Visible = false;
            this.link_WLB_site.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_WLB_site_LinkClicked);
            // 
            // link_KT_site
            // 
            this.link_KT_site.AutoSize = true;
            this.link_KT_site.Location = new System.Drawing.Point(152, 138);
            this.link_KT_site.Name = "link_KT_site";
            this.link_KT_site.Size = new System.Drawing.Size(108, 13);
            this.link_KT_site.TabIndex = 2;
            this.link_KT_site.TabStop = true;
            this.link_KT_site.Text = "www.torberel.example";
            this.link_KT_site.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_KT_site_LinkClicked);
            // 
            // link_GridLine_site
            // 
            this.link_GridLine_site.AutoSize = true;
            this.link_GridLine_site.Location = new System.Drawing.Point(152, 125);
            this.link_GridLine_site.Name = "link_GridLine_site";
            this.link_GridLine_site.Size = new System.Drawing.Size(78, 13);
            this.link_GridLine_site.TabIndex = 1;
            this.link_GridLine_site.TabStop = true;
            this.link_GridLine_site.Text = "www.devstudio.example";
            this.link_GridLine_site.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_GridLine_site_LinkClicked);
            // 
            // info_about_GridLine_KT
            // 
            this.info_about_GridLine_KT.AutoSize = true;
            this.info_about_GridLine_KT.Location = new System.Drawing.Point(6, 125);
            this.info_about_GridLine_KT.Name = "info_about_GridLine_KT";
            this.info_about_GridLine_KT.Size = new System.Drawing.Size(128, 39);
            this.info_about_GridLine_KT.TabIndex = 0;
            this.info_about_GridLine_KT.Text = "Voorbeeld Studio / Voorbeeld Taalbureau\r\nVoorbeeldstraat 1, Voorbeeldstad\r\n(000) 000 00 00";
            // 
            // btn_close
            // 
            this.btn_close.Location = new System.Drawing.Point(253, 239);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(75, 23);
            this.btn_close.TabIndex = 3;
            this.btn_close.Text = "Sluten";
            this.btn_close.UseVisualStyleBackColor = true;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // AboutBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(339, 271);
            this.Controls.Add(this.btn_close);
            this.Controls.Add(this.developed_by_box);
            this.Controls.Add(this.PluginVersion);
            this.Controls.Add(this.PluginName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AboutBox";
            this.Text = "Oer de Fryske Staveringshifker";
            this.developed_by_box.ResumeLayout(false);
            this.developed_by_box.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label PluginName;
        private System.Windows.Forms.Label PluginVersion;
        private System.Windows.Forms.GroupBox developed_by_box;
        private System.Windows.Forms.Label info_about_GridLine_KT;
        private System.Windows.Forms.LinkLabel link_GridLine_site;
        private System.Windows.Forms.LinkLabel link_WLB_site;
        private System.Windows.Forms.LinkLabel link_KT_site;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Button btn_close;
    }
}
