/*
 * Renders a captcha bitmap in layers: a light diagonal gradient, then six random-coloured Bezier
 * noise curves. The text goes on top as a bold, centred glyph path, warped toward randomly inset
 * corners, then filled and outlined. The caller owns the returned Bitmap and must dispose it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Security
{
    internal static class CaptchaGenerator
    {
        public static Bitmap Draw(string text, int width = 200, int height = 70)
        {
            var bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                var rect = new Rectangle(0, 0, width, height);

                // Background gradient
                using (var bg = new LinearGradientBrush(rect, Color.White, Color.GhostWhite, 45f))
                    g.FillRectangle(bg, rect);

                // A single Random drives both the noise curves and the warp corners.
                var rnd = new Random();
                // Random noise lines
                for (int i = 0; i < 6; i++)
                {
                    // Each channel is drawn from 50 to 179, so the curves are mid-tone and never
                    // pure white or black against the near-white background.
                    using (var pen = new Pen(Color.FromArgb(rnd.Next(50, 180), rnd.Next(50, 180), rnd.Next(50, 180)), 1.5f))
                    {
                        g.DrawBezier(pen,
                            new Point(rnd.Next(width), rnd.Next(height)),
                            new Point(rnd.Next(width), rnd.Next(height)),
                            new Point(rnd.Next(width), rnd.Next(height)),
                            new Point(rnd.Next(width), rnd.Next(height)));
                    }
                }

                using (var path = new GraphicsPath())
                {
                    // Example: the default height of 70 gives an em size of 38.5, just over half
                    // the image height.
                    float emSize = height * 0.55f;
                    path.AddString(text,
                        FontFamily.GenericSansSerif,
                        (int)FontStyle.Bold,
                        emSize,
                        new RectangleF(0, 0, width, height),
                        new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });

                    // Warp effect
                    var warp = new[]
                    {
                        new PointF(rnd.Next(width) / 4f, rnd.Next(height) / 4f),
                        new PointF(width - rnd.Next(width) / 4f, rnd.Next(height) / 4f),
                        new PointF(rnd.Next(width) / 4f, height - rnd.Next(height) / 4f),
                        new PointF(width - rnd.Next(width) / 4f, height - rnd.Next(height) / 4f)
                    };
                    // Each destination corner is pulled inward by up to a quarter of the
                    // dimension. With width 200, rnd.Next(200)/4 gives 0 to 49.75 pixels, so the
                    // text is randomly skewed but stays inside the image.
                    path.Warp(warp, new RectangleF(0, 0, width, height));

                    g.FillPath(Brushes.SteelBlue, path);
                    g.DrawPath(Pens.DarkSlateBlue, path);
                }
            }
            return bmp;
        }
    }
}
