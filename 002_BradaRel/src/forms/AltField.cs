/*
 * One row of the alternatives list: a text box with a minus and a plus button, whose clicks are
 * raised as events carrying the row itself so the owning list can add or remove rows. Text returns
 * the box's content trimmed.
 */
using System;
using System.Windows.Forms;

namespace BradaRel.forms
{
    public partial class AltField : UserControl
    {
        public AltField()
        {
            InitializeComponent();
        }

        public event AltFieldHandler HandleAddField;
        public event AltFieldHandler HandleRemoveField;

        public string Text
        {
            get { return altTextBox.Text.Trim(); }
        }

        public bool PlusBtnVisible
        {
            get { return plusBtn.Visible; }
            set { plusBtn.Visible = value; }
        }

        public bool MinusBtnVisible
        {
            get { return minBtn.Visible; }
            set { minBtn.Visible = value; }
        }

        private void plusBtn_Click(object sender, EventArgs e)
        {
            // With no subscriber the event is null, so the click does nothing.
            if(HandleAddField != null)
                HandleAddField(this);
        }

        private void minBtn_Click(object sender, EventArgs e)
        {
            if(HandleRemoveField != null)
                HandleRemoveField(this);
        }

    }
}
