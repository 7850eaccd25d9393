/*
 * Reads the screen DPI from the desktop device context through GDI. It uses that value in two
 * ways: as a scaling ratio against the 96 DPI baseline, and to correct wrapped-text heights
 * measured for text boxes, rich text boxes and link labels. Every public DPI query calls
 * GetSystemDpi again, so nothing is cached and each call gets and releases its own device context.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BradaRel.config
{
	public static class DPI
    {
        /// <summary>
        /// GetDeviceCaps index codes for horizontal and vertical logical pixels per inch.
        /// </summary>
        static readonly int LOGPIXELSX = 88;
        static readonly int LOGPIXELSY = 90;

        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(System.IntPtr hdc, int nIndex);

        [DllImport("user32.dll")]
        static extern System.IntPtr GetDC(System.IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern int ReleaseDC(System.IntPtr hWnd, System.IntPtr hDC);

        /// <summary>
        /// A zero window handle makes GetDC return the device context of the whole screen. The
        /// context is handed back through ReleaseDC with the same handle before the values are
        /// returned.
        /// </summary>
        public static Point GetSystemDpi()
        {
            Point dpi = new Point();
            System.IntPtr desktopWnd = System.IntPtr.Zero;

            System.IntPtr dc = GetDC(desktopWnd);
            dpi.X = GetDeviceCaps(dc, LOGPIXELSX);
            dpi.Y = GetDeviceCaps(dc, LOGPIXELSY);
            ReleaseDC(desktopWnd, dc);

            return dpi;
        }
        public static int GetDPIX()
        {
            Point dpi = GetSystemDpi();
            return dpi.X;
        }
        public static double GetScalingRatioX()
        {
            Point dpi = GetSystemDpi();
            // 96 DPI is the 100% baseline, so 144 DPI gives 1.5 and 120 DPI gives 1.25.
            return dpi.X/96.0;
        }
        public static bool IsDifferentFont()
        {
            Point dpi = GetSystemDpi();
            // True when either axis differs from 96, that is, for any scaling other than the
            // baseline.
            return dpi.X != 96 || dpi.Y != 96;
        }

        public static int GetTextBoxHeight(string text, TextBox tb)
        {
            return getTextHeight(text, tb.Font, tb.Size);
        }
        public static int GetRichTextBoxHeight(string text, RichTextBox tb)
        {
            return getTextHeight(text, tb.Font, tb.Size);
        }
        public static int GetLinkLabelHeight(string text, LinkLabel lb)
        {
            return getTextHeight(text, lb.Font, lb.Size);
        }

        /// <summary>
        /// Estimates the pixel height needed to show text wrapped to the control's width. Example:
        /// text measuring 250 px on one line in a 100 px wide control gives Ceiling(2.5) = 3 rows.
        /// </summary>
        private static int getTextHeight(string text, System.Drawing.Font font, Size size)
        {
            // see http://stackoverflow.com/questions/6254836/how-to-calculate-the-height-of-a-string-in-a-textbox-in-c-sharp
            int width = size.Width;
            Size singleRowSize = TextRenderer.MeasureText(text, font);
            int numberOfRows = (singleRowSize.Width > width ? (int)System.Math.Ceiling(singleRowSize.Width / (double)width) : 1);
            Size sizeOfTextBlock = TextRenderer.MeasureText(
                text, font, size, TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);

            // Under scaling, when the wrapped block spans more width in total than the single-line
            // text, the height becomes rows times the single-line height. For example, 3 rows of
            // 20 px give 60 px before the padding below is added.
            if (IsDifferentFont() && sizeOfTextBlock.Width * numberOfRows > singleRowSize.Width)
            {
                // The measurement is incorrectly calculated in TextRenderer.MeasureText above,
                // for most non-standard system DPI configurations
                sizeOfTextBlock.Height = numberOfRows * singleRowSize.Height;
            }

            // add an arbitrary 10 pixels to adjust for some fonts in the text box that shave off the last line in the rendering
            sizeOfTextBlock.Height = sizeOfTextBlock.Height + 10;

            return sizeOfTextBlock.Height;
        }
    }
}
