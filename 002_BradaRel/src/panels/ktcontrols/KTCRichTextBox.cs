/*
 * Extends RichTextBox with helpers that select a character range and give it a bold or italic copy
 * of the control's font, plus a search that bolds the first match. Each call leaves the selection
 * on the styled range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradaRel.panels.ktcontrols
{
    public class KTCRichTextBox: RichTextBox
    {
        public void BoldSubString(int start, int length)
        {
            this.SelectionStart = start;
            this.SelectionLength = length;
            // The font is built from this.Font, not from the range's current font, so bolding a
            // range drops an italic set on it earlier, and the reverse.
            this.SelectionFont = new Font(this.Font, FontStyle.Bold);
        }

        public void ItalicSubString(int start, int length)
        {
            this.SelectionStart = start;
            this.SelectionLength = length;
            this.SelectionFont = new Font(this.Font, FontStyle.Italic);
        }

        /// <summary>
        /// Only the first occurrence is bolded. When the text is absent, IndexOf yields -1 and
        /// nothing is bolded.
        /// </summary>
        public void BoldSubstring(string text)
        {
            int start = this.Text.IndexOf(text);
            int length = text.Length;
            if (start >= 0)
            {
                BoldSubString(start, length);
            }
        }
    }
}
