namespace Voice_Analysis
{
	public class MixAudioProgress : DevExpress.XtraEditors.XtraForm
	{
		public const int WM_NCLBUTTONDOWN = 161;

		public const int HT_CAPTION = 2;

		public bool cancelled;

		private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.PictureBox FlickerLight;

		public DevExpress.XtraEditors.ProgressBarControl progressBarControl1;

		private DevExpress.XtraEditors.GroupControl groupControl1;

		private System.Windows.Forms.Label StatusLabel;

		private DevExpress.XtraEditors.PictureEdit pictureEdit1;

		private DevExpress.Utils.DefaultToolTipController defaultToolTipController1;

		private DevExpress.XtraEditors.SimpleButton CancelSave;

		private System.Windows.Forms.Label label1;

		private DevExpress.XtraEditors.PanelControl panelControl1;

		private byte[] imageData = new byte[]
		{
			137,
			80,
			78,
			71,
			13,
			10,
			26,
			10,
			0,
			0,
			0,
			13,
			73,
			72,
			68,
			82,
			0,
			0,
			0,
			16,
			0,
			0,
			0,
			16,
			8,
			6,
			0,
			0,
			0,
			31,
			243,
			255,
			97,
			0,
			0,
			0,
			4,
			103,
			65,
			77,
			65,
			0,
			0,
			175,
			200,
			55,
			5,
			138,
			233,
			0,
			0,
			0,
			25,
			116,
			69,
			88,
			116,
			83,
			111,
			102,
			116,
			119,
			97,
			114,
			101,
			0,
			65,
			100,
			111,
			98,
			101,
			32,
			73,
			109,
			97,
			103,
			101,
			82,
			101,
			97,
			100,
			121,
			113,
			201,
			101,
			60,
			0,
			0,
			3,
			86,
			73,
			68,
			65,
			84,
			120,
			218,
			98,
			252,
			255,
			255,
			63,
			3,
			37,
			0,
			32,
			128,
			88,
			64,
			132,
			135,
			135,
			39,
			195,
			223,
			191,
			127,
			24,
			254,
			255,
			255,
			195,
			240,
			249,
			243,
			119,
			13,
			118,
			118,
			182,
			124,
			113,
			113,
			73,
			127,
			1,
			1,
			65,
			145,
			191,
			127,
			255,
			50,
			188,
			120,
			241,
			242,
			221,
			163,
			71,
			247,
			182,
			253,
			248,
			241,
			181,
			255,
			255,
			127,
			198,
			203,
			63,
			126,
			252,
			0,
			170,
			255,
			7,
			20,
			127,
			193,
			0,
			16,
			64,
			44,
			48,
			147,
			24,
			25,
			25,
			24,
			190,
			125,
			251,
			145,
			174,
			167,
			103,
			216,
			23,
			22,
			22,
			202,
			165,
			167,
			167,
			199,
			192,
			207,
			207,
			207,
			240,
			253,
			251,
			47,
			160,
			194,
			215,
			226,
			23,
			47,
			94,
			72,
			92,
			185,
			114,
			89,
			236,
			233,
			211,
			71,
			171,
			25,
			24,
			254,
			247,
			1,
			181,
			252,
			1,
			233,
			3,
			8,
			32,
			38,
			152,
			1,
			32,
			205,
			14,
			14,
			110,
			51,
			58,
			58,
			218,
			185,
			76,
			77,
			77,
			25,
			196,
			196,
			68,
			24,
			126,
			252,
			248,
			9,
			20,
			255,
			198,
			192,
			201,
			201,
			193,
			160,
			172,
			172,
			206,
			80,
			84,
			84,
			195,
			226,
			226,
			226,
			219,
			249,
			235,
			215,
			175,
			34,
			152,
			62,
			128,
			0,
			2,
			187,
			224,
			199,
			143,
			111,
			90,
			218,
			218,
			58,
			19,
			10,
			11,
			11,
			24,
			94,
			191,
			126,
			203,
			240,
			225,
			195,
			7,
			6,
			86,
			86,
			118,
			160,
			33,
			162,
			12,
			95,
			190,
			124,
			103,
			120,
			248,
			240,
			41,
			208,
			53,
			236,
			12,
			63,
			127,
			254,
			97,
			8,
			15,
			79,
			100,
			120,
			252,
			248,
			65,
			219,
			153,
			51,
			199,
			247,
			0,
			181,
			158,
			3,
			8,
			32,
			176,
			11,
			254,
			253,
			251,
			159,
			19,
			18,
			18,
			202,
			1,
			178,
			233,
			203,
			151,
			47,
			12,
			186,
			186,
			170,
			64,
			3,
			24,
			25,
			110,
			223,
			126,
			200,
			240,
			232,
			209,
			83,
			6,
			17,
			17,
			94,
			6,
			67,
			67,
			13,
			6,
			113,
			113,
			126,
			134,
			247,
			239,
			63,
			51,
			56,
			57,
			249,
			50,
			179,
			178,
			178,
			86,
			130,
			244,
			2,
			4,
			16,
			216,
			5,
			252,
			252,
			194,
			129,
			31,
			62,
			252,
			101,
			96,
			98,
			98,
			6,
			58,
			151,
			155,
			225,
			254,
			253,
			103,
			12,
			234,
			234,
			138,
			192,
			112,
			121,
			200,
			240,
			231,
			207,
			63,
			160,
			129,
			202,
			12,
			247,
			238,
			61,
			99,
			56,
			115,
			230,
			54,
			195,
			239,
			223,
			255,
			129,
			222,
			250,
			206,
			32,
			32,
			32,
			236,
			10,
			210,
			11,
			16,
			64,
			96,
			23,
			240,
			240,
			240,
			11,
			63,
			126,
			252,
			146,
			97,
			205,
			154,
			237,
			12,
			220,
			220,
			92,
			64,
			47,
			252,
			96,
			184,
			115,
			231,
			41,
			131,
			146,
			146,
			44,
			208,
			32,
			5,
			176,
			230,
			67,
			135,
			46,
			1,
			53,
			254,
			102,
			184,
			118,
			237,
			20,
			195,
			155,
			55,
			79,
			25,
			184,
			184,
			120,
			121,
			64,
			122,
			1,
			2,
			8,
			236,
			2,
			80,
			20,
			178,
			178,
			178,
			0,
			53,
			61,
			96,
			120,
			240,
			224,
			33,
			131,
			154,
			154,
			42,
			208,
			255,
			90,
			12,
			28,
			28,
			236,
			64,
			87,
			48,
			1,
			93,
			198,
			194,
			240,
			238,
			221,
			91,
			134,
			171,
			87,
			207,
			0,
			93,
			240,
			149,
			129,
			143,
			79,
			20,
			232,
			50,
			112,
			36,
			48,
			0,
			4,
			16,
			216,
			5,
			31,
			63,
			126,
			120,
			255,
			243,
			231,
			15,
			160,
			226,
			127,
			192,
			128,
			250,
			197,
			160,
			161,
			161,
			0,
			52,
			68,
			158,
			1,
			228,
			170,
			59,
			119,
			30,
			51,
			168,
			168,
			200,
			49,
			248,
			251,
			59,
			0,
			93,
			202,
			5,
			212,
			248,
			27,
			136,
			255,
			50,
			124,
			250,
			244,
			241,
			27,
			72,
			47,
			64,
			0,
			129,
			13,
			120,
			251,
			246,
			229,
			182,
			103,
			207,
			30,
			3,
			109,
			98,
			99,
			136,
			137,
			9,
			97,
			208,
			215,
			215,
			100,
			120,
			246,
			236,
			53,
			195,
			244,
			233,
			243,
			24,
			166,
			76,
			153,
			5,
			12,
			147,
			167,
			64,
			175,
			40,
			51,
			148,
			151,
			151,
			128,
			109,
			7,
			37,
			160,
			55,
			111,
			94,
			29,
			4,
			233,
			5,
			8,
			32,
			38,
			72,
			52,
			126,
			233,
			191,
			122,
			245,
			212,
			31,
			96,
			108,
			48,
			220,
			188,
			121,
			7,
			168,
			249,
			21,
			195,
			204,
			153,
			11,
			128,
			244,
			35,
			134,
			87,
			175,
			158,
			50,
			76,
			152,
			48,
			5,
			28,
			149,
			231,
			206,
			157,
			3,
			122,
			151,
			129,
			225,
			198,
			141,
			75,
			255,
			126,
			254,
			252,
			214,
			14,
			210,
			11,
			16,
			64,
			140,
			160,
			188,
			160,
			175,
			175,
			199,
			240,
			245,
			235,
			231,
			98,
			109,
			109,
			243,
			30,
			29,
			29,
			51,
			96,
			180,
			254,
			2,
			106,
			124,
			4,
			76,
			218,
			255,
			128,
			126,
			254,
			5,
			74,
			39,
			12,
			66,
			66,
			18,
			224,
			24,
			184,
			116,
			233,
			28,
			195,
			217,
			179,
			71,
			90,
			128,
			122,
			235,
			128,
			122,
			255,
			3,
			4,
			16,
			11,
			36,
			25,
			51,
			130,
			2,
			107,
			226,
			153,
			51,
			135,
			88,
			95,
			189,
			122,
			222,
			166,
			162,
			162,
			203,
			40,
			36,
			36,
			12,
			246,
			47,
			27,
			219,
			47,
			32,
			230,
			99,
			120,
			250,
			244,
			57,
			208,
			230,
			203,
			12,
			119,
			239,
			94,
			239,
			0,
			106,
			105,
			7,
			234,
			1,
			231,
			66,
			128,
			0,
			2,
			187,
			192,
			192,
			64,
			31,
			24,
			69,
			95,
			65,
			201,
			25,
			152,
			246,
			191,
			153,
			48,
			51,
			179,
			148,
			10,
			8,
			136,
			184,
			115,
			112,
			112,
			243,
			128,
			66,
			27,
			24,
			200,
			223,
			222,
			189,
			123,
			185,
			255,
			199,
			143,
			239,
			221,
			64,
			61,
			71,
			96,
			150,
			254,
			251,
			247,
			143,
			1,
			32,
			128,
			24,
			41,
			205,
			206,
			0,
			1,
			6,
			0,
			155,
			240,
			120,
			153,
			21,
			232,
			251,
			250,
			0,
			0,
			0,
			0,
			73,
			69,
			78,
			68,
			174,
			66,
			96,
			130
		};

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		public static extern int SendMessage(System.IntPtr hWnd, int Msg, int wParam, int lParam);

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		public static extern bool ReleaseCapture();

		private void MaximizeForm(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.WindowState == System.Windows.Forms.FormWindowState.Normal)
			{
				this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			}
			else if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
			{
				this.WindowState = System.Windows.Forms.FormWindowState.Normal;
			}
			else if (this.WindowState == System.Windows.Forms.FormWindowState.Maximized)
			{
				this.WindowState = System.Windows.Forms.FormWindowState.Normal;
			}
		}

		private void CloseForm(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Close();
		}

		public MixAudioProgress()
		{
			this.InitializeComponent();
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.groupControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MoveMouseDown);
			this.pictureEdit1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CloseForm);
			this.groupControl1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MaximizeForm);
		}

		private void FormLoad(object sender, System.EventArgs e)
		{
			VAApplication.analysisFlag.Set();
		}

		private void MoveMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				ReleaseCapture();
				SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
			}
		}

		public void SaveEvent(VAApplication.MixAudioProgressArgs e)
		{
			if (this.IsHandleCreated)
			{
				this.Invoke(new VAApplication.MixAudioProgressDelegate(this.SaveDelegate), new object[]
				{
					e
				});
			}
		}

		public void SaveDelegate(VAApplication.MixAudioProgressArgs e)
		{
			if (e.Status == VAApplication.MixAudioStatus.Finished)
			{
				this.Close();
			}
			e.Cancel = this.cancelled;
			this.progressBarControl1.Position = (int)e.Percent;
			this.progressBarControl1.Refresh();
		}

		private void CancelOperation(object sender, System.EventArgs e)
		{
			this.label1.Text = Strings.AttemptCancel;
			this.cancelled = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
			this.defaultToolTipController1 = new DevExpress.Utils.DefaultToolTipController(this.components);
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.label1 = new System.Windows.Forms.Label();
			this.CancelSave = new DevExpress.XtraEditors.SimpleButton();
			this.StatusLabel = new System.Windows.Forms.Label();
			this.FlickerLight = new System.Windows.Forms.PictureBox();
			this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
			this.groupControl1.BeginInit();
			this.groupControl1.SuspendLayout();
			this.pictureEdit1.Properties.BeginInit();
			this.panelControl1.BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.FlickerLight).BeginInit();
			this.progressBarControl1.Properties.BeginInit();
			this.SuspendLayout();
			this.defaultLookAndFeel1.LookAndFeel.SkinName = "Money Twins";
			this.defaultToolTipController1.SetAllowHtmlText(this.groupControl1, DevExpress.Utils.DefaultBoolean.Default);
			this.groupControl1.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.groupControl1.Appearance.Options.UseFont = true;
			this.groupControl1.Controls.Add(this.pictureEdit1);
			this.groupControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupControl1.Location = new System.Drawing.Point(0, 0);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new System.Drawing.Size(443, 20);
			this.groupControl1.TabIndex = 0;
			this.groupControl1.Text = "Analyzing Sample";
			this.pictureEdit1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.pictureEdit1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pictureEdit1.EditValue = Voice_Analysis.Properties.Resources.symbol_delete_icon;
			this.pictureEdit1.Location = new System.Drawing.Point(420, -2);
			this.pictureEdit1.Name = "pictureEdit1";
			this.pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
			this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
			this.pictureEdit1.Size = new System.Drawing.Size(23, 23);
			this.pictureEdit1.TabIndex = 1;
			this.pictureEdit1.ToolTip = "Close this window.";
			this.pictureEdit1.ToolTipController = this.defaultToolTipController1.DefaultController;
			this.pictureEdit1.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Hand;
			this.defaultToolTipController1.DefaultController.Rounded = true;
			this.defaultToolTipController1.DefaultController.ShowBeak = true;
			this.defaultToolTipController1.SetAllowHtmlText(this.panelControl1, DevExpress.Utils.DefaultBoolean.Default);
			this.panelControl1.Controls.Add(this.label1);
			this.panelControl1.Controls.Add(this.CancelSave);
			this.panelControl1.Controls.Add(this.StatusLabel);
			this.panelControl1.Controls.Add(this.FlickerLight);
			this.panelControl1.Controls.Add(this.progressBarControl1);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControl1.Location = new System.Drawing.Point(0, 20);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(443, 161);
			this.panelControl1.TabIndex = 1;
			this.defaultToolTipController1.SetAllowHtmlText(this.label1, DevExpress.Utils.DefaultBoolean.Default);
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Segoe UI", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label1.Location = new System.Drawing.Point(136, 29);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(229, 21);
			this.label1.TabIndex = 12;
			this.label1.Text = "Preparing Audio - please wait.....";
			this.CancelSave.Location = new System.Drawing.Point(210, 109);
			this.CancelSave.Name = "CancelSave";
			this.CancelSave.Size = new System.Drawing.Size(75, 23);
			this.CancelSave.TabIndex = 11;
			this.CancelSave.Text = "Cancel";
			this.CancelSave.Click += new System.EventHandler(this.CancelOperation);
			this.defaultToolTipController1.SetAllowHtmlText(this.StatusLabel, DevExpress.Utils.DefaultBoolean.Default);
			this.StatusLabel.BackColor = System.Drawing.Color.Transparent;
			this.StatusLabel.Font = Voice_Analysis.Settings1.Default.ApplicationFont;
			this.StatusLabel.Location = new System.Drawing.Point(108, 14);
			this.StatusLabel.Name = "StatusLabel";
			this.StatusLabel.Size = new System.Drawing.Size(283, 51);
			this.StatusLabel.TabIndex = 10;
			this.StatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.defaultToolTipController1.SetAllowHtmlText(this.FlickerLight, DevExpress.Utils.DefaultBoolean.Default);
			this.FlickerLight.Image = Voice_Analysis.Properties.Resources.kservices;
			this.FlickerLight.Location = new System.Drawing.Point(12, 19);
			this.FlickerLight.Name = "FlickerLight";
			this.FlickerLight.Size = new System.Drawing.Size(64, 67);
			this.FlickerLight.TabIndex = 3;
			this.FlickerLight.TabStop = false;
			this.progressBarControl1.Location = new System.Drawing.Point(109, 68);
			this.progressBarControl1.Name = "progressBarControl1";
			this.progressBarControl1.Properties.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.progressBarControl1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.progressBarControl1.Properties.EndColor = System.Drawing.Color.MidnightBlue;
			this.progressBarControl1.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
			this.progressBarControl1.Properties.StartColor = System.Drawing.Color.DodgerBlue;
			this.progressBarControl1.Properties.Step = 1;
			this.progressBarControl1.Size = new System.Drawing.Size(282, 18);
			this.progressBarControl1.TabIndex = 1;
			this.progressBarControl1.ToolTip = "Displays the progress of recording.";
			this.progressBarControl1.ToolTipController = this.defaultToolTipController1.DefaultController;
			this.defaultToolTipController1.SetAllowHtmlText(this, DevExpress.Utils.DefaultBoolean.Default);
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25f);
			this.Appearance.Options.UseBackColor = true;
			this.Appearance.Options.UseFont = true;
			this.ClientSize = new System.Drawing.Size(443, 181);
			this.Controls.Add(this.panelControl1);
			this.Controls.Add(this.groupControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "MixAudioProgress";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.FormLoad);
			this.groupControl1.EndInit();
			this.groupControl1.ResumeLayout(false);
			this.pictureEdit1.Properties.EndInit();
			this.panelControl1.EndInit();
			this.panelControl1.ResumeLayout(false);
			this.panelControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.FlickerLight).EndInit();
			this.progressBarControl1.Properties.EndInit();
			this.ResumeLayout(false);
		}
	}
}
