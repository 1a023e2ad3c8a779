/*
 * Shows a borderless, top-most dialog that lists the engine's recorders, lets the user pick one
 * and, on OK, sets up that burner and hands control to an owner-supplied callback. The selected
 * Burner is stored in VAApplication.CurrentBurner, and its progress reports come back through
 * BurnProgressDelegate, which marshals them onto the dialog's UI thread. BurnProgress updates the
 * status text and the bar. While the burn itself runs, timer2 sweeps the bar instead of showing
 * real percentages, and the inFake flag keeps the two from overwriting each other. Completion
 * clears VAApplication.InBurnMode and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Evolution.Burning;
using DevExpress.XtraEditors;
using System.IO;

namespace Voice_Analysis
{
	internal class BurningDialog : XtraForm
	{

		public delegate void ClosedDelegate();

		/// <summary>
		/// Win32 message for a mouse press in a window's non-client area; used with HT_CAPTION to
		/// drag this borderless form.
		/// </summary>
		public const int WM_NCLBUTTONDOWN = 161;
		public const int HT_CAPTION = 2;

        /// <summary>
        /// Encoded image bytes that FormLoad turns into the picture of pictureEdit1, the small
        /// control whose mouse click closes the dialog.
        /// </summary>
        private byte[] imageData = new byte[]
	        {
		        137, 80, 78, 71, 13, 10, 
		        26, 10, 0, 0, 
		        0, 13, 73, 72, 68, 82, 
		        0, 0, 0, 16, 0, 
		        0, 0, 16, 8, 6, 
		        0, 0, 0, 31, 243, 
		        255, 97, 0, 0, 0, 
		        4, 103, 65, 77, 65, 
		        0, 0, 175, 200, 55, 
		        5, 138, 233, 0, 0, 
		        0, 25, 116, 69, 88, 
		        116, 83, 111, 102, 
		        116, 119, 97, 114, 
		        101, 0, 65, 100, 
		        111, 98, 101, 32, 
		        73, 109, 97, 103, 
		        101, 82, 101, 97, 
		        100, 121, 113, 201, 
		        101, 60, 0, 0, 3, 
		        86, 73, 68, 65, 84, 
		        120, 218, 98, 252, 
		        255, 255, 63, 3, 37, 
		        0, 32, 128, 88, 64, 
		        132, 135, 135, 39, 
		        195, 223, 191, 127, 
		        24, 254, 255, 255, 
		        195, 240, 249, 243, 
		        119, 13, 118, 118, 
		        182, 124, 113, 113, 
		        73, 127, 1, 1, 65, 
		        145, 191, 127, 255, 
		        50, 188, 120, 241, 
		        242, 221, 163, 71, 
		        247, 182, 253, 248, 
		        241, 181, 255, 255, 
		        127, 198, 203, 63, 
		        126, 252, 0, 170, 
		        255, 7, 20, 127, 193, 
		        0, 16, 64, 44, 48, 
		        147, 24, 25, 25, 24, 
		        190, 125, 251, 145, 
		        174, 167, 103, 216, 
		        23, 22, 22, 202, 165, 
		        167, 167, 199, 192, 
		        207, 207, 207, 240, 
		        253, 251, 47, 160, 
		        194, 215, 226, 23, 
		        47, 94, 72, 92, 185, 
		        114, 89, 236, 233, 
		        211, 71, 171, 25, 24, 
		        254, 247, 1, 181, 
		        252, 1, 233, 3, 8, 
		        32, 38, 152, 1, 32, 
		        205, 14, 14, 110, 
		        51, 58, 58, 218, 185, 
		        76, 77, 77, 25, 196, 
		        196, 68, 24, 126, 
		        252, 248, 9, 20, 
		        255, 198, 192, 201, 
		        201, 193, 160, 172, 
		        172, 206, 80, 84, 84, 
		        195, 226, 226, 226, 
		        219, 249, 235, 215, 
		        175, 34, 152, 62, 
		        128, 0, 2, 187, 224, 
		        199, 143, 111, 90, 
		        218, 218, 58, 19, 10, 
		        11, 11, 24, 94, 191, 
		        126, 203, 240, 225, 
		        195, 7, 6, 86, 86, 
		        118, 160, 33, 162, 
		        12, 95, 190, 124, 
		        103, 120, 248, 240, 
		        41, 208, 53, 236, 12, 
		        63, 127, 254, 97, 8, 
		        15, 79, 100, 120, 
		        252, 248, 65, 219, 
		        153, 51, 199, 247, 0, 
		        181, 158, 3, 8, 32, 
		        176, 11, 254, 253, 
		        251, 159, 19, 18, 18, 
		        202, 1, 178, 233, 
		        203, 151, 47, 12, 
		        186, 186, 170, 64, 3, 
		        24, 25, 110, 223, 
		        126, 200, 240, 232, 
		        209, 83, 6, 17, 17, 
		        94, 6, 67, 67, 13, 6, 
		        113, 113, 126, 134, 
		        247, 239, 63, 51, 
		        56, 57, 249, 50, 179, 
		        178, 178, 86, 130, 
		        244, 2, 4, 16, 216, 
		        5, 252, 252, 194, 
		        129, 31, 62, 252, 
		        101, 96, 98, 98, 6, 
		        58, 151, 155, 225, 
		        254, 253, 103, 12, 
		        234, 234, 138, 192, 
		        112, 121, 200, 240, 
		        231, 207, 63, 160, 
		        129, 202, 12, 247, 
		        238, 61, 99, 56, 115, 
		        230, 54, 195, 239, 
		        223, 255, 129, 222, 
		        250, 206, 32, 32, 32, 
		        236, 10, 210, 11, 16, 
		        64, 96, 23, 240, 240, 
		        240, 11, 63, 126, 
		        252, 146, 97, 205, 
		        154, 237, 12, 220, 
		        220, 92, 64, 47, 252, 
		        96, 184, 115, 231, 
		        41, 131, 146, 146, 
		        44, 208, 32, 5, 176, 
		        230, 67, 135, 46, 1, 
		        53, 254, 102, 184, 
		        118, 237, 20, 195, 
		        155, 55, 79, 25, 184, 
		        184, 120, 121, 64, 
		        122, 1, 2, 8, 236, 2, 
		        80, 20, 178, 178, 
		        178, 0, 53, 61, 96, 
		        120, 240, 224, 33, 
		        131, 154, 154, 42, 
		        208, 255, 90, 12, 28, 
		        28, 236, 64, 87, 48, 
		        1, 93, 198, 194, 240, 
		        238, 221, 91, 134, 
		        171, 87, 207, 0, 93, 
		        240, 149, 129, 143, 
		        79, 20, 232, 50, 112, 
		        36, 48, 0, 4, 16, 
		        216, 5, 31, 63, 126, 
		        120, 255, 243, 231, 
		        15, 160, 226, 127, 
		        192, 128, 250, 197, 
		        160, 161, 161, 0, 52, 
		        68, 158, 1, 228, 170, 
		        59, 119, 30, 51, 168, 
		        168, 200, 49, 248, 
		        251, 59, 0, 93, 202, 
		        5, 212, 248, 27, 136, 
		        255, 50, 124, 250, 
		        244, 241, 27, 72, 47, 
		        64, 0, 129, 13, 120, 
		        251, 246, 229, 182, 
		        103, 207, 30, 3, 109, 
		        98, 99, 136, 137, 9, 
		        97, 208, 215, 215, 
		        100, 120, 246, 236, 
		        53, 195, 244, 233, 
		        243, 24, 166, 76, 
		        153, 5, 12, 147, 167, 
		        64, 175, 40, 51, 148, 
		        151, 151, 128, 109, 
		        7, 37, 160, 55, 111, 
		        94, 29, 4, 233, 5, 8, 
		        32, 38, 72, 52, 126, 
		        233, 191, 122, 245, 
		        212, 31, 96, 108, 48, 
		        220, 188, 121, 7, 
		        168, 249, 21, 195, 
		        204, 153, 11, 128, 
		        244, 35, 134, 87, 
		        175, 158, 50, 76, 
		        152, 48, 5, 28, 149, 
		        231, 206, 157, 3, 
		        122, 151, 129, 225, 
		        198, 141, 75, 255, 
		        126, 254, 252, 214, 
		        14, 210, 11, 16, 64, 
		        140, 160, 188, 160, 
		        175, 175, 199, 240, 
		        245, 235, 231, 98, 
		        109, 109, 243, 30, 
		        29, 29, 51, 96, 180, 
		        254, 2, 106, 124, 4, 
		        76, 218, 255, 128, 
		        126, 254, 5, 74, 39, 
		        12, 66, 66, 18, 224, 
		        24, 184, 116, 233, 28, 
		        195, 217, 179, 71, 
		        90, 128, 122, 235, 
		        128, 122, 255, 3, 4, 
		        16, 11, 36, 25, 51, 
		        130, 2, 107, 226, 
		        153, 51, 135, 88, 95, 
		        189, 122, 222, 166, 
		        162, 162, 203, 40, 
		        36, 36, 12, 246, 47, 
		        27, 219, 47, 32, 230, 
		        99, 120, 250, 244, 
		        57, 208, 230, 203, 
		        12, 119, 239, 94, 
		        239, 0, 106, 105, 7, 
		        234, 1, 231, 66, 128, 
		        0, 2, 187, 192, 192, 
		        64, 31, 24, 69, 95, 
		        65, 201, 25, 152, 
		        246, 191, 153, 48, 
		        51, 179, 148, 10, 8, 
		        136, 184, 115, 112, 
		        112, 243, 128, 66, 
		        27, 24, 200, 223, 
		        222, 189, 123, 185, 
		        255, 199, 143, 239, 
		        221, 64, 61, 71, 96, 
		        150, 254, 251, 247, 
		        143, 1, 32, 128, 24, 
		        41, 205, 206, 0, 1, 
		        6, 0, 155, 240, 120, 
		        153, 21, 232, 251, 
		        250, 0, 0, 0, 0, 73, 
		        69, 78, 68, 174, 66, 
		        96, 130
	        };

        /// <summary>
        /// Prompt shown in SelectBurner through the data binding added in FormLoad, until a drive
        /// is picked.
        /// </summary>
        private string selectedBurnerName = "Click here and select a CD drive";

		public BurningDialog()
			: base()
		{
			InitializeComponent();
			// The group control acts as the title bar, so pressing on it starts a window drag.
			this.groupControl1.MouseDown += new MouseEventHandler(this.MoveMouseDown);
			this.pictureEdit1.MouseClick += new MouseEventHandler(this.CloseForm);
		}

		/// <summary>
		/// Clears BurnerList and rebuilds it from the engine's recorders. Drives that can burn get
		/// image 0 and the rest get image 1, with the Burner kept in Tag.
		/// </summary>
		private void LoadBurners(object sender, EventArgs e)
		{
			BurnerList.Items.Clear();

			foreach (Burner burner in VAApplication.Engine.Recorders)
			{
				ListViewItem item = new ListViewItem();

				if (burner.CanBurn)
				{
					item.ImageIndex = 0;
					item.Text = burner.DriveLetter;
				}
				else
				{
					item.ImageIndex = 1;
					item.Text = burner.DriveLetter;
				}

				item.Tag = burner;

				BurnerList.Items.Add(item);
			}
		}

		public void BurnProgressDelegate(Burner.BurnState state, ImapiWrapper.ProgressEventArgs args)
		{
			try
			{
				// Invoke runs BurnProgress on the dialog's UI thread, so this method can be handed
				// to the burner as its handler. Any exception, such as one from invoking on a
				// closed form, is discarded.
				Invoke(new Burner.BurnProgress(BurnProgress), state, args);
			}
			catch
			{
			}
		}

		public void BurnProgress(Burner.BurnState state, ImapiWrapper.ProgressEventArgs args)
		{
			// While the timer animation runs, real percentages are not written, so the sweep is
			// not overwritten. The first Burning report still writes its real value, because
			// StartFake is only called further down.
			if (!inFake)
			{
				// Float division gives the percentage: for example, Completed 250 of Total 1000
				// gives 0.25 × 100 = 25.
				progressBarControl1.Position = (int)(((float)args.Completed / args.Total) * 100.0f);
			}

			switch (state)
			{
				case Burner.BurnState.Preparing:
					EndFake();
					StatusLabel.Text = Strings.PreparingProgress;
					break;
				case Burner.BurnState.Adding:
					EndFake();
					StatusLabel.Text = Strings.AddBlocksProgress;
					break;
				// Burning switches to the timed sweep. Preparing, Adding, Closing and Complete
				// stop it, and Staging leaves it as it is.
				case Burner.BurnState.Burning:
					StartFake();
					StatusLabel.Text = Strings.BurningProgress;
					break;
				case Burner.BurnState.Staging:
					StatusLabel.Text = "Staging data for burn.";
					break;
				case Burner.BurnState.Closing:
					EndFake();
					StatusLabel.Text = Strings.ClosingProgress;
					break;
				case Burner.BurnState.Complete:
					EndFake();
					DoComplete();
					break;
			}

			progressBarControl1.Refresh();
		}

		private void DoComplete()
		{
			StatusLabel.Text = Strings.CompleteProgress;
			// Cleared before Close, so the application leaves burn mode even if closing is handled
			// elsewhere.
			VAApplication.InBurnMode = false;
			this.Close();

		}

		/// <summary>
		/// Public way for the owner to finish the dialog directly, with the same effect as a
		/// Complete progress state.
		/// </summary>
		public void BurnComplete()
		{
			DoComplete();
		}

		private void CloseForm(object sender, MouseEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Escape closes the dialog as the close picture does; it starts no burn.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				this.Close();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		private void FormLoad(object sender, EventArgs e)
		{
			// Binds SelectBurner.Text to the SelectedBurnerName property, so the editor starts out
			// showing the prompt.
			SelectBurner.DataBindings.Add(new Binding("Text", this, "SelectedBurnerName"));

			pictureEdit1.Image = Image.FromStream(new MemoryStream(imageData));


			// When the drop-down popup opens or closes, the text of the selected drive is copied
			// into the editor.
			BurnerContainer.VisibleChanged += popupContainerControl1_VisibleChanged;

			// Burnable drives get image 2 and others image 1. Tag carries the Burner that
			// BurnerList_SelectedIndexChanged reads back into CurrentBurner.
			foreach (Burner burner in VAApplication.Engine.Recorders)
			{
				ListViewItem item = new ListViewItem();

				if (burner.CanBurn)
				{
					item.ImageIndex = 2;
					item.Text = burner.DriveLetter;
				}
				else
				{
					item.ImageIndex = 1;
					item.Text = burner.DriveLetter;
				}

				item.Tag = burner;

				BurnerList.Items.Add(item);
			}
		}

		private void popupContainerControl1_VisibleChanged(object sender, EventArgs e)
		{
			if (BurnerList.SelectedItems.Count > 0)
			{
				SelectBurner.Text = BurnerList.SelectedItems[0].Text;
			}
		}

		private void MoveMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Mouse capture is released first, then a caption press is faked, so Windows moves
				// the form as if its title bar were dragged.
				ReleaseCapture();
				SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
			}
		}

		/// <summary>
		/// Depends on CurrentBurner having been set by a list selection; OK stays disabled until
		/// one is made.
		/// </summary>
		private void StartBurn(object sender, EventArgs e)
		{
			// The editor is hidden because progressBarControl1 sits at the same location, so the
			// bar takes its place once burning starts.
			SelectBurner.Visible = false;

			if (checkEdit1.Checked)
				VAApplication.CurrentBurner.EjectAfterBurn = true;
			else
				VAApplication.CurrentBurner.EjectAfterBurn = false;

			VAApplication.CurrentBurner.Simulate = false;
			// The handler is attached before the callback runs, so progress raised during the burn
			// reaches this dialog.
			VAApplication.CurrentBurner.BurnProgressHandler = new Burner.BurnProgress(BurnProgressDelegate);

			// callback must already be assigned by the owner; otherwise this call throws a
			// NullReferenceException.
			callback();
		}

		/// <summary>
		/// MultiSelect is off, so at most one item is selected. Clearing the selection disables OK
		/// again but leaves CurrentBurner unchanged.
		/// </summary>
		private void BurnerList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (BurnerList.SelectedItems.Count > 0)
			{
				SelectBurner.Text = BurnerList.SelectedItems[0].Text;
				VAApplication.CurrentBurner = (Burner)BurnerList.SelectedItems[0].Tag;
				// Selecting a drive closes the popup straight away, and the popup's VisibleChanged
				// handler then copies the same text again.
				SelectBurner.ClosePopup();
				OK.Enabled = true;
			}
			else
				OK.Enabled = false;
		}

		/// <summary>
		/// Guarded so repeated Burning reports do not restart the timer or reset the sweep.
		/// </summary>
		private void StartFake()
		{
			if (!inFake)
			{
				inFake = true;
				timer2.Enabled = true;
			}
		}

		/// <summary>
		/// Stops the sweep and lets BurnProgress write real percentages again. Calling it when no
		/// sweep is running is harmless.
		/// </summary>
		private void EndFake()
		{
			timer2.Enabled = false;
			inFake = false;
		}

		private void timer2_Tick(object sender, EventArgs e)
		{
			// Steps of 10 every 3000 ms: 0, 10, … 90, then the tick that reaches 100 resets it to
			// 0 in the same handler, so one sweep takes 30 seconds. A position between the steps
			// also reaches 100, where the bar stops.
			if (progressBarControl1.Position < 100)
                progressBarControl1.Increment(10);

			if (progressBarControl1.Position == 100)
				progressBarControl1.Position = 0;
		}

		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		[DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
		public static extern bool ReleaseCapture();

		/// <summary>
		/// Owner-supplied action that StartBurn calls with no arguments after configuring
		/// CurrentBurner.
		/// </summary>
		public VAApplication.BurnerDialogCallback callback;
		/// <summary>
		/// True while timer2 drives the bar; BurnProgress reads it to skip writing real positions.
		/// </summary>
		private bool inFake;

		/// <summary>
		/// Binding source for SelectBurner.Text; it only stores and returns selectedBurnerName.
		/// </summary>
		public string SelectedBurnerName
		{
			get
            {
				return selectedBurnerName;
            }

			set
            {
				selectedBurnerName = value;
			}
		}

		private ComboBoxEdit comboBoxEdit1;
		private DevExpress.Utils.DefaultToolTipController defaultToolTipController1;
		private PanelControl panelControl1;
		private IContainer components;
		private PictureBox FlickerLight;
		private ProgressBarControl progressBarControl1;
		private System.Windows.Forms.Timer timer1;
		private Label StatusLabel;
		private PictureBox FlickerDark;
		private PopupContainerControl BurnerContainer;
		private ListView BurnerList;
		private PopupContainerEdit SelectBurner;
		private ImageList imageList1;
		private CheckEdit checkEdit1;
		private SimpleButton OK;
		private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
		private ImageList imageList2;
		private System.Windows.Forms.Timer timer2;
		private PictureEdit pictureEdit1;
		private GroupControl groupControl1;
		private PictureEdit pictureEdit2;
		/// <summary>
		/// The header's delete icon closes the dialog, and any exception raised while closing is
		/// discarded.
		/// </summary>
		private void pictureEdit2_Click(object sender, EventArgs e)
		{
			try
			{
				this.Close();
			}
			catch { }
		}

		/// <summary>
		/// The components container owns the tooltip controller, image lists, timers and
		/// look-and-feel created with it in InitializeComponent, so disposing it releases them too.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the form is borderless and top-most, BurnerContainer is the popup of
		/// SelectBurner, OK starts disabled, timer2 ticks every 3000 ms and FormLoad is hooked to
		/// Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Voice_Analysis.BurningDialog));
			this.defaultToolTipController1 = new global::DevExpress.Utils.DefaultToolTipController(this.components);
			this.panelControl1 = new global::DevExpress.XtraEditors.PanelControl();
			this.checkEdit1 = new global::DevExpress.XtraEditors.CheckEdit();
			this.BurnerContainer = new global::DevExpress.XtraEditors.PopupContainerControl();
			this.BurnerList = new global::System.Windows.Forms.ListView();
			this.imageList2 = new global::System.Windows.Forms.ImageList(this.components);
			this.imageList1 = new global::System.Windows.Forms.ImageList(this.components);
			this.SelectBurner = new global::DevExpress.XtraEditors.PopupContainerEdit();
			this.FlickerDark = new global::System.Windows.Forms.PictureBox();
			this.StatusLabel = new global::System.Windows.Forms.Label();
			this.OK = new global::DevExpress.XtraEditors.SimpleButton();
			this.progressBarControl1 = new global::DevExpress.XtraEditors.ProgressBarControl();
			this.FlickerLight = new global::System.Windows.Forms.PictureBox();
			this.groupControl1 = new global::DevExpress.XtraEditors.GroupControl();
			this.pictureEdit2 = new global::DevExpress.XtraEditors.PictureEdit();
			this.pictureEdit1 = new global::DevExpress.XtraEditors.PictureEdit();
			this.timer1 = new global::System.Windows.Forms.Timer(this.components);
			this.defaultLookAndFeel1 = new global::DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
			this.timer2 = new global::System.Windows.Forms.Timer(this.components);
			((global::System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.BurnerContainer)).BeginInit();
			this.BurnerContainer.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.SelectBurner.Properties)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.FlickerDark)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.FlickerLight)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.pictureEdit2.Properties)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// defaultToolTipController1
			// 
			// 
			// defaultToolTipController1.DefaultController
			// 
			this.defaultToolTipController1.DefaultController.Rounded = true; 
			this.defaultToolTipController1.DefaultController.ShowBeak = true; 
			this.defaultToolTipController1.SetAllowHtmlText(this.panelControl1, DevExpress.Utils.DefaultBoolean.Default);
			this.panelControl1.Controls.Add(this.checkEdit1);
			this.panelControl1.Controls.Add(this.BurnerContainer);
			this.panelControl1.Controls.Add(this.SelectBurner);
			this.panelControl1.Controls.Add(this.FlickerDark);
			this.panelControl1.Controls.Add(this.StatusLabel);
			this.panelControl1.Controls.Add(this.OK);
			this.panelControl1.Controls.Add(this.progressBarControl1);
			this.panelControl1.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.panelControl1.Location = new global::System.Drawing.Point(0, 20);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new global::System.Drawing.Size(443, 161);
			this.panelControl1.TabIndex = 1;
			// 
			// checkEdit1
			// 
			this.checkEdit1.Location = new global::System.Drawing.Point(134, 114);
			this.checkEdit1.Name = "checkEdit1";
			this.checkEdit1.Properties.Caption = "Eject cd when burn complete.";
			this.checkEdit1.Size = new global::System.Drawing.Size(164, 19);
			this.checkEdit1.TabIndex = 14;
			// 
			// BurnerContainer
			// 
			this.defaultToolTipController1.SetAllowHtmlText(this.BurnerContainer, DevExpress.Utils.DefaultBoolean.Default);
			this.BurnerContainer.Controls.Add(this.BurnerList);
			this.BurnerContainer.Location = new global::System.Drawing.Point(55, 158);
			this.BurnerContainer.Name = "BurnerContainer";
			this.BurnerContainer.Size = new global::System.Drawing.Size(274, 131);
			this.BurnerContainer.TabIndex = 13;
			// 
			// BurnerList
			// 
			this.defaultToolTipController1.SetAllowHtmlText(this.BurnerList, DevExpress.Utils.DefaultBoolean.Default);
			this.BurnerList.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
			this.BurnerList.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.BurnerList.Font = new global::System.Drawing.Font("Segoe UI", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BurnerList.LargeImageList = this.imageList2;
			this.BurnerList.Location = new global::System.Drawing.Point(0, 0);
			this.BurnerList.MultiSelect = false;
			this.BurnerList.Name = "BurnerList";
			this.BurnerList.ShowGroups = false;
			this.BurnerList.Size = new global::System.Drawing.Size(274, 131);
			this.BurnerList.SmallImageList = this.imageList1;
			this.BurnerList.TabIndex = 1;
			this.BurnerList.UseCompatibleStateImageBehavior = false;
			this.BurnerList.SelectedIndexChanged += new global::System.EventHandler(this.BurnerList_SelectedIndexChanged);
			// 
			// imageList2
			// 
			this.imageList2.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = global::System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "50 CD ROM II.ico");
			this.imageList2.Images.SetKeyName(1, "X-Aqua CD-ROM Drive.ico");
			this.imageList2.Images.SetKeyName(2, "32by32Devices-media.png");
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = global::System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "X-Aqua CD-ROM Drive.ico");
			this.imageList1.Images.SetKeyName(1, "XP Plentiful 2 Icon 33.ico");
			this.imageList1.Images.SetKeyName(2, "16by16.png");
			// 
			// SelectBurner
			// 
			this.SelectBurner.Location = new global::System.Drawing.Point(134, 77);
			this.SelectBurner.Name = "SelectBurner";
			this.SelectBurner.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
			this.SelectBurner.Properties.PopupControl = this.BurnerContainer;
			this.SelectBurner.Properties.ShowPopupCloseButton = false;
			this.SelectBurner.Size = new global::System.Drawing.Size(282, 20);
			this.SelectBurner.TabIndex = 12;
			// 
			// FlickerDark
			// 
			this.defaultToolTipController1.SetAllowHtmlText(this.FlickerDark, DevExpress.Utils.DefaultBoolean.Default);
			this.FlickerDark.Image = global::Voice_Analysis.Properties.Resources.Devices_media_optical_recordable_icon;
			this.FlickerDark.Location = new global::System.Drawing.Point(22, 28);
			this.FlickerDark.Name = "FlickerDark";
			this.FlickerDark.Size = new global::System.Drawing.Size(64, 67);
			this.FlickerDark.TabIndex = 11;
			this.FlickerDark.TabStop = false;
			// 
			// StatusLabel
			// 
			this.defaultToolTipController1.SetAllowHtmlText(this.StatusLabel, DevExpress.Utils.DefaultBoolean.Default);
			this.StatusLabel.BackColor = global::System.Drawing.Color.Transparent;
			this.StatusLabel.Font = new global::System.Drawing.Font("Segoe UI", 12F);
			this.StatusLabel.Location = new global::System.Drawing.Point(131, 19);
			this.StatusLabel.Name = "StatusLabel";
			this.StatusLabel.Size = new global::System.Drawing.Size(283, 55);
			this.StatusLabel.TabIndex = 10;
			this.StatusLabel.Text = "Select the burner you would like to use and click on OK\r\n to begin burning.\r\n";
			this.StatusLabel.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// OK
			// 
			this.OK.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.OK.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			this.OK.Enabled = false;
			this.OK.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
			this.OK.Location = new global::System.Drawing.Point(341, 127);
			this.OK.Name = "OK";
			this.OK.Size = new global::System.Drawing.Size(75, 23);
			this.OK.TabIndex = 9;
			this.OK.Text = "Ok";
			this.OK.ToolTip = "Begin burning cd-rom.";
			this.OK.ToolTipController = this.defaultToolTipController1.DefaultController;
			this.OK.Click += new global::System.EventHandler(this.StartBurn);
			// 
			// progressBarControl1
			// 
			this.progressBarControl1.Location = new global::System.Drawing.Point(134, 77);
			this.progressBarControl1.Name = "progressBarControl1";
			this.progressBarControl1.Properties.Appearance.GradientMode = global::System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.progressBarControl1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.progressBarControl1.Properties.EndColor = global::System.Drawing.Color.MidnightBlue;
			this.progressBarControl1.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
			this.progressBarControl1.Properties.StartColor = global::System.Drawing.Color.DodgerBlue;
			this.progressBarControl1.Properties.Step = 1;
			this.progressBarControl1.Size = new global::System.Drawing.Size(282, 18);
			this.progressBarControl1.TabIndex = 1;
			this.progressBarControl1.ToolTip = "Displays the progress of recording.";
			this.progressBarControl1.ToolTipController = this.defaultToolTipController1.DefaultController;
			// 
			// FlickerLight
			// 
			this.defaultToolTipController1.SetAllowHtmlText(this.FlickerLight, DevExpress.Utils.DefaultBoolean.Default);
			this.FlickerLight.Image = global::Voice_Analysis.Properties.Resources.krec_filerec;
			this.FlickerLight.Location = new global::System.Drawing.Point(12, 19);
			this.FlickerLight.Name = "FlickerLight";
			this.FlickerLight.Size = new global::System.Drawing.Size(64, 67);
			this.FlickerLight.TabIndex = 3;
			this.FlickerLight.TabStop = false;
			// 
			// groupControl1
			// 
			this.defaultToolTipController1.SetAllowHtmlText(this.groupControl1, DevExpress.Utils.DefaultBoolean.Default);
			this.groupControl1.Appearance.Font = new global::System.Drawing.Font("Segoe UI", 8.25F);
			this.groupControl1.Appearance.Options.UseFont = true;
			this.groupControl1.Controls.Add(this.pictureEdit2);
			this.groupControl1.Controls.Add(this.pictureEdit1);
			this.groupControl1.Dock = global::System.Windows.Forms.DockStyle.Top;
			this.groupControl1.Location = new global::System.Drawing.Point(0, 0);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new global::System.Drawing.Size(443, 20);
			this.groupControl1.TabIndex = 0;
			this.groupControl1.Text = "Burn Audio Disk";
			// 
			// pictureEdit2
			// 
			this.pictureEdit2.Anchor = ((global::System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureEdit2.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
			this.pictureEdit2.EditValue = global::Voice_Analysis.Properties.Resources.symbol_delete_icon;
			this.pictureEdit2.Location = new global::System.Drawing.Point(418, -2);
			this.pictureEdit2.Name = "pictureEdit2";
			this.pictureEdit2.Properties.Appearance.BackColor = global::System.Drawing.Color.Transparent;
			this.pictureEdit2.Properties.Appearance.Options.UseBackColor = true;
			this.pictureEdit2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pictureEdit2.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
			this.pictureEdit2.Size = new global::System.Drawing.Size(23, 23);
			this.pictureEdit2.TabIndex = 2;
			this.pictureEdit2.ToolTip = "Close this window.";
			this.pictureEdit2.ToolTipController = this.defaultToolTipController1.DefaultController;
			this.pictureEdit2.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.pictureEdit2.Click += new global::System.EventHandler(this.pictureEdit2_Click);
			// 
			// pictureEdit1
			// 
			this.pictureEdit1.Anchor = ((global::System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureEdit1.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
			this.pictureEdit1.Location = new global::System.Drawing.Point(426, 18);
			this.pictureEdit1.Name = "pictureEdit1";
			this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
			this.pictureEdit1.Size = new global::System.Drawing.Size(14, 14);
			this.pictureEdit1.TabIndex = 1;
			this.pictureEdit1.ToolTip = "Close this window.";
			this.pictureEdit1.ToolTipController = this.defaultToolTipController1.DefaultController;
			this.pictureEdit1.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			// 
			// defaultLookAndFeel1
			// 
			this.defaultLookAndFeel1.LookAndFeel.SkinName = "Money Twins";
			// 
			// timer2
			// 
			this.timer2.Interval = 3000;
			this.timer2.Tick += new global::System.EventHandler(this.timer2_Tick);
			// 
			// BurningDialog
			// 
			this.defaultToolTipController1.SetAllowHtmlText(this, DevExpress.Utils.DefaultBoolean.Default);
			this.Appearance.BackColor = global::System.Drawing.Color.White;
			this.Appearance.Font = new global::System.Drawing.Font("Segoe UI", 8.25F);
			this.Appearance.Options.UseBackColor = true;
			this.Appearance.Options.UseFont = true;
			this.ClientSize = new global::System.Drawing.Size(443, 181);
			this.Controls.Add(this.panelControl1);
			this.Controls.Add(this.groupControl1);
			this.DoubleBuffered = true;
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.None;
			this.Name = "BurningDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Caption";
			this.TopMost = true;
			this.Load += new global::System.EventHandler(this.FormLoad);
			((global::System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.BurnerContainer)).EndInit();
			this.BurnerContainer.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this.SelectBurner.Properties)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.FlickerDark)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.FlickerLight)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this.pictureEdit2.Properties)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
