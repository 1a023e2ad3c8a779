using System.Drawing;
using Voice_Analysis.Properties;

namespace Voice_Analysis
{
    /// <summary>
    /// Small menu icons; blank placeholders, as in Properties.Resources.
    /// </summary>
    internal static class SmallIcons
    {
        internal static Bitmap gohome => Resources.Blank;
        internal static Bitmap kmail => Resources.Blank;
        internal static Bitmap printmgr => Resources.Blank;
    }
}
