using System.Drawing;

namespace Voice_Analysis
{
    /// <summary>
    /// The frequency plot of the analysis (Analyzer.Linogram).
    /// </summary>
    public class Linogram : BitmapView
    {
        protected override Bitmap Picture => VAApplication.Analyzer.Linogram?.DoubleBuffer;
    }
}
