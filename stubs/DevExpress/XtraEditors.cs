// Stand-in for DevExpress (not served): the editors, each over its Windows Forms counterpart.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
	public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

	public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Undo, Redo, Delete, DropDown, Combo, OK, Plus, Minus }

	public enum EditValueChangedFiringMode { Default, Buffered }

	public enum PictureSizeMode { Clip, Stretch, Zoom, Squeeze, StretchHorizontal, StretchVertical }

	public enum ProgressViewStyle { Broken, Solid }

	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

	public class EditorButton
	{
		public EditorButton(ButtonPredefines kind)
		{
			Kind = kind;
		}

		public ButtonPredefines Kind { get; }
	}

	public class EditorButtonCollection : List<EditorButton>
	{
	}

	/// <summary>
	/// The items of a combo box; the editors that show them follow every change.
	/// </summary>
	public class ComboBoxItemCollection : IEnumerable
	{
		private readonly List<object> items = new List<object>();

		internal event EventHandler Changed;

		public void AddRange(object[] values)
		{
			items.AddRange(values);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public void Clear()
		{
			items.Clear();
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}
}

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>
	/// The settings of an editor; the bar and editor stand-ins read those they can show.
	/// </summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		/// <summary>
		/// BeginInit and EndInit only count nesting here, and nothing reads the count. In
		/// DevExpress they hold back the item's change notifications until the matching EndInit.
		/// </summary>
		private int initializing;

		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public bool AutoHeight { get; set; }
		public BorderStyles BorderStyle { get; set; }
		public string Name { get; set; }

		public void BeginInit()
		{
			initializing++;
		}

		public void EndInit()
		{
			initializing--;
		}
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		internal CheckBox Owner;

		public string Caption
		{
			get { return Owner.Text; }
			set { Owner.Text = value; }
		}
	}

	public class RepositoryItemComboBox : RepositoryItem
	{
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
		public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
		public TextEditStyles TextEditStyle { get; set; }
	}

	public class RepositoryItemPictureEdit : RepositoryItem
	{
		internal PictureBox Owner;

		public PictureSizeMode SizeMode
		{
			// Squeeze, StretchHorizontal and StretchVertical all become a plain stretch here. In
			// DevExpress, Squeeze shrinks only images too large to fit, and the other two stretch
			// along one axis.
			set { Owner.SizeMode = value == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal : value == PictureSizeMode.Zoom ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.StretchImage; }
		}
	}

	public class RepositoryItemPopupContainerEdit : RepositoryItem
	{
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
		public PopupContainerControl PopupControl { get; set; }
		/// <summary>
		/// PopupSizeable and ShowPopupCloseButton are only stored, and the popup window ignores
		/// them. In DevExpress they add a size grip and a close button to the popup.
		/// </summary>
		public bool PopupSizeable { get; set; }
		public bool ShowPopupCloseButton { get; set; }
		public TextEditStyles TextEditStyle { get; set; }
	}

	public class RepositoryItemProgressBar : RepositoryItem
	{
		internal ProgressBar Owner;

		public bool AllowFocused { get; set; }
		public FormatInfo DisplayFormat { get; } = new FormatInfo();
		/// <summary>
		/// StartColor, EndColor, ProgressViewStyle and ShowTitle are stored but never drawn by the
		/// Windows Forms bar. DevExpress paints them.
		/// </summary>
		public Color StartColor { get; set; }
		public Color EndColor { get; set; }
		public ProgressViewStyle ProgressViewStyle { get; set; }
		public bool ShowTitle { get; set; }

		public int Step
		{
			get { return Owner.Step; }
			set { Owner.Step = value; }
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
		public bool ValidateOnEnterKey { get; set; }
	}
}

namespace DevExpress.XtraEditors
{
	public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

	public class XtraForm : Form
	{
		public AppearanceObject Appearance { get; } = new AppearanceObject();
	}

	public class XtraUserControl : UserControl
	{
	}

	/// <summary>
	/// Shows its tooltip through the controller it is given.
	/// </summary>
	internal class ToolTipSite
	{
		private readonly Control control;
		private string text;
		private ToolTipController controller;

		public ToolTipSite(Control control)
		{
			this.control = control;
		}

		public string Text
		{
			set { text = value; controller?.SetToolTip(control, text); }
		}

		public ToolTipController Controller
		{
			set { controller = value; controller?.SetToolTip(control, text); }
		}

		public ToolTipIconType IconType
		{
			set { controller?.SetToolTipIconType(control, value); }
		}
	}

	public class SimpleButton : Button
	{
		private readonly ToolTipSite tip;

		public SimpleButton()
		{
			tip = new ToolTipSite(this);
		}

		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public BorderStyles ButtonStyle { get; set; }
		public string ToolTip { set { tip.Text = value; } }
		public ToolTipController ToolTipController { set { tip.Controller = value; } }

		public ImageLocation ImageLocation
		{
			set
			{
				// Only MiddleRight puts the image after the text, and every other location puts it
				// on the left. DevExpress places the image above or below the text for the top and
				// bottom locations.
				TextImageRelation = value == ImageLocation.MiddleRight ? TextImageRelation.TextBeforeImage : TextImageRelation.ImageBeforeText;
				ImageAlign = value == ImageLocation.MiddleRight ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
			}
		}
	}

	public class GroupControl : GroupBox, ISupportInitialize
	{
		public AppearanceObject Appearance { get; } = new AppearanceObject();

		public void BeginInit()
		{
			SuspendLayout();
		}

		public void EndInit()
		{
			ResumeLayout();
		}
	}

	public class PanelControl : Panel, ISupportInitialize
	{
		public void BeginInit()
		{
			SuspendLayout();
		}

		public void EndInit()
		{
			ResumeLayout();
		}
	}

	public class PictureEdit : PictureBox
	{
		private readonly ToolTipSite tip;

		public PictureEdit()
		{
			tip = new ToolTipSite(this);
			Properties = new RepositoryItemPictureEdit { Owner = this };
		}

		public RepositoryItemPictureEdit Properties { get; }
		public object EditValue { set { Image = value as Image; } }
		public string ToolTip { set { tip.Text = value; } }
		public ToolTipController ToolTipController { set { tip.Controller = value; } }
		public ToolTipIconType ToolTipIconType { set { tip.IconType = value; } }
	}

	public class ProgressBarControl : ProgressBar
	{
		private readonly ToolTipSite tip;

		public ProgressBarControl()
		{
			tip = new ToolTipSite(this);
			Properties = new RepositoryItemProgressBar { Owner = this };
		}

		public RepositoryItemProgressBar Properties { get; }

		/// <summary>
		/// The position, kept between the minimum and the maximum.
		/// </summary>
		public int Position
		{
			get { return Value; }
			set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
		}

		public object EditValue { set { Position = Convert.ToInt32(value); } }
		public string ToolTip { set { tip.Text = value; } }
		public ToolTipController ToolTipController { set { tip.Controller = value; } }
	}

	public class CheckEdit : CheckBox
	{
		public CheckEdit()
		{
			Properties = new RepositoryItemCheckEdit { Owner = this };
		}

		public RepositoryItemCheckEdit Properties { get; }
	}

	public class TextEdit : TextBox
	{
		public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
		/// <summary>
		/// EditValue is read-only here and always returns Text, unlike DevExpress, where EditValue
		/// can also be set.
		/// </summary>
		public object EditValue => Text;
	}

	public class ComboBoxEdit : ComboBox
	{
	}

	/// <summary>
	/// The panel that a PopupContainerEdit drops down: hidden until then.
	/// </summary>
	public class PopupContainerControl : Panel, ISupportInitialize
	{
		public PopupContainerControl()
		{
			Visible = false;
		}

		private Form window;

		/// <summary>
		/// Shows the panel in a borderless window of its own at the point, over its owner's form.
		/// When it closes, it commits what was edited in it: its controls' data bindings are written.
		/// </summary>
		internal void ShowAt(Control owner, Point screenPoint)
		{
			if (window == null)
			{
				window = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, ClientSize = Size, Owner = owner.FindForm() };
				Dock = DockStyle.Fill;
				window.Controls.Add(this);
				VisibleChanged += (s, e) => window.Visible = Visible;
				window.VisibleChanged += (s, e) => { if (!window.Visible) WriteBindings(this); };
			}
			window.Location = screenPoint;
			Visible = true;
			window.Show();
		}

		private static void WriteBindings(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				foreach (Binding binding in control.DataBindings)
					binding.WriteValue();
				WriteBindings(control);
			}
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

	/// <summary>
	/// A read-only text with a drop-down button that shows the popup control under it.
	/// </summary>
	public class PopupContainerEdit : Control
	{
		private readonly TextBox text = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
		private readonly Button drop = new Button { Text = "\u25BE", Dock = DockStyle.Right, Width = 20 };

		public PopupContainerEdit()
		{
			Controls.Add(text);
			Controls.Add(drop);
			drop.Click += (s, e) => ShowPopup();
			text.Click += (s, e) => ShowPopup();
		}

		public RepositoryItemPopupContainerEdit Properties { get; } = new RepositoryItemPopupContainerEdit();

		public override string Text
		{
			get { return text.Text; }
			set { text.Text = value; }
		}

		public void ShowPopup()
		{
			Properties.PopupControl?.ShowAt(this, PointToScreen(new Point(0, Height)));
		}

		public void ClosePopup()
		{
			if (Properties.PopupControl != null)
				Properties.PopupControl.Visible = false;
		}
	}
}
