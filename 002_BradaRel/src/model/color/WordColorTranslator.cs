/*
 * Converts colour strings into Word colour values and System.Drawing colours through one lazily
 * created shared instance. GetColor parses a hex string with GetColorFromHex and packs the
 * channels into a WdColor integer. GetColorFromWdColorIndex turns a short Word colour name into an
 * enum value and unpacks it back into RGB. Every conversion falls back to a default instead of
 * throwing: black for the colour methods and wdGray25 for highlight indexes.
 */
using BradaRel.controllers;
using BradaRel.diagnostics;
using Microsoft.Office.Interop.Word;
using System;
using System.Drawing;

namespace BradaRel.model.color
{
    public class WordColorTranslator : IWordColor
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WordColorTranslator));

        private static WordColorTranslator _singleton = null;

        private WordColorTranslator() { }
        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static WordColorTranslator GetTranslator()
        {
            if (_singleton == null)
            {
                _singleton = new WordColorTranslator();
            }
            return _singleton;
        }

        private WdColor ParseHexColor(string hexColorString)
        {
            Color color = GetColorFromHex(hexColorString);
            // Word stores colours as R + G*256 + B*65536; for example, "#FF8000" gives 255 +
            // 128*256 + 0 = 33023.
            return (WdColor)(color.R + (color.G) * 256 + (color.B) * 65536);
        }

        public WdColor GetColor(string hexColorString)
        {
            return ParseHexColor(hexColorString);
        }

        public Color GetColorFromHex(string hexColorString)
        {
            // The "#" prefix lets bare strings such as "FF0000" reach FromHtml; the input must not
            // be null, because StartsWith runs outside the try.
            if (!hexColorString.StartsWith("#"))
            {
                hexColorString = "#" + hexColorString;
            }
            Color color = Color.Black;
            try
            {
                color = ColorTranslator.FromHtml(hexColorString);
            }
            catch
            {
                // A string that cannot be parsed is logged and yields Color.Black.
                log.Info("Failed to parse color string: " + hexColorString);
            }
            return color;
        }

        public Color GetColorFromWdColorIndex(string wdColorIndexString)
        {
            if (wdColorIndexString.StartsWith("wd"))
            {
                // Turns a short name such as "wdRed" into "wdColorRed" to match the WdColor member
                // names.
                wdColorIndexString = wdColorIndexString.Insert(2, "Color");
                try
                {
                    WdColor color = (WdColor)Enum.Parse(typeof(WdColor), wdColorIndexString);
                    // Reverses the packing; for example, 33023 gives blue 0, g 33023, green 128
                    // and red 255.
                    int blue = (int)color / 65536;
                    int g = (int)(color) - blue * 65536;
                    int green = g / 256;
                    int red = g - green * 256;
                    return Color.FromArgb(red, green, blue);
                }
                catch { }
            }
            // Names without the "wd" prefix, unknown names and values whose channels fall outside
            // 0..255 all end here as black.
            return Color.Black;
        }

        public WdColorIndex GetColorIndex(string colorString)
        {
            try
            {
                // Enum.Parse needs an exact, case-sensitive member name; an unknown name or null
                // falls back to wdGray25.
                WdColorIndex wdColorIndex = (WdColorIndex)Enum.Parse(typeof(WdColorIndex), colorString);
                return wdColorIndex;
            }
            catch (Exception)
            {
                return WdColorIndex.wdGray25;
            }
        }

    }
}
