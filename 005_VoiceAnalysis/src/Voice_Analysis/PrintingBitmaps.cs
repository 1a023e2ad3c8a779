using System.Drawing;
using Voice_Analysis.Properties;

namespace Voice_Analysis
{
    /// <summary>
    /// Images of the printed results; blank placeholders, as in Properties.Resources.
    /// </summary>
    internal static class PrintingBitmaps
    {
        internal static Bitmap ResultHeader => Resources.Blank;
        internal static Bitmap ResultFooter => Resources.Blank;
        internal static Bitmap SERTitleImage => Resources.Blank;
        internal static Bitmap elements => Resources.Blank;
    }
}
