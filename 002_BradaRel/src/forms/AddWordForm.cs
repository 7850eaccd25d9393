/*
 * Dialog that collects a word, one annotation type, optional alternatives and a description; a
 * caller reads the properties after the OK or Cancel button has set DialogResult. Each annotation
 * type becomes a radio button. Checking one shows the alternatives unless the type name contains
 * SPELLING, clears the comments box and shows or hides it by the type's flag, and resizes the
 * form. Both toggles move the minimum height by their panel's height and then snap the height to
 * it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BradaRel.controllers;

namespace BradaRel.forms
{
    public partial class AddWordForm : Form
    {
        /// <summary>
        /// Maps each annotation type name to whether it takes a description; it is read on each
        /// radio change, so it must hold every type shown.
        /// </summary>
        private Dictionary<string, bool> AnnotationTypesWithHasDescription;

        public AddWordForm(Dictionary<string, bool> annotationTypes, string word, string wordCategory, string applicationName = "Word")
        {
            InitializeComponent();
            // Assigned before SetAnnotationTypes, because checking the first button raises
            // CheckedChanged, which looks this dictionary up.
            AnnotationTypesWithHasDescription = annotationTypes;
            var keys = annotationTypes.Keys.ToList();
            SetAnnotationTypes(keys);
            SetHeading(word, wordCategory, applicationName);
            textBoxWord.Text = word;
        }

        public string SelectedAnnotationType
        {
            get
            {
                // Radio buttons in one container exclude each other, so at most one is checked;
                // null is returned when no types were given.
                foreach (var v in AnnotationTypes)
                {
                    if (v.Value.Checked)
                        return v.Key;
                }
                return null;
            }
        }

        public string Word
        {
            get
            {
                return textBoxWord.Text;
            }
        }

        public SortedSet<string> Alternatives
        {
            get
            {
                // Trimmed, non-empty, sorted and without duplicates, as built by AltFields.
                return alternativesPanel.Alternatives;
            }
        }

        public string Description
        {
            get
            {
                // Cleared on each change of annotation type, so text typed for one type does not
                // carry over to the next.
                return tbComments.Text;
            }
        }

        private void SetAnnotationTypes(List<string> annotationTypes)
        {
            AnnotationTypes = new Dictionary<string, RadioButton>();
            foreach (var annotationType in annotationTypes)
            {
                RadioButton button = new RadioButton();
                button.Width = 200;
                button.Text = KTConfigController.GetConfiguration().GetDisplayNameFromAnnotationType(annotationType);
                button.Name = annotationType;
                button.Margin = new Padding(9, 0, 0, 0);
                button.CheckedChanged += button_CheckedChanged;
                AnnotationTypes[annotationType] = button;
                categoriesPanel.Controls.Add(button);
            }
            // Checking the first button runs button_CheckedChanged once, laying out the form for
            // that type before it is shown; with no types nothing is checked.
            if (annotationTypes.Count > 0)
                AnnotationTypes[annotationTypes[0]].Checked = true;
        }

        void button_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (sender as RadioButton);
            if (rb != null)
            {
                // The event fires for the button losing its check as well; only the newly checked
                // one acts.
                if (rb.Checked)
                {
                    // The match ignores case: a type name containing "spelling" in any case hides
                    // the alternatives.
                    ShowAlternatives(!rb.Name.ToUpper().Contains("SPELLING"));
                    tbComments.Text = string.Empty;
                    ShowComments(AnnotationTypesWithHasDescription[rb.Name]);
                }
            }
        }

        private string header = BradaRel.Properties.Resources.WordAddDialogue;

        private void SetHeading(string word, string category, string applicationName = "Word")
        {
            // Arguments 0, 1 and 2 of the resource text are the word, its category and the
            // application name.
            headerLabel.Text = string.Format(header, word, category, applicationName );
        }

        private void ShowAlternatives(bool show)
        {
           
            altsLabel.Visible = show;
            alternativesPanel.Visible = show;
            // Hiding shrinks the minimum height by the panel height and showing grows it back; a
            // repeated hide or show keeps the current height.
            this.MinimumSize = new Size(this.Width, show == alternativesShown ? this.Height : show ? this.Height + alternativesPanel.Height : this.Height - alternativesPanel.Height);
            alternativesShown = show;
            this.Height = this.MinimumSize.Height;
        }

        private void ShowComments(bool show)
        {
            // The minimum height is taken from the current height before the controls are hidden,
            // shrunk or grown by the panel height only when its visibility changes.
            this.MinimumSize = new Size(this.Width, show == commentsShown ? this.Height : show ? this.Height+panel4.Height : this.Height-panel4.Height);
            commentsShown = show;
            lblComments.Visible = show;
            tbComments.Visible = show;
            panel4.Visible = show;
            this.Height = this.MinimumSize.Height;
        }

        /// <summary>
        /// Keyed by annotation type name, which is also each button's Name, so
        /// button_CheckedChanged can find the type's description flag.
        /// </summary>
        private Dictionary<string, RadioButton> AnnotationTypes { get; set; }

        /// <summary>
        /// Whether the alternatives and the comments take their room in the form's height; the
        /// designer shows both.
        /// </summary>
        private bool alternativesShown = true;
        private bool commentsShown = true;

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Assigning DialogResult on a modally shown form closes it.
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnSendWord_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
