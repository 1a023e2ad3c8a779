/*
 * Shows each CD drive that reports tracks as a checkbox tree, lets the user tick tracks and
 * retitle a ticked node in an inline editor, and rips tracks to MP3 on a background thread. The
 * AfterCheck handler builds the `selected` list that Rip reads, while RipAll walks the whole tree
 * instead. Worker threads reach the UI only through Invoke, for node titles, the progress bar and
 * the final RipFinished call. While a rip runs, the refresh timer repaints the owner-drawn tree so
 * the ripping node shows the current progress bar. When GenerateMask is on, every ripped path is
 * collected into a MaskDefinition that is added to VAApplication.MaskDB and saved.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;

using DevExpress.XtraEditors;
using DevExpress.Utils;

using Evolution.Device;
using Evolution.IO;

namespace Voice_Analysis
{
    public class RippingControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Track behind the node most recently ticked or unticked.
        /// </summary>
        private CDTrack currentTrack = null;
        /// <summary>
        /// Node whose title the inline editor commits to; it stays set after the editor hides.
        /// </summary>
        private TreeNode currentEditNode = null ;
        private TreeView DriveItemsTree;
        private TextEdit RippedFileName;
        private ProgressBarControl RippingProgress;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Enabled only while a rip thread runs; each tick repaints the tree.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer;

        /// <summary>
        /// Ticked track nodes in tick order; Rip processes them in this order.
        /// </summary>
        private ArrayList selected = null;
        /// <summary>
        /// Read by the worker at start and after every track, so set it before starting a rip.
        /// </summary>
        private bool generateMask = false;
        MaskDefinition mask;

        public event System.EventHandler RipComplete;
        /// <summary>
        /// Prefix for generated file names; RipTracks() without an argument reuses the last value.
        /// </summary>
        private string basename = string.Empty ;

        public RippingControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            selected = new ArrayList();

            // Drives reporting zero tracks get no node at all.
            foreach( CDDrive cdDrive in CDDrive.Drives() )
            {
                if( cdDrive.Tracks.Length == 0 ) continue ;

                TreeNode driveNode = new TreeNode( cdDrive.ToString() ) ;
                DriveItemsTree.Nodes.Add( driveNode ) ;

                foreach( CDTrack cdTrack in cdDrive.Tracks )
                {
                    TreeNode trackNode = new TreeNode( cdTrack.ToString() ) ;
                    // Only track nodes carry a Tag; drive roots keep a null Tag, which DrawNode
                    // and RipTrack use to tell them apart.
                    trackNode.Tag = cdTrack ;
                    driveNode.Nodes.Add( trackNode ) ;
                }
            }

            DriveItemsTree.DrawNode += new DrawTreeNodeEventHandler( DriveItemsTree_DrawNode ) ;
            // AfterCheck only maintains the selection and the inline editor; ripping starts
            // through the RipTracks methods.
            DriveItemsTree.AfterCheck += new TreeViewEventHandler( RipTrack ) ;

            this.RippedFileName.KeyUp += new KeyEventHandler( this.CheckEnter ) ;
            this.RippedFileName.MouseLeave += new EventHandler (this.RippedFileName_MouseLeave);
        }
		
        /// <summary>
        /// Rebuilds the tree as the constructor does and empties the selection, because the old
        /// nodes are gone.
        /// </summary>
        public void ReLoad()
        {
          selected=new ArrayList();

          DriveItemsTree.Nodes.Clear();

          foreach( CDDrive cdDrive in CDDrive.Drives() )
          {
            if( cdDrive.Tracks.Length == 0 ) continue ;
        
            TreeNode driveNode = new TreeNode( cdDrive.ToString() ) ;
            DriveItemsTree.Nodes.Add( driveNode ) ;
        
            foreach( CDTrack cdTrack in cdDrive.Tracks )
            {
              TreeNode trackNode = new TreeNode( cdTrack.ToString() ) ;
              trackNode.Tag = cdTrack ;
              driveNode.Nodes.Add( trackNode ) ;
            }
          }
        }
        public void RipTracks()
        {
            refreshTimer.Enabled = true ;
            Thread workThread = new Thread( new ThreadStart( this.Rip ) ) ;
            workThread.Start() ;
        }

        public void RipTracks( string baseName )
        {
            basename = baseName ;
            refreshTimer.Enabled = true ;
            Thread workThread = new Thread( new ThreadStart( this.Rip ) ) ;
            workThread.Start() ;
        }

        public bool GenerateMask
        {
            get
            {
                return generateMask ;
            }
            set
            {
                generateMask = value;
            }
        }
        
        private void Rip()
        {
            if( generateMask )
            {
                // With no basename, the mask is named "New".
                if( basename != string.Empty )
                {
                    mask = new MaskDefinition( basename );
                }
                else
                {
                    mask = new MaskDefinition( "New" );
                }
            }
            // A copy, as the user may tick or untick tracks while they are ripped.
            foreach( TreeNode trackNode in selected.ToArray() )
            {
                CDTrack track = trackNode.Tag as CDTrack ;

                if( track != null )
                {
                    string fileName = trackNode.Text ;
                    if( basename != string.Empty )
                    {
                        // For basename "Session" and track 3 this gives "Session Track 3.mp3".
                        fileName = string.Format( "{0} Track {1}.mp3", basename, track.TrackNumber.ToString() );
                    }
                    else
                    {
                        // Without a basename, track 3 becomes "Ripped Track 3.mp3".
                        fileName = string.Format( "{0} Track {1}.mp3", "Ripped", track.TrackNumber.ToString()) ;
                    }

                    // TreeNode belongs to the UI thread, so the title change is marshalled; Invoke
                    // blocks the worker until it is done.
                    this.Invoke( new SetNodeTextDelegate(this.SetNodeText), new object[] { trackNode, fileName } ) ;

                    track.RippedFileName = fileName  ;
                    // The track reports percentages through UpdateProgress, which forwards them to
                    // the UI thread.
                    track.CompletionProgress = new CDTrack.PercentComplete( this.UpdateProgress ) ;
                    Mp3WriterStream ws = new Mp3WriterStream( File.Open( fileName, System.IO.FileMode.Create ) ) ;
                    // The loop moves to the next track only after RipToStream returns.
                    track.RipToStream( ws ) ;

                    if( generateMask )
                    {
                        // Joins the MP3 directory and file name with a backslash to give the path
                        // stored in the mask.
                        mask.Add( FileContext.GetDirectoryPath( FileContext.DirectoryContext.Mp3 ) 
                            + "\\" 
                            + fileName );
                    }
                }
            }
            if( generateMask )
            {
                VAApplication.MaskDB.Add( mask );
                VAApplication.MaskDB.Save( Settings1.Default.MaskDataBaseFile );
            }

            refreshTimer.Enabled = false ;
            // Passes control back to the UI thread for the final repaint and the RipComplete
            // event.
            this.Invoke( new ProgressComplete( this.RipFinished ), null ) ;
        }
        
        private delegate void ProgressComplete() ;
        private delegate void ProgressUpdate( double percent ) ;

        public delegate void SetNodeTextDelegate( TreeNode node, string text ) ;
        public void SetNodeText( TreeNode node, string text )
        {
            node.Text = text ;
        }

        /// <summary>
        /// Ignores the ticked selection and rips every audio track found by walking the tree.
        /// </summary>
        public void RipAllTracks( string baseName )
        {
            basename = baseName ;
            refreshTimer.Enabled = true ;
            Thread workThread = new Thread( new ThreadStart( this.RipAll ) ) ;
            workThread.Start() ;
        }

        private void RipAll()
        {
            if( generateMask )
            {
                if( basename != string.Empty )
                {
                    mask = new MaskDefinition( basename );
                }
                else
                {
                    mask = new MaskDefinition( "New" );
                }
            }
            foreach( TreeNode parentNode in DriveItemsTree.Nodes )
            {
                RipChildren( parentNode );
            }

            if( generateMask )
            {
                VAApplication.MaskDB.Add( mask );
                VAApplication.MaskDB.Save( Settings1.Default.MaskDataBaseFile );
            }

            refreshTimer.Enabled = false ;
            this.Invoke( new ProgressComplete( this.RipFinished ), null ) ;
        }

        /// <summary>
        /// Recurses into any node that is not an audio track with positive length, so drive roots
        /// lead to their tracks while data or empty tracks, which have no children, are skipped.
        /// </summary>
        private void RipChildren( TreeNode parentNode )
        {
            foreach( TreeNode childNode in parentNode.Nodes )
            {
                // A null basename becomes empty, so track 3 is then named " Track 3.mp3" with a
                // leading space, as no "Ripped" fallback exists here.
                basename = (basename == null) ? string.Empty : basename  ;

                CDTrack track = childNode.Tag as CDTrack ;

                if( track != null && track.Length > 0 && track.IsAudio )
                {
                    string fileName ;
                        fileName = string.Format( "{0} Track {1}.mp3", basename, track.TrackNumber.ToString() );

                    this.Invoke( new SetNodeTextDelegate(this.SetNodeText), new object[] { childNode, fileName } ) ;

                    track.RippedFileName = fileName  ;
                    track.CompletionProgress = new CDTrack.PercentComplete( this.UpdateProgress ) ;

                    Mp3WriterStream ws = new Mp3WriterStream( File.Open( fileName, System.IO.FileMode.Create ) ) ;
                    track.RipToStream( ws ) ;  


                    if( generateMask )
                    {
                        mask.Add( FileContext.GetDirectoryPath( FileContext.DirectoryContext.Mp3 ) 
                            + "\\" 
                            + fileName );
                    }

                }
                else
                {
                    RipChildren( childNode );
                }
                
            }
        }

        /// <summary>
        /// Runs on the UI thread after the timer stops, so this repaint shows the final ripped
        /// state.
        /// </summary>
        private void RipFinished()
        {
            this.DriveItemsTree.Refresh() ;
            if( RipComplete != null )
            {
                RipComplete( this, new System.EventArgs() ) ;
            }
        }

        private void ProgressUpdateDelegate( double percent )
        {
            // Truncates the percentage, so 42.9 shows as 42.
            this.RippingProgress.Position = (int)percent ;
        }
        
        private void UpdateProgress( double percent )
        {
            // Invoke waits for the bar to update before the worker continues.
            this.Invoke( new ProgressUpdate( this.ProgressUpdateDelegate ), new object[] { percent } ) ;
        }

        /// <summary>
        /// Colours nodes by state: drive roots and ripped tracks slate gray, audio tracks black,
        /// non-audio tracks red, and a ripping track is replaced by an image of the hidden progress
        /// bar.
        /// </summary>
        private void DriveItemsTree_DrawNode( object sender, DrawTreeNodeEventArgs e )
        {
            if( e.Node.Tag == null ) // Root element
            {
                e.Graphics.DrawString( e.Node.Text, DriveItemsTree.Font, Brushes.SlateGray, (RectangleF)e.Bounds );
            }
            else if( (e.Node.Tag as CDTrack).IsRipped )
            {
                e.Graphics.DrawString( e.Node.Text, this.DriveItemsTree.Font, Brushes.SlateGray, (RectangleF)e.Bounds ) ; 
            } 
            else if( (e.Node.Tag as CDTrack).IsRipping )
            {
                // A node with zero width has no area to paint the image into, so it falls back to
                // red text.
                if( e.Node.Bounds.Width > 0 )
                {
                    // Bitmap is sized to the progress bar's width and one tree row, then disposed
                    // after every paint.
                    Bitmap bmp = new Bitmap( this.RippingProgress.Width, this.DriveItemsTree.ItemHeight ) ;
                    Rectangle bounds = new Rectangle( 0, 0, bmp.Width, bmp.Height ) ;
                    this.RippingProgress.DrawToBitmap( bmp, bounds ) ;
    
                    e.Graphics.DrawImage( bmp, new Point( e.Node.Bounds.X, e.Node.Bounds.Y ) ) ;
                    bmp.Dispose() ;
                }
                else
                {
                    e.Graphics.DrawString( e.Node.Text, DriveItemsTree.Font, Brushes.Red, (RectangleF)e.Bounds ) ; 
                }
            } 
            else if( (e.Node.Tag as CDTrack).IsAudio )
            {
                e.Graphics.DrawString( e.Node.Text, DriveItemsTree.Font, Brushes.Black, (RectangleF)e.Bounds ) ; 
            }
            else
            {
                e.Graphics.DrawString( e.Node.Text, DriveItemsTree.Font, Brushes.Red, (RectangleF)e.Bounds ) ; 
            }
        }

        /// <summary>
        /// Leaving the editor with the mouse commits it the same way Enter does.
        /// </summary>
        private void RippedFileName_MouseLeave ( object sender, EventArgs e )
        {
            this.HideRename ( sender, e ) ;
        }

        private void CheckEnter ( object sender, KeyEventArgs e )
        {
            if(  e.KeyCode == Keys.Return ) this.HideRename(this, new EventArgs() ) ;
        }

        /// <summary>
        /// Hides the editor and, if any text was typed, replaces the edited node's title with it;
        /// empty text leaves the title unchanged.
        /// </summary>
        private void HideRename( object sender, EventArgs e )
        {
            this.RippedFileName.Visible = false ;
            if( this.RippedFileName.Text != "" )
            {
                this.currentEditNode.Text = this.RippedFileName.EditValue.ToString() ;
                this.RippedFileName.Text = "" ;
            }
        }

        /// <summary>
        /// Handles ticks and unticks: keeps `selected` in step and moves the inline editor to the
        /// ticked track.
        /// </summary>
        private void RipTrack( object sender, TreeViewEventArgs e )
        {
            if( e.Node.Tag != null )
            {
                // Non-audio tracks and drive roots cannot stay ticked. Setting Checked to false
                // raises AfterCheck again, and that pass takes the untick branch, where removing
                // an absent node from the ArrayList does nothing.
                if(  (e.Node.Tag as CDTrack).IsAudio == false && e.Node.Checked )
                {
                    e.Node.Checked = false;
                    return ;
                }

            }
            else
            {
                if( e.Node.Checked )
                {
                    e.Node.Checked = false ;
                    return ;
                }
            }
        
            if( e.Node.Checked )
            {
                // Before the editor moves to the new node, pending text is committed to the
                // previous node, with ".mp3" appended when missing: "Intro" becomes "Intro.mp3",
                // while "a.MP3" is kept because the extension is compared in lower case.
                if( this.currentEditNode != null && this.RippedFileName.Text != "" )
                {
                    if( System.IO.Path.GetExtension( this.RippedFileName.Text).ToLower() == ".mp3" )
                    {
                        this.currentEditNode.Text = this.RippedFileName.EditValue.ToString();
                    }
                    else
                    {
                        this.currentEditNode.Text = this.RippedFileName.EditValue.ToString() + ".mp3";
                    }
                }

                if( e.Node.Tag != null )
                {
                    this.currentEditNode = e.Node ;
                    this.currentTrack = e.Node.Tag as CDTrack ;
                    this.selected.Add( e.Node ) ;
                    
                    this.RippedFileName.Text = ""  ;
                    this.RippedFileName.Visible = true ;
                    // Places the editor over the node's text, shifted 3 pixels right.
                    this.RippedFileName.Bounds = e.Node.Bounds ;
                    this.RippedFileName.Left += 3 ;
                    this.RippedFileName.Focus() ;
                }
            }
            else
            {
                if( e.Node.Tag != null)
                {
                    this.RippedFileName.Text = "" ;
                    this.RippedFileName.Visible = false ;
                    this.currentEditNode = e.Node ;
                    this.currentTrack = e.Node.Tag as CDTrack ;
                    this.selected.Remove( e.Node ) ;

                    // Unticking restores the track's default title and drops any edited name.
                    e.Node.Text = this.currentTrack.ToString() ;
                }
            }
        }
        
        private void LoadDrivesAndTracks()
        {}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.DriveItemsTree = new System.Windows.Forms.TreeView();
            this.RippedFileName = new DevExpress.XtraEditors.TextEdit();
            this.RippingProgress = new DevExpress.XtraEditors.ProgressBarControl();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.RippedFileName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RippingProgress.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // DriveItemsTree
            // 
            this.DriveItemsTree.CheckBoxes = true;
            this.DriveItemsTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DriveItemsTree.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.DriveItemsTree.Location = new System.Drawing.Point(0, 0);
            this.DriveItemsTree.Name = "DriveItemsTree";
            this.DriveItemsTree.Size = new System.Drawing.Size(530, 291);
            this.DriveItemsTree.TabIndex = 3;
            // 
            // RippedFileName
            // 
            this.RippedFileName.Location = new System.Drawing.Point(331, 26);
            this.RippedFileName.Name = "RippedFileName";
            this.RippedFileName.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.RippedFileName.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.RippedFileName.Properties.ValidateOnEnterKey = true;
            this.RippedFileName.Size = new System.Drawing.Size(199, 20);
            this.RippedFileName.TabIndex = 2;
            this.RippedFileName.Visible = false;
            // 
            // RippingProgress
            // 
            this.RippingProgress.EditValue = 50;
            this.RippingProgress.Location = new System.Drawing.Point(331, 3);
            this.RippingProgress.Name = "RippingProgress";
            this.RippingProgress.Properties.AllowFocused = false;
            this.RippingProgress.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.RippingProgress.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            this.RippingProgress.Properties.ShowTitle = true;
            this.RippingProgress.Properties.Step = 1;
            this.RippingProgress.Size = new System.Drawing.Size(199, 17);
            this.RippingProgress.TabIndex = 1;
            this.RippingProgress.TabStop = false;
            this.RippingProgress.Visible = false;
            // 
            // refreshTimer
            // 
            this.refreshTimer.Interval = 2500;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // RippingControl
            // 
            this.Controls.Add(this.RippedFileName);
            this.Controls.Add(this.RippingProgress);
            this.Controls.Add(this.DriveItemsTree);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RippingControl";
            this.Size = new System.Drawing.Size(530, 291);
            ((System.ComponentModel.ISupportInitialize)(this.RippedFileName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RippingProgress.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void button1_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Every 2500 ms this repaint lets DrawNode capture the progress bar's current position for
        /// the ripping node.
        /// </summary>
        private void refreshTimer_Tick( object sender, System.EventArgs e )
        {
            this.DriveItemsTree.Refresh() ;
        }
    }
}
