/*
 * Prints a multi-page voice analysis report. DrawToPrinter has the shape of a PrintPage event
 * handler, and each call draws one page chosen by the static currentPage field. Each page method
 * draws the shared header and footer, then its own content, then sets HasMorePages and the page
 * type for the next call. Starting from Title, the pages run Title, Details, Linogram, Elements;
 * Elements ends the job and resets to Title. Chart pages rotate the graphics into landscape, draw
 * axis ticks around a target rectangle and stretch one of the analyzer's chart bitmaps into it.
 */
using Evolution.Synthesis;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;

namespace Voice_Analysis
{
    public class DocumentPrinter
    {

        /// <summary>
        /// Page that the next DrawToPrinter call will draw. It is static, so the position in the
        /// page sequence lasts between calls and between print jobs. Only the reset to Title in
        /// DrawElements lets the next job start from the first page.
        /// </summary>
        private static PrintPageType currentPage;

        /// <summary>
        /// Draws the header bitmap at the page origin and writes the caption over it at (128, 20).
        /// It uses whatever transform is current, so it must run before PrepareLandscape to stay in
        /// portrait.
        /// </summary>
        public static void PrintHeader(PrintPageEventArgs e, String text)
        {
            e.Graphics.DrawImage(PrintingBitmaps.ResultHeader, 0, 0);
            e.Graphics.DrawString(text, Settings1.Default.HeaderFont, Brushes.Black, 128, 20);
        }

        /// <summary>
        /// Anchors the footer bitmap 106 units above the page bottom and writes the text 62 units
        /// above the bottom at x = 575. Both positions follow the page height, so the footer sits
        /// at the foot of any paper size.
        /// </summary>
        public static void PrintFooter(PrintPageEventArgs e, String text)
        {
            e.Graphics.DrawImage(PrintingBitmaps.ResultFooter, 0, e.PageBounds.Height - 106);
            e.Graphics.DrawString(text, Settings1.Default.FooterFont, Brushes.Black, 575, e.PageBounds.Height - 62);
        }

        /// <summary>
        /// Draws the time axis along the bottom edge of dest. There are 20 tick steps of width/20
        /// pixels (integer division), each labelled with the running seconds. For example, an
        /// AudioSampleSize of 10 gives a step of 0.5 and ticks labelled 0.5 sec through 10 sec. The
        /// seconds step is rounded to one decimal, so for other sizes the tick count can differ
        /// from 20.
        /// </summary>
        private static void DrawXAxisSonogram(PrintPageEventArgs e, Rectangle dest)
        {

            Point startPosition = new Point(dest.Left, dest.Bottom);
            Point endPosition = new Point(dest.Right, dest.Bottom);
            Point lineStart = new Point(dest.Left, endPosition.Y);
            Point lineStop = new Point(dest.Left, endPosition.Y + 4);
            int lineStep = (endPosition.X - startPosition.X) / 20;

            double stepSeconds = Math.Round((double)Settings1.Default.AudioSampleSize / 20, 1);
            double runningSeconds = 0;
            double spanSeconds = Settings1.Default.AudioSampleSize;

            e.Graphics.DrawLine(Pens.Black, startPosition, endPosition);
            // The first tick is moved one step before it is drawn, so no tick or label appears at
            // the axis origin.
            while (runningSeconds < spanSeconds)
            {
                lineStart.X = lineStart.X + lineStep;
                lineStop.X = lineStop.X + lineStep;
                runningSeconds += stepSeconds;

                e.Graphics.DrawLine(Pens.Black, lineStart, lineStop);
                e.Graphics.DrawString(runningSeconds.ToString() + " sec", Settings1.Default.DisplayAxisFont, Brushes.Black, lineStop);
            }
        }

        /// <summary>
        /// Draws the frequency axis 2 pixels left of dest. The top is labelled 22 Khz, and ten
        /// ticks step down by 2200 Hz each, reading 19.8, 17.6 … 0 Khz. Labels start 56 pixels left
        /// of the axis, and ticks are 4 pixels long.
        /// </summary>
        private static void DrawYAxisSonogram(PrintPageEventArgs e, Rectangle dest)
        {

            Point startPosition = new Point(dest.Left - 2, dest.Top);
            Point endPosition = new Point(dest.Left - 2, dest.Bottom - 2);
            Point lineStart = new Point(dest.Left - 6, startPosition.Y);
            Point lineStop = new Point(dest.Left - 2, startPosition.Y);
            Point textPosition = new Point(dest.Left - 56, dest.Top);

            SizeF charHeight = e.Graphics.MeasureString("1", Settings1.Default.DisplayAxisFont);

            int lineStep = (endPosition.Y - startPosition.Y) / 10;

            double step = Math.Round(2200.0, 2);
            double runningValue = 22000.0;
            double amount = runningValue;

            e.Graphics.DrawString((amount / 1000.0).ToString() + " Khz", Settings1.Default.DisplayAxisFont, Brushes.Black, textPosition);
            // Only the labels after the first are shifted up by half a character height, so each
            // one is centred on its tick. The top label hangs below the top edge instead.
            textPosition.Y -= (int)(charHeight.Height / 2);

            e.Graphics.DrawLine(Pens.Black, startPosition, endPosition);
            // Both 2200 and 22000 are whole numbers and exact in double, so the loop stops after
            // exactly ten steps, on 0.
            while (runningValue > 0)
            {
                lineStart.Y = lineStart.Y + lineStep;
                lineStop.Y = lineStop.Y + lineStep;
                textPosition.Y += lineStep;

                runningValue -= step;
                amount = Math.Round(runningValue / 1000.0, 1);

                e.Graphics.DrawString(amount.ToString() + " Khz", Settings1.Default.DisplayAxisFont, Brushes.Black, textPosition);
                e.Graphics.DrawLine(Pens.Black, lineStart, lineStop);
            }
        }

        /// <summary>
        /// Sonogram page. dest swaps the page height and width because PrepareLandscape turns the
        /// drawing space so that its width runs along the paper's height.
        /// </summary>
        private static void DrawSonogram(System.Object sender, PrintPageEventArgs e)
        {
            Rectangle dest = new Rectangle(0, 0, e.PageBounds.Height, e.PageBounds.Width);

            // Header and footer are drawn before the rotation, so they keep portrait orientation.
            DrawCommon(sender, e, Settings1.Default.SonogramHeaderText);
            PrepareLandscape(e);

            // Leaves 156 units at each side for the axis labels and 64 at the top and bottom for
            // the header and footer.
            dest.Inflate(-156, -64);
            DrawXAxisSonogram(e, dest);
            DrawYAxisSonogram(e, dest);

            // Shrinking by 2 more keeps the bitmap off the axis lines drawn on the original edges.
            dest.Inflate(-2, -2);
            e.Graphics.DrawImage(VAApplication.Analyzer.Sonogram.DoubleBuffer, dest);

            e.HasMorePages = true;
            currentPage = PrintPageType.Elements;
        }

        /// <summary>
        /// Draws the decibel axis with 12 ticks of height/12 pixels. The step is 1/12 rounded to
        /// 0.08, so the running value falls 0, -0.08 … -0.96. Labels rounded to one decimal read
        /// -0.1, -0.2, -0.2, -0.3 … -0.9, -1. DrawDetails reuses this axis for the octave chart.
        /// </summary>
        private static void DrawYAxisLinogram(PrintPageEventArgs e, Rectangle dest)
        {

            Point startPosition = new Point(dest.Left - 2, dest.Top);
            Point endPosition = new Point(dest.Left - 2, dest.Bottom - 2);
            Point lineStart = new Point(dest.Left - 6, startPosition.Y);
            Point lineStop = new Point(dest.Left - 2, startPosition.Y);
            Point textPosition = new Point(dest.Left - 56, dest.Top);

            SizeF charHeight = e.Graphics.MeasureString("1", Settings1.Default.DisplayAxisFont);

            int lineStep = (endPosition.Y - startPosition.Y) / 12;

            double step = Math.Round((double)1 / 12, 2);
            double runningValue = 0;
            double amount;
            amount = 0;

            e.Graphics.DrawString(amount.ToString() + " Db", Settings1.Default.DisplayAxisFont, Brushes.Black, textPosition);
            textPosition.Y -= (int)(charHeight.Height / 2);

            e.Graphics.DrawLine(Pens.Black, startPosition, endPosition);
            // The loop enters while running - 0.08 > -1, that is while running > -0.92. That
            // allows 12 passes, the last taking the value to -0.96.
            while (runningValue - step > -1)
            {
                lineStart.Y = lineStart.Y + lineStep;
                lineStop.Y = lineStop.Y + lineStep;
                textPosition.Y += lineStep;

                runningValue -= step;
                amount = Math.Round(runningValue, 1);

                e.Graphics.DrawString(amount.ToString() + " Db", Settings1.Default.DisplayAxisFont, Brushes.Black, textPosition);
                e.Graphics.DrawLine(Pens.Black, lineStart, lineStop);
            }
        }

        /// <summary>
        /// Draws the frequency axis for the linogram along the bottom edge. There are 22 ticks of
        /// width/22 pixels, labelled 1khz to 22khz in 1000 Hz steps. The step is exact in double,
        /// so the loop runs exactly 22 times.
        /// </summary>
        private static void DrawXAxisLinogram(PrintPageEventArgs e, Rectangle dest)
        {

            Point startPosition = new Point(dest.Left, dest.Bottom);
            Point endPosition = new Point(dest.Right, dest.Bottom);
            Point lineStart = new Point(dest.Left, endPosition.Y);
            Point lineStop = new Point(dest.Left, endPosition.Y + 4);
            int lineStep = dest.Width / 22;

            double stepkhz = Math.Round((double)1000, 2);
            double runningkhz = 0;
            double spankhz = 22000.0;

            double khz;

            e.Graphics.DrawLine(Pens.Black, startPosition, endPosition);
            while (runningkhz < spankhz)
            {
                lineStart.X = lineStart.X + lineStep;
                lineStop.X = lineStop.X + lineStep;
                runningkhz += stepkhz;
                khz = Math.Round(runningkhz / 1000.0, 1);

                e.Graphics.DrawLine(Pens.Black, lineStart, lineStop);
                e.Graphics.DrawString(khz.ToString() + "khz", Settings1.Default.DisplayAxisFont, Brushes.Black, lineStop);
            }
        }

        /// <summary>
        /// Linogram page, laid out like the sonogram page. The landscape width is 8 units shorter,
        /// which narrows the chart area slightly.
        /// </summary>
        private static void DrawLinogram(System.Object sender, PrintPageEventArgs e)
        {
            Rectangle dest = new Rectangle(0, 0, e.PageBounds.Height - 8, e.PageBounds.Width);

            DrawCommon(sender, e, Settings1.Default.LinogramHeaderText);
            PrepareLandscape(e);

            dest.Inflate(-156, -64);
            DrawXAxisLinogram(e, dest);
            DrawYAxisLinogram(e, dest);

            dest.Inflate(-2, -2);
            e.Graphics.DrawImage(VAApplication.Analyzer.Linogram.DoubleBuffer, dest);

            e.HasMorePages = true;
            currentPage = PrintPageType.Elements;
        }

        /// <summary>
        /// Title page, drawn in portrait with no rotation. The title bitmap is drawn at half its
        /// size, centred horizontally, with its top at y = 150. The details block starts 64 units
        /// below the image. The next page is Details.
        /// </summary>
        private static void DrawTitle(System.Object sender, PrintPageEventArgs e)
        {
            DrawCommon(sender, e, Settings1.Default.TitleHeaderText);

            Bitmap img = PrintingBitmaps.SERTitleImage;

            int width = img.Width / 2;
            int height = img.Height / 2;
            int left = (e.PageBounds.Width - width) / 2;
            int top = 150;

            Rectangle dst = new Rectangle(left, top, width, height);
            e.Graphics.DrawImage(img, dst);

            float imageBottom = top + height + 64;
            DrawDetailsTitle(sender, e, imageBottom);

            e.HasMorePages = true;

            currentPage = PrintPageType.Details;
        }

        /// <summary>
        /// Writes the client and analysis details as two columns. Captions are right-aligned in the
        /// left box starting at x = 64, and values are left-aligned in a box 4 units to its right.
        /// The captions and values go into two separate strings, so every line added to one must be
        /// matched by a line in the other, or the captions drift away from their values.
        /// </summary>
        private static void DrawDetailsTitle(System.Object sender, PrintPageEventArgs e, float top)
        {
            RectangleF titleRect = new RectangleF(64, top, e.MarginBounds.Width / 2, e.MarginBounds.Height / 2);
            RectangleF valueRect = new RectangleF((titleRect.Right) + 4, top, (e.MarginBounds.Width / 2) - 64, e.MarginBounds.Height / 2);

            StringFormat titleAlign = new StringFormat(StringFormatFlags.NoClip);
            titleAlign.LineAlignment = StringAlignment.Near;
            titleAlign.Alignment = StringAlignment.Far;

            StringFormat valueAlign = new StringFormat(StringFormatFlags.NoWrap);
            valueAlign.LineAlignment = StringAlignment.Near;
            valueAlign.Alignment = StringAlignment.Near;

            StringBuilder titleBuild = new StringBuilder();
            StringBuilder valueBuild = new StringBuilder();

            // Reads the client before the null check below. That is harmless, because client is
            // only dereferenced inside the non-null branch.
            ClientDetailsData client = VAApplication.Client;
            Analyzer analyzer = VAApplication.Analyzer;

            double resolution = Settings1.Default.AnalysisBufferSize / Settings1.Default.AnalysisBufferStep * Settings1.Default.AnalysisBufferSize * (Settings1.Default.AudioSampleSize * 441000);
            // notes[0] and notes[59] are read below, so this array needs at least 60 entries or
            // indexing throws.
            Note[] notes = analyzer.OctaveMap.OrderByIntensity();

            titleBuild.Append(PrintoutDetailStrings.DateCaption);
            titleBuild.Append(System.Environment.NewLine);
            valueBuild.Append(DateTime.Now.ToLongDateString());
            valueBuild.Append(System.Environment.NewLine);

            // Without a client, the name, address and phone rows are replaced by a single name row
            // that reads NoClient.
            if (VAApplication.Client != null)
            {
                titleBuild.Append(PrintoutDetailStrings.NameCaption);
                titleBuild.Append(System.Environment.NewLine);
                valueBuild.Append(client.Firstname + " " + client.Lastname);
                valueBuild.Append(System.Environment.NewLine);

                titleBuild.Append(PrintoutDetailStrings.AddressCaption);
                // Address[0] must exist. The first address line sits beside its caption, and each
                // later line gets an empty caption line to keep the columns aligned.
                valueBuild.Append(client.Address[0]);
                titleBuild.Append(System.Environment.NewLine);
                valueBuild.Append(System.Environment.NewLine);
                for (int i = 1; i < client.Address.Length; i++)
                {
                    titleBuild.Append(System.Environment.NewLine);
                    valueBuild.Append(client.Address[i]);
                    valueBuild.Append(System.Environment.NewLine);
                }

                titleBuild.Append(PrintoutDetailStrings.PhoneCaption);
                titleBuild.Append(System.Environment.NewLine);
                valueBuild.Append(client.Tel);
                valueBuild.Append(System.Environment.NewLine);

                // The second newline on both sides leaves a blank row that separates the client
                // block from the sample block.
                titleBuild.Append(PrintoutDetailStrings.CellPhoneCaption);
                titleBuild.Append(System.Environment.NewLine);
                titleBuild.Append(System.Environment.NewLine);
                valueBuild.Append(client.Cell);
                valueBuild.Append(System.Environment.NewLine);
                valueBuild.Append(System.Environment.NewLine);
            }
            else
            {
                titleBuild.Append(PrintoutDetailStrings.NameCaption);
                titleBuild.Append(System.Environment.NewLine);
                valueBuild.Append(PrintoutDetailStrings.NoClient);
                valueBuild.Append(System.Environment.NewLine);
            }

            titleBuild.Append(PrintoutDetailStrings.SampleLengthCaption);
            titleBuild.Append(System.Environment.NewLine);
            valueBuild.Append(Settings1.Default.AudioSampleSize.ToString() + " " + Strings.SampleLengthUnit);
            valueBuild.Append(System.Environment.NewLine);

            titleBuild.Append(PrintoutDetailStrings.SampleSizeCaption);
            titleBuild.Append(System.Environment.NewLine);
            // Math.Abs makes a negative product print as its magnitude.
            valueBuild.Append(Math.Abs(resolution).ToString());
            valueBuild.Append(System.Environment.NewLine);

            titleBuild.Append(PrintoutDetailStrings.ResolutionCaption);
            titleBuild.Append(System.Environment.NewLine);
            titleBuild.Append(System.Environment.NewLine);
            valueBuild.Append("147 decimal points of resolution");
            valueBuild.Append(System.Environment.NewLine);
            valueBuild.Append(System.Environment.NewLine);

            titleBuild.Append(PrintoutDetailStrings.DominantNoteCaption);
            titleBuild.Append(System.Environment.NewLine);
            valueBuild.Append(notes[0].Symbol);
            valueBuild.Append(System.Environment.NewLine);

            titleBuild.Append(PrintoutDetailStrings.DominantOctaveCaption);
            titleBuild.Append(System.Environment.NewLine);
            // The octave is printed one higher than the stored value.
            valueBuild.Append((notes[0].Octave + 1).ToString());

            valueBuild.Append(System.Environment.NewLine);
            titleBuild.Append(PrintoutDetailStrings.MinorNoteCaption);
            titleBuild.Append(System.Environment.NewLine);
            valueBuild.Append(notes[59].Symbol);
            valueBuild.Append(System.Environment.NewLine);

            titleBuild.Append(PrintoutDetailStrings.MinorOctaveCaption);
            titleBuild.Append(System.Environment.NewLine);
            valueBuild.Append((notes[59].Octave + 1).ToString());
            valueBuild.Append(System.Environment.NewLine);


            e.Graphics.DrawString(titleBuild.ToString(), Settings1.Default.FooterFont, Brushes.Black, titleRect, titleAlign);
            e.Graphics.DrawString(valueBuild.ToString(), Settings1.Default.FooterFont, Brushes.Black, valueRect, valueAlign);
        }

        /// <summary>
        /// Details page, shown after Title. It pairs the octavegram bitmap with the decibel axis
        /// only, with no x-axis. The bitmap fills dest without the 2-unit inset, so it covers the
        /// axis line drawn on the left edge. The next page is Linogram.
        /// </summary>
        private static void DrawDetails(System.Object sender, PrintPageEventArgs e)
        {
            Rectangle dest = new Rectangle(0, 0, e.PageBounds.Height, e.PageBounds.Width);

            DrawCommon(sender, e, Settings1.Default.DetailsHeaderText);
            PrepareLandscape(e);

            dest.Inflate(-156, -64);
            DrawYAxisLinogram(e, dest);

            e.Graphics.DrawImage(VAApplication.Analyzer.Octavegram.DoubleBuffer, dest);

            e.HasMorePages = true;
            currentPage = PrintPageType.Linogram;
        }

        /// <summary>
        /// Elements page, the last one. The elements bitmap gets 100-unit side margins and a
        /// border. The analyzer's element pairs are then listed, centred, in a filled box at fixed
        /// landscape coordinates (380, 260, 220×196) over the bitmap.
        /// </summary>
        private static void DrawElements(System.Object sender, PrintPageEventArgs e)
        {
            Rectangle dest = new Rectangle(0, 0, e.PageBounds.Height, e.PageBounds.Width);

            DrawCommon(sender, e, Settings1.Default.ElementHeaderText);
            PrepareLandscape(e);

            dest.Inflate(-100, -64);
            e.Graphics.DrawImage(PrintingBitmaps.elements, dest);
            e.Graphics.DrawRectangle(Pens.Black, dest);

            Rectangle auxillary = new Rectangle(380, 260, 220, 196);
            e.Graphics.FillRectangle(Brushes.LightGoldenrodYellow, auxillary);

            StringBuilder build = new StringBuilder();

            build.Append(Settings1.Default.ElementPairText);
            build.Append(System.Environment.NewLine);
            build.Append(System.Environment.NewLine);

            foreach (Evolution.StaticData.ElementPair element in VAApplication.Analyzer.Elements)
            {
                build.Append(element.ToString());
                build.Append(System.Environment.NewLine);
            }

            StringFormat strAlgn = new StringFormat(StringFormatFlags.NoClip);
            strAlgn.LineAlignment = StringAlignment.Center;
            strAlgn.Alignment = StringAlignment.Center;

            // The box border is drawn after the fill, so the fill does not cover it.
            e.Graphics.DrawRectangle(Pens.Black, auxillary);
            e.Graphics.DrawString(build.ToString(), Settings1.Default.FooterFont, Brushes.Black, auxillary, strAlgn);

            // Ending the job here and resetting currentPage to Title makes the next print job
            // start with the title page.
            e.HasMorePages = false;
            currentPage = PrintPageType.Title;
        }

        /// <summary>
        /// Every page draws the same footer text, today's long date.
        /// </summary>
        private static void DrawCommon(System.Object sender, PrintPageEventArgs e, String text)
        {
            PrintHeader(e, text);
            PrintFooter(e, DateTime.Now.ToLongDateString());
        }

        /// <summary>
        /// Draws one page per call, chosen by currentPage. A value not listed here draws nothing
        /// and leaves HasMorePages as it was.
        /// </summary>
        public static void DrawToPrinter(System.Object sender, PrintPageEventArgs e)
        {
            switch (currentPage)
            {
                case PrintPageType.Title:
                    DrawTitle(sender, e);
                    break;

                case PrintPageType.Linogram:
                    DrawLinogram(sender, e);
                    break;

                case PrintPageType.Sonogram:
                    DrawSonogram(sender, e);
                    break;

                case PrintPageType.Details:
                    DrawDetails(sender, e);
                    break;

                case PrintPageType.Elements:
                    DrawElements(sender, e);
                    break;
            }
        }

        /// <summary>
        /// The rotation and translation are prepended, so a point is first shifted by -Height and
        /// then turned -90 degrees. That maps (x, y) to the device point (y, Height - x). Logical x
        /// from 0 to Height then runs up the paper from bottom to top, and logical y runs across
        /// it. This is why chart pages build dest as Height wide and Width tall.
        /// </summary>
        public static void PrepareLandscape(PrintPageEventArgs e)
        {
            e.Graphics.RotateTransform(-90);
            e.Graphics.TranslateTransform(-e.PageBounds.Height, 0);
        }
    }
}
