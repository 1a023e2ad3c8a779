/*
 * A named mix holding an ordered array of MaskItem, saved as XML and shown as a tree node with one
 * child per item. LoadNode records both its own node and the database node. Delete reaches the
 * database through that parent node's Tag, while Add and Remove keep the array and the tree in
 * step. ToStream joins each item's stream, in array order, into one chain.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Voice_Analysis
{
	[Serializable()]
	public class MaskDefinition
	{
		static XmlSerializer serializer;

		/// <summary>
		/// Set by LoadNode; Delete needs it.
		/// </summary>
		private TreeNode parent;

		private TreeNode home;

		private MaskItem[] items;
		private string name;

		public void Clean()
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			list.AddRange(items);
			bool removed = false;
			// Removes one failing item per pass and then recurses, since changing the list while
			// it is being enumerated would throw. Two bad items take three passes.
			foreach (MaskItem item in list)
			{
				if (!item.Verify())
				{
					list.Remove(item);
					removed = true;
					break;
				}
			}

			items = (MaskItem[])list.ToArray(typeof(MaskItem));

			if (removed)
			{
				Clean();
			}
		}

		public void Delete()
		{
			// Does nothing when the parent node does not belong to a MaskDatabase.
			if (parent.Tag is MaskDatabase parentMaskDatabase)
			{
				parentMaskDatabase.Remove(this);
			}
		}

		/// <summary>
		/// XmlIgnore keeps the tree node out of the XML.
		/// </summary>
		[XmlIgnore()]
		public TreeNode Home
		{
			get { return home; }
			set { home = value; }
		}

		public void LoadNode(TreeNode node, TreeNode parentNode)
		{
			home = node;
			parent = parentNode;
			node.Nodes.Clear();
			node.Text = name;
			node.Tag = this;
			node.ImageIndex = 0;
			foreach (MaskItem item in items)
			{
				TreeNode container = new TreeNode();
				item.LoadNode(container, node);
				node.Nodes.Add(container);
			}
		}

		public System.IO.Stream ToStream()
		{
			Evolution.Synthesis.StreamChain result = new Evolution.Synthesis.StreamChain();
			foreach (MaskItem item in items)
			{
				result.AddStream(item.ToStream());
			}
			return result;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public bool Verify()
		{
			// Returns false at the first failing item; an empty mix returns true.
			foreach (MaskItem item in items)
			{
				if (!item.Verify())
				{
					return false;
				}
			}

			return true;
		}

		public void Add(string filePath)
		{
			// The comparison is case-sensitive, so a ".MP3" file is silently rejected.
			if (System.IO.Path.GetExtension(filePath) != ".mp3")
			{
				return;
			}

			var list = new System.Collections.ArrayList(items);
			var item = new MaskItem(filePath);
			list.Add(item);

			items = (MaskItem[])list.ToArray(typeof(MaskItem));

			// The tree is updated only after LoadNode has attached this mix.
			if (home != null)
			{
				var container = new TreeNode();
				item.LoadNode(container, home);
				home.Nodes.Add(container);
			}
		}

		public void Remove(MaskItem item)
		{
			var list = new System.Collections.ArrayList(items);
			list.Remove(item);
			items = (MaskItem[])list.ToArray(typeof(MaskItem));
			// This line needs home to be set, so LoadNode must come first.
			home.Nodes.Remove(item.Home);
		}

		public MaskItem[] Items
		{
			get
			{
				return items;
			}
			set
			{
				items = value;
			}
		}

		public override string ToString()
		{
			return name;
		}

		public MaskDefinition(string caption)
		{
			name = caption;
			items = new MaskItem[] { };
			serializer = serializer ?? new XmlSerializer(typeof(MaskDefinition));
		}

		/// <summary>
		/// XmlSerializer uses this constructor; the serialized Name then replaces "New Mask".
		/// </summary>
		public MaskDefinition()
		{
			name = "New Mask";
			items = new MaskItem[] { };
			serializer = serializer ?? new XmlSerializer(typeof(MaskDefinition));
		}
	}
}
