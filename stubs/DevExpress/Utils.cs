// Stand-in for DevExpress (not served): the look-and-feel, appearance and tooltip types that the
// program's designer code sets. Appearance and look-and-feel settings keep their values; tooltips
// are shown with a Windows Forms ToolTip.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel
{
	public class UserLookAndFeel
	{
		/// <summary>
		/// Setting SkinName only stores the name in this stub; in DevExpress it reskins the
		/// controls that use this look and feel.
		/// </summary>
		public string SkinName { get; set; }
	}

	public class DefaultLookAndFeel : Component
	{
		public DefaultLookAndFeel(IContainer container)
		{
			container.Add(this);
		}

		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
	}
}

namespace DevExpress.Utils
{
	public enum DefaultBoolean { True, False, Default }

	public enum FormatType { None, Numeric, DateTime, Custom }

	public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning }

	public class AppearanceOptions
	{
		public bool UseBackColor { get; set; }
		public bool UseFont { get; set; }
	}

	public class AppearanceObject
	{
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public Font Font { get; set; }
		public LinearGradientMode GradientMode { get; set; }
		public AppearanceOptions Options { get; } = new AppearanceOptions();
	}

	public class FormatInfo
	{
		public FormatType FormatType { get; set; }
	}

	/// <summary>
	/// Shows the tooltips of the controls it is given.
	/// </summary>
	public class ToolTipController : Component
	{
		private readonly ToolTip toolTip = new ToolTip();

		public ToolTipController() : this(null)
		{
		}

		public ToolTipController(IContainer container)
		{
			container?.Add(this);
		}

		public bool Rounded { get; set; }

		public bool ShowBeak
		{
			get { return toolTip.IsBalloon; }
			set { toolTip.IsBalloon = value; }
		}

		public void SetToolTip(Control control, string text)
		{
			toolTip.SetToolTip(control, text);
		}

		public void SetToolTipIconType(Control control, ToolTipIconType type)
		{
			// The icon is set on the one shared ToolTip, so the control argument is ignored and
			// the last call applies to all controls; DevExpress keeps the icon per control.
			toolTip.ToolTipIcon = type == ToolTipIconType.Information || type == ToolTipIconType.Asterisk ? ToolTipIcon.Info
				: type == ToolTipIconType.Warning || type == ToolTipIconType.Exclamation ? ToolTipIcon.Warning
				: type == ToolTipIconType.Error || type == ToolTipIconType.Hand ? ToolTipIcon.Error : ToolTipIcon.None;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				toolTip.Dispose();
			base.Dispose(disposing);
		}
	}

	public class DefaultToolTipController : Component
	{
		public DefaultToolTipController(IContainer container)
		{
			container.Add(this);
		}

		private readonly Dictionary<Control, DefaultBoolean> allowHtmlText = new Dictionary<Control, DefaultBoolean>();

		public ToolTipController DefaultController { get; } = new ToolTipController();

		/// <summary>
		/// Tooltips are plain text here; the setting is kept.
		/// </summary>
		public void SetAllowHtmlText(Control control, DefaultBoolean value)
		{
			allowHtmlText[control] = value;
		}
	}
}
