using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Voice_Analysis;

/// <summary>
/// Shows the image in VAApplication.Analyzer.Sonogram.DoubleBuffer with a kilohertz scale on the
/// left and a seconds scale below it.
/// </summary>
public class Sonogram : XtraUserControl
{
	private Container components = null;

	private int drawHeight;

	private int drawWidth;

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
		base.Name = "Sonogram";
		base.Size = new System.Drawing.Size(667, 194);
		Load += new System.EventHandler(Sonogram_Load);
		ResumeLayout(false);
	}

	private void Sonogram_Load(object sender, System.EventArgs e)
	{
	}

	private void DrawYAxis(System.Windows.Forms.PaintEventArgs e)
	{
		System.Drawing.SizeF sizeF = e.Graphics.MeasureString("1", Settings1.Default.DisplayAxisFont);
		System.Drawing.Point point = new System.Drawing.Point(46, 0);
		System.Drawing.Point point2 = new System.Drawing.Point(46, drawHeight - 24);
		System.Drawing.Point point3 = new System.Drawing.Point(42, point.Y);
		System.Drawing.Point point4 = new System.Drawing.Point(46, point.Y);
		System.Drawing.Point point5 = new System.Drawing.Point(0, 0);
		// The scale has 22 steps of 1 kHz, from 22 kHz at the top down to 0. Integer division, so a
		// 194 px control gives (170 - 0) / 22 = 7 px per step.
		int num = (point2.Y - point.Y) / 22;
		double num2 = System.Math.Round(1000.0);
		double num3 = 22000.0;
		double num4 = num3;
		e.Graphics.DrawString((num4 / 1000.0) + " Khz", Settings1.Default.DisplayAxisFont, System.Drawing.Brushes.Black, point5);
		// This runs after the first label is drawn at y = 0. It lifts the later labels by half a
		// text height so they sit centred on their ticks.
		point5.Y -= (int)(sizeF.Height / 2f);
		e.Graphics.DrawLine(System.Drawing.Pens.Black, point, point2);
		while (num3 > 0.0)
		{
			point3.Y += num;
			point4.Y += num;
			point5.Y += num;
			num3 -= num2;
			num4 = System.Math.Round(num3 / 1000.0, 1);
			e.Graphics.DrawString(num4 + " Khz", Settings1.Default.DisplayAxisFont, System.Drawing.Brushes.Black, point5);
			e.Graphics.DrawLine(System.Drawing.Pens.Black, point3, point4);
		}
	}

	private void DrawXAxis(System.Windows.Forms.PaintEventArgs e)
	{
		System.Drawing.Point point = new System.Drawing.Point(48, drawHeight - 20);
		System.Drawing.Point point2 = new System.Drawing.Point(drawWidth - 48, drawHeight - 20);
		System.Drawing.Point point3 = new System.Drawing.Point(48, point2.Y);
		System.Drawing.Point point4 = new System.Drawing.Point(48, point2.Y + 4);
		int num = (point2.X - point.X) / 10;
		// Each of the 10 intervals adds AudioSampleSize / 20 seconds, rounded to one decimal. For
		// example, 60 gives 3, 6, 9 sec and so on.
		double num2 = System.Math.Round((double)Settings1.Default.AudioSampleSize / 20.0, 1);
		double num3 = 0.0;
		e.Graphics.DrawLine(System.Drawing.Pens.Black, point, point2);
		while (point3.X + num <= point2.X)
		{
			point3.X += num;
			point4.X += num;
			num3 += num2;
			e.Graphics.DrawLine(System.Drawing.Pens.Black, point3, point4);
			e.Graphics.DrawString(num3 + " sec", Settings1.Default.DisplayAxisFont, System.Drawing.Brushes.Black, point4);
		}
	}

	public static void DrawSonogram(System.Drawing.Graphics gfx, System.Drawing.Rectangle rect)
	{
	}

	protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
	{
		base.OnPaint(e);
		// Nothing is drawn, axes included, in the designer or before the analyzer has a buffer.
		if (!base.DesignMode && VAApplication.Analyzer != null && VAApplication.Analyzer.Sonogram != null && VAApplication.Analyzer.Sonogram.DoubleBuffer != null)
		{
			// ToBitmap sets the size of its bitmap instead of the control's.
			if (!toBitmap)
			{
				drawHeight = base.Height;
				drawWidth = base.Width;
			}
			// The 48 px left and 24 px bottom margins leave room for the axis labels.
			e.Graphics.DrawImage(VAApplication.Analyzer.Sonogram.DoubleBuffer, 48, 0, drawWidth - 60, drawHeight - 24);
			DrawXAxis(e);
			DrawYAxis(e);
		}
	}

	public System.Drawing.Bitmap ToBitmap(System.Drawing.Rectangle rect)
	{
		return ToBitmap(rect.Width, rect.Height);
	}

	public System.Drawing.Bitmap ToBitmap(int width, int height)
	{
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
		drawHeight = height;
		drawWidth = width;
		// Renders through the normal paint path onto the bitmap.
		using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
		{
			System.Windows.Forms.PaintEventArgs e = new System.Windows.Forms.PaintEventArgs(graphics, new System.Drawing.Rectangle(0, 0, width, height));
			toBitmap = true;
			OnPaint(e);
			toBitmap = false;
		}
		// The same file is overwritten on every call.
		string path = global::System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "SONOGRAM.BMP");
		bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Bmp);
		return bitmap;
	}
}
