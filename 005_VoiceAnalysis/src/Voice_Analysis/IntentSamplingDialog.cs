/*
 * A borderless dialog that lets the user record a voice sample, play it back and stop either one,
 * with a progress bar. Clicking Record creates a Sampler through VAApplication and starts it. The
 * sampler reports progress to SampleEvent, which hands each report to the UI thread, where
 * SampleDelegate moves the bar and switches the buttons. The sampler field is shared by the
 * Record, Play, Stop and closing handlers, so Play and Stop act on the latest recording. The
 * caption strip takes the place of the frame that FormBorderStyle.None removes: dragging it moves
 * the form, double-clicking it toggles maximize, and clicking its picture closes the dialog.
 */
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using NAudio.Wave;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Voice_Analysis.Properties;
using Voice_Analysis.SamplingEvents;

namespace Voice_Analysis
{
    public class IntentSamplingDialog : XtraForm
    {
        /// <summary>
        /// These are the Win32 message and hit-test codes that MoveMouseDown sends, so Windows
        /// handles a press on the caption strip as if it were on a real title bar.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        [DllImportAttribute("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd,
                         int Msg, int wParam, int lParam);
        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();
        /// <summary>
        /// FormLoad turns these bytes into the image of pictureEdit1, replacing the icon that
        /// InitializeComponent sets as its EditValue.
        /// </summary>
        private byte[] imageData = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 16, 0, 0, 0, 16, 8, 6, 0, 0, 0, 31, 243, 255, 97, 0, 0, 0, 4, 103, 65, 77, 65, 0, 0, 175, 200, 55, 5, 138, 233, 0, 0, 0, 25, 116, 69, 88, 116, 83, 111, 102, 116, 119, 97, 114, 101, 0, 65, 100, 111, 98, 101, 32, 73, 109, 97, 103, 101, 82, 101, 97, 100, 121, 113, 201, 101, 60, 0, 0, 3, 86, 73, 68, 65, 84, 120, 218, 98, 252, 255, 255, 63, 3, 37, 0, 32, 128, 88, 64, 132, 135, 135, 39, 195, 223, 191, 127, 24, 254, 255, 255, 195, 240, 249, 243, 119, 13, 118, 118, 182, 124, 113, 113, 73, 127, 1, 1, 65, 145, 191, 127, 255, 50, 188, 120, 241, 242, 221, 163, 71, 247, 182, 253, 248, 241, 181, 255, 255, 127, 198, 203, 63, 126, 252, 0, 170, 255, 7, 20, 127, 193, 0, 16, 64, 44, 48, 147, 24, 25, 25, 24, 190, 125, 251, 145, 174, 167, 103, 216, 23, 22, 22, 202, 165, 167, 167, 199, 192, 207, 207, 207, 240, 253, 251, 47, 160, 194, 215, 226, 23, 47, 94, 72, 92, 185, 114, 89, 236, 233, 211, 71, 171, 25, 24, 254, 247, 1, 181, 252, 1, 233, 3, 8, 32, 38, 152, 1, 32, 205, 14, 14, 110, 51, 58, 58, 218, 185, 76, 77, 77, 25, 196, 196, 68, 24, 126, 252, 248, 9, 20, 255, 198, 192, 201, 201, 193, 160, 172, 172, 206, 80, 84, 84, 195, 226, 226, 226, 219, 249, 235, 215, 175, 34, 152, 62, 128, 0, 2, 187, 224, 199, 143, 111, 90, 218, 218, 58, 19, 10, 11, 11, 24, 94, 191, 126, 203, 240, 225, 195, 7, 6, 86, 86, 118, 160, 33, 162, 12, 95, 190, 124, 103, 120, 248, 240, 41, 208, 53, 236, 12, 63, 127, 254, 97, 8, 15, 79, 100, 120, 252, 248, 65, 219, 153, 51, 199, 247, 0, 181, 158, 3, 8, 32, 176, 11, 254, 253, 251, 159, 19, 18, 18, 202, 1, 178, 233, 203, 151, 47, 12, 186, 186, 170, 64, 3, 24, 25, 110, 223, 126, 200, 240, 232, 209, 83, 6, 17, 17, 94, 6, 67, 67, 13, 6, 113, 113, 126, 134, 247, 239, 63, 51, 56, 57, 249, 50, 179, 178, 178, 86, 130, 244, 2, 4, 16, 216, 5, 252, 252, 194, 129, 31, 62, 252, 101, 96, 98, 98, 6, 58, 151, 155, 225, 254, 253, 103, 12, 234, 234, 138, 192, 112, 121, 200, 240, 231, 207, 63, 160, 129, 202, 12, 247, 238, 61, 99, 56, 115, 230, 54, 195, 239, 223, 255, 129, 222, 250, 206, 32, 32, 32, 236, 10, 210, 11, 16, 64, 96, 23, 240, 240, 240, 11, 63, 126, 252, 146, 97, 205, 154, 237, 12, 220, 220, 92, 64, 47, 252, 96, 184, 115, 231, 41, 131, 146, 146, 44, 208, 32, 5, 176, 230, 67, 135, 46, 1, 53, 254, 102, 184, 118, 237, 20, 195, 155, 55, 79, 25, 184, 184, 120, 121, 64, 122, 1, 2, 8, 236, 2, 80, 20, 178, 178, 178, 0, 53, 61, 96, 120, 240, 224, 33, 131, 154, 154, 42, 208, 255, 90, 12, 28, 28, 236, 64, 87, 48, 1, 93, 198, 194, 240, 238, 221, 91, 134, 171, 87, 207, 0, 93, 240, 149, 129, 143, 79, 20, 232, 50, 112, 36, 48, 0, 4, 16, 216, 5, 31, 63, 126, 120, 255, 243, 231, 15, 160, 226, 127, 192, 128, 250, 197, 160, 161, 161, 0, 52, 68, 158, 1, 228, 170, 59, 119, 30, 51, 168, 168, 200, 49, 248, 251, 59, 0, 93, 202, 5, 212, 248, 27, 136, 255, 50, 124, 250, 244, 241, 27, 72, 47, 64, 0, 129, 13, 120, 251, 246, 229, 182, 103, 207, 30, 3, 109, 98, 99, 136, 137, 9, 97, 208, 215, 215, 100, 120, 246, 236, 53, 195, 244, 233, 243, 24, 166, 76, 153, 5, 12, 147, 167, 64, 175, 40, 51, 148, 151, 151, 128, 109, 7, 37, 160, 55, 111, 94, 29, 4, 233, 5, 8, 32, 38, 72, 52, 126, 233, 191, 122, 245, 212, 31, 96, 108, 48, 220, 188, 121, 7, 168, 249, 21, 195, 204, 153, 11, 128, 244, 35, 134, 87, 175, 158, 50, 76, 152, 48, 5, 28, 149, 231, 206, 157, 3, 122, 151, 129, 225, 198, 141, 75, 255, 126, 254, 252, 214, 14, 210, 11, 16, 64, 140, 160, 188, 160, 175, 175, 199, 240, 245, 235, 231, 98, 109, 109, 243, 30, 29, 29, 51, 96, 180, 254, 2, 106, 124, 4, 76, 218, 255, 128, 126, 254, 5, 74, 39, 12, 66, 66, 18, 224, 24, 184, 116, 233, 28, 195, 217, 179, 71, 90, 128, 122, 235, 128, 122, 255, 3, 4, 16, 11, 36, 25, 51, 130, 2, 107, 226, 153, 51, 135, 88, 95, 189, 122, 222, 166, 162, 162, 203, 40, 36, 36, 12, 246, 47, 27, 219, 47, 32, 230, 99, 120, 250, 244, 57, 208, 230, 203, 12, 119, 239, 94, 239, 0, 106, 105, 7, 234, 1, 231, 66, 128, 0, 2, 187, 192, 192, 64, 31, 24, 69, 95, 65, 201, 25, 152, 246, 191, 153, 48, 51, 179, 148, 10, 8, 136, 184, 115, 112, 112, 243, 128, 66, 27, 24, 200, 223, 222, 189, 123, 185, 255, 199, 143, 239, 221, 64, 61, 71, 96, 150, 254, 251, 247, 143, 1, 32, 128, 24, 41, 205, 206, 0, 1, 6, 0, 155, 240, 120, 153, 21, 232, 251, 250, 0, 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130 };
         
        public IntentSamplingDialog()
        {
            InitializeComponent();
           
            // This runs after InitializeComponent, so it overrides the CenterScreen value set
            // there.
            this.StartPosition = FormStartPosition.CenterParent;
            groupControl1.MouseDown += new MouseEventHandler(MoveMouseDown);
            pictureEdit1.MouseClick += new MouseEventHandler(CloseForm);
            groupControl1.MouseDoubleClick += new MouseEventHandler(MaximizeForm);
            // Hooking FormClosing covers every way the dialog closes: the caption picture, the OK
            // button, or any other close path.
            FormClosing += new FormClosingEventHandler(StopSampler);
        }

        /// <summary>
        /// The sampler stays null until Record is first clicked, and each later Record click
        /// replaces it with a new one.
        /// </summary>
        Sampler sampler;

        /// <summary>
        /// Normal state goes to Maximized, while Maximized or Minimized goes back to Normal, so
        /// repeated double-clicks toggle between Normal and Maximized.
        /// </summary>
        private void MaximizeForm(object sender, MouseEventArgs e)
        {
            if (this.WindowState == FormWindowState.Normal)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            else if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            else if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
            }
        }

        private void CloseForm(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        void FormLoad(object sender, EventArgs e)
        {
            this.pictureEdit1.Image = Image.FromStream(new MemoryStream(imageData));
        }

        private void MoveMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Releasing the mouse capture first lets Windows take the press. The caption
                // hit-test then starts the system move loop, so the form follows the drag until
                // the button is released. Only the left button does this.
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // A new sampler is built with 30 and SampleEvent as its progress callback, and it
            // overwrites the field before being started.
            sampler = VAApplication.Sampler(30, SampleEvent);
            StatusLabel.Text = Strings.IntentMessage;
            sampler.Start();
            // Record, OK and Play stay disabled while recording. Stop is enabled by the first
            // InProgress report, not here, and the Completed report enables the other buttons
            // again.
            Record.Enabled = false;
            OK.Enabled = false;
            Play.Enabled = false;
        }

        public void SampleEvent(Sampler sender, SampleProgressEventArgs e)
        {
            this.Invoke(new Sampler.SampleEventDelegate(SampleDelegate), new object [] { sender, e });   //Delegates to the correct calling thread.
        }
        /// <summary>
        /// Invoke runs this on the UI thread. A Percentage of 45 puts the bar at 45. Refresh
        /// repaints the bar at once instead of waiting for the next paint.
        /// </summary>
        public void SampleDelegate(Sampler sender, SampleProgressEventArgs e)
        {
            // The sampler reports the share of the recording or playback done as Percentage.
            progressBarControl1.Position = e.Percentage; //Setting progress bar position to be on a scale of 0 to 100.
            this.progressBarControl1.Refresh();

            // Completed puts the buttons back in the same idle state that Stop_Click leaves.
            if (e.Status == SampleStatus.Completed)
            {
                StatusLabel.Text = Strings.SampleComplete;
                Play.Enabled = true;
                Record.Enabled = true;
                OK.Enabled = true;
                Stop.Enabled = false;
            }
            // Any InProgress report, from recording or from playback, enables Stop.
            if (e.Status == SampleStatus.InProgress)
            {
                Stop.Enabled = true;
            }
        }

        /// <summary>
        /// Playback happens only when WaveIn.DeviceCount reports at least one input device; with
        /// none, the click does nothing. Play is enabled only by a Completed report or by
        /// Stop_Click, and both come after Record has created a sampler.
        /// </summary>
        private void Play_Click(object sender, EventArgs e)
        {
            int waveInDevices = WaveIn.DeviceCount;

            for (int waveInDevice = 0; waveInDevice < waveInDevices; waveInDevice++)
            {
                WaveInCapabilities deviceInfo = WaveIn.GetCapabilities(waveInDevice);
            }

            if (waveInDevices >= 1)
            {
                // The bar is reset so that playback progress starts from empty.
                this.progressBarControl1.Position = 0;
                sampler.PlaySample();
                Stop.Enabled = true;
            }
        }

        /// <summary>
        /// The buttons return to idle before the sampler is stopped. Stop is enabled only after an
        /// InProgress report or a Play click, so the sampler is set by then.
        /// </summary>
        private void Stop_Click(object sender, EventArgs e)
        {
            Record.Enabled = true;
            OK.Enabled = true;

            Stop.Enabled = false;
            StatusLabel.Text = Strings.SampleComplete;
            Play.Enabled = true;
            this.progressBarControl1.Position = 0;
            sampler.Stop();
        }

        private void OK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// However the dialog closes, a recording or playback still running is stopped, so the
        /// sampler reports nothing more to the closed form.
        /// </summary>
        private void StopSampler(object sender, FormClosingEventArgs e)
        {
            sampler?.Stop();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Indicates if we're disposing.</param>
        protected override void Dispose( bool disposing )
        {
         
            
            // components holds the tooltip controller and the look-and-feel created with it. The
            // other controls are disposed through the form's Controls collection by base.Dispose.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
       
        /// <summary>
        /// This builds a caption strip docked at the top, with the close picture anchored to its
        /// right edge, and a panel filling the rest with the status label, progress bar, four
        /// buttons and indicator picture. The panel is added before the strip, and that order
        /// decides how Top and Fill docking share the space. The BeginInit and SuspendLayout calls
        /// put off initialization and layout until all properties are set; the matching EndInit and
        /// ResumeLayout calls close them. Only Record starts enabled, so a recording has to come
        /// first.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            groupControl1 = new GroupControl();
            pictureEdit1 = new PictureEdit();
            defaultToolTipController1 = new DefaultToolTipController(components);
            panelControl1 = new PanelControl();
            StatusLabel = new Label();
            OK = new SimpleButton();
            Play = new SimpleButton();
            Stop = new SimpleButton();
            Record = new SimpleButton();
            FlickerLight = new PictureBox();
            progressBarControl1 = new ProgressBarControl();
            defaultLookAndFeel1 = new DefaultLookAndFeel(components);
            ((ISupportInitialize)groupControl1).BeginInit();
            groupControl1.SuspendLayout();
            ((ISupportInitialize)pictureEdit1.Properties).BeginInit();
            ((ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((ISupportInitialize)FlickerLight).BeginInit();
            ((ISupportInitialize)progressBarControl1.Properties).BeginInit();
            SuspendLayout();

            defaultToolTipController1.SetAllowHtmlText(groupControl1, DefaultBoolean.Default);
            groupControl1.Appearance.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            groupControl1.Appearance.Options.UseFont = true;
            groupControl1.Controls.Add(pictureEdit1);
            groupControl1.Dock = DockStyle.Top;
            groupControl1.Location = new Point(0, 0);
            groupControl1.Name = "groupControl1";
            groupControl1.Size = new Size(443, 20);
            groupControl1.TabIndex = 0;
            groupControl1.Text = "Record Voice Sample";

            pictureEdit1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureEdit1.BackgroundImageLayout = ImageLayout.None;
            pictureEdit1.EditValue = Resources.symbol_delete_icon;
            pictureEdit1.Location = new Point(420, -2);
            pictureEdit1.Name = "pictureEdit1";
            pictureEdit1.Properties.Appearance.BackColor = Color.Transparent;
            pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pictureEdit1.Size = new Size(23, 23);
            pictureEdit1.TabIndex = 1;
            pictureEdit1.ToolTip = "Close this window.";
            pictureEdit1.ToolTipController = defaultToolTipController1.DefaultController;
            pictureEdit1.ToolTipIconType = ToolTipIconType.Hand;
            defaultToolTipController1.DefaultController.Rounded = true;
            defaultToolTipController1.DefaultController.ShowBeak = true;

            defaultToolTipController1.SetAllowHtmlText(panelControl1, DefaultBoolean.Default);
            panelControl1.Controls.Add(StatusLabel);
            panelControl1.Controls.Add(OK);
            panelControl1.Controls.Add(Play);
            panelControl1.Controls.Add(Stop);
            panelControl1.Controls.Add(Record);
            panelControl1.Controls.Add(FlickerLight);
            panelControl1.Controls.Add(progressBarControl1);
            panelControl1.Dock = DockStyle.Fill;
            panelControl1.Location = new Point(0, 20);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new Size(443, 161);
            panelControl1.TabIndex = 1;

            defaultToolTipController1.SetAllowHtmlText(StatusLabel, DefaultBoolean.Default);
            StatusLabel.BackColor = Color.Transparent;
            StatusLabel.Font = Settings1.Default.ApplicationFont;
            StatusLabel.Location = new Point(108, 14);
            StatusLabel.Name = "StatusLabel";
            StatusLabel.Size = new Size(283, 51);
            StatusLabel.TabIndex = 10;
            StatusLabel.Text = "Click record to begin recording.\r\n";
            StatusLabel.TextAlign = ContentAlignment.MiddleCenter;
           
            OK.Cursor = Cursors.Default;
            OK.Enabled = false;
            OK.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            OK.Location = new Point(324, 113);
            OK.Name = "OK";
            OK.Size = new Size(60, 23);
            OK.TabIndex = 9;
            OK.Text = "Ok";
            OK.ToolTip = "Stop recording.";
            OK.ToolTipController = defaultToolTipController1.DefaultController;
            OK.Click += OK_Click;
           
            Play.Cursor = Cursors.Default;
            Play.Enabled = false;
            Play.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            Play.Location = new Point(184, 113);
            Play.Name = "Play";
            Play.Size = new Size(60, 23);
            Play.TabIndex = 7;
            Play.Text = "Play";
            Play.ToolTip = "Play recording.";
            Play.ToolTipController = defaultToolTipController1.DefaultController;
            Play.Click += Play_Click;
           
            Stop.Cursor = Cursors.Default;
            Stop.Enabled = false;
            Stop.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            Stop.Location = new Point(254, 113);
            Stop.Name = "Stop";
            Stop.Size = new Size(60, 23);
            Stop.TabIndex = 6;
            Stop.Text = "Stop";
            Stop.ToolTip = "Stop recording.";
            Stop.ToolTipController = defaultToolTipController1.DefaultController;
            Stop.Click += Stop_Click;
          
            Record.Cursor = Cursors.Default;
            Record.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            Record.Location = new Point(114, 113);
            Record.Name = "Record";
            Record.Size = new Size(60, 23);
            Record.TabIndex = 5;
            Record.Text = "Record";
            Record.ToolTip = "Start recording.";
            Record.ToolTipController = defaultToolTipController1.DefaultController;
            Record.Click += simpleButton1_Click;

            defaultToolTipController1.SetAllowHtmlText(FlickerLight, DefaultBoolean.Default);
            FlickerLight.Image = Resources.krec_filerec;
            FlickerLight.Location = new Point(12, 19);
            FlickerLight.Name = "FlickerLight";
            FlickerLight.Size = new Size(64, 67);
            FlickerLight.TabIndex = 3;
            FlickerLight.TabStop = false;
            
            progressBarControl1.Location = new Point(109, 68);
            progressBarControl1.Name = "progressBarControl1";
            progressBarControl1.Properties.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            progressBarControl1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            progressBarControl1.Properties.EndColor = Color.MidnightBlue;
            progressBarControl1.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            progressBarControl1.Properties.StartColor = Color.DodgerBlue;
            progressBarControl1.Properties.Step = 1;
            progressBarControl1.Size = new Size(282, 18);
            progressBarControl1.TabIndex = 1;
            progressBarControl1.ToolTip = "Displays the progress of recording.";
            progressBarControl1.ToolTipController = defaultToolTipController1.DefaultController;

            defaultLookAndFeel1.LookAndFeel.SkinName = "Money Twins";

            defaultToolTipController1.SetAllowHtmlText(this, DefaultBoolean.Default);
            Appearance.BackColor = Color.White;
            Appearance.Font = new Font("Segoe UI", 8.25F);
            Appearance.Options.UseBackColor = true;
            Appearance.Options.UseFont = true;
            ClientSize = new Size(443, 181);
            Controls.Add(panelControl1);
            Controls.Add(groupControl1);
            FormBorderStyle = FormBorderStyle.None;
            Name = nameof(IntentSamplingDialog);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Caption";
            Load += FormLoad;
           
            ((ISupportInitialize)groupControl1).EndInit();
            groupControl1.ResumeLayout(false);
            ((ISupportInitialize)pictureEdit1.Properties).EndInit();
            ((ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((ISupportInitialize)FlickerLight).EndInit();
            ((ISupportInitialize)progressBarControl1.Properties).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// These controls are created in InitializeComponent, and the handlers above switch the
        /// Enabled state of the four buttons to match whether recording or playback is running.
        /// </summary>
        private System.Windows.Forms.PictureBox FlickerLight;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraEditors.SimpleButton Record;
        private DevExpress.XtraEditors.SimpleButton Play;
        private DevExpress.XtraEditors.SimpleButton Stop;
        private DevExpress.XtraEditors.SimpleButton OK;
        private System.Windows.Forms.Label StatusLabel;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.Utils.DefaultToolTipController defaultToolTipController1;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private PictureEdit pictureEdit1;
        private PanelControl panelControl1;
        private System.ComponentModel.IContainer components = null;   //For child controls (TipController) that are not inherited from the control we're using here.
    }
}
