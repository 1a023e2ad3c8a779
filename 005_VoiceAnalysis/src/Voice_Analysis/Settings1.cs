/*
 * Typed access to the program's settings: each property reads or writes a named entry through the
 * settings indexer, and its DefaultSettingValue text is converted to the property type when no
 * stored value exists. Application-scoped entries have only getters and come from the
 * application's configuration. User-scoped ones (skin, default mix, open count and date, waveform
 * mode) also have setters, and changes made through them stay in memory on Default until Save
 * stores them for the current user.
 */
using System.Configuration;

namespace Voice_Analysis
{
    /// <summary>
    /// The program's settings, with their defaults; the user's choices are saved by Save().
    /// </summary>
    public sealed class Settings1 : ApplicationSettingsBase
    {
        /// <summary>
        /// SettingsBase.Synchronized marks the instance so that property access is locked for use
        /// from several threads, and it returns that same instance, so the cast back to Settings1
        /// succeeds; code should use Default rather than a new Settings1 so that changes and Save
        /// act on one shared object.
        /// </summary>
        public static Settings1 Default { get; } = (Settings1)Synchronized(new Settings1());

        [ApplicationScopedSetting]
        [DefaultSettingValue("8192")]
        public int AnalysisBufferSize
        {
            // The indexer key must match the property name exactly, or it throws
            // SettingsPropertyNotFoundException; the cast throws if the stored value is not an
            // int.
            get { return (int)this["AnalysisBufferSize"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("4096")]
        public int AnalysisBufferStep
        {
            // The default step is half the default buffer size (4096 of 8192); the two are read
            // separately, so changing one leaves the other as it is.
            get { return (int)this["AnalysisBufferStep"]; }
        }

        /// <summary>
        /// The default text is parsed by the Font type converter, so it must keep the family, size
        /// with unit, and optional style= form shown.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("Tahoma, 8.25pt")]
        public System.Drawing.Font ApplicationFont
        {
            get { return (System.Drawing.Font)this["ApplicationFont"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("10")]
        public int AudioSampleSize
        {
            get { return (int)this["AudioSampleSize"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool AutoAnalysis
        {
            get { return (bool)this["AutoAnalysis"]; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Money Twins")]
        public string CurrentSkinName
        {
            get { return (string)this["CurrentSkinName"]; }
            set { this["CurrentSkinName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("None")]
        public string DefaultMix
        {
            // The default is the literal text None, not null or an empty string, so a test for no
            // default mix must compare against that text.
            get { return (string)this["DefaultMix"]; }
            set { this["DefaultMix"] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Octaves")]
        public string DetailsHeaderText
        {
            get { return (string)this["DetailsHeaderText"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Tahoma, 7pt")]
        public System.Drawing.Font DisplayAxisFont
        {
            get { return (System.Drawing.Font)this["DisplayAxisFont"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Element Pairs")]
        public string ElementHeaderText
        {
            get { return (string)this["ElementHeaderText"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Element pairs of the voice")]
        public string ElementPairText
        {
            get { return (string)this["ElementPairText"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Tahoma, 9pt")]
        public System.Drawing.Font FooterFont
        {
            get { return (System.Drawing.Font)this["FooterFont"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:5080/")]
        public string GFBaseUrl
        {
            get { return (string)this["GFBaseUrl"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Tahoma, 14pt, style=Bold")]
        public System.Drawing.Font HeaderFont
        {
            get { return (System.Drawing.Font)this["HeaderFont"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Frequency Plot")]
        public string LinogramHeaderText
        {
            get { return (string)this["LinogramHeaderText"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("MaskDatabase.xml")]
        public string MaskDataBaseFile
        {
            get { return (string)this["MaskDataBaseFile"]; }
        }

        /// <summary>
        /// Filter strings are pipe-separated pairs of description and pattern for a file dialog's
        /// Filter; an odd number of parts makes setting Filter throw ArgumentException.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("WAV files (*.wav)|*.wav|All files (*.*)|*.*")]
        public string OpenAudioAnalysisFilter
        {
            get { return (string)this["OpenAudioAnalysisFilter"]; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int OpenCount
        {
            get { return (int)this["OpenCount"]; }
            set { this["OpenCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2000-01-01")]
        public System.DateTime OpenDate
        {
            get { return (System.DateTime)this["OpenDate"]; }
            set { this["OpenDate"] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("WAV files (*.wav)|*.wav|All files (*.*)|*.*")]
        public string OpenImprintAnalysisFilter
        {
            get { return (string)this["OpenImprintAnalysisFilter"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("MP3 files (*.mp3)|*.mp3|All files (*.*)|*.*")]
        public string OpenMP3Filter
        {
            get { return (string)this["OpenMP3Filter"]; }
        }

        /// <summary>
        /// There are three pairs here; a dialog's FilterIndex counts from 1, so index 1 selects the
        /// .sample pair and 2 selects the WAV pair.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("Sample files (*.sample)|*.sample|WAV files (*.wav)|*.wav|All files (*.*)|*.*")]
        public string OpenSampleFilter
        {
            get { return (string)this["OpenSampleFilter"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("WAV files (*.wav)|*.wav|All files (*.*)|*.*")]
        public string OpenWAVFilter
        {
            get { return (string)this["OpenWAVFilter"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Sonogram")]
        public string SonogramHeaderText
        {
            get { return (string)this["SonogramHeaderText"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("https://www.example.com/voice-analysis/sound-energy")]
        public string SoundEnergyURL
        {
            get { return (string)this["SoundEnergyURL"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("3")]
        public int TherapyOctaveLength
        {
            get { return (int)this["TherapyOctaveLength"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("12")]
        public int TherapyOctaveSilence
        {
            get { return (int)this["TherapyOctaveSilence"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Voice Analysis Results")]
        public string TitleHeaderText
        {
            get { return (string)this["TitleHeaderText"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Toolbar.xml")]
        public string ToolbarCustomizeFile
        {
            get { return (string)this["ToolbarCustomizeFile"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("https://www.example.com/voice-analysis")]
        public string VoiceAnalysisURL
        {
            get { return (string)this["VoiceAnalysisURL"]; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int WaveformGenerationMode
        {
            // A plain int with no range check, so any value assigned is kept and saved as it is.
            get { return (int)this["WaveformGenerationMode"]; }
            set { this["WaveformGenerationMode"] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("https://www.example.com/voice-analysis/help")]
        public string WebHelpURL
        {
            get { return (string)this["WebHelpURL"]; }
        }
    }
}
