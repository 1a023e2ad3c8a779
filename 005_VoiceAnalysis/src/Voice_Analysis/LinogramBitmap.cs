/*
 * Renders an analysis result array into an off-screen bitmap as a linogram: one light-to-dark blue
 * gradient column per index, plus a black line joining the column tops. The constructor sizes the
 * bitmap from half the result length and the primary screen height, borrowing the desktop device
 * context only while creating it. DrawLinogram then draws everything, disposes the bitmap's
 * Graphics and sets BitmapDone.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Evolution.Synthesis;
using Evolution.Win32;

namespace Voice_Analysis
{
    public class LinogramBitmap
    {        
        #region Instance Variables
        private int height;
        private int width;
        private float currentHue;
        private Graphics gfx;
        private Bitmap doubleBuffer;
        private AnalysisSet source;
        private bool bitmapDone;
        private IntPtr deskHdc;
        private IntPtr deskHwnd;
        private Color pixelColor;
        private Pen pixelPen;
        private Pen fillPen;
        private System.Drawing.Drawing2D.LinearGradientBrush fillBrush;
        #endregion

        #region Accessors
        public bool BitmapDone
        {
            get { return bitmapDone; }
            set { bitmapDone = value; }
        }
        public Bitmap DoubleBuffer
        {
            get { return doubleBuffer; }
            set { doubleBuffer = value; }
        }
        #endregion

        #region Instance Methods
        private Graphics GetDeskGfx()
        {
            deskHwnd = User32.GetDesktopWindow();
            deskHdc = User32.GetDC(deskHwnd);
            return Graphics.FromHdc(deskHdc);
        }
        #endregion

        #region Constructors
        public LinogramBitmap(AnalysisSet dataSource)
        {
            source = dataSource;
            // Only indices 1 to width-2 are drawn; for example, 1024 results give width 512 and
            // columns 1 to 510.
            width = source.result.Length / 2;
            height = Screen.PrimaryScreen.Bounds.Height;
            using (Graphics deskGfx = GetDeskGfx())
                doubleBuffer = new Bitmap(width, height, deskGfx);
            doubleBuffer.MakeTransparent();
            gfx = Graphics.FromImage(doubleBuffer);
            currentHue = 240.0f;
            // Releases the desktop handle and device context that GetDeskGfx obtained, once the
            // bitmap has been created from them.
            User32.ReleaseDC(deskHwnd, deskHdc);
        }
        #endregion

        #region Processing
        public void DrawLinogramAsync()
        {
        }
        public void DrawLinogram()
        {
            pixelColor = Color.Black;
            pixelPen = new Pen(Brushes.Black, 2);
            // The line starts at the bottom-left corner, so its first segment rises from the
            // baseline.
            Point pixelLast = new Point(0, height);
            for (int i = 1; i < width - 1; i++)
            {
                // Values scale by bitmap height: with height 1080, a value of 0.5 gives a
                // 540-pixel column whose top is at y = 540.
                float columnHeight = source.result[i] * height;
                float columnTop = height - columnHeight;
                // A value of 0 has no column to fill, and a gradient needs two distinct points.
                if (columnHeight > 0)
                {
                    fillBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new PointF(i, height), new PointF(i, columnTop), Color.LightBlue, Color.Blue);
                    // Disposes the previous column's pen before replacing it.
                    fillPen?.Dispose();
                    fillPen = new Pen(fillBrush, 1);
                    gfx.DrawLine(fillPen, i, height, i, columnTop);
                    fillBrush.Dispose();
                }
                // The first argument is read before the assignment, so the segment runs from the
                // previous top to this column's top and pixelLast then advances.
                gfx.DrawLine(pixelPen, pixelLast, pixelLast = new Point(i, (int)columnTop));
            }
            bitmapDone = true;
            gfx.Dispose();
            pixelPen.Dispose();
            if (fillPen != null)
                fillPen.Dispose();
        }
        #endregion
    }
}
