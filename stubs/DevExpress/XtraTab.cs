// Stand-in for DevExpress (not served): the tab control over the Windows Forms TabControl.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
	public class XtraTabPage : TabPage
	{
	}

	public class TabPageChangedEventArgs : EventArgs
	{
		public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
		{
			PrevPage = prevPage;
			Page = page;
		}

		public XtraTabPage PrevPage { get; }
		public XtraTabPage Page { get; }
	}

	public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

	public class XtraTabControl : TabControl, ISupportInitialize
	{
		private XtraTabPage previous;

		public event TabPageChangedEventHandler SelectedPageChanged;

		public XtraTabPage SelectedTabPage
		{
			get { return SelectedTab as XtraTabPage; }
			set { SelectedTab = value; }
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(previous, SelectedTabPage));
			previous = SelectedTabPage;
		}

		public void BeginInit()
		{
			SuspendLayout();
		}

		public void EndInit()
		{
			ResumeLayout();
		}
	}
}
