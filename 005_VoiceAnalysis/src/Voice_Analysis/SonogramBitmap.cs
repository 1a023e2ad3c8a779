using System;
using System.Drawing;
using Evolution.Synthesis;
using Evolution.Win32;

namespace Voice_Analysis
{
    /// <summary>
    /// The sonogram: time from left to right, frequency from bottom to top, and the intensity of
    /// each frequency in each analysis window as its colour, from blue (quiet) to red (loud).
    /// </summary>
    public class SonogramBitmap
    {
        private readonly AnalysisTimeSet source;
        private readonly int width;
        private readonly int height;
        private IntPtr deskHdc;
        private IntPtr deskHwnd;

        public bool BitmapDone { get; set; }
        public Bitmap DoubleBuffer { get; set; }

        private Graphics GetDeskGfx()
        {
            deskHwnd = User32.GetDesktopWindow();
            deskHdc = User32.GetDC(deskHwnd);
            return Graphics.FromHdc(deskHdc);
        }

        public SonogramBitmap(AnalysisTimeSet dataSource)
        {
            source = dataSource;
            // One column per analysis window; one row per frequency of the lower half of each
            // spectrum, as the linogram plots.
            width = Math.Max(1, source.results.Count);
            height = source.results.Count > 0 ? Math.Max(1, ((float[])source.results[0]).Length / 2) : 1;
            DoubleBuffer = new Bitmap(width, height, GetDeskGfx());
            User32.ReleaseDC(deskHwnd, deskHdc);
        }

        public void DrawSonogram()
        {
            float max = 0;
            foreach (float[] spectrum in source.results)
                for (int y = 0; y < height; y++)
                    max = Math.Max(max, spectrum[y]);

            for (int x = 0; x < source.results.Count; x++)
            {
                float[] spectrum = (float[])source.results[x];
                for (int y = 0; y < height; y++)
                {
                    float level = max > 0 ? spectrum[y] / max : 0;
                    DoubleBuffer.SetPixel(x, height - 1 - y, HLSRGB.FromHLS(240 - 240 * level, 0.1f + 0.4f * level, 1));
                }
            }
            BitmapDone = true;
        }
    }
}
