using System.Drawing;

namespace Voice_Analysis
{
    /// <summary>
    /// The octaves of the analysis (Analyzer.Octavegram).
    /// </summary>
    public class Octavegram : BitmapView
    {
        protected override Bitmap Picture => VAApplication.Analyzer.Octavegram?.DoubleBuffer;
    }
}
