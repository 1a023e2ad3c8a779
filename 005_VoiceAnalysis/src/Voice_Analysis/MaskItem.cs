/*
 * Represents one mask file shown in a tree view. LoadNode ties the item to its node and records
 * the parent node, whose Tag Delete and GetParentDefinition read as a MaskDefinition, so LoadNode
 * must run before either. ToString labels the node from the file's MP3 header, and ToStream opens
 * the file for reading.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using Evolution.IO;

namespace Voice_Analysis
{
    [Serializable]
    public class MaskItem
    {
        /// <summary>
        /// Shared by all instances and created by whichever constructor runs first.
        /// </summary>
        private static XmlSerializer serializer;

        private string filePath;
        private TreeNode parent;
        private TreeNode home;

        public void Delete()
        {
            MaskDefinition def = parent.Tag as MaskDefinition;

            // When the parent's Tag is not a MaskDefinition, Delete does nothing.
            if(def != null)
                def.Remove(this);
        }

        public MaskDefinition GetParentDefinition()
        {
            return parent.Tag as MaskDefinition;
        }

        /// <summary>
        /// Kept out of the XML so the tree node is not serialized.
        /// </summary>
        [XmlIgnore]
        public TreeNode Home
        {
            get { return home; }
            set { home = value; }
        }

        public void LoadNode(TreeNode node, TreeNode parentNode)
        {
            this.home = node;
            node.ImageIndex = 1;
            this.parent = parentNode;

            // Each ToString call reads the file's header again.
            node.Text = ToString();
            node.Tag = this;
        }

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        public MaskItem()
        {
            if(serializer == null)
                serializer = new XmlSerializer(typeof(MaskItem));
        }

        public MaskItem(string path)
        {
            filePath = path;

            if(serializer == null)
                serializer = new XmlSerializer(typeof(MaskItem));
        }

        public override string ToString()
        {
            Evolution.IO.Mp3Header hdr = new Mp3Header(filePath);
            string file = Path.GetFileName(filePath);

            // The length is shown only when the header is valid.
            return hdr.Valid ? String.Format(StringFormats.MaskItemFormatValid, file, hdr.FormattedLength) :
                String.Format(StringFormats.MaskItemFormatInvalid, file);
        }

        public bool Verify()
        {
            return File.Exists(filePath);
        }

        public Stream ToStream()
        {
            // A missing file yields a NonClosableMemoryStream instead of an exception.
            return File.Exists( filePath ) ? new Mp3Stream(filePath) : new NonClosableMemoryStream();
        }
    }
}
