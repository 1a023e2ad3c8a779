using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Voice_Analysis
{
    /// <summary>
    /// Shows one of the analyzer's bitmaps over the whole control, once an analysis has made it.
    /// </summary>
    public abstract class BitmapView : XtraUserControl
    {
        protected BitmapView()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        protected abstract Bitmap Picture { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!DesignMode && VAApplication.Analyzer != null && Picture != null)
                e.Graphics.DrawImage(Picture, ClientRectangle);
        }
    }
}
