/*
 * Shows an about dialog whose title, plugin name and version are supplied by the caller, with the
 * developed-by caption taken from resources. Each of the three link labels opens its fixed web
 * address through the shell, and the close button closes the form.
 */
using BradaRel.Properties;
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;

namespace BradaRel.forms
{
    public partial class AboutBox : Form
    {
        private const string gridlineURL = "http://www.devstudio.example";
        private const string torberelURL = "http://torberel.example";
        private const string woordenlijstbeheerURL = "http://www.termlistservice.example/";

        public AboutBox(string formTitle, string pluginName, string pluginVersion)
        {
            InitializeComponent();
            // These assignments run after InitializeComponent, so they override the texts set by
            // the designer.
            Text = formTitle;
            developed_by_box.Text = Resources.PluginDevelopedBy;
            PluginName.Text = pluginName;
            PluginVersion.Text = pluginVersion;
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void link_GridLine_site_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(gridlineURL);
        }

        private void link_KT_site_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(torberelURL);
        }

        private void link_WLB_site_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(woordenlijstbeheerURL);
        }
    }
}
