/*
 * Keeps the list of mixes as XML and shows it in a WinForms tree. Load reads the file, falling
 * back to an empty database when the file is missing or unreadable. It then puts any missing
 * built-in mixes at the front and runs Clean on each mix to drop items that fail Verify. LoadNode
 * must run before Remove, because Remove uses the tree node it stores. Add(string) creates a tree
 * node only once that node is set. The mix array is never changed in place; each add or remove
 * builds a new array.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Voice_Analysis
{

	[Serializable()]
	public class MaskDatabase
	{
		/// <summary>
		/// One serializer is shared by all instances; the constructor replaces it only if it is
		/// null.
		/// </summary>
		private static XmlSerializer serializer = new XmlSerializer(typeof(MaskDatabase));

		private MaskDefinition[] masks;

		/// <summary>
		/// Set by LoadNode; Remove reads it without a null check.
		/// </summary>
		private TreeNode home;

		public MaskDefinition[] Masks
		{
			get
			{
				return masks;
			}
			set
			{
				masks = value;
			}
		}

		public MaskDatabase()
		{
			serializer = serializer ?? new XmlSerializer(typeof(MaskDatabase));
			masks = new MaskDefinition[] { };
		}

		public void Remove(MaskDefinition item)
		{
			// These names match the defaults that Load re-creates. The check ignores case, so
			// removing "surf" is refused as well.
			var exemptMixes = new[] { "Whales", "Surf", "Eternal OM", "None" };

			if (exemptMixes.Contains(item?.Name, StringComparer.OrdinalIgnoreCase))
			{
				return;
			}

			// ArrayList.Remove drops the first match by Equals; if the item is absent, the array
			// is rebuilt unchanged.
			var source = new System.Collections.ArrayList(masks);
			source.Remove(item);
			masks = (MaskDefinition[])source.ToArray(typeof(MaskDefinition));
			home.Nodes.Remove(item.Home);
		}

		public void Save(string filePath)
		{
			FileContext.SetContext(FileContext.DirectoryContext.Mask);
			using (var fileStream = File.Create(filePath))
				serializer.Serialize(fileStream, this);
		}

		public void Add(MaskDefinition newDef)
		{

			// Names are compared ignoring case, so "whales" is rejected when "Whales" exists.
			// Unlike Add(string), no tree node is created.
			if (masks.Any(m => string.Equals(m.Name, newDef?.Name, StringComparison.OrdinalIgnoreCase)))
			{
				return;
			}

			masks = (MaskDefinition[])new System.Collections.ArrayList(masks) { newDef }.ToArray(typeof(MaskDefinition));
		}

		public void Add(string name)
		{
			name = name ?? "New Mix";

			if (masks.Any(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)))
			{
				return;
			}

			var source = new System.Collections.ArrayList(masks);
			var newDef = new MaskDefinition(name);
			source.Add(newDef);
			masks = (MaskDefinition[])source.ToArray(typeof(MaskDefinition));

			// Add node to home
			if (home != null && !home.Nodes.Cast<TreeNode>().Any(n => string.Equals(n.Text, name, StringComparison.OrdinalIgnoreCase)))
			{
				// A node is added only when a tree is attached and no sibling already shows the
				// same text; BeginEdit then opens the label for renaming.
				var container = new TreeNode();
				newDef.LoadNode(container, home);
				home.Nodes.Add(container);
				container.EnsureVisible();
				container.BeginEdit();
			}

		}

		public void LoadNode(TreeNode node)
		{
			home = node;
			// Clearing first means calling this again rebuilds the children rather than
			// duplicating them.
			node.Nodes.Clear();
			node.Text = "Mix Database";
			// MaskDefinition.Delete finds this database through this Tag.
			node.Tag = this;
			foreach (MaskDefinition maskDefinition in masks)
			{
				var container = new TreeNode();
				maskDefinition.LoadNode(container, node);
				node.Nodes.Add(container);
			}
		}

		public void Clean()
		{
			foreach (var maskDef in masks)
			{
				maskDef.Clean();
			}
		}

		public static MaskDatabase Load(string filePath)
		{
			FileContext.SetContext(FileContext.DirectoryContext.Mask);

			MaskDatabase database;

			if (File.Exists(filePath))
			{
				var fileStream = File.Open(filePath, FileMode.Open);
				try
				{
					// A null result or any exception gives an empty database, so a corrupt file
					// quietly loads as no user mixes.
					database = serializer.Deserialize(fileStream) as MaskDatabase ?? new MaskDatabase();
				}
				catch
				{
					database = new MaskDatabase();
				}
				finally
				{
					// Closes the stream on both the success path and the failure path.
					fileStream.Close();
				}
			}
			else
			{
				database = new MaskDatabase();
			}

			(string Name, string Path)[] defaults = new[]
			{
				("Whales", @"C:\ProgramData\Taltevo Imprinting LLC\Quantum Sound Therapy\Mp3 Files\Whales150.mp3"),
				("Surf",   @"C:\ProgramData\Taltevo Imprinting LLC\Quantum Sound Therapy\Mp3 Files\Surf150.mp3"),
				("Eternal OM", @"C:\ProgramData\Taltevo Imprinting LLC\Quantum Sound Therapy\Mp3 Files\OM150.mp3"),
				("None",   "") // Add None with empty path
			};
			var masksList = new System.Collections.Generic.List<MaskDefinition>(database.Masks);

			// Reversed and each inserted at index 0, so missing defaults lead the list as Whales,
			// Surf, Eternal OM, None. Defaults already present keep their place.
			foreach (var (name, path) in defaults.Reverse())
			{
				if (!masksList.Any(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)))
				{
					var newMask = new MaskDefinition(name);
					// "None" has an empty path, so it stays an empty mix; MaskDefinition.Add also
					// ignores any path not ending in ".mp3".
					if (!string.IsNullOrEmpty(path))
						newMask.Add(path);
					masksList.Insert(0, newMask);
				}
			}

			database.Masks = masksList.ToArray();

			// Runs after the defaults are inserted, so a default whose item fails Verify ends up
			// with no items.
			database.Clean();
			return database;
		}
	}
}
