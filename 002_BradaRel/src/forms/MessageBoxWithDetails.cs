/*
 * Builds a fixed-width modal dialog in code: a wrapped message, a Details and an OK button on one
 * row, and a hidden read-only details box below them. The form opens at a collapsed height ending
 * just under the button row. ToggleDetails flips the box and resizes the client area to fit, and
 * Show creates, shows and disposes the form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BradaRel.forms
{
    /// <summary>
    /// A message box whose Details button shows or hides a read-only text with the details.
    /// </summary>
    public class MessageBoxWithDetails : Form
    {
        private const int Gap = 12;
        private const int ContentWidth = 400;
        private const int DetailsHeight = 160;

        private readonly TextBox detailsBox;
        private readonly int collapsedHeight;

        private MessageBoxWithDetails(string message, string caption, string details)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;

            Label messageLabel = new Label();
            messageLabel.Text = message;
            messageLabel.Location = new Point(Gap, Gap);
            // The preferred size with a 400 width limit gives the wrapped height; the width is
            // then forced to 400 so the label always spans the content area.
            messageLabel.Size = messageLabel.GetPreferredSize(new Size(ContentWidth, 0));
            messageLabel.Width = ContentWidth;

            int buttonTop = messageLabel.Bottom + Gap;
            Button detailsButton = new Button();
            detailsButton.Text = "Details";
            detailsButton.Location = new Point(Gap, buttonTop);
            detailsButton.Click += (sender, e) => ToggleDetails();

            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            // Right-aligns OK with the content edge: with the default button width of 75, x is 12
            // + 400 - 75 = 337.
            okButton.Location = new Point(Gap + ContentWidth - okButton.Width, buttonTop);

            detailsBox = new TextBox();
            detailsBox.Multiline = true;
            detailsBox.ReadOnly = true;
            detailsBox.ScrollBars = ScrollBars.Both;
            detailsBox.WordWrap = false;
            detailsBox.Text = details;
            detailsBox.Location = new Point(Gap, okButton.Bottom + Gap);
            detailsBox.Size = new Size(ContentWidth, DetailsHeight);
            detailsBox.Visible = false;

            Controls.Add(messageLabel);
            Controls.Add(detailsButton);
            Controls.Add(okButton);
            Controls.Add(detailsBox);
            // Enter and Esc both click OK, so either key closes the box with DialogResult.OK.
            AcceptButton = okButton;
            CancelButton = okButton;

            collapsedHeight = okButton.Bottom + Gap;
            ClientSize = new Size(ContentWidth + 2 * Gap, collapsedHeight);
        }

        private void ToggleDetails()
        {
            detailsBox.Visible = !detailsBox.Visible;
            // Expanded height is detailsBox.Bottom + Gap, that is the collapsed height plus 160 +
            // 12 = 172 pixels; collapsing returns to the stored height.
            int height = detailsBox.Visible ? detailsBox.Bottom + Gap : collapsedHeight;
            ClientSize = new Size(ClientSize.Width, height);
        }

        /// <summary>
        /// Modal; returns when the box is closed.
        /// </summary>
        public static DialogResult Show(string message, string caption, string details)
        {
            // ShowDialog blocks until the box closes, and the using disposes the form once its
            // result is returned.
            using (MessageBoxWithDetails box = new MessageBoxWithDetails(message, caption, details))
            {
                return box.ShowDialog();
            }
        }
    }
}
