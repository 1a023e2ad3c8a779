/*
 * Shows the shared mask database as a tree and lets the user add mixes, add MP3 files to them,
 * rename, remove, play and save. LoadDatabase rebuilds the tree from VAApplication.MaskDB. A click
 * on a node stores that node's Tag as the selected mask definition or the selected item, and the
 * toolbar handlers act on whichever one is set. The volume track bar, shown in a popup on the
 * bottom bar, is data-bound to Vol, which reads and writes VAApplication.MaskVolume. Saving writes
 * the database to the file named in the settings, notifies the application and then raises Saved.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Voice_Analysis
{
    public class MaskEditorControl : DevExpress.XtraEditors.XtraUserControl
    {
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar MaskToolbar;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.TreeView TreeEditor;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraBars.BarButtonItem SaveDatabase;
        private DevExpress.XtraBars.BarButtonItem AddItem;
        private DevExpress.XtraBars.BarButtonItem RemoveItem;
        private DevExpress.XtraBars.BarButtonItem PlayItem;
        private DevExpress.XtraBars.BarButtonItem ClearItemSelection;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarEditItem NewMaskName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarButtonItem AddMask;
        private DevExpress.XtraBars.BarButtonItem StopPlaying;
        private DevExpress.XtraBars.BarStaticItem CurrentMask;
        private DevExpress.XtraEditors.PopupContainerControl volumeContainer;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private System.Windows.Forms.TrackBar VolumeTrack;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;

        private object selectedNode;
        /// <summary>
        /// Set by SelectNode from the clicked node's Tag, and null when that Tag is not a
        /// MaskDefinition, so a click on a file node clears it.
        /// </summary>
        private MaskDefinition selectedMask;

        /// <summary>
        /// Set from the same Tag as selectedMask, so after a click on a mix node this is null.
        /// </summary>
        private MaskItem selectedItem;

        private int vol = VAApplication.MaskVolume;

        /// <summary>
        /// Binding source for VolumeTrack.Value, whose range is 0 to 100. The getter reads the
        /// application-wide volume instead of the field, so the bound value follows
        /// VAApplication.MaskVolume.
        /// </summary>
        public int Vol
        {
            get { return VAApplication.MaskVolume; }
            set { vol = value; VAApplication.MaskVolume = value; }
        }

        /// <summary>
        /// Raised after the database has been saved to file via the toolbar Save button.
        /// </summary>
        public event System.EventHandler Saved;

        public MaskEditorControl()
        {
            InitializeComponent();

            // The binding is added after InitializeComponent because the track bar must exist
            // first; once bound, the value from Vol replaces the designer's default of 50.
            VolumeTrack.DataBindings.Add("Value", this, "Vol");

            TreeEditor.NodeMouseClick += new TreeNodeMouseClickEventHandler(SelectNode);
            NewMaskName.EditValueChanged += new EventHandler(NewMaskName_EditValueChanged);
            TreeEditor.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(EditNode);
            TreeEditor.AfterLabelEdit += new NodeLabelEditEventHandler(CompleteEditNode);
            TreeEditor.NodeMouseClick += new TreeNodeMouseClickEventHandler(SelectNode);
        }

        /// <summary>
        /// Runs when an in-place label edit ends; e.Label is null when the user cancels or leaves
        /// the text unchanged. Setting CancelEdit keeps the node's previous text.
        /// </summary>
        void CompleteEditNode(object sender, NodeLabelEditEventArgs e)
        {
            // Cancelled edit or empty name — remove placeholder nodes.
            if (e.Label == null || string.IsNullOrWhiteSpace(e.Label))
            {
                // Only a node still named "New Mix" is removed, together with its mask definition;
                // a real mix keeps its old name.
                if (IsPlaceholderNode(e.Node))
                    RemoveNodeAndMask(e.Node);
                e.CancelEdit = true;
                return;
            }

            // Reject duplicate names within the same parent.
            if (e.Node.Parent != null &&
                e.Node.Parent.Nodes.Cast<TreeNode>()
                    .Any(n => n != e.Node && string.Equals(n.Text, e.Label, StringComparison.OrdinalIgnoreCase)))
            {
                // Names are compared ignoring case, so "rain" is refused next to "Rain". A node
                // without a parent is never checked.
                MessageBox.Show("A mix with this name already exists. Please choose a different name.",
                    "Duplicate Mix", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (IsPlaceholderNode(e.Node))
                    RemoveNodeAndMask(e.Node);
                e.CancelEdit = true;
                return;
            }

            // Only nodes tagged with a MaskDefinition get the new name in the model; the node text
            // is set as well so the tree and the model match.
            var mask = e.Node.Tag as MaskDefinition;
            if (mask != null)
            {
                mask.Name = e.Label;
                e.Node.Text = e.Label;
            }

            TreeEditor.SelectedNode = e.Node;
        }

        /// <summary>
        /// A placeholder is recognised by its text alone, ignoring case, so any node named "New
        /// Mix" counts as one.
        /// </summary>
        private bool IsPlaceholderNode(TreeNode node) =>
            node != null && string.Equals(node.Text, "New Mix", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Takes the mask out of the database held in the parent node's Tag before removing the
        /// node. If the parent is not tagged with a MaskDatabase, only the tree node goes.
        /// </summary>
        private void RemoveNodeAndMask(TreeNode node)
        {
            var mask = node.Tag as MaskDefinition;
            if (mask != null)
            {
                var db = node.Parent?.Tag as MaskDatabase;
                db?.Remove(mask);
            }
            node.Remove();
        }

        /// <summary>
        /// A double-click starts a rename only on mix nodes; the root and file nodes ignore it.
        /// </summary>
        void EditNode(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Tag is MaskDefinition)
                e.Node.BeginEdit();
        }

        /// <summary>
        /// Every change to the text box adds a mix with the typed name to the shared database; the
        /// tree is not rebuilt here.
        /// </summary>
        void NewMaskName_EditValueChanged(object sender, EventArgs e)
        {
            VAApplication.MaskDB.Add((string)NewMaskName.EditValue);
        }

        /// <summary>
        /// A node whose Tag is neither type clears both fields, so Add, Remove and Play then do
        /// nothing.
        /// </summary>
        void SelectNode(object sender, TreeNodeMouseClickEventArgs e)
        {

            selectedMask = e.Node.Tag as MaskDefinition;
            selectedItem = e.Node.Tag as MaskItem;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Clears the tree, lets the database fill a new root node and adds that node. The
        /// selection fields keep their old objects until the next click.
        /// </summary>
        public void LoadDatabase()
        {
            TreeEditor.Nodes.Clear();
            var rootNode = new TreeNode();
            VAApplication.MaskDB.LoadNode(rootNode);
            TreeEditor.Nodes.Add(rootNode);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Voice_Analysis.MaskEditorControl));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.MaskToolbar = new DevExpress.XtraBars.Bar();
            this.AddMask = new DevExpress.XtraBars.BarButtonItem();
            this.AddItem = new DevExpress.XtraBars.BarButtonItem();
            this.RemoveItem = new DevExpress.XtraBars.BarButtonItem();
            this.SaveDatabase = new DevExpress.XtraBars.BarButtonItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.PlayItem = new DevExpress.XtraBars.BarButtonItem();
            this.StopPlaying = new DevExpress.XtraBars.BarButtonItem();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.volumeContainer = new DevExpress.XtraEditors.PopupContainerControl();
            this.VolumeTrack = new System.Windows.Forms.TrackBar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.ClearItemSelection = new DevExpress.XtraBars.BarButtonItem();
            this.NewMaskName = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.CurrentMask = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.TreeEditor = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.volumeContainer)).BeginInit();
            this.volumeContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VolumeTrack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.MaskToolbar,
            this.bar2});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.SaveDatabase,
            this.AddItem,
            this.RemoveItem,
            this.PlayItem,
            this.ClearItemSelection,
            this.NewMaskName,
            this.AddMask,
            this.StopPlaying,
            this.CurrentMask,
            this.barEditItem1,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3});
            this.barManager1.MaxItemId = 13;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemPopupContainerEdit1});
            this.barManager1.StatusBar = this.bar2;
            // 
            // MaskToolbar
            // 
            this.MaskToolbar.BarName = "Custom 1";
            this.MaskToolbar.DockCol = 0;
            this.MaskToolbar.DockRow = 0;
            this.MaskToolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.MaskToolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.AddMask, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.AddItem, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.RemoveItem),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.SaveDatabase, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.MaskToolbar.OptionsBar.AllowQuickCustomization = false;
            this.MaskToolbar.OptionsBar.DrawDragBorder = false;
            this.MaskToolbar.OptionsBar.UseWholeRow = true;
            this.MaskToolbar.Text = "MaskEditorBar";
            // 
            // AddMask
            // 
            this.AddMask.Caption = "Add Mix";
            this.AddMask.Glyph = global::Voice_Analysis.Properties.Resources.queue;
            this.AddMask.Id = 6;
            this.AddMask.Name = "AddMask";
            this.AddMask.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.AddMask.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AddMask_ItemClick);
            // 
            // AddItem
            // 
            this.AddItem.Caption = "Add MP3 File";
            this.AddItem.Glyph = global::Voice_Analysis.Properties.Resources.filenew;
            this.AddItem.Id = 1;
            this.AddItem.Name = "AddItem";
            this.AddItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.AddItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AddItem_ItemClick);
            // 
            // RemoveItem
            // 
            this.RemoveItem.Caption = "Remove";
            this.RemoveItem.Glyph = global::Voice_Analysis.Properties.Resources.editdelete;
            this.RemoveItem.Id = 2;
            this.RemoveItem.Name = "RemoveItem";
            this.RemoveItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.RemoveItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RemoveItem_ItemClick);
            // 
            // SaveDatabase
            // 
            this.SaveDatabase.Caption = "Save";
            this.SaveDatabase.Glyph = global::Voice_Analysis.Properties.Resources.filesave;
            this.SaveDatabase.Id = 0;
            this.SaveDatabase.Name = "SaveDatabase";
            this.SaveDatabase.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.SaveDatabase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SaveDatabase_ItemClick);
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 2";
            this.bar2.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.PlayItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.StopPlaying),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle | DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem1, "", true, true, true, 20, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Custom 2";
            // 
            // PlayItem
            // 
            this.PlayItem.Caption = "Play";
            this.PlayItem.Glyph = global::Voice_Analysis.Properties.Resources.player_play;
            this.PlayItem.Id = 3;
            this.PlayItem.Name = "PlayItem";
            this.PlayItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.PlayItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PlayItem_ItemClick);
            // 
            // StopPlaying
            // 
            this.StopPlaying.Caption = "Stop";
            this.StopPlaying.Glyph = global::Voice_Analysis.Properties.Resources.player_stop;
            this.StopPlaying.Id = 7;
            this.StopPlaying.Name = "StopPlaying";
            this.StopPlaying.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.StopPlaying.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StopPlaying_Click);
            // 
            // repositoryItemPopupContainerEdit1
            // 
            this.repositoryItemPopupContainerEdit1.AutoHeight = false;
            this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            this.repositoryItemPopupContainerEdit1.PopupControl = this.volumeContainer;
            this.repositoryItemPopupContainerEdit1.PopupSizeable = false;
            this.repositoryItemPopupContainerEdit1.ShowPopupCloseButton = false;
            this.repositoryItemPopupContainerEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // barEditItem1
            // 
            this.barEditItem1.Edit = this.repositoryItemPopupContainerEdit1;
            // 
            // volumeContainer
            // 
            this.volumeContainer.Controls.Add(this.VolumeTrack);
            this.volumeContainer.Location = new System.Drawing.Point(161, 92);
            this.volumeContainer.Name = "volumeContainer";
            this.volumeContainer.Size = new System.Drawing.Size(317, 45);
            this.volumeContainer.TabIndex = 5;
            // 
            // VolumeTrack
            // 
            this.VolumeTrack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VolumeTrack.LargeChange = 25;
            this.VolumeTrack.Location = new System.Drawing.Point(0, 0);
            this.VolumeTrack.Maximum = 100;
            this.VolumeTrack.Name = "VolumeTrack";
            this.VolumeTrack.Size = new System.Drawing.Size(317, 45);
            this.VolumeTrack.SmallChange = 10;
            this.VolumeTrack.TabIndex = 0;
            this.VolumeTrack.TickFrequency = 10;
            this.VolumeTrack.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.toolTipController1.SetToolTip(this.VolumeTrack, "Adjust the volume of the current masking track.");
            this.toolTipController1.SetToolTipIconType(this.VolumeTrack, DevExpress.Utils.ToolTipIconType.Hand);
            this.VolumeTrack.Value = 50;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(532, 26);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 289);
            this.barDockControlBottom.Size = new System.Drawing.Size(532, 26);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 26);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 263);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(532, 26);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 263);
            // 
            // ClearItemSelection
            // 
            this.ClearItemSelection.Caption = "Clear Selection";
            this.ClearItemSelection.Glyph = global::Voice_Analysis.Properties.Resources.project_open;
            this.ClearItemSelection.Id = 4;
            this.ClearItemSelection.Name = "ClearItemSelection";
            this.ClearItemSelection.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ClearItemSelection.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ClearItemSelection_ItemClick);
            // 
            // NewMaskName
            // 
            this.NewMaskName.Caption = "New Mask";
            this.NewMaskName.Edit = this.repositoryItemTextEdit1;
            this.NewMaskName.Id = 5;
            this.NewMaskName.Name = "NewMaskName";
            this.NewMaskName.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.NewMaskName_ItemClick);
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // CurrentMask
            // 
            this.CurrentMask.Caption = "Current Mask: ";
            this.CurrentMask.Id = 8;
            this.CurrentMask.Name = "CurrentMask";
            this.CurrentMask.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Move Up";
            this.barButtonItem1.Id = 10;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Move Down";
            this.barButtonItem2.Id = 11;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "Remove";
            this.barButtonItem3.Id = 12;
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // TreeEditor
            // 
            this.TreeEditor.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TreeEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeEditor.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TreeEditor.ForeColor = System.Drawing.SystemColors.WindowText;
            this.TreeEditor.ImageIndex = 0;
            this.TreeEditor.ImageList = this.imageList1;
            this.TreeEditor.Indent = 19;
            this.TreeEditor.LabelEdit = true;
            this.TreeEditor.Location = new System.Drawing.Point(0, 26);
            this.TreeEditor.Name = "TreeEditor";
            this.TreeEditor.SelectedImageIndex = 0;
            this.TreeEditor.Size = new System.Drawing.Size(532, 263);
            this.TreeEditor.TabIndex = 4;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "02 Folder open II.ico");
            this.imageList1.Images.SetKeyName(1, "LunaXP Media Clip.ico");
            this.imageList1.Images.SetKeyName(2, "LunaXP Administrative Tools.ico");
            // 
            // MaskEditorControl
            // 
            this.Controls.Add(this.volumeContainer);
            this.Controls.Add(this.TreeEditor);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "MaskEditorControl";
            this.Size = new System.Drawing.Size(532, 315);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.volumeContainer)).EndInit();
            this.volumeContainer.ResumeLayout(false);
            this.volumeContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VolumeTrack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The file is written before Saved is raised, so handlers of Saved see the saved file.
        /// </summary>
        private void SaveDatabase_ItemClick(object sender, ItemClickEventArgs e)
        {
            VAApplication.MaskDB.Save(global::Voice_Analysis.Settings1.Default.MaskDataBaseFile);
            VAApplication.NotifyMaskChanged();
            if (Saved != null) Saved(this, new System.EventArgs());
        }

        /// <summary>
        /// With a mix selected, the chosen files go into it; with a file selected, they go into
        /// that file's parent mix. With neither selected, no dialog opens.
        /// </summary>
        private void AddItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (selectedMask != null)
            {
                var dlg = new OpenFileDialog()
                {
                    InitialDirectory = FileContext.GetDirectoryPath(FileContext.DirectoryContext.Mp3),
                    Filter = global::Voice_Analysis.Settings1.Default.OpenMP3Filter,
                    Multiselect = true,
                    FilterIndex = 0
                };
                dlg.ShowDialog();
                // The dialog result is not checked; a new dialog that is cancelled has an empty
                // FileNames, so nothing is added.
                if (dlg.FileNames.Length > 0)
                {
                    foreach (var fileName in dlg.FileNames)
                    {
                        selectedMask.Add(fileName);
                    }
                }
            }
            else if (selectedItem != null)
            {
                var dlg = new OpenFileDialog()
                {
                    Filter = global::Voice_Analysis.Settings1.Default.OpenMP3Filter,
                    InitialDirectory = FileContext.GetDirectoryPath(FileContext.DirectoryContext.Mp3),
                    Multiselect = true,
                    FilterIndex = 0
                };
                dlg.ShowDialog();
                if (dlg.FileNames.Length > 0)
                {
                    foreach (var fileName in dlg.FileNames)
                    {
                        selectedItem.GetParentDefinition().Add(fileName);
                    }
                }
            }

        }

        private void RemoveItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (selectedItem != null)
                selectedItem.Delete();
            if (selectedMask != null)
                selectedMask.Delete();
            // The removed mix or file is no longer selected.
            selectedItem = null;
            selectedMask = null;
        }

        /// <summary>
        /// A selected file plays alone; a selected mix plays as one stream. For example, a mix with
        /// three items plays, while a mix with zero items shows the EmptyMask message instead.
        /// </summary>
        private void PlayItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (selectedItem != null)
            {
                VAApplication.PlayStream(selectedItem.ToStream());
            }
            if (selectedMask != null && selectedMask.Items.Length > 0)
            {
                VAApplication.PlayStream(selectedMask.ToStream());
            }
            if (selectedMask != null && selectedMask.Items.Length == 0)
            {
                VAApplication.ShowMessage(Strings.EmptyMask, null, null);
            }
        }

        /// <summary>
        /// Clears the mask in use across the application and resets the status caption; the tree
        /// selection is left as it is.
        /// </summary>
        private void ClearItemSelection_ItemClick(object sender, ItemClickEventArgs e)
        {
            VAApplication.MaskDef = null;
            this.CurrentMask.Caption = Strings.CurrentMaskCaption;
        }

        /// <summary>
        /// Uses the current text of the New Mask box as the name of the new mix.
        /// </summary>
        private void AddMask_ItemClick(object sender, ItemClickEventArgs e)
        {
            VAApplication.MaskDB.Add((string)this.NewMaskName.EditValue);
        }

        private void NewMaskName_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        private void StopPlaying_Click(object sender, ItemClickEventArgs e)
        {
            VAApplication.StopPlaying();
        }

        private void barEditItem1_ItemClick(object sender, ItemClickEventArgs e)
        {

        }
    }
}
