/*
 * Renders a screen-sized bar chart of the notes held by an OctaveMap. The constructor sizes a
 * bitmap to the primary screen, creates it from the desktop's device context, makes it transparent
 * and keeps a Graphics on it. DrawOctave first scans every Note for the peak intensity, then fills
 * 60 bars left to right in 5 passes of 12, each scaled against that peak, shaded in its own hue
 * and labeled with its symbol. It then sets BitmapDone and disposes its drawing objects, leaving
 * the picture in DoubleBuffer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Evolution.Synthesis;
using Evolution.Win32;

namespace Voice_Analysis
{
    public class OctaveBitmap
    {
        private int height, width;
        private float currentHue;
        private Graphics gfx;
        private Bitmap doubleBuffer;
        private OctaveMap source;
        private bool bitmapDone;
        private IntPtr deskHdc, deskHwnd;
        private Color pixelColor;
        private Pen pixelPen, fillPen;
        private LinearGradientBrush fillBrush;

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

        /// <summary>
        /// The window and DC handles from GetDC are held in fields so the constructor can hand them
        /// back to ReleaseDC once the bitmap exists.
        /// </summary>
        private Graphics GetDeskGfx()
        {
            deskHwnd = User32.GetDesktopWindow();
            deskHdc = User32.GetDC(deskHwnd);
            return System.Drawing.Graphics.FromHdc(deskHdc);
        }

        public OctaveBitmap(OctaveMap dataSource)
        {
            source = dataSource;
            width = Screen.PrimaryScreen.Bounds.Width;
            height = Screen.PrimaryScreen.Bounds.Height;
            using (Graphics deskGfx = GetDeskGfx())
                doubleBuffer = new Bitmap(width, height, deskGfx);
            doubleBuffer.MakeTransparent();
            gfx = Graphics.FromImage(doubleBuffer);
            User32.ReleaseDC(deskHwnd, deskHdc);
            currentHue = 240;
        }

        public void DrawOctaveAsync()
        {
            return;
        }

        public void DrawOctave()
        {
            // There is room for 60 bars across the screen; with a width of 1366, each bar is 22 px
            // wide and 46 px on the right stay empty.
            int barWidth = width / 60;
            int x = 0;
            Rectangle srcRect = new Rectangle();
            float hue = 300;
            Color startColor = HLSRGB.FromHLS(0, 1, 1);
            Color endColor = HLSRGB.FromHLS(0, 1, 1);
            float maxIntensity = 0;
            // Upper bounds are inclusive, so the scanning loops use <=.
            int rows = source.Notes.GetUpperBound(0);
            int cols = source.Notes.GetUpperBound(1);
            for (int i = source.Notes.GetLowerBound(0); i <= rows; i++)
                for (int j = source.Notes.GetLowerBound(1); j <= cols; j++)
                {
                    Evolution.Synthesis.Note n = source.Notes[i, j];
                    maxIntensity = Math.Max(maxIntensity, n.Intensity);
                }
            Font f = new Font("Segoe UI", 8);
            StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Far;
            for (int vert = 0; vert < 5; vert++)
            {
                for (int horiz = 0; horiz < 12; horiz++)
                {
                    // Hue starts at 300, so the first bar gets 330, the second wraps to 0 and the
                    // twelfth reaches 300 again; each horiz position thus keeps the same hue on
                    // every pass.
                    hue += 30;
                    if (hue >= 360) hue = 0;
                    endColor = HLSRGB.FromHLS(hue, 0.95F, 0.95F);
                    startColor = HLSRGB.FromHLS(hue, 0.5F, 0.5F);
                    int left = barWidth * x;
                    // Silent input leaves every bar at its lowest.
                    float scale = maxIntensity == 0 ? 1 : 1 - ((source.Notes[horiz, vert].Intensity / maxIntensity));
                    // With height 1080, the loudest note gives 1078 and half of it gives 538. A
                    // bar is at least 1 px high, so each label sits on its own bar.
                    int scaledHeight = Math.Max(1, (int)(height - 2 - (scale * height)));
                    // The top edge is height minus bar height, so bars stand on the bottom of the
                    // bitmap and grow upward.
                    srcRect = new Rectangle(left, height - scaledHeight, barWidth, scaledHeight);
                    Brush b = new LinearGradientBrush(srcRect, startColor, endColor, LinearGradientMode.Vertical);

                    gfx.FillRectangle(b, srcRect);
                    b.Dispose();
                    // Notes is indexed [horiz, vert] with horiz up to 11 and vert up to 4, so its
                    // dimensions must reach at least those; the symbol is centered at the bar's
                    // foot, and NoClip lets it spill past a narrow bar.
                    gfx.DrawString(source.Notes[horiz, vert].Symbol, f, Brushes.Black, srcRect, sf);
                    x++;
                }
            }
            bitmapDone = true;
            gfx.Dispose();
            f.Dispose();
            sf.Dispose();
        }
    }
}
