/*
 * Paints a progress bar itself: native painting and background erasing are turned off, and each
 * paint draws the themed track plus a vertical BackColor-to-ForeColor gradient, sized by Value
 * over Maximum, into an offscreen bitmap that is then copied to the control in one call.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Voice_Analysis
{
    public class NewProgressBar : ProgressBar
    {
        public NewProgressBar()
        {
            // UserPaint makes the control raise OnPaint rather than letting the native control
            // draw itself.
            SetStyle(ControlStyles.UserPaint, true);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // None... Helps control the flicker.
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            const int inset = 2; // A single inset value to control the sizing of the inner rect.

            using (Image offscreenImage = new Bitmap(Width, Height))
            {
                using (Graphics offscreen = Graphics.FromImage(offscreenImage))
                {
                    Rectangle rect = new Rectangle(0, 0, Width, Height);

                    if (ProgressBarRenderer.IsSupported)
                        ProgressBarRenderer.DrawHorizontalBar(offscreen, rect);

                    rect.Inflate(new Size(-inset,-inset)); // Deflate inner rect.
                    // The fill spans Value/Maximum of the inner width; for example, control width
                    // 104 gives inner width 100, and Value 30 of Maximum 100 gives a 30 px fill.
                    rect.Width = (int)(rect.Width * ((double)Value / Maximum));
                    if (rect.Width == 0) rect.Width = 1; // Can't draw rec with width of 0.

                    LinearGradientBrush brush = new LinearGradientBrush(rect, BackColor, ForeColor, LinearGradientMode.Vertical);
                    offscreen.FillRectangle(brush, inset, inset, rect.Width, rect.Height);
                    brush.Dispose();

                    e.Graphics.DrawImage(offscreenImage, 0, 0);
                }
            }
        }
    }
}
