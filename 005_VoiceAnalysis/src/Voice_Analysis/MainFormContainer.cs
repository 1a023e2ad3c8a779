/*
 * Hosts the main window's DevExpress toolbars and menus and forwards nearly every click to the
 * shared VAApplication object, setting HelperClass flags (IsImprint, IsRepeating, IsMP3,
 * CaptureType) and the FileContext directory first so that the called routine sees them. The mix
 * combo, MaskSelector, decides where the toolbar's Play and Repeat buttons send playback by
 * comparing its text against fixed names. The constructor must run after InitializeComponent: it
 * restores the saved waveform mode, default mix and toolbar layout from Settings1, and it
 * subscribes to VAApplication events. Analysis results live in analysisControl1, which most
 * actions hide before they start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Frameworks;
using Managers;
using Models;
using NAudio.Wave;
using Security;
using Voice_Analysis.Properties;
using Shell32;

namespace Voice_Analysis
{
    /// <summary>
    /// User control that owns the toolbar manager, the docked analysis view and the saved-programs
    /// list, and stores its state in Settings1.Default.
    /// </summary>
    public class MainFormContainer : XtraUserControl
    {
        /// <summary>
        /// Created hidden in InitializeCustomControls and filled and shown only by
        /// SavedAudioProgramsMenu_ItemClick.
        /// </summary>
        private SavedAudioProgramsControl savedAudioProgramsControl;
        private BarManager barManager1;
        private Bar bar1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        /// <summary>
        /// Skin names; SelectStyle uses the clicked index to look up the name it saves and applies.
        /// </summary>
        private BarListItem StylesList;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private BarListItem WindowStates;
        private Bar bar2;
        private BarSubItem AnalysisMenu;
        private BarButtonItem ViewAnalysis;
        private BarButtonItem PlayAudioProgram;
        private BarButtonItem PlayWhales;
        private BarButtonItem PlaySurf;
        private BarButtonItem PlayOM;
        private BarButtonItem IQubeVolume;
        private BarButtonItem PlayAudioProgramSoundTrackVolume;
        private BarButtonItem barButtonItem7;
        private BarButtonItem BurnImprintingProgram;
        private BarButtonItem BurnAudioProgram;
        private BarSubItem SamplingMenu;
        private BarButtonItem CaptureSample;
        private BarButtonItem OpenSample;
        private BarButtonItem SaveSample;
        private BarButtonItem Exit;
        private BarButtonItem PlayImprintingProgram;
        private BarButtonItem PlayImprintingProgramSoundTrackVolume;
        
        private BarSubItem WebMenu;
        private BarSubItem HelpMenu;
        private BarSubItem ToolsMenu;
        private AnalysisControl analysisControl1;
        private BarButtonItem PlaySample;
        private BarSubItem PlayingMenu;
        private BarSubItem OpenMenu;
        private BarSubItem QuickPlayMenu;
        private BarButtonItem SavedAudioProgramsMenu;
        private BarSubItem ImprintingMenu;
        private BarButtonItem LastAudioMenu;
        private BarSubItem BurningMenu;
        private BarSubItem SaingMenu;
        private BarButtonItem SaveAudioProgram;
        private BarButtonItem SaveImprintingProgram;
        private BarButtonItem RemoveCustomizations;
        private BarButtonItem ShowSER;
        private BarButtonItem CheckForOrders;
        private BarButtonItem PrintResults;
        private BarButtonItem ShowMaskEditor;
        private BarButtonItem barButtonItem8;
        private BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private BarButtonItem ShowClientEditor;
        private BarButtonItem ShowOptions;
        private BarButtonItem BurnSample;
        private BarButtonItem barButtonItem1;
        private BarButtonItem ShowRipper;
        private BarButtonItem HideResults;
        private BarButtonItem barButtonItem2;
        /// <summary>
        /// Its EditValue is a string (such as "None" or a saved default) when set in code, and a
        /// MaskDefinition when picked from the list; every routing check uses ToString(), so both
        /// forms compare the same way.
        /// </summary>
        private BarEditItem MaskSelector;
        private BarButtonItem SetAsDefaultMix;
        private BarButtonItem PlayButton;
        private BarButtonItem StopButton;
        private BarButtonItem RepeatButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private BarButtonItem BurnMaskAudio;
        private BarButtonItem barButtonItem3;
        private BarButtonItem barButtonItem4;
        private BarButtonItem barButtonItem5;
        private BarSubItem barSubItem1;
        private BarButtonItem CaptureIntent;
        private BarButtonItem barButtonItem6;
        private BarStaticItem saveMP3mnu;
        private BarStaticItem saveWAVmnu;
        private BarSubItem barSubItem2;
        private BarButtonItem barSaveAsMP3;
        private BarButtonItem barButtonItem10;
        private BarButtonItem barButtonItem11;
        private BarButtonItem barButtonItem12;
        private BarButtonItem barSaveAsWav;
        private BarButtonItem barButtonItem9;
        private BarSubItem barSubItem3;
        private BarSubItem barSubItem4;
        private BarSubItem barSaveMixedAudio;
        private BarButtonItem barSaveAudioAsWAV;
        private BarButtonItem barSaveMixAsWAV;
        private BarButtonItem barSaveMixAsMP3;
        private BarButtonItem barSaveAudioAsMP3;
        private BarSubItem barSaveMiniToneup;
        private BarButtonItem barSaveToneupAsWAV;
        private BarButtonItem barSaveToneupAsMP3;
        private IContainer components;
        
        public IWavePlayer waveoutDevice;
        public WaveStream mainOutputStream;
        /// <summary>
        /// Holds one of "Standard", "Golden Six" or "Legacy", stored in settings as 0, 1 or 2.
        /// </summary>
        private BarEditItem WaveformSelector;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxWaveform;

        /// <summary>
        /// Designer setup comes first so every bar item and combo exists before the saved settings
        /// are applied to them.
        /// </summary>
        public MainFormContainer()
        {
            InitializeComponent();
            
            // Restore waveform generation mode from settings
            int savedMode = Settings1.Default.WaveformGenerationMode;
            // Reverses the mapping in WaveformSelector_EditValueChanged. Example: a stored 2 shows
            // "Legacy", and a stored 7 falls to the default and shows "Standard".
            switch (savedMode)
            {
                case 1: // Golden Six
                    WaveformSelector.EditValue = "Golden Six";
                    break;
                case 2: // Legacy
                    WaveformSelector.EditValue = "Legacy";
                    break;
                default: // Standard (0 or any other value)
                    WaveformSelector.EditValue = "Standard";
                    break;
            }
            
            // These handlers are added here rather than in the designer, so each list click runs
            // both them and any designer-wired handler.
            WindowStates.ListItemClick += SelectWindowState;
            StylesList.ListItemClick += SelectStyle;
            // A saved layout replaces the designer layout only when the file exists; deleting it
            // (barButtonItem8_ItemClick) brings the designer layout back on the next start.
            if(File.Exists(Settings1.Default.ToolbarCustomizeFile))
            {
                barManager1.RestoreFromXml(Settings1.Default.ToolbarCustomizeFile);
            }
            // Every customization session the user ends is written straight back to the same file,
            // so it carries over between runs.
            barManager1.EndCustomization += SaveCustomization;
            // Both events can fire away from the UI thread or after edits in the mix editor;
            // AnalysisChanged marshals to the UI thread and ReloadMaskCombo refreshes the list.
            VAApplication.AnalysisChanged += AnalysisChanged;          
            VAApplication.MaskChanged += ReloadMaskCombo;

            var maskCombo = MaskSelector.Edit;

            // Subscribed before the default mix is assigned below, so that assignment already goes
            // through this handler.
            MaskSelector.EditValueChanged += MaskSelector_EditValueChanged;
            // An empty stored default is replaced with "None" so the lookup below has a real name
            // to compare.
            if(Settings1.Default.DefaultMix == string.Empty)
            {
                Settings1.Default.DefaultMix = "None";
            }
            // Collects the display text of every mask, since the stored default is a ToString()
            // value and not an object.
            List<string> Mixes = new List<string>();
            foreach (MaskDefinition Item in VAApplication.MaskDB.Masks)
            {
                Mixes.Add(Item.ToString());
            }
            // Example: a stored default "Surf" is shown only while a mask whose ToString() is
            // "Surf" exists; if that mask was deleted, the selector falls back to "None".
            if(Mixes.Contains(Settings1.Default.DefaultMix))
            {
                MaskSelector.EditValue = Settings1.Default.DefaultMix;
            }
            else
            {
                MaskSelector.EditValue = "None";
            }
          
            // Fills the list after the initial value is set; the EditValue stays the plain string
            // chosen above.
            ReloadMaskCombo();

            // Initialize the SavedAudioProgramsControl
            InitializeCustomControls();
        }

        
        /// <summary>
        /// Runs last in the constructor so the list control is added on top of the controls the
        /// designer created and is centered within this control's size.
        /// </summary>
        private void InitializeCustomControls()
        {
            // Initialize SavedAudioProgramsControl
            savedAudioProgramsControl = new SavedAudioProgramsControl();
            savedAudioProgramsControl.Visible = false;
            savedAudioProgramsControl.PositionControlCentered(this);
            this.Controls.Add(savedAudioProgramsControl);
        }       

        private void NewMaskName_EditValueChanged(object sender, EventArgs e)
        {
           
        }
       
        /// <summary>
        /// The as-cast yields a MaskDefinition only when one was picked from the list; a string
        /// value such as "None" leaves VAApplication.MaskDef null.
        /// </summary>
        void MaskSelector_EditValueChanged(object sender, System.EventArgs e)
        {
            VAApplication.MaskDef = MaskSelector.EditValue as MaskDefinition;
        }

        /// <summary>
        /// Rebuilds the items from the current mask database, so masks added or removed elsewhere
        /// appear without restarting.
        /// </summary>
        void ReloadMaskCombo()
        {
            var _combo = MaskSelector.Edit as DevExpress.XtraEditors.Repository.RepositoryItemComboBox;
            _combo.Items.Clear();
            _combo.Items.AddRange(VAApplication.MaskDB.Masks);
        }

        private delegate void UpdateAnalysisDelegate();
        /// <summary>
        /// Control.Invoke runs both calls synchronously on the UI thread, invalidating the preview
        /// before the refresh repaints it.
        /// </summary>
        void AnalysisChanged()
        {
            // Any exception is dropped, including one from Invoke when analysisControl1 has no
            // handle yet or has been disposed.
            try
            {
                this.analysisControl1.Invoke(new UpdateAnalysisDelegate(analysisControl1.InvalidatePreview));
                this.analysisControl1.Invoke(new UpdateAnalysisDelegate(analysisControl1.Refresh));
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Writes to the same path the constructor reads, so the next start restores this layout.
        /// </summary>
        private void SaveCustomization(object sender, EventArgs e)
        {
            barManager1.SaveToXml(Settings1.Default.ToolbarCustomizeFile);
        }


        /// <summary>
        /// The clicked index is not read; any choice only resets the background image.
        /// </summary>
        private void SelectWindowState(object sender, ListItemClickEventArgs e)
        {                       
            this.BackgroundImage = Resources.blueBack;            
        }

        /// <summary>
        /// Example: clicking the third entry (index 2) saves and applies "London Liquid Sky". The
        /// setting is saved before it is applied to the look-and-feel.
        /// </summary>
        private void SelectStyle(object sender, ListItemClickEventArgs e)
        {
         
            Settings1.Default.CurrentSkinName = StylesList.Strings[e.Index];
            Settings1.Default.Save();
            defaultLookAndFeel1.LookAndFeel.SkinName = Settings1.Default.CurrentSkinName;
        } 

        /// <summary>
        /// Disposes the designer container, which owns barManager1 and defaultLookAndFeel1 because
        /// both were built with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: two bars (menus docked on top, transport and selectors on the
        /// bottom status bar), the item Ids the layout file relies on, the three waveform names and
        /// the starting "Money Twins" skin. analysisControl1 fills the client area but starts
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.WaveformSelector = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBoxWaveform = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.PlayButton = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem8 = new DevExpress.XtraBars.BarButtonItem();
            this.RepeatButton = new DevExpress.XtraBars.BarButtonItem();
            this.MaskSelector = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.SetAsDefaultMix = new DevExpress.XtraBars.BarButtonItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.SamplingMenu = new DevExpress.XtraBars.BarSubItem();
            this.CaptureSample = new DevExpress.XtraBars.BarButtonItem();
            this.CaptureIntent = new DevExpress.XtraBars.BarButtonItem();
            this.OpenSample = new DevExpress.XtraBars.BarButtonItem();
            this.SaveSample = new DevExpress.XtraBars.BarButtonItem();
            this.PlaySample = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem12 = new DevExpress.XtraBars.BarButtonItem();
            this.Exit = new DevExpress.XtraBars.BarButtonItem();
            this.AnalysisMenu = new DevExpress.XtraBars.BarSubItem();
            this.ViewAnalysis = new DevExpress.XtraBars.BarButtonItem();
            this.HideResults = new DevExpress.XtraBars.BarButtonItem();
            this.PrintResults = new DevExpress.XtraBars.BarButtonItem();
            this.PlayingMenu = new DevExpress.XtraBars.BarSubItem();
            this.OpenMenu = new DevExpress.XtraBars.BarSubItem();
            this.QuickPlayMenu = new DevExpress.XtraBars.BarSubItem();
            this.SavedAudioProgramsMenu = new DevExpress.XtraBars.BarButtonItem();
            this.PlayAudioProgram = new DevExpress.XtraBars.BarButtonItem();
            this.PlayWhales = new DevExpress.XtraBars.BarButtonItem();
            this.PlaySurf = new DevExpress.XtraBars.BarButtonItem();
            this.PlayOM = new DevExpress.XtraBars.BarButtonItem();
            this.PlayAudioProgramSoundTrackVolume = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.ImprintingMenu = new DevExpress.XtraBars.BarSubItem();
            this.LastAudioMenu = new DevExpress.XtraBars.BarButtonItem();
            this.PlayImprintingProgram = new DevExpress.XtraBars.BarButtonItem();
            this.PlayImprintingProgramSoundTrackVolume = new DevExpress.XtraBars.BarButtonItem();
            this.BurningMenu = new DevExpress.XtraBars.BarSubItem();
            this.BurnAudioProgram = new DevExpress.XtraBars.BarButtonItem();
            this.BurnImprintingProgram = new DevExpress.XtraBars.BarButtonItem();
            this.SaingMenu = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem4 = new DevExpress.XtraBars.BarSubItem();
            this.barSaveAudioAsWAV = new DevExpress.XtraBars.BarButtonItem();
            this.barSaveAudioAsMP3 = new DevExpress.XtraBars.BarButtonItem();
            this.barSaveMiniToneup = new DevExpress.XtraBars.BarSubItem();
            this.barSaveToneupAsWAV = new DevExpress.XtraBars.BarButtonItem();
            this.barSaveToneupAsMP3 = new DevExpress.XtraBars.BarButtonItem();
            this.ShowMaskEditor = new DevExpress.XtraBars.BarButtonItem();
            this.WebMenu = new DevExpress.XtraBars.BarSubItem();
            this.ShowSER = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem11 = new DevExpress.XtraBars.BarButtonItem();
            this.ShowClientEditor = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.StylesList = new DevExpress.XtraBars.BarListItem();
            this.WindowStates = new DevExpress.XtraBars.BarListItem();
            this.IQubeVolume = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
            this.HelpMenu = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.ToolsMenu = new DevExpress.XtraBars.BarSubItem();
            this.RemoveCustomizations = new DevExpress.XtraBars.BarButtonItem();
            this.ShowOptions = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            this.SaveAudioProgram = new DevExpress.XtraBars.BarButtonItem();
            this.SaveImprintingProgram = new DevExpress.XtraBars.BarButtonItem();
            this.CheckForOrders = new DevExpress.XtraBars.BarButtonItem();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.BurnSample = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.StopButton = new DevExpress.XtraBars.BarButtonItem();
            this.BurnMaskAudio = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem2 = new DevExpress.XtraBars.BarSubItem();
            this.saveMP3mnu = new DevExpress.XtraBars.BarStaticItem();
            this.saveWAVmnu = new DevExpress.XtraBars.BarStaticItem();
            this.barSaveAsMP3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem10 = new DevExpress.XtraBars.BarButtonItem();
            this.barSaveAsWav = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem9 = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem3 = new DevExpress.XtraBars.BarSubItem();
            this.barSaveMixedAudio = new DevExpress.XtraBars.BarSubItem();
            this.barSaveMixAsWAV = new DevExpress.XtraBars.BarButtonItem();
            this.barSaveMixAsMP3 = new DevExpress.XtraBars.BarButtonItem();
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.analysisControl1 = new Voice_Analysis.AnalysisControl();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.StylesList,
            this.WindowStates,
            this.ViewAnalysis,
            this.AnalysisMenu,
            this.PlayAudioProgram,
            this.PlayWhales,
            this.PlaySurf,
            this.PlayOM,
            this.IQubeVolume,
            this.PlayAudioProgramSoundTrackVolume,
            this.barButtonItem7,
            this.BurnImprintingProgram,
            this.BurnAudioProgram,
            this.SamplingMenu,
            this.CaptureSample,
            this.OpenSample,
            this.SaveSample,
            this.Exit,
            this.PlayImprintingProgram,
            this.PlayImprintingProgramSoundTrackVolume,
            this.WebMenu,
            this.HelpMenu,
            this.ToolsMenu,
            this.PlaySample,
            this.QuickPlayMenu,
            this.SavedAudioProgramsMenu,
            this.ImprintingMenu,
            this.LastAudioMenu,
            this.OpenMenu,
            this.PlayingMenu,
            this.BurningMenu,
            this.SaingMenu,
            this.SaveAudioProgram,
            this.SaveImprintingProgram,
            this.RemoveCustomizations,
            this.ShowSER,
            this.CheckForOrders,
            this.PrintResults,
            this.ShowMaskEditor,
            this.barButtonItem8,
            this.barEditItem1,
            this.ShowClientEditor,
            this.ShowOptions,
            this.BurnSample,
            this.barButtonItem1,
            this.HideResults,
            this.barButtonItem2,
            this.WaveformSelector,
            this.MaskSelector,
            this.SetAsDefaultMix,
            this.PlayButton,
            this.StopButton,
            this.RepeatButton,
            this.BurnMaskAudio,
            this.barButtonItem3,
            this.barButtonItem4,
            this.barButtonItem5,
            this.barSubItem1,
            this.CaptureIntent,
            this.barButtonItem6,
            this.barSubItem2,
            this.saveMP3mnu,
            this.saveWAVmnu,
            this.barSaveAsMP3,
            this.barButtonItem10,
            this.barButtonItem11,
            this.barButtonItem12,
            this.barSaveAsWav,
            this.barButtonItem9,
            this.barSubItem3,
            this.barSubItem4,
            this.barSaveMixedAudio,
            this.barSaveAudioAsWAV,
            this.barSaveAudioAsMP3,
            this.barSaveMixAsWAV,
            this.barSaveMixAsMP3,
            this.barSaveMiniToneup,
            this.barSaveToneupAsWAV,
            this.barSaveToneupAsMP3});
            this.barManager1.MaxItemId = 80;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPopupContainerEdit1,
            this.repositoryItemComboBox1,
            this.repositoryItemComboBoxWaveform});
            this.barManager1.StatusBar = this.bar1;
            // 
            // WaveformSelector
            // 
            this.WaveformSelector.Caption = "Waveform Gen";
            this.WaveformSelector.Edit = this.repositoryItemComboBoxWaveform;
            this.WaveformSelector.Id = 98;
            this.WaveformSelector.Name = "WaveformSelector";
            this.WaveformSelector.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.WaveformSelector.EditValueChanged += new System.EventHandler(this.WaveformSelector_EditValueChanged);
            // 
            // repositoryItemComboBoxWaveform
            // 
            this.repositoryItemComboBoxWaveform.AutoHeight = false;
            this.repositoryItemComboBoxWaveform.Name = "repositoryItemComboBoxWaveform";
            this.repositoryItemComboBoxWaveform.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxWaveform.Items.AddRange(new object[] {
            "Standard",
            "Golden Six",
            "Legacy"});
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.PlayButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem8),
            new DevExpress.XtraBars.LinkPersistInfo(this.RepeatButton),
            new DevExpress.XtraBars.LinkPersistInfo(((DevExpress.XtraBars.BarLinkUserDefines)((DevExpress.XtraBars.BarLinkUserDefines.PaintStyle | DevExpress.XtraBars.BarLinkUserDefines.Width))), this.WaveformSelector, "", true, true, true, 110, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(((DevExpress.XtraBars.BarLinkUserDefines)((DevExpress.XtraBars.BarLinkUserDefines.PaintStyle | DevExpress.XtraBars.BarLinkUserDefines.Width))), this.MaskSelector, "", true, true, true, 253, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.SetAsDefaultMix)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // PlayButton
            // 
            this.PlayButton.Caption = "Play";
            this.PlayButton.Glyph = global::Voice_Analysis.Properties.Resources.player_play;
            this.PlayButton.Id = 52;
            this.PlayButton.Name = "PlayButton";
            this.PlayButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.PlayButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PlayButton_ItemClick);
            // 
            // barButtonItem8
            // 
            this.barButtonItem8.Caption = "Stop";
            this.barButtonItem8.Glyph = global::Voice_Analysis.Properties.Resources.player_stop;
            this.barButtonItem8.Id = 41;
            this.barButtonItem8.Name = "barButtonItem8";
            this.barButtonItem8.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItem8.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem8_ItemClick_1);
            // 
            // RepeatButton
            // 
            this.RepeatButton.Caption = "Repeat";
            this.RepeatButton.Glyph = global::Voice_Analysis.Properties.Resources.Repeat;
            this.RepeatButton.Id = 61;
            this.RepeatButton.Name = "RepeatButton";
            this.RepeatButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.RepeatButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RepeatButton_ItemClick);
            // 
            // MaskSelector
            // 
            this.MaskSelector.Caption = "Select Audio Mix";
            this.MaskSelector.Edit = this.repositoryItemComboBox1;
            this.MaskSelector.Id = 50;
            this.MaskSelector.Name = "MaskSelector";
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // SetAsDefaultMix
            // 
            this.SetAsDefaultMix.Caption = "Set as Default";
            this.SetAsDefaultMix.Glyph = global::Voice_Analysis.Properties.Resources._16x16setting;
            this.SetAsDefaultMix.Id = 97;
            this.SetAsDefaultMix.Name = "SetAsDefaultMix";
            this.SetAsDefaultMix.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.SetAsDefaultMix.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SetAsDefaultMix_ItemClick);
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.SamplingMenu, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.AnalysisMenu, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.ShowMaskEditor, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.WebMenu, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.ShowClientEditor, true)});
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Custom 2";
            // 
            // SamplingMenu
            // 
            this.SamplingMenu.Caption = "Sampling";
            this.SamplingMenu.Glyph = global::Voice_Analysis.Properties.Resources.artsenvironment;
            this.SamplingMenu.Id = 15;
            this.SamplingMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.CaptureSample, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.CaptureIntent),
            new DevExpress.XtraBars.LinkPersistInfo(this.OpenSample),
            new DevExpress.XtraBars.LinkPersistInfo(this.SaveSample),
            new DevExpress.XtraBars.LinkPersistInfo(this.PlaySample),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem12, true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.Exit, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.SamplingMenu.Name = "SamplingMenu";
            // 
            // CaptureSample
            // 
            this.CaptureSample.Caption = "Create Vowel Sample";
            this.CaptureSample.Glyph = global::Voice_Analysis.Properties.Resources.playsound;
            this.CaptureSample.Id = 16;
            this.CaptureSample.Name = "CaptureSample";
            this.CaptureSample.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CaptureSample_ItemClick);
            // 
            // CaptureIntent
            // 
            this.CaptureIntent.Caption = "Create Affirmation Sample";
            this.CaptureIntent.Glyph = global::Voice_Analysis.Properties.Resources.playsound;
            this.CaptureIntent.Id = 56;
            this.CaptureIntent.Name = "CaptureIntent";
            this.CaptureIntent.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CaptureIntent_ItemClick);
            // 
            // OpenSample
            // 
            this.OpenSample.Caption = "Open Sample";
            this.OpenSample.Glyph = global::Voice_Analysis.Properties.Resources.fileopen;
            this.OpenSample.Id = 17;
            this.OpenSample.Name = "OpenSample";
            this.OpenSample.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OpenSample_ItemClick);
            // 
            // SaveSample
            // 
            this.SaveSample.Caption = "Save Sample";
            this.SaveSample.Glyph = global::Voice_Analysis.Properties.Resources.filesave;
            this.SaveSample.Id = 18;
            this.SaveSample.Name = "SaveSample";
            this.SaveSample.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SaveSample_ItemClick);
            // 
            // PlaySample
            // 
            this.PlaySample.Caption = "Play Sample";
            this.PlaySample.Glyph = global::Voice_Analysis.Properties.Resources.artsenvironment;
            this.PlaySample.Id = 26;
            this.PlaySample.Name = "PlaySample";
            this.PlaySample.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.PlaySample.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // barButtonItem12
            // 
            this.barButtonItem12.Caption = "Stop Playing";
            this.barButtonItem12.Glyph = global::Voice_Analysis.Properties.Resources.stop;
            this.barButtonItem12.Id = 66;
            this.barButtonItem12.Name = "barButtonItem12";
            this.barButtonItem12.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem12_ItemClick);
            // 
            // Exit
            // 
            this.Exit.Caption = "Exit";
            this.Exit.Glyph = global::Voice_Analysis.Properties.Resources.exit;
            this.Exit.Id = 19;
            this.Exit.Name = "Exit";
            this.Exit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Exit_ItemClick);
            // 
            // AnalysisMenu
            // 
            this.AnalysisMenu.Caption = "Analysis Tools";
            this.AnalysisMenu.Glyph = global::Voice_Analysis.Properties.Resources.endturn;
            this.AnalysisMenu.Id = 10;
            this.AnalysisMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ViewAnalysis, true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.HideResults, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.PrintResults, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.OpenMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.PlayingMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.BurningMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.SaingMenu)});
            this.AnalysisMenu.Name = "AnalysisMenu";
            // 
            // ViewAnalysis
            // 
            this.ViewAnalysis.Caption = "View Results";
            this.ViewAnalysis.Glyph = global::Voice_Analysis.Properties.Resources.kmixdocked_mute;
            this.ViewAnalysis.Id = 7;
            this.ViewAnalysis.Name = "ViewAnalysis";
            this.ViewAnalysis.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ViewAnalysis_ItemClick);
            // 
            // HideResults
            // 
            this.HideResults.Caption = "Hide Results";
            this.HideResults.Glyph = global::Voice_Analysis.Properties.Resources.bottom;
            this.HideResults.Id = 48;
            this.HideResults.Name = "HideResults";
            this.HideResults.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.HideResults.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.HideResults_ItemClick);
            // 
            // PrintResults
            // 
            this.PrintResults.Caption = "Print Results";
            this.PrintResults.Glyph = SmallIcons.printmgr;
            this.PrintResults.Id = 38;
            this.PrintResults.Name = "PrintResults";
            this.PrintResults.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.PrintResults.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PrintResults_ItemClick);
            // 
            // OpenMenu
            // 
            this.OpenMenu.Caption = "Open";
            this.OpenMenu.Glyph = global::Voice_Analysis.Properties.Resources.fileopen;
            this.OpenMenu.Id = 27;
            this.OpenMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.SavedAudioProgramsMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.LastAudioMenu)});
            this.OpenMenu.Name = "OpenMenu";
            this.OpenMenu.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // SavedAudioProgramsMenu
            // 
            this.SavedAudioProgramsMenu.Caption = "Saved Audio Programs";
            this.SavedAudioProgramsMenu.Glyph = global::Voice_Analysis.Properties.Resources.save_all;
            this.SavedAudioProgramsMenu.Id = 720;
            this.SavedAudioProgramsMenu.Name = "SavedAudioProgramsMenu";
            this.SavedAudioProgramsMenu.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.SavedAudioProgramsMenu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SavedAudioProgramsMenu_ItemClick);
            // 
            // LastAudioMenu
            // 
            this.LastAudioMenu.Caption = "Last Audio";
            this.LastAudioMenu.Glyph = Properties.Resources.artsaudiomanager;
            this.LastAudioMenu.Id = 721;
            this.LastAudioMenu.Name = "LastAudioMenu";
            this.LastAudioMenu.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.LastAudioMenu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.LastAudioMenu_ItemClick);
            // 
            // PlayingMenu
            // 
            this.PlayingMenu.Caption = "Playing";
            this.PlayingMenu.Glyph = global::Voice_Analysis.Properties.Resources.artsmidimanager1;
            this.PlayingMenu.Id = 2;
            this.PlayingMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.QuickPlayMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ImprintingMenu)});
            this.PlayingMenu.Name = "PlayingMenu";
            this.PlayingMenu.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // QuickPlayMenu
            // 
            this.QuickPlayMenu.Caption = "Quick Play";
            this.QuickPlayMenu.Glyph = global::Voice_Analysis.Properties.Resources.playsound;
            this.QuickPlayMenu.Id = 72;
            this.QuickPlayMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.PlayAudioProgram),
            new DevExpress.XtraBars.LinkPersistInfo(this.PlayWhales),
            new DevExpress.XtraBars.LinkPersistInfo(this.PlaySurf),
            new DevExpress.XtraBars.LinkPersistInfo(this.PlayOM),
            new DevExpress.XtraBars.LinkPersistInfo(this.PlayAudioProgramSoundTrackVolume)});
            this.QuickPlayMenu.Name = "QuickPlayMenu";
            this.QuickPlayMenu.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // PlayAudioProgram
            // 
            this.PlayAudioProgram.Caption = "Play";
            this.PlayAudioProgram.Glyph = global::Voice_Analysis.Properties.Resources.player_play;
            this.PlayAudioProgram.Id = 11;
            this.PlayAudioProgram.Name = "PlayAudioProgram";
            this.PlayAudioProgram.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.PlayAudioProgram.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PlayAnalysis_ItemClick);
            // 
            // PlayWhales
            // 
            this.PlayWhales.Caption = "Play Whales";
            this.PlayWhales.Glyph = global::Voice_Analysis.Properties.Resources.playsound;
            this.PlayWhales.Id = 111;
            this.PlayWhales.Name = "PlayWhales";
            this.PlayWhales.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.PlayWhales.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PlayWhales_Click);
            // 
            // PlaySurf
            // 
            this.PlaySurf.Caption = "Play Surf";
            this.PlaySurf.Glyph = global::Voice_Analysis.Properties.Resources.playsound;
            this.PlaySurf.Id = 220;
            this.PlaySurf.Name = "PlaySurf";
            this.PlaySurf.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.PlaySurf.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PlaySurf_Click);
            // 
            // PlayOM
            // 
            this.PlayOM.Caption = "Play OM";
            this.PlayOM.Glyph = global::Voice_Analysis.Properties.Resources.playsound;
            this.PlayOM.Id = 176;
            this.PlayOM.Name = "PlayOM";
            this.PlayOM.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.PlayOM.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PlayOM_Click);
            // 
            // PlayAudioProgramSoundTrackVolume
            // 
            this.PlayAudioProgramSoundTrackVolume.Caption = "IQube Volume";
            this.PlayAudioProgramSoundTrackVolume.Glyph = global::Voice_Analysis.Properties.Resources.playsound;
            this.PlayAudioProgramSoundTrackVolume.Id = 3;
            this.PlayAudioProgramSoundTrackVolume.Name = "PlayAudioProgramSoundTrackVolume";
            this.PlayAudioProgramSoundTrackVolume.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.PlayAudioProgramSoundTrackVolume.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PlayAudioProgramSoundTrackVolume_ItemClick);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Play Audio Mixed Program";
            this.barButtonItem2.Glyph = global::Voice_Analysis.Properties.Resources.cd;
            this.barButtonItem2.Id = 49;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick_1);
            // 
            // ImprintingMenu
            // 
            this.ImprintingMenu.Caption = "Imprinting";
            this.ImprintingMenu.Glyph = global::Voice_Analysis.Properties.Resources.playsound;
            this.ImprintingMenu.Id = 35;
            this.ImprintingMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.PlayImprintingProgram),
            new DevExpress.XtraBars.LinkPersistInfo(this.PlayImprintingProgramSoundTrackVolume)});
            this.ImprintingMenu.Name = "ImprintingMenu";
            // 
            // PlayImprintingProgram
            // 
            this.PlayImprintingProgram.Caption = "Play Imprinting Program";
            this.PlayImprintingProgram.Glyph = global::Voice_Analysis.Properties.Resources.color_line;
            this.PlayImprintingProgram.Id = 21;
            this.PlayImprintingProgram.Name = "PlayImprintingProgram";
            this.PlayImprintingProgram.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.PlayImprintingProgram.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PlayImprintingProgram_ItemClick);
            // 
            // PlayImprintingProgramSoundTrackVolume
            // 
            this.PlayImprintingProgramSoundTrackVolume.Caption = "Play IQube Volume";
            this.PlayImprintingProgramSoundTrackVolume.Glyph = global::Voice_Analysis.Properties.Resources.color_line;
            this.PlayImprintingProgramSoundTrackVolume.Id = 101;
            this.PlayImprintingProgramSoundTrackVolume.Name = "PlayImprintingProgramSoundTrackVolume";
            this.PlayImprintingProgramSoundTrackVolume.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.PlayImprintingProgramSoundTrackVolume.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PlayImprintingProgramSoundTrackVolume_ItemClick);
            // 
            // BurningMenu
            // 
            this.BurningMenu.Caption = "Burning";
            this.BurningMenu.Glyph = global::Voice_Analysis.Properties.Resources.editshred;
            this.BurningMenu.Id = 28;
            this.BurningMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.BurnAudioProgram),
            new DevExpress.XtraBars.LinkPersistInfo(this.BurnImprintingProgram)});
            this.BurningMenu.Name = "BurningMenu";
            this.BurningMenu.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // BurnAudioProgram
            // 
            this.BurnAudioProgram.Caption = "Burn Audio Program";
            this.BurnAudioProgram.Glyph = global::Voice_Analysis.Properties.Resources.artsenvironment;
            this.BurnAudioProgram.Id = 14;
            this.BurnAudioProgram.Name = "BurnAudioProgram";
            this.BurnAudioProgram.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.BurnAudioProgram.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BurnTherapy_ItemClick);
            // 
            // BurnImprintingProgram
            // 
            this.BurnImprintingProgram.Caption = "Burn Imprinting Program";
            this.BurnImprintingProgram.Glyph = global::Voice_Analysis.Properties.Resources.filenew;
            this.BurnImprintingProgram.Id = 13;
            this.BurnImprintingProgram.Name = "BurnImprintingProgram";
            this.BurnImprintingProgram.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BurnImprint_ItemClick);
            // 
            // SaingMenu
            // 
            this.SaingMenu.Caption = "Saving";
            this.SaingMenu.Glyph = global::Voice_Analysis.Properties.Resources.filesave;
            this.SaingMenu.Id = 29;
            this.SaingMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem4),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSaveMiniToneup)});
            this.SaingMenu.Name = "SaingMenu";
            this.SaingMenu.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barSubItem4
            // 
            this.barSubItem4.Caption = "Save Audio Program";
            this.barSubItem4.Glyph = global::Voice_Analysis.Properties.Resources.filesaveas;
            this.barSubItem4.Id = 70;
            this.barSubItem4.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSaveAudioAsWAV),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSaveAudioAsMP3)});
            this.barSubItem4.Name = "barSubItem4";
            // 
            // barSaveAudioAsWAV
            // 
            this.barSaveAudioAsWAV.Caption = "Save as WAV";
            this.barSaveAudioAsWAV.Glyph = global::Voice_Analysis.Properties.Resources.filesave;
            this.barSaveAudioAsWAV.Id = 71;
            this.barSaveAudioAsWAV.Name = "barSaveAudioAsWAV";
            this.barSaveAudioAsWAV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSaveAudioAsWAV_ItemClick);
            // 
            // barSaveAudioAsMP3
            // 
            this.barSaveAudioAsMP3.Caption = "Save as MP3";
            this.barSaveAudioAsMP3.Glyph = global::Voice_Analysis.Properties.Resources.filesave;
            this.barSaveAudioAsMP3.Id = 4;
            this.barSaveAudioAsMP3.Name = "barSaveAudioAsMP3";
            this.barSaveAudioAsMP3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSaveAudioAsMP3_ItemClick);
            // 
            // barSaveMiniToneup
            // 
            this.barSaveMiniToneup.Caption = "Save Imprinting Program";
            this.barSaveMiniToneup.Glyph = global::Voice_Analysis.Properties.Resources.filesaveas;
            this.barSaveMiniToneup.Id = 73;
            this.barSaveMiniToneup.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSaveToneupAsWAV),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSaveToneupAsMP3)});
            this.barSaveMiniToneup.Name = "barSaveMiniToneup";
            // 
            // barSaveToneupAsWAV
            // 
            this.barSaveToneupAsWAV.Caption = "Save as WAV";
            this.barSaveToneupAsWAV.Glyph = global::Voice_Analysis.Properties.Resources.filesave;
            this.barSaveToneupAsWAV.Id = 74;
            this.barSaveToneupAsWAV.Name = "barSaveToneupAsWAV";
            this.barSaveToneupAsWAV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSaveToneupAsWAV_ItemClick);
            // 
            // barSaveToneupAsMP3
            // 
            this.barSaveToneupAsMP3.Caption = "Save as MP3";
            this.barSaveToneupAsMP3.Glyph = global::Voice_Analysis.Properties.Resources.filesave;
            this.barSaveToneupAsMP3.Id = 75;
            this.barSaveToneupAsMP3.Name = "barSaveToneupAsMP3";
            this.barSaveToneupAsMP3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSaveToneupAsMP3_ItemClick);
            // 
            // ShowMaskEditor
            // 
            this.ShowMaskEditor.Caption = "Audio Mixes";
            this.ShowMaskEditor.Glyph = global::Voice_Analysis.Properties.Resources.misc;
            this.ShowMaskEditor.Id = 39;
            this.ShowMaskEditor.Name = "ShowMaskEditor";
            this.ShowMaskEditor.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ShowMaskEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.MaskEditor_ItemClick);
            // 
            // WebMenu
            // 
            this.WebMenu.Caption = "Help";
            this.WebMenu.Glyph = global::Voice_Analysis.Properties.Resources.ledblue;
            this.WebMenu.Id = 23;
            this.WebMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ShowSER),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem11)});
            this.WebMenu.Name = "WebMenu";
            // 
            // ShowSER
            // 
            this.ShowSER.Caption = "Quantum Sound Therapy";
            this.ShowSER.Glyph = SmallIcons.gohome;
            this.ShowSER.Id = 33;
            this.ShowSER.Name = "ShowSER";
            this.ShowSER.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ShowSER.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowSER_ItemClick);
            // 
            // barButtonItem11
            // 
            this.barButtonItem11.Caption = "Online Help";
            this.barButtonItem11.Glyph = global::Voice_Analysis.Properties.Resources.rebuild;
            this.barButtonItem11.Id = 65;
            this.barButtonItem11.Name = "barButtonItem11";
            this.barButtonItem11.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem11_ItemClick);
            // 
            // ShowClientEditor
            // 
            this.ShowClientEditor.Caption = "Client Editor";
            this.ShowClientEditor.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.ShowClientEditor.Glyph = global::Voice_Analysis.Properties.Resources.editpaste;
            this.ShowClientEditor.Id = 43;
            this.ShowClientEditor.Name = "ShowClientEditor";
            this.ShowClientEditor.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ShowClientEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ShowClientEditor_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(827, 26);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 426);
            this.barDockControlBottom.Size = new System.Drawing.Size(827, 26);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 26);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 400);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(827, 26);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 400);
            // 
            // StylesList
            // 
            this.StylesList.Caption = "Skin List";
            this.StylesList.Glyph = global::Voice_Analysis.Properties.Resources.filenew;
            this.StylesList.Id = 0;
            this.StylesList.Name = "StylesList";
            this.StylesList.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.StylesList.Strings.AddRange(new object[] {
            "Caramel",
            "Coffee",
            "London Liquid Sky",
            "Liquid Sky",
            "The Asphalt World",
            "Stardust",
            "Money Twins"});
            this.StylesList.ListItemClick += new DevExpress.XtraBars.ListItemClickEventHandler(this.StylesList_ListItemClick);
            // 
            // WindowStates
            // 
            this.WindowStates.Caption = "Window State";
            this.WindowStates.Glyph = global::Voice_Analysis.Properties.Resources.editshred;
            this.WindowStates.Id = 1;
            this.WindowStates.MenuAppearance.SideStrip.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.WindowStates.Name = "WindowStates";
            this.WindowStates.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.WindowStates.Strings.AddRange(new object[] {
            "Minimized",
            "Maximized",
            "Normal"});
            // 
            // IQubeVolume
            // 
            this.IQubeVolume.Caption = "IQube Volume";
            this.IQubeVolume.Glyph = global::Voice_Analysis.Properties.Resources.playsound;
            this.IQubeVolume.Id = 104;
            this.IQubeVolume.Name = "IQubeVolume";
            this.IQubeVolume.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.IQubeVolume.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.IQubeVolume_Click);
            // 
            // barButtonItem7
            // 
            this.barButtonItem7.Caption = "-";
            this.barButtonItem7.Id = 12;
            this.barButtonItem7.Name = "barButtonItem7";
            // 
            // HelpMenu
            // 
            this.HelpMenu.Caption = "Help";
            this.HelpMenu.Glyph = global::Voice_Analysis.Properties.Resources.help;
            this.HelpMenu.Id = 24;
            this.HelpMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4)});
            this.HelpMenu.Name = "HelpMenu";
            // 
            // barButtonItem4
            // 
            this.barButtonItem4.Caption = "Online Help";
            this.barButtonItem4.Glyph = global::Voice_Analysis.Properties.Resources.rebuild;
            this.barButtonItem4.Id = 53;
            this.barButtonItem4.Name = "barButtonItem4";
            this.barButtonItem4.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem4_ItemClick);
            // 
            // ToolsMenu
            // 
            this.ToolsMenu.Caption = "Tools";
            this.ToolsMenu.Glyph = global::Voice_Analysis.Properties.Resources.busy_twirl2_1;
            this.ToolsMenu.Id = 25;
            this.ToolsMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.RemoveCustomizations),
            new DevExpress.XtraBars.LinkPersistInfo(this.ShowOptions),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem5)});
            this.ToolsMenu.Name = "ToolsMenu";
            this.ToolsMenu.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // RemoveCustomizations
            // 
            this.RemoveCustomizations.Caption = "Remove Tool Customizations";
            this.RemoveCustomizations.Glyph = global::Voice_Analysis.Properties.Resources.editcut;
            this.RemoveCustomizations.Id = 32;
            this.RemoveCustomizations.Name = "RemoveCustomizations";
            this.RemoveCustomizations.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.RemoveCustomizations.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem8_ItemClick);
            // 
            // ShowOptions
            // 
            this.ShowOptions.Caption = "Options";
            this.ShowOptions.Glyph = global::Voice_Analysis.Properties.Resources.editcopy;
            this.ShowOptions.Id = 44;
            this.ShowOptions.Name = "ShowOptions";
            this.ShowOptions.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barButtonItem5
            // 
            this.barButtonItem5.Caption = "Manage Samples";
            this.barButtonItem5.Glyph = global::Voice_Analysis.Properties.Resources.cd;
            this.barButtonItem5.Id = 54;
            this.barButtonItem5.Name = "barButtonItem5";
            this.barButtonItem5.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItem5.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem5_ItemClick_1);
            // 
            // SaveAudioProgram
            // 
            this.SaveAudioProgram.Caption = "Save Audio Program";
            this.SaveAudioProgram.Glyph = global::Voice_Analysis.Properties.Resources.filesave;
            this.SaveAudioProgram.Id = 30;
            this.SaveAudioProgram.Name = "SaveAudioProgram";
            this.SaveAudioProgram.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.SaveAudioProgram.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem5_ItemClick);
            // 
            // SaveImprintingProgram
            // 
            this.SaveImprintingProgram.Caption = "Save Mini Toneup";
            this.SaveImprintingProgram.Glyph = global::Voice_Analysis.Properties.Resources.save_all;
            this.SaveImprintingProgram.Id = 31;
            this.SaveImprintingProgram.Name = "SaveImprintingProgram";
            this.SaveImprintingProgram.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.SaveImprintingProgram.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SaveImprintingProgram_ItemClick);
            // 
            // CheckForOrders
            // 
            this.CheckForOrders.Caption = "Check for Orders";
            this.CheckForOrders.Glyph = SmallIcons.kmail;
            this.CheckForOrders.Id = 34;
            this.CheckForOrders.Name = "CheckForOrders";
            this.CheckForOrders.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barEditItem1
            // 
            this.barEditItem1.Caption = "Volume";
            this.barEditItem1.Edit = this.repositoryItemPopupContainerEdit1;
            this.barEditItem1.Id = 42;
            this.barEditItem1.Name = "barEditItem1";
            // 
            // repositoryItemPopupContainerEdit1
            // 
            this.repositoryItemPopupContainerEdit1.AutoHeight = false;
            this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            this.repositoryItemPopupContainerEdit1.PopupSizeable = false;
            this.repositoryItemPopupContainerEdit1.ShowPopupCloseButton = false;
            this.repositoryItemPopupContainerEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // BurnSample
            // 
            this.BurnSample.Caption = "Burn Sample";
            this.BurnSample.Id = 45;
            this.BurnSample.Name = "BurnSample";
            this.BurnSample.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BurnSample_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 46;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // StopButton
            // 
            this.StopButton.Id = 76;
            this.StopButton.Name = "StopButton";
            // 
            // BurnMaskAudio
            // 
            this.BurnMaskAudio.Caption = "Burn Audio Mixed Program";
            this.BurnMaskAudio.Glyph = global::Voice_Analysis.Properties.Resources.cd;
            this.BurnMaskAudio.Id = 51;
            this.BurnMaskAudio.Name = "BurnMaskAudio";
            this.BurnMaskAudio.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.BurnMaskAudio.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BurnMaskAudio_ItemClick);
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "Voice Analysis Web Site";
            this.barButtonItem3.Glyph = global::Voice_Analysis.Properties.Resources.artsaudiomanager;
            this.barButtonItem3.Id = 5;
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
            // 
            // barSubItem1
            // 
            this.barSubItem1.Caption = "Capture Intent";
            this.barSubItem1.Id = 55;
            this.barSubItem1.Name = "barSubItem1";
            // 
            // barButtonItem6
            // 
            this.barButtonItem6.Caption = "Reduction Analysis";
            this.barButtonItem6.Glyph = global::Voice_Analysis.Properties.Resources._2downarrow;
            this.barButtonItem6.Id = 57;
            this.barButtonItem6.Name = "barButtonItem6";
            // 
            // barSubItem2
            // 
            this.barSubItem2.Caption = "Save MP3";
            this.barSubItem2.Id = 58;
            this.barSubItem2.Name = "barSubItem2";
            // 
            // saveMP3mnu
            // 
            this.saveMP3mnu.Id = 63;
            this.saveMP3mnu.Name = "saveMP3mnu";
            this.saveMP3mnu.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // saveWAVmnu
            // 
            this.saveWAVmnu.Id = 64;
            this.saveWAVmnu.Name = "saveWAVmnu";
            this.saveWAVmnu.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barSaveAsMP3
            // 
            this.barSaveAsMP3.Caption = "Save as MP3";
            this.barSaveAsMP3.Glyph = global::Voice_Analysis.Properties.Resources.filesave;
            this.barSaveAsMP3.Id = 6;
            this.barSaveAsMP3.Name = "barSaveAsMP3";
            this.barSaveAsMP3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem9_ItemClick);
            // 
            // barButtonItem10
            // 
            this.barButtonItem10.Caption = "Save as WAV";
            this.barButtonItem10.Id = 62;
            this.barButtonItem10.Name = "barButtonItem10";
            this.barButtonItem10.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem10_ItemClick);
            // 
            // barSaveAsWav
            // 
            this.barSaveAsWav.Caption = "Save as WAV";
            this.barSaveAsWav.Glyph = Properties.Resources.filesave;
            this.barSaveAsWav.Id = 67;
            this.barSaveAsWav.Name = "barSaveAsWav";
            // 
            // barButtonItem9
            // 
            this.barButtonItem9.Caption = "barButtonItem9";
            this.barButtonItem9.Id = 68;
            this.barButtonItem9.Name = "barButtonItem9";
            // 
            // barSubItem3
            // 
            this.barSubItem3.Caption = "Save as WAV";
            this.barSubItem3.Id = 69;
            this.barSubItem3.Name = "barSubItem3";
            // 
            // barSaveMixedAudio
            // 
            this.barSaveMixedAudio.Id = 79;
            this.barSaveMixedAudio.Name = "barSaveMixedAudio";
            // 
            // barSaveMixAsWAV
            // 
            this.barSaveMixAsWAV.Caption = "Save as WAV";
            this.barSaveMixAsWAV.Glyph = Properties.Resources.filesave;
            this.barSaveMixAsWAV.Id = 8;
            this.barSaveMixAsWAV.Name = "barSaveMixAsWAV";
            this.barSaveMixAsWAV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSaveMixAsWAV_ItemClick);
            // 
            // barSaveMixAsMP3
            // 
            this.barSaveMixAsMP3.Caption = "Save as MP3";
            this.barSaveMixAsMP3.Glyph = Properties.Resources.filesave;
            this.barSaveMixAsMP3.Id = 9;
            this.barSaveMixAsMP3.Name = "barSaveMixAsMP3";
            this.barSaveMixAsMP3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSaveMixAsMP3_ItemClick);
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Money Twins";
            // 
            // analysisControl1
            // 
            this.analysisControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.analysisControl1.Location = new System.Drawing.Point(0, 26);
            this.analysisControl1.Name = "analysisControl1";
            this.analysisControl1.Size = new System.Drawing.Size(827, 400);
            this.analysisControl1.TabIndex = 4;
            this.analysisControl1.Visible = false;
            // 
            // MainFormContainer
            // 
            this.BackgroundImage = global::Voice_Analysis.Properties.Resources.Radjehuty_1095855775;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.analysisControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.Name = "MainFormContainer";
            this.Size = new System.Drawing.Size(827, 452);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Any text other than the three known names keeps modeValue at 0, so the stored mode is
        /// always 0, 1 or 2.
        /// </summary>
        private void WaveformSelector_EditValueChanged(object sender, EventArgs e)
        {
            string selectedMode = WaveformSelector.EditValue as string;
            int modeValue = 0; // Default to Standard
            
            switch (selectedMode)
            {
                case "Standard":
                    modeValue = 0;
                    break;
                case "Golden Six":
                    modeValue = 1;
                    break;
                case "Legacy":
                    modeValue = 2;
                    break;
            }
            
            // Saved at once, so the choice survives a restart even if the application exits
            // abnormally later.
            Settings1.Default.WaveformGenerationMode = modeValue;
            Settings1.Default.Save();
        }

        private void LastAudioMenu_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Uses only the first entry FileTracker returns; an empty list gives null and the
            // handler quits.
            var trackedFile = FileTracker.Instance.GetTrackedFiles().FirstOrDefault();

            if (trackedFile == null || string.IsNullOrWhiteSpace(trackedFile.FilePath))
            {
                return;
            }

            // FilePath holds the folder and FileName the name. Example: "dir" and "a.wav" become
            // "dir\a.wav".
            string filePath = Path.Combine(trackedFile.FilePath,trackedFile.FileName);
            OpenFileLocationAndSelect(filePath);
        }

        private void SavedAudioProgramsMenu_ItemClick(object sender, ItemClickEventArgs e)
        {
            List<TrackedFile> trackedFiles = FileTracker.Instance.GetTrackedFiles();
         
            // Clears the list first so repeated opening does not duplicate rows.
            savedAudioProgramsControl.listView.Items.Clear(); // Clear existing items

            foreach (var trackedFile in trackedFiles)
            {
                // Entries missing either part of the path are left out because no full path can be
                // built from them.
                if (!string.IsNullOrEmpty(trackedFile.FilePath) && !string.IsNullOrEmpty(trackedFile.FileName))
                {
                    savedAudioProgramsControl.AddTrackedFileToListView(trackedFile);
                }
            }
            savedAudioProgramsControl.Visible = true;
        }

        /// <summary>
        /// Opens Windows Explorer with the /select switch, which opens the containing folder with
        /// the file highlighted; the path is quoted so spaces survive.
        /// </summary>
        public void OpenFileLocationAndSelect(string filePath)
        {
            if (File.Exists(filePath))
            {
                System.Diagnostics.Process.Start("explorer.exe", $"/select,\"{filePath}\"");   
            }
            else
            {
                MessageBox.Show("File not found.",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExportResults_Click(object sender, ItemClickEventArgs e)
        {
            // Results exist only once VAApplication.Analyzer is set; without it the user gets the
            // no-sample message.
            if (VAApplication.Analyzer == null)
            {
                VAApplication.ShowMessage(Strings.NoSample, null, null);
                return;
            }

            GeneratePDF();
        }

        private void GeneratePDF()
        {
        }

        /// <summary>
        /// Stores the selector's display text; the constructor later matches it against mask
        /// ToString() values on start.
        /// </summary>
        private void SetAsDefaultMix_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (MaskSelector.EditValue.ToString() != null && MaskSelector.EditValue.ToString() != string.Empty)
            {
                string value = MaskSelector.EditValue.ToString();
                Settings1.Default.DefaultMix = value;
                Settings1.Default.Save();
            }
        }
        

        private void barSaveMixAsWAV_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The format flag is set before SaveMixedAudio is called so the choice is already in
            // place when it runs.
            HelperClass.IsMP3 = false;
            if (MaskSelector.EditValue.ToString() != "")
            {               
                VAApplication.SaveMixedAudio(MaskSelector.EditValue.ToString());
            }
            else
            {
                // With no selection the mix defaults to "Whales", and QuickPlayMaskDef is left at
                // that value afterwards.
                VAApplication.QuickPlayMaskDef = "Whales";
                VAApplication.SaveMixedAudio(VAApplication.QuickPlayMaskDef);
            }
        } 

        private void barSaveMixAsMP3_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Same as the WAV variant, with the shared flag set for MP3 output.
            HelperClass.IsMP3 = true;
            if (MaskSelector.EditValue.ToString() != "")
            {               
                VAApplication.SaveMixedAudio(MaskSelector.EditValue.ToString()); 
             }
            else
            {
                VAApplication.QuickPlayMaskDef = "Whales";
                VAApplication.SaveMixedAudio(VAApplication.QuickPlayMaskDef);
            }
        }

        private void barSaveMixedAudio_ItemClick(object sender, ItemClickEventArgs e)
        {
            
        }                  

        private void IQubeVolume_Click(object sender, ItemClickEventArgs e)
        {
        
        }

        /// <summary>
        /// The three fixed quick mixes share one pattern: clear IsImprint, name the mix, start it,
        /// then show the same name in the selector so later Play or Repeat clicks route back here.
        /// </summary>
        private void PlayOM_Click(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsImprint = false;
            VAApplication.QuickPlayMaskDef = "Eternal OM";
            VAApplication.PlayQuickMask();
            MaskSelector.EditValue = "Eternal OM";
        }

        private void PlaySurf_Click(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsImprint = false;
            VAApplication.QuickPlayMaskDef = "Surf";
            VAApplication.PlayQuickMask();
            MaskSelector.EditValue = "Surf";
        }

        private void PlayWhales_Click(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsImprint = false;
            VAApplication.QuickPlayMaskDef = "Whales";
            VAApplication.PlayQuickMask();
            MaskSelector.EditValue = "Whales";
        }

        private void SaveResults_ItemClick(object sender, ItemClickEventArgs e)
        {
            VAApplication.SaveResultPDF();
        }

        /// <summary>
        /// IsImprint is set before playback starts so the imprinting variant is selected.
        /// </summary>
        private void PlayImprintingProgramSoundTrackVolume_ItemClick(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsImprint = true;
            VAApplication.PlayImprintingAudio();
            
        }

        private void BurnSoundTrackVolumeTherapy_Click(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            VAApplication.BurnPreparation();
        }

        /// <summary>
        /// Plays the plain audio program path with IsImprint cleared, hiding results first.
        /// </summary>
        private void PlayAudioProgramSoundTrackVolume_ItemClick(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsImprint = false;
            analysisControl1.Visible = false;
            VAApplication.PlayAudioProgramSoundTrackVolume();
        }                  

        private void RefreshAnalysis()
        {
            this.analysisControl1.InvalidatePreview();
        }

        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
        }                 

        /// <summary>
        /// async void because it is a UI event handler; the whole body sits in try/catch so a
        /// failed check or device query shows a message rather than escaping the handler.
        /// </summary>
        private async void CaptureSample_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Add CAPTCHA check at the start of the method
                if (!await CaptchaGate.EnsureSessionAllowedAsync(this))
                {
                    return;
                }
                
                var appData = AppDataManager.Instance.GetAppData();
                
                // Use instance method through Instance property
                var (isDeactivated, _, _) = await TrackerService.Instance.CheckDeactivation(appData);
                
                // App data is read again after the await so a deactivated flag stored during the
                // check is also honored, besides the returned value.
                var latestAppData = AppDataManager.Instance.GetAppData();
                if (isDeactivated || (latestAppData != null && latestAppData.IsDeactivated))
                {
                    MessageBox.Show(
                        "Your software has been deactivated by the administrator. Please contact support@garrotec.com for support.",
                        "Quantum Sound Therapy - Deactivated",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // Set before recording starts so the capture routine knows this is a vowel sample.
                HelperClass.CaptureType = "Vowel";

                // NAudio's count of input devices; zero means no microphone is available.
                int deviceCount = WaveIn.DeviceCount;

                // Get information about all devices
                for (int device = 0; device < deviceCount; device++)
                {
                    WaveInCapabilities capabilities = WaveIn.GetCapabilities(device);
                }

                if (deviceCount >= 1)
                {
                    analysisControl1.Visible = false;
                    VAApplication.TakeSample();
                }
                else
                {
                    DialogResult result = MessageBox.Show("Connect your microphone to create vowel sample",
                        "Please Try Again",
                        MessageBoxButtons.RetryCancel,
                        MessageBoxIcon.Warning);

                    // Retry counts the devices once more; a second failure shows a final error,
                    // and Cancel only shows a message and leaves the results hidden.
                    if (result == DialogResult.Retry)
                    {
                        deviceCount = WaveIn.DeviceCount;

                        // Get information about all devices
                        for (int device = 0; device < deviceCount; device++)
                        {
                            WaveInCapabilities capabilities = WaveIn.GetCapabilities(device);
                        }

                        if (deviceCount >= 1)
                        {
                            analysisControl1.Visible = false;
                            VAApplication.TakeSample();
                        }
                        else
                        {
                            MessageBox.Show("Please connect microphone and try again",
                                "No microphone found", MessageBoxButtons.OK,MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Connect your headphone and try again",
                            "Connect microphone", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        analysisControl1.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                
                // Show a more user-friendly message to the software user
                MessageBox.Show(
                    "An unexpected error occurred. Please check your microphone connection or contact support.",
                    "Quantum Sound Therapy - Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Hides any visible results before starting so stale output is not shown while the new
        /// analysis runs.
        /// </summary>
        private void BeginAnalysis_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (analysisControl1.Visible == true)
            {
                analysisControl1.Visible = false;
            }

            VAApplication.AnalyzeAsync();
        }

        /// <summary>
        /// Only shows results when an analyzer exists; nothing is computed here.
        /// </summary>
        private void ViewAnalysis_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (VAApplication.Analyzer == null)
            {
                VAApplication.ShowMessage(Strings.NoSample, null, null);
                return;
            }

            this.analysisControl1.Visible = true;
        }

        /// <summary>
        /// IsRepeating is left as the caller set it: Play clears it, Repeat sets it.
        /// </summary>
        private void PlayAnalysis_ItemClick(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsImprint = false;
            analysisControl1.Visible = false;

            VAApplication.PlayAudioProgram();
        }

        /// <summary>
        /// The directory context is set before the call so the open routine works in the sample
        /// folder.
        /// </summary>
        private void OpenSample_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            FileContext.SetContext(FileContext.DirectoryContext.Sample);
            VAApplication.OpenSample();
        }

        /// <summary>
        /// Same context rule as opening: samples are saved under the sample folder.
        /// </summary>
        private void SaveSample_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            FileContext.SetContext(FileContext.DirectoryContext.Sample);
            VAApplication.SaveSample();
        }

        /// <summary>
        /// Plays VAApplication.CurrentSample; this is the Sampling menu's Play Sample item.
        /// </summary>
        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Plays the sound that was recorded
            VAApplication.PlaySampleStream(VAApplication.CurrentSample);
        }

        /// <summary>
        /// Audio programs go under the audio folder context before saving.
        /// </summary>
        private void barButtonItem5_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            FileContext.SetContext(FileContext.DirectoryContext.Audio);
            VAApplication.SaveAudioProgram();
        }

        private void StylesList_ListItemClick(object sender, ListItemClickEventArgs e)
        {
        }

        /// <summary>
        /// "None" burns the plain program (argument false); any other selection goes through
        /// BurnMaskAudio_ItemClick, which records the mix name and burns with the mix (true).
        /// </summary>
        private void BurnTherapy_ItemClick(object sender, ItemClickEventArgs e)
        {
         
            if (MaskSelector.EditValue.ToString() == "None")
            {
                analysisControl1.Visible = false;
                
                VAApplication.ShowAudioBurnerDialog(false);
            }
            else
            {
                analysisControl1.Visible = false;
                BurnMaskAudio_ItemClick(sender, e);
            }

        }        

        /// <summary>
        /// Only deletes the layout file; the current layout stays until restart, when the
        /// constructor no longer finds a file to restore.
        /// </summary>
        private void barButtonItem8_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (File.Exists(Settings1.Default.ToolbarCustomizeFile) == true)
            {
                File.Delete(Settings1.Default.ToolbarCustomizeFile);
                VAApplication.ShowMessage(Strings.ToolChange, null, null);
            }
        }

        /// <summary>
        /// Hides results and opens the imprint burner dialog.
        /// </summary>
        private void BurnImprint_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            VAApplication.ShowImprintBurnerDialog();
        }

        private void EnterClientDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            Form clientDetails = new ClientEditor();
            clientDetails.Show();
        }

        private void PrintResults_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            VAApplication.PrintAnalysis();
        }                             

        /// <summary>
        /// The address comes from settings and is opened through the Windows shell, which hands it
        /// to the default handler.
        /// </summary>
        private void ShowSER_ItemClick(object sender, ItemClickEventArgs e)
        {
            var shell = new ShellClass();
            shell.Open(Settings1.Default.SoundEnergyURL);
        }

        /// <summary>
        /// Exit is refused while VAApplication.Player is non-null, so the user must stop playback
        /// first.
        /// </summary>
        private void Exit_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (VAApplication.Player != null)
            {
                VAApplication.ShowMessage("Please stop playing prior to exiting application.", null, null);
                return;
            }

            VAApplication.ExitApplication();
        }

        /// <summary>
        /// Opens the mix editor modeless and on top of other windows, unlike MaskEditor_ItemClick.
        /// </summary>
        private void CreateMask_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            Form maskEditor = new MaskEditor
            {
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterParent,
                TopMost = true
            };
            maskEditor.Show();
        }

        /// <summary>
        /// Modal: the code waits in ShowDialog until the editor closes, then disposes it, since a
        /// form closed after ShowDialog is not disposed for you.
        /// </summary>
        private void MaskEditor_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            Form maskEditor = new MaskEditor();
            maskEditor.ShowInTaskbar = false;
            maskEditor.StartPosition = FormStartPosition.CenterParent;
            maskEditor.ShowDialog();
            maskEditor.Dispose();
        }

        /// <summary>
        /// The toolbar's Stop: clears the repeat flag, stops playback, then releases the stream, in
        /// that order. Repeat also calls it to stop before restarting.
        /// </summary>
        private void barButtonItem8_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsRepeating = false;
            VAApplication.StopPlaying();
            VAApplication.DisposeStream();
        }

        /// <summary>
        /// Modal client editor; the menu item is set to never be visible in the designer.
        /// </summary>
        private void ShowClientEditor_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            Form clientEditor = new ClientEditor();
            clientEditor.ShowInTaskbar = false;
            clientEditor.StartPosition = FormStartPosition.CenterParent;
            clientEditor.ShowDialog();
        }

        /// <summary>
        /// IsImprint is set before PlayImprintProgram so playback takes the imprint path.
        /// </summary>
        private void PlayImprintingProgram_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            HelperClass.IsImprint = true;
            VAApplication.PlayImprintProgram();
        }        

        private void BurnSample_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            VAApplication.ShowSampleBurnerDialog();
        }

        /// <summary>
        /// Imprint programs are saved under the imprint folder context.
        /// </summary>
        private void SaveImprintingProgram_ItemClick(object sender, ItemClickEventArgs e)
        {
            FileContext.SetContext(FileContext.DirectoryContext.Imprint);
            VAApplication.SaveImprintProgram();
        }

        private void ShowRipper_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            Form f = new RippingDialog();
            f.ShowInTaskbar = false;
            f.StartPosition = FormStartPosition.CenterParent;
            f.ShowDialog();
        }

        private void HideResults_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
        }        

        /// <summary>
        /// Plays whichever mix is selected by passing its display text as QuickPlayMaskDef;
        /// PlayButton and RepeatButton fall back here for any mix other than the three fixed ones.
        /// </summary>
        private void barButtonItem2_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsImprint = false;
            analysisControl1.Visible = false;

            VAApplication.QuickPlayMaskDef = MaskSelector.EditValue.ToString();
            VAApplication.PlayQuickMask();
        }

        /// <summary>
        /// Records the selected mix name before opening the burner with the mix option set.
        /// </summary>
        private void BurnMaskAudio_ItemClick(object sender, ItemClickEventArgs e)
        {
            analysisControl1.Visible = false;
            VAApplication.QuickPlayMaskDef = MaskSelector.EditValue.ToString();
            VAApplication.ShowAudioBurnerDialog(true);
        }                           

        /// <summary>
        /// These shell handlers open addresses read from settings; two help items use the same
        /// WebHelpURL.
        /// </summary>
        private void barButtonItem3_ItemClick(object sender, ItemClickEventArgs e)
        {
            var shell = new ShellClass();
            shell.Open(Settings1.Default.VoiceAnalysisURL);
        }

        private void barButtonItem4_ItemClick(object sender, ItemClickEventArgs e)
        {
            var shell = new ShellClass();
            shell.Open(Settings1.Default.WebHelpURL);
        }

        private void barButtonItem5_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            VAApplication.ManageSamples();
        }

        /// <summary>
        /// Mirrors CaptureSample_ItemClick: same gate, deactivation check and microphone retry, but
        /// marks the capture as "Affirmation" and records through TakeIntentSample.
        /// </summary>
        private async void CaptureIntent_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Add CAPTCHA check at the start of the method
                if (!await CaptchaGate.EnsureSessionAllowedAsync(this))
                {
                    return;
                }
                
                var appData = AppDataManager.Instance.GetAppData();
                
                // Use instance method through Instance property
                var (isDeactivated, _, _) = await TrackerService.Instance.CheckDeactivation(appData);
                
                var latestAppData = AppDataManager.Instance.GetAppData();
                if (isDeactivated || (latestAppData != null && latestAppData.IsDeactivated))
                {
                    MessageBox.Show(
                        "Your software has been deactivated by the administrator. Please contact support@garrotec.com for support.",
                        "Quantum Sound Therapy - Deactivated",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // Set before recording so the capture routine treats this as an affirmation
                // sample.
                HelperClass.CaptureType = "Affirmation";
                int deviceCount = WaveIn.DeviceCount;

                // Get information about all devices
                for (int device = 0; device < deviceCount; device++)
                {
                    WaveInCapabilities capabilities = WaveIn.GetCapabilities(device);
                }

                if (deviceCount >= 1)
                {
                    analysisControl1.Visible = false;
                    VAApplication.TakeIntentSample();
                }
                else
                {
                    DialogResult result = MessageBox.Show("Connect your microphone to create Affirmation sample",
                        "Please Try Again",
                        MessageBoxButtons.RetryCancel,
                        MessageBoxIcon.Warning);

                    // One retry re-counts the devices; Cancel shows a message and records nothing.
                    if (result == DialogResult.Retry)
                    {
                        deviceCount = WaveIn.DeviceCount;

                        // Get information about all devices
                        for (int device = 0; device < deviceCount; device++)
                        {
                            WaveInCapabilities capabilities = WaveIn.GetCapabilities(device);
                        }

                        if (deviceCount >= 1)
                        {
                            analysisControl1.Visible = false;
                            VAApplication.TakeIntentSample();
                        }
                        else
                        {
                            MessageBox.Show("Please connect microphone and try again",
                                "No microphone found", MessageBoxButtons.OK,MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Connect your headphone and try again",
                            "Connect microphone", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        analysisControl1.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                
                // Show a more user-friendly message to the software user
                MessageBox.Show(
                    "An unexpected error occurred. Please check your microphone connection or contact support.",
                    "Quantum Sound Therapy - Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Saves the audio program as MP3; false picks the non-imprint program, as in
        /// barSaveAudioAsMP3_ItemClick.
        /// </summary>
        private void barButtonItem9_ItemClick(object sender, ItemClickEventArgs e)
        {
            VAApplication.SaveAudioProgramAsMP3(false);
        }

        private void barButtonItem10_ItemClick(object sender, ItemClickEventArgs e)
        {
            VAApplication.SaveAudioProgram();
        }

        private void barButtonItem11_ItemClick(object sender, ItemClickEventArgs e)
        {
            var shell = new ShellClass();
            shell.Open(Settings1.Default.WebHelpURL);
        }

        /// <summary>
        /// Stops as the toolbar's Stop does, so playback through waveOut ends too.
        /// </summary>
        private void barButtonItem12_ItemClick(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsRepeating = false;
            VAApplication.StopPlaying();
            VAApplication.DisposeStream();
        }

        /// <summary>
        /// The four save items pair the IsImprint flag with the same boolean argument: false for
        /// the audio program and true for the imprinting program, in WAV or MP3.
        /// </summary>
        private void barSaveAudioAsWAV_ItemClick(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsImprint=false;
            VAApplication.SaveAudioProgramAsWAV(false);
        }

        private void barSaveAudioAsMP3_ItemClick(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsImprint=false;
            VAApplication.SaveAudioProgramAsMP3(false);
        }

        private void barSaveToneupAsWAV_ItemClick(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsImprint=true;
            VAApplication.SaveAudioProgramAsWAV(true);
        }

        private void barSaveToneupAsMP3_ItemClick(object sender, ItemClickEventArgs e)
        {
            HelperClass.IsImprint=true;
            VAApplication.SaveAudioProgramAsMP3(true);
        }

        /// <summary>
        /// Routing by selector text: "" or "None" plays the plain program, "Whales", "Surf" and
        /// "Eternal OM" use their quick handlers, and any other name goes to
        /// barButtonItem2_ItemClick_1. Example: a mix named "Rain" plays through the generic mix
        /// path.
        /// </summary>
        private void PlayButton_ItemClick(object sender, ItemClickEventArgs e)
        {
           HelperClass.IsRepeating=false;
           if (MaskSelector.EditValue.ToString() == "" ||
                 MaskSelector.EditValue.ToString() == "None")
           {
               PlayAnalysis_ItemClick(sender, e);
           }
           else
           {
               if (MaskSelector.EditValue.ToString() != "")
               {
                   if (MaskSelector.EditValue.ToString() == "Whales")
                   {
                       PlayWhales_Click(sender, e);
                   }
                   else if (MaskSelector.EditValue.ToString() == "Surf")
                   {
                       PlaySurf_Click(sender, e);
                   }
                   else if (MaskSelector.EditValue.ToString() == "Eternal OM")
                   {
                       PlayOM_Click(sender, e);
                   }
                   else
                   {
                       barButtonItem2_ItemClick_1(sender, e);
                   }                   
               }
           }
        }

        /// <summary>
        /// Ends an active waveOut playback before setting up repeat, so the restart below does not
        /// overlap it.
        /// </summary>
        private void RepeatButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (VAApplication.WaveOut != null)
            {
                if (VAApplication.WaveOut.PlaybackState == PlaybackState.Playing)
                {
                    VAApplication.DisposeStream();
                }
            }

            // A one-second timer drives repeats; its handler is removed before being added so
            // repeated clicks leave exactly one subscription.
            VAApplication.RepeatTimer.Enabled = true;
            VAApplication.RepeatTimer.Tick -= VAApplication.RepeatTimer_Tick;
            VAApplication.RepeatTimer.Tick += VAApplication.RepeatTimer_Tick;
            VAApplication.RepeatTimer.Interval = 1000;
            HelperClass.IsRepeating = true;

            // If a player exists, playback is stopped through the toolbar Stop handler first; both
            // branches then pick the source with the same routing as PlayButton_ItemClick.
            if (VAApplication.Player != null)
            {
                barButtonItem8_ItemClick_1(sender, e);
                if (MaskSelector.EditValue.ToString() == "" ||
                    MaskSelector.EditValue.ToString() == "None")
                {
                    PlayAnalysis_ItemClick(sender, e);
                }
                else
                {
                    if (MaskSelector.EditValue.ToString() != "")
                    {
                        if (MaskSelector.EditValue.ToString() == "Whales")
                        {
                            PlayWhales_Click(sender, e);
                        }
                        else if (MaskSelector.EditValue.ToString() == "Surf")
                        {
                            PlaySurf_Click(sender, e);
                        }
                        else if (MaskSelector.EditValue.ToString() == "Eternal OM")
                        {
                            PlayOM_Click(sender, e);
                        }
                        else
                        {
                            barButtonItem2_ItemClick_1(sender, e);
                        }
                    }
                }
            }
            else
            {
                if (MaskSelector.EditValue.ToString() == "" ||
                    MaskSelector.EditValue.ToString() == "None")
                {
                    PlayAnalysis_ItemClick(sender, e);
                }
                else
                {
                    if (MaskSelector.EditValue.ToString() != "")
                    {
                        if (MaskSelector.EditValue.ToString() == "Whales")
                        {
                            PlayWhales_Click(sender, e);
                        }
                        else if (MaskSelector.EditValue.ToString() == "Surf")
                        {
                            PlaySurf_Click(sender, e);
                        }
                        else if (MaskSelector.EditValue.ToString() == "Eternal OM")
                        {
                            PlayOM_Click(sender, e);
                        }
                        else
                        {
                            barButtonItem2_ItemClick_1(sender, e);
                        }
                    }
                }
            }

        }
    }
}
