using System;
using System.Windows.Forms;
using System.Globalization;

namespace BradaRel.forms
{
    /// <summary>
    /// Checks keys one at a time, not the resulting text, so input such as "1-2-" can be typed.
    /// Parsing it in IntValue or DecimalValue then throws.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public int IntValue
        {
            // Parses with the current culture. Throws on empty text or on text containing a
            // decimal separator.
            get { return int.Parse(Text); }
        }

        public decimal DecimalValue
        {
            get { return decimal.Parse(Text); }
        }

        private bool allowSpace = false;

        public bool AllowSpace
        {
            // Let the developer decide if you want to allow spaces
            set { allowSpace = value; }
            get { return allowSpace; }
        }

        /// <summary>
        /// Separators and the negative sign come from the current culture, so the keys allowed
        /// change with the user's locale.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Get culture values for number format scheme
            NumberFormatInfo numberInfo = CultureInfo.CurrentCulture.NumberFormat;
            string decimalSeparator = numberInfo.NumberDecimalSeparator;
            string groupSeparator = numberInfo.NumberGroupSeparator;
            string negativeSign = numberInfo.NegativeSign;
            if (groupSeparator == '\u00A0'.ToString())
            {
                // Test for what looks like a space but is not. 
                // Necessary because the group separator for Netherlands (& possibly Europe) is this
                // character rather than an actual space. 
                // This code converts it.
                groupSeparator = " ";
            }
            string keyInput = e.KeyChar.ToString(); // Key entered converted to string for testing
            // So let's limit what a user can place in the text box. Numbers only...and these symbols.
            if (Char.IsDigit(e.KeyChar)
                    || keyInput.Equals(decimalSeparator)
                    || keyInput.Equals(groupSeparator)
                    || keyInput.Equals(negativeSign)
                    || e.KeyChar == (char)8)
            {
                // Allow the key press to be entered into the textbox, 
                // because it meets the conditions set out above.
            }
            else if (allowSpace & e.KeyChar == ' ')
            {
                // Ok, you're allowing spaces.
            }
            else
            {
                // Not a number, and not a char developer has allowed.
                e.Handled = true; // Turn off the inbuilt handling routines
            }
        }
    }
}
