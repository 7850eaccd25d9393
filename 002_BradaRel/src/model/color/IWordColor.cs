using Microsoft.Office.Interop.Word;
using System.Drawing;

namespace BradaRel.model.color
{
    /// <summary>
    /// Converts configured colour strings to Word and screen colours.
    /// </summary>
    public interface IWordColor
    {
        WdColor GetColor(string hexColorString);
        WdColorIndex GetColorIndex(string colorString);
        Color GetColorFromHex(string hexColorString);
        Color GetColorFromWdColorIndex(string wdColorIndexString);
    }
}
