/*
 * A panel holding AltField rows, kept in AltFieldsList in display order. Only the last row shows
 * its plus button. The row made on an empty list hides its minus button, so it cannot remove
 * itself. Construction and Clear both start from one empty row.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BradaRel.forms
{
    public partial class AltFields : FlowLayoutPanel
    {
        private List<AltField> AltFieldsList;

        public AltFields()
        {
            InitializeComponent();
            AltFieldsList = new List<AltField>();
            altField_HandleAddField(null);
        }

        public SortedSet<string> Alternatives
        {
            get {

                // Example: rows "b", "a", "" and "a" give {"a", "b"}; blank rows are skipped.
                var set = new SortedSet<string>();
                foreach (var f in AltFieldsList)
                {
                    if(!string.IsNullOrEmpty(f.Text))
                        set.Add(f.Text);
                }
                return set;
            }
        }

        public void Clear()
        {
            // The removed rows are disposed, as a single removed row is.
            foreach (var f in AltFieldsList)
                f.Dispose();
            this.Controls.Clear();
            this.AltFieldsList.Clear();
            altField_HandleAddField(null);
        }

        /// <summary>
        /// The sender is not used: a new row always goes at the end, whichever row's plus was
        /// clicked.
        /// </summary>
        void altField_HandleAddField(AltField sender)
        {
            AltField newAltField = new AltField();
            newAltField.HandleAddField += altField_HandleAddField;
            newAltField.HandleRemoveField += altField_HandleRemoveField;
            newAltField.PlusBtnVisible = true;
            if (AltFieldsList.Count == 0)
                newAltField.MinusBtnVisible = false;
            else
                AltFieldsList[AltFieldsList.Count - 1].PlusBtnVisible = false;
            AltFieldsList.Add(newAltField);
            this.Controls.Add(newAltField);
        }

        void altField_HandleRemoveField(AltField sender)
        {
            AltField altfield = sender;
            AltFieldsList.Remove(altfield);
            this.Controls.Remove(altfield);
            altfield.Dispose();
            // Removing the last row hands its plus button to the new last row; removing any other
            // row only sets an already visible plus again.
            if(AltFieldsList.Count > 0)
                AltFieldsList[AltFieldsList.Count - 1].PlusBtnVisible = true;
        }
    }
}
