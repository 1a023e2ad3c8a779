// Stand-in for DevExpress (not served): the bar manager. Each bar is shown as a Windows Forms
// ToolStrip in the bar dock control on its side of the form: sub-items drop down as menus, buttons
// raise ItemClick, edit items show a combo box, text box or drop-down from their repository item,
// list items list their strings. SaveToXml and RestoreFromXml write and read which links each bar
// and sub-menu holds.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
	public enum BarCanDockStyle { Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }

	public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

	public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }

	public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

	[Flags]
	public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8 }

	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs(BarItem item)
		{
			Item = item;
		}

		public BarItem Item { get; }
	}

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	public class ListItemClickEventArgs : EventArgs
	{
		public ListItemClickEventArgs(int index)
		{
			Index = index;
		}

		public int Index { get; }
	}

	public delegate void ListItemClickEventHandler(object sender, ListItemClickEventArgs e);

	public class LinkPersistInfo
	{
		public LinkPersistInfo(BarItem item) : this(item, false)
		{
		}

		public LinkPersistInfo(BarItem item, bool beginGroup)
		{
			Item = item;
			BeginGroup = beginGroup;
		}

		/// <summary>
		/// userDefine and paintStyle are ignored here, so the link takes the item's paint style; in
		/// DevExpress, a PaintStyle define gives the link its own style.
		/// </summary>
		public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item, false)
		{
		}

		/// <summary>
		/// Only width and visibility are kept here; caption, glyph, paint style and
		/// mostRecentlyUsed are dropped, whereas DevExpress applies the caption and glyph when
		/// their defines are set.
		/// </summary>
		public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible,
			bool mostRecentlyUsed, int width, object glyph, BarItemPaintStyle paintStyle) : this(item, beginGroup)
		{
			Visible = visible;
			if ((userDefine & BarLinkUserDefines.Width) != 0)
				Width = width;
		}

		public BarItem Item { get; }
		public bool BeginGroup { get; }
		public bool Visible { get; } = true;
		public int Width { get; }
	}

	public class LinksInfo : List<LinkPersistInfo>
	{
	}

	public class BarOptions
	{
		public bool AllowQuickCustomization { get; set; }
		public bool DrawDragBorder { get; set; }
		public bool UseWholeRow { get; set; }
	}

	public class Bar
	{
		public string BarName { get; set; }
		public BarCanDockStyle CanDockStyle { get; set; }
		public int DockCol { get; set; }
		public int DockRow { get; set; }
		public BarDockStyle DockStyle { get; set; }
		public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
		public BarOptions OptionsBar { get; } = new BarOptions();
		public string Text { get; set; }
	}

	/// <summary>
	/// An item of the bars. Each link of it on a bar or menu is a ToolStripItem that follows its
	/// caption and visibility.
	/// </summary>
	public abstract class BarItem : Component
	{
		private string caption;
		private BarItemVisibility visibility;
		internal readonly List<ToolStripItem> Links = new List<ToolStripItem>();

		public event ItemClickEventHandler ItemClick;

		public string Caption
		{
			get { return caption; }
			set { caption = value; Links.ForEach(l => l.Text = value); }
		}

		public BarItemVisibility Visibility
		{
			get { return visibility; }
			// Only Never hides links here; OnlyInCustomizing links stay visible at run time,
			// unlike DevExpress, which shows them only while the user customizes the bars.
			set { visibility = value; Links.ForEach(l => l.Visible = value != BarItemVisibility.Never); }
		}

		public Image Glyph { get; set; }
		public int Id { get; set; }
		public string Name { get; set; }
		public BarItemPaintStyle PaintStyle { get; set; }

		internal void PerformClick()
		{
			ItemClick?.Invoke(this, new ItemClickEventArgs(this));
		}

		internal ToolStripItem CreateLink(LinkPersistInfo link, bool inMenu)
		{
			ToolStripItem item = CreateItem(link, inMenu);
			item.Name = Name;
			if (!(item is ToolStripControlHost))
				item.Text = caption;
			item.Image = Glyph;
			item.Visible = link.Visible && visibility != BarItemVisibility.Never;
			Links.Add(item);
			return item;
		}

		internal abstract ToolStripItem CreateItem(LinkPersistInfo link, bool inMenu);
	}

	public class BarButtonItem : BarItem
	{
		internal override ToolStripItem CreateItem(LinkPersistInfo link, bool inMenu)
		{
			ToolStripItem item = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
			item.Click += (s, e) => PerformClick();
			return item;
		}
	}

	public class BarStaticItem : BarItem
	{
		public StringAlignment TextAlignment { get; set; }

		internal override ToolStripItem CreateItem(LinkPersistInfo link, bool inMenu)
		{
			// Only Center is honoured here, so Far aligns left, while DevExpress aligns it right.
			return new ToolStripLabel { TextAlign = TextAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft };
		}
	}

	public class BarSubItem : BarItem
	{
		public LinksInfo LinksPersistInfo { get; } = new LinksInfo();

		internal override ToolStripItem CreateItem(LinkPersistInfo link, bool inMenu)
		{
			ToolStripDropDownItem item = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton { ShowDropDownArrow = false };
			BarManager.AddLinks(item.DropDownItems, LinksPersistInfo, true);
			return item;
		}
	}

	public class BarMenuAppearance
	{
		public AppearanceObject SideStrip { get; } = new AppearanceObject();
	}

	public class StringsCollection : List<string>
	{
		public void AddRange(object[] items)
		{
			AddRange(items.Select(i => i.ToString()));
		}
	}

	public class BarListItem : BarItem
	{
		public event ListItemClickEventHandler ListItemClick;

		public BarMenuAppearance MenuAppearance { get; } = new BarMenuAppearance();
		public StringsCollection Strings { get; } = new StringsCollection();

		internal override ToolStripItem CreateItem(LinkPersistInfo link, bool inMenu)
		{
			ToolStripDropDownItem item = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
			for (int i = 0; i < Strings.Count; i++)
			{
				int index = i;
				item.DropDownItems.Add(Strings[i], null, (s, e) => ListItemClick?.Invoke(this, new ListItemClickEventArgs(index)));
			}
			return item;
		}
	}

	/// <summary>
	/// An editor on a bar. Setting EditValue, in code or by the user, raises EditValueChanged.
	/// </summary>
	public class BarEditItem : BarItem
	{
		private object editValue;
		private bool updating;

		public event EventHandler EditValueChanged;

		public RepositoryItem Edit { get; set; }

		public object EditValue
		{
			get { return editValue; }
			set
			{
				if (Equals(editValue, value))
					return;
				editValue = value;
				updating = true;
				foreach (ToolStripItem link in Links)
				{
					if (link is ToolStripComboBox combo)
						ShowValue(combo);
					else if (link is ToolStripTextBox text)
						text.Text = value?.ToString();
				}
				updating = false;
				EditValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private void ShowValue(ToolStripComboBox combo)
		{
			int index = editValue == null ? -1 : combo.Items.IndexOf(editValue);
			if (index >= 0)
				combo.SelectedIndex = index;
			else
				combo.Text = editValue?.ToString();
		}

		internal override ToolStripItem CreateItem(LinkPersistInfo link, bool inMenu)
		{
			ToolStripItem item;
			if (Edit is RepositoryItemComboBox comboItem)
			{
				var combo = new ToolStripComboBox();
				comboItem.Items.Changed += (s, e) => Fill(combo, comboItem);
				Fill(combo, comboItem);
				combo.SelectedIndexChanged += (s, e) =>
				{
					if (!updating && combo.SelectedIndex >= 0)
						EditValue = combo.SelectedItem;
				};
				item = combo;
			}
			else if (Edit is RepositoryItemPopupContainerEdit popupItem)
			{
				var button = new ToolStripButton();
				button.Click += (s, e) =>
				{
					PopupContainerControl popup = popupItem.PopupControl;
					if (popup != null)
					{
						if (popup.Visible)
							popup.Visible = false;
						else
							popup.ShowAt(button.Owner, button.Owner.PointToScreen(new Point(button.Bounds.Left, button.Bounds.Bottom)));
					}
				};
				item = button;
			}
			else
			{
				var text = new ToolStripTextBox { Text = editValue?.ToString() };
				text.TextChanged += (s, e) =>
				{
					if (!updating)
						EditValue = text.Text;
				};
				item = text;
			}
			if (link.Width > 0)
			{
				item.AutoSize = false;
				item.Width = link.Width;
			}
			return item;
		}

		private void Fill(ToolStripComboBox combo, RepositoryItemComboBox comboItem)
		{
			updating = true;
			combo.Items.Clear();
			foreach (object value in comboItem.Items)
				combo.Items.Add(value);
			ShowValue(combo);
			updating = false;
		}
	}

	public class BarDockControl : Panel
	{
	}

	public class BarsCollection : List<Bar>
	{
	}

	public class BarDockControlsCollection : List<BarDockControl>
	{
	}

	public class BarItemsCollection : List<BarItem>
	{
	}

	public class RepositoryItemCollection : List<RepositoryItem>
	{
	}

	public class BarManager : Component, ISupportInitialize
	{
		private readonly List<ToolStrip> strips = new List<ToolStrip>();

		public BarManager(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>
		/// Raised when the user ends customizing the bars, which the stand-in does not offer.
		/// </summary>
		public event EventHandler EndCustomization;

		public BarsCollection Bars { get; } = new BarsCollection();
		public BarDockControlsCollection DockControls { get; } = new BarDockControlsCollection();
		public BarItemsCollection Items { get; } = new BarItemsCollection();
		public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
		public Control Form { get; set; }
		public int MaxItemId { get; set; }
		public Bar StatusBar { get; set; }

		public void BeginInit()
		{
			Form?.SuspendLayout();
		}

		/// <summary>
		/// Shows the bars, once the designer code has described them.
		/// </summary>
		public void EndInit()
		{
			Build();
			Form?.ResumeLayout();
		}

		internal static void AddLinks(ToolStripItemCollection target, IEnumerable<LinkPersistInfo> links, bool inMenu)
		{
			foreach (LinkPersistInfo link in links)
			{
				if (link.BeginGroup && target.Count > 0)
					target.Add(new ToolStripSeparator());
				if (link.Item is BarEditItem && !string.IsNullOrEmpty(link.Item.Caption) && !inMenu)
					target.Add(new ToolStripLabel(link.Item.Caption));
				target.Add(link.Item.CreateLink(link, inMenu));
			}
		}

		private void Build()
		{
			foreach (ToolStrip strip in strips)
				strip.Parent?.Controls.Remove(strip);
			strips.Clear();
			Items.ForEach(i => i.Links.Clear());

			// DockCol is ignored, and each bar gets its own row even where DevExpress would place
			// several bars side by side on one row by their columns.
			foreach (Bar bar in Bars.OrderByDescending(b => b.DockRow))
			{
				var strip = new ToolStrip { Text = bar.Text, GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top, ShowItemToolTips = false };
				AddLinks(strip.Items, bar.LinksPersistInfo, false);
				DockStyle side = bar == StatusBar || bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom
					: bar.DockStyle == BarDockStyle.Left ? DockStyle.Left : bar.DockStyle == BarDockStyle.Right ? DockStyle.Right : DockStyle.Top;
				Control host = DockControls.FirstOrDefault(d => d.Dock == side) ?? Form;
				host.Controls.Add(strip);
				strips.Add(strip);
				if (host is BarDockControl)
					host.Height = host.Controls.OfType<ToolStrip>().Sum(s => s.PreferredSize.Height);
			}
		}

		public void SaveToXml(string file)
		{
			// The XML written and read here is this stub's own small format, not the DevExpress
			// layout format, so a layout file saved by DevExpress restores nothing here and only
			// rebuilds the bars.
			var layout = new XElement("Bars", Bars.Select(b => new XElement("Bar", new XAttribute("Name", b.BarName ?? ""), Save(b.LinksPersistInfo))));
			layout.Save(file);
		}

		private static IEnumerable<XElement> Save(LinksInfo links)
		{
			return links.Select(l => new XElement("Link",
				new XAttribute("Item", l.Item.Name ?? ""),
				new XAttribute("BeginGroup", l.BeginGroup),
				new XAttribute("Visible", l.Visible),
				new XAttribute("Width", l.Width),
				l.Item is BarSubItem sub ? Save(sub.LinksPersistInfo) : null));
		}

		public void RestoreFromXml(string file)
		{
			XElement layout = XElement.Load(file);
			foreach (XElement barElement in layout.Elements("Bar"))
			{
				Bar bar = Bars.FirstOrDefault(b => (b.BarName ?? "") == (string)barElement.Attribute("Name"));
				if (bar != null)
					Restore(bar.LinksPersistInfo, barElement);
			}
			Build();
		}

		private void Restore(LinksInfo links, XElement parent)
		{
			var restored = new LinksInfo();
			foreach (XElement element in parent.Elements("Link"))
			{
				BarItem item = Items.FirstOrDefault(i => i.Name == (string)element.Attribute("Item"));
				if (item == null)
					continue;
				restored.Add(new LinkPersistInfo(BarLinkUserDefines.Width, item, null, (bool)element.Attribute("BeginGroup"),
					(bool)element.Attribute("Visible"), false, (int)element.Attribute("Width"), null, item.PaintStyle));
				if (item is BarSubItem sub)
					Restore(sub.LinksPersistInfo, element);
			}
			links.Clear();
			links.AddRange(restored);
		}
	}
}
