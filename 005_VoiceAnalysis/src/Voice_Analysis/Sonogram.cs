/*
 * Shows the analyzer's shared sonogram image with a time axis along the bottom and a kilohertz
 * axis on the left. OnPaint draws only outside the designer and only once
 * VAApplication.Analyzer.Sonogram.DoubleBuffer exists. It stores the target size in drawHeight and
 * drawWidth, which both axis methods read, so that size must be set before they run. ToBitmap runs
 * the same OnPaint on a bitmap's Graphics, saves the result to disk and returns it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Voice_Analysis;

public class Sonogram : XtraUserControl
{
	private Container components = null;

	/// <summary>
	/// Size used by all painting: the control's own size, or the requested bitmap size while
	/// ToBitmap is running.
	/// </summary>
	private int drawHeight;

	private int drawWidth;

	/// <summary>
	/// True only for the duration of ToBitmap's OnPaint call.
	/// </summary>
	private bool toBitmap;

	public Sonogram()
	{
		InitializeComponent();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		SuspendLayout();
		Name = "Sonogram";
		Size = new Size(667, 194);
		Load += new EventHandler(Sonogram_Load);
		ResumeLayout(false);
	}

	private void Sonogram_Load(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// The axis line is at x = 46 and runs from the top down to drawHeight - 24, which is the
	/// bottom edge of the drawn image.
	/// </summary>
	private void DrawYAxis(PaintEventArgs e)
	{
		SizeF labelSize = e.Graphics.MeasureString("1", Settings1.Default.DisplayAxisFont);
		Point axisTop = new Point(46, 0);
		Point axisBottom = new Point(46, drawHeight - 24);
		Point tickStart = new Point(42, axisTop.Y);
		Point tickEnd = new Point(46, axisTop.Y);
		Point labelPosition = new Point(0, 0);
		// The scale has 22 steps of 1 kHz, from 22 kHz at the top down to 0. Integer division, so a
		// 194 px control gives (170 - 0) / 22 = 7 px per step.
		int step = (axisBottom.Y - axisTop.Y) / 22;
		double frequencyStep = Math.Round(1000.0);
		double frequency = 22000.0;
		double kilohertz = frequency;
		e.Graphics.DrawString((kilohertz / 1000.0) + " Khz", Settings1.Default.DisplayAxisFont, Brushes.Black, labelPosition);
		// The 22 kHz label has already been drawn at the very top. Later labels are raised by half
		// the text height so that they sit centred on their ticks.
		labelPosition.Y -= (int)(labelSize.Height / 2f);
		e.Graphics.DrawLine(Pens.Black, axisTop, axisBottom);
		// Runs 22 times, labelling 21 down to 0 kHz. Because the step is truncated, the last tick
		// lands at 154 px on a 194 px control, short of the axis end at 170.
		while (frequency > 0.0)
		{
			tickStart.Y += step;
			tickEnd.Y += step;
			labelPosition.Y += step;
			frequency -= frequencyStep;
			kilohertz = Math.Round(frequency / 1000.0, 1);
			e.Graphics.DrawString(kilohertz + " Khz", Settings1.Default.DisplayAxisFont, Brushes.Black, labelPosition);
			e.Graphics.DrawLine(Pens.Black, tickStart, tickEnd);
		}
	}

	private void DrawXAxis(PaintEventArgs e)
	{
		Point axisStart = new Point(48, drawHeight - 20);
		Point axisEnd = new Point(drawWidth - 48, drawHeight - 20);
		Point tickStart = new Point(48, axisEnd.Y);
		Point tickEnd = new Point(48, axisEnd.Y + 4);
		// For 667 px this gives (619 - 48) / 10 = 57 px, and the loop draws 10 ticks, the last at
		// x = 618.
		int step = (axisEnd.X - axisStart.X) / 10;
		// Each tick adds a twentieth of AudioSampleSize, rounded to one decimal. For example, 10
		// gives 0.5 per tick, so the last label reads 5 sec.
		double secondsStep = Math.Round(Settings1.Default.AudioSampleSize / 20.0, 1);
		double seconds = 0.0;
		e.Graphics.DrawLine(Pens.Black, axisStart, axisEnd);
		while (tickStart.X + step <= axisEnd.X)
		{
			tickStart.X += step;
			tickEnd.X += step;
			seconds += secondsStep;
			e.Graphics.DrawLine(Pens.Black, tickStart, tickEnd);
			// The label is drawn at the tick's lower end, below the axis line.
			e.Graphics.DrawString(seconds + " sec", Settings1.Default.DisplayAxisFont, Brushes.Black, tickEnd);
		}
	}

	public static void DrawSonogram(Graphics gfx, Rectangle rect)
	{
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		if (!DesignMode && VAApplication.Analyzer != null && VAApplication.Analyzer.Sonogram != null && VAApplication.Analyzer.Sonogram.DoubleBuffer != null)
		{
			// ToBitmap sets the size of its bitmap instead of the control's.
			if (!toBitmap)
			{
				drawHeight = Height;
				drawWidth = Width;
			}
			// The image is drawn 48 px in from the left and 24 px short of the bottom, which
			// leaves room for both axes.
			e.Graphics.DrawImage(VAApplication.Analyzer.Sonogram.DoubleBuffer, 48, 0, drawWidth - 60, drawHeight - 24);
			DrawXAxis(e);
			DrawYAxis(e);
		}
	}

	public Bitmap ToBitmap(Rectangle rect)
	{
		return ToBitmap(rect.Width, rect.Height);
	}

	/// <summary>
	/// drawHeight and drawWidth are set first, and toBitmap stops OnPaint from replacing them with
	/// the control size. If the analyzer has no buffer yet, a blank bitmap is still saved and
	/// returned.
	/// </summary>
	public Bitmap ToBitmap(int width, int height)
	{
		Bitmap bitmap = new Bitmap(width, height);
		drawHeight = height;
		drawWidth = width;
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			PaintEventArgs e = new PaintEventArgs(graphics, new Rectangle(0, 0, width, height));
			toBitmap = true;
			OnPaint(e);
			toBitmap = false;
		}
		// The file name is fixed, so each call overwrites the previous SONOGRAM.BMP.
		string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SONOGRAM.BMP");
		bitmap.Save(path, ImageFormat.Bmp);
		return bitmap;
	}
}
