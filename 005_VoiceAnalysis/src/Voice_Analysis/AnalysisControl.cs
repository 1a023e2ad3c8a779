using System;

namespace Voice_Analysis
{
	public class AnalysisControl : DevExpress.XtraEditors.XtraUserControl
	{
		private DevExpress.XtraTab.XtraTabControl Views;
		private DevExpress.XtraTab.XtraTabPage LinogramTab;
		private Linogram linogram1;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private DevExpress.XtraTab.XtraTabPage PreviewTab;
		private PrintPreview printPreview1;
		private DevExpress.XtraTab.XtraTabPage OctaveTab;
		private Octavegram octavegram1;
		private System.ComponentModel.IContainer components;
		public AnalysisControl()
		{
			this.InitializeComponent();
			this.Views.SelectedPageChanged += Views_SelectedPageChanged;
		}
		private void Views_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
		{
		}
		private void SonogramTab_Click(object sender, EventArgs e)
		{
			;
		}
		public void InvalidatePreview()
		{
			printPreview1.InvalidatePreview();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisControl));
			this.Views = new DevExpress.XtraTab.XtraTabControl();
			this.LinogramTab = new DevExpress.XtraTab.XtraTabPage();
			this.linogram1 = new Linogram();
			this.OctaveTab = new DevExpress.XtraTab.XtraTabPage();
			this.octavegram1 = new Octavegram();
			this.PreviewTab = new DevExpress.XtraTab.XtraTabPage();
			this.printPreview1 = new PrintPreview();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			((System.ComponentModel.ISupportInitialize)(this.Views)).BeginInit();
			this.Views.SuspendLayout();
			this.LinogramTab.SuspendLayout();
			this.OctaveTab.SuspendLayout();
			this.PreviewTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// Views
			// 
			this.Views.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Views.Location = new System.Drawing.Point(0, 0);
			this.Views.Name = "Views";
			this.Views.SelectedTabPage = this.LinogramTab;
			this.Views.Size = new System.Drawing.Size(839, 396);
			this.Views.TabIndex = 0;
			this.Views.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.LinogramTab,
            this.OctaveTab,
            this.PreviewTab});
			// 
			// LinogramTab
			// 
			this.LinogramTab.Controls.Add(this.linogram1);
			this.LinogramTab.Name = "LinogramTab";
			this.LinogramTab.Size = new System.Drawing.Size(837, 374);
			this.LinogramTab.Tag = "Other";
			this.LinogramTab.Text = "View Frequency Plot";
			// 
			// linogram1
			// 
			this.linogram1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.linogram1.Location = new System.Drawing.Point(0, 0);
			this.linogram1.Name = "linogram1";
			this.linogram1.Size = new System.Drawing.Size(837, 374);
			this.linogram1.TabIndex = 0;
			// 
			// OctaveTab
			// 
			this.OctaveTab.Controls.Add(this.octavegram1);
			this.OctaveTab.Name = "OctaveTab";
			this.OctaveTab.Size = new System.Drawing.Size(837, 374);
			this.OctaveTab.Text = "View Octaves";
			// 
			// octavegram1
			// 
			this.octavegram1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.octavegram1.Location = new System.Drawing.Point(0, 0);
			this.octavegram1.Name = "octavegram1";
			this.octavegram1.Size = new System.Drawing.Size(837, 374);
			this.octavegram1.TabIndex = 0;
			// 
			// PreviewTab
			// 
			this.PreviewTab.Controls.Add(this.printPreview1);
			this.PreviewTab.Name = "PreviewTab";
			this.PreviewTab.Size = new System.Drawing.Size(837, 374);
			this.PreviewTab.Text = "Print Preview";
			// 
			// printPreview1
			// 
			this.printPreview1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.printPreview1.Location = new System.Drawing.Point(0, 0);
			this.printPreview1.Name = "printPreview1";
			this.printPreview1.Size = new System.Drawing.Size(837, 374);
			this.printPreview1.TabIndex = 0;
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.Visible = false;
			// 
			// AnalysisControl
			// 
			this.Controls.Add(this.Views);
			this.Name = "AnalysisControl";
			this.Size = new System.Drawing.Size(839, 396);
			((System.ComponentModel.ISupportInitialize)(this.Views)).EndInit();
			this.Views.ResumeLayout(false);
			this.LinogramTab.ResumeLayout(false);
			this.OctaveTab.ResumeLayout(false);
			this.PreviewTab.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private void sonogram1_Load(object sender, EventArgs e)
		{
			;
		}
	}
}
