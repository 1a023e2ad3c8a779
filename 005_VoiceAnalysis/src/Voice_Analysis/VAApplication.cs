/*
 * Holds the app's shared voice-analysis state in static members: the in-memory sample, the
 * Analyzer built from it, the playback objects and the progress forms. A sample is loaded by
 * OpenSample and analysed by Analyze on a worker thread; that thread and the save, buffer and burn
 * workers wait on analysisFlag before they read analyzer output. The analyzer's audio and
 * imprinting program streams are then played through WaveOutPlayer or NAudio outputs, converted to
 * WAV or MP3 by an external process, mixed with mask tracks, or passed to the current Burner. Each
 * long job starts a Thread, adds a new progress form's handler to a static delegate and shows that
 * form modally; the worker reports through the delegate and checks the form's cancelled flag.
 * Every operation keeps its dialog, streams and file paths in static fields, and the next
 * operation overwrites them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.Utils;
using Evolution.Burning;
using Evolution.StaticData;
using Evolution.Synthesis;
using Evolution.IO;
using Frameworks;
using Microsoft.Web.WebView2.WinForms;
using System.Drawing.Printing;
using Managers;
using System.Net.Http;
using System.Text.Json;
using NAudio.Wave;
using System.Runtime;
using System.Threading;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Extensions;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace Voice_Analysis
{
    public class VAApplication
    {
        public static string Foreground;
        public static bool IsDeveloperMode;
        
        #region PlayBack
        private static Sampler sampler;
        private static ImapiEngine engine;
        private static Burner currentBurner;
        /// <summary>
        /// Sample audio held in memory. Both OpenSample overloads dispose the old stream and
        /// replace it, and the analysis, save, play and burn paths read it.
        /// </summary>
        private static Stream currentSample;
        /// <summary>
        /// The WaveOutPlayer in use. StopPlaying and PlayStream stop and dispose it before the next
        /// one is created.
        /// </summary>
        private static WaveOutPlayer player;
        private static Analyzer analyzer;
        /// <summary>
        /// Progress forms for worker-thread jobs. Each job creates a new form, adds its handler to
        /// the matching static progress delegate and shows it modally, while the worker reads the
        /// form's cancelled flag.
        /// </summary>
        private static AnalysisProgress apDialog;
        private static FileSaveProgress fsDialog;
        private static MixAudioProgress mxDialog;
        private static PrepareMixProgress pmDialog;
        private static BufferProgress buffDialog;
        private static BurnerProgress burnDialog;
        private static BurningDialog burnerDialog;
        private static ClientDetailsData client; 

        public static ClientDetailsData Client 
        { get => client; set => client = value; }

        /// <summary>
        /// Added to the burner's CompletionHandler by each Burn*Stream method, so a finished burn
        /// clears InBurnMode and the next burn is allowed.
        /// </summary>
        private static void NotBurning()
        {
            InBurnMode = false;
        }

        #region Waveout
        /// <summary>
        /// NAudio output used by PlayQuickMask and PlaySampleStream. StopPlaying does not touch it;
        /// DisposeStream and PlaySampleStream release it.
        /// </summary>
        private static WaveOut waveOut;
        private static System.Windows.Forms.Timer repeatTimer;
        /// <summary>
        /// Bound in the static constructor to BurnAudioStream and BurnImprintStream. The
        /// Show*BurnerDialog methods pass them to BurningDialog as its callback.
        /// </summary>
        public static VAApplication.BurnerDialogCallback AudioBurn;
        public static VAApplication.BurnerDialogCallback ImprintBurn;
        public static VAApplication.FileSaveDialogCallback FileSaveCallback;
        public static VAApplication.MixAudioDialogCallback MixAudioCallback;
        public static VAApplication.PrepareMixDialogCallback PrepareMixCallback;
        /// <summary>
        /// Shared writer used by BurnWAV; SaveImprintAudio uses its own local writer of the same
        /// name.
        /// </summary>
        public static WaveWriter ww;
        public static WaveOut WaveOut { get => waveOut; set => waveOut = value; }
        public static System.Windows.Forms.Timer RepeatTimer { get => repeatTimer; set => repeatTimer = value; }
        public static string QuickPlayMaskDef { get => quickPlayMaskDef; set => quickPlayMaskDef = value; }
        public static ArrayList Files { get => files; set => files = value; }
        /// <summary>
        /// MP3Save and the WAV save workers set this to a lambda that copies a percent into their
        /// one FileSaveProgressArgs and sends it through callback. They invoke it with 70 or 85
        /// once the program has been generated.
        /// </summary>
        public static Action<float> ProgressCallback { get; set; }

        #endregion
        #region DialogAids


        /// <summary>
        /// Shows a modal MessageDialog. The extra button is added only when both a non-blank
        /// caption and a callback are given. Clicking it runs the callback while the dialog is
        /// still open and then closes the dialog.
        /// </summary>
        public static void ShowMessage(string message, string actionText = null, Action callback = null)
        {
            var dialog = new MessageDialog(message);

            if (!string.IsNullOrWhiteSpace(actionText) && callback != null)
            {
                dialog.SetOptionalButton(actionText, (sender, args) =>
                {
                    callback?.Invoke();
                    dialog.Close();
                });
            }

            dialog.ShowDialog();
        }

        /// <summary>
        /// Returns the OkCancelDialog result. ExitApplication, TakeSample and TakeIntentSample save
        /// the pending sample only when it is OK.
        /// </summary>
        public static DialogResult ShowQuestion(string message, String cancelCaption, String okCaption)
        {
            OkCancelDialog dialog = new OkCancelDialog(message, cancelCaption, okCaption);
            return dialog.ShowDialog();
        }
        #endregion

        public static Analyzer Analyzer
        {
            get { return analyzer; }
            set { analyzer = value; }
        }

        /// <summary>
        /// Creates the RIFF INFO tag if it is absent, writes the name as both title and performer,
        /// and saves the file in place. A TagLib failure is only written to the console, and the
        /// caller goes on as if tagging had worked.
        /// </summary>
        private static void SetArtistTag(string filePath, string artistName)
        {
            try
            {
                using (var file = TagLib.File.Create(filePath))
                {
                    TagLib.Tag tag = file.GetTag(TagLib.TagTypes.RiffInfo, true);
                    tag.Title = artistName;
                    tag.Performers = new[] { artistName };  // Artist tag
                    file.Save();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error tagging artist: " + ex.Message);
            }
        }
        /// <summary>
        /// Starts a full analysis of currentSample. A fresh Analyzer and AnalysisProgress are
        /// created, the form's AnalysisEvent is chained onto the analyzer callback, and Analyze
        /// runs on a new thread. The modal form then blocks the caller until it closes.
        /// analysisFlag is reset first, so the worker waits inside Analyze until the flag is set
        /// again.
        /// </summary>
        public static void AnalyzeAsync()
        {
            if (currentSample == null)
            {
                ShowMessage(Strings.NoSample);
                return;
            }

            // A new sample gets its audio program, whichever program was saved or played before;
            // the imprinting handlers set IsImprint again when they are used.
            HelperClass.IsImprint = false;
            analysisFlag.Reset();
            analyzer = new Analyzer();
            apDialog = new AnalysisProgress();
            apDialog.ShowInTaskbar = false;
            // Delegate addition builds a multicast delegate, so any callback the new Analyzer
            // already had still runs alongside the form's handler.
            analyzer.Callback = analyzer.Callback + new Analyzer.AnalysisProgressDelegate(apDialog.AnalysisEvent);
            Thread t = new Thread(new ThreadStart(delegate ()
            {
                Analyze();
            }));
            t.Start();

            // Shown after Start, so the worker may begin reporting before the form is visible.
            // ShowDialog returns only after the form is closed.
            apDialog.ShowDialog();
        }

        /// <summary>
        /// Runs Analyze(true) on the calling thread without starting a thread. The AnalysisProgress
        /// it creates is neither wired to the analyzer nor shown by this method. The reset path
        /// skips the analysisFlag wait, calls DoReset and shows no completion message.
        /// </summary>
        public static void ResetAsync()
        {
            analysisFlag.Reset();
            analyzer = new Analyzer();
            apDialog = new AnalysisProgress();
            apDialog.ShowInTaskbar = false;
            Analyze(true);
        }

        /// <summary>
        /// Keeps the browser in sampleBrowser so OpenSample(string) can close it once a sample has
        /// been chosen.
        /// </summary>
        public static void ManageSamples()
        {
            sampleBrowser = new SampleBrowser();
            sampleBrowser.ShowDialog();
        }
        /// <summary>
        /// Body of the analysis thread, or of a synchronous reset. An exception from DoAnalysis or
        /// DoReset is shown in a message box, and the Cancelled check still runs. A cancelled
        /// analyzer is set to null, and the play, save and burn methods then report that there is
        /// no analysis. A finished normal analysis shows a message and raises AnalysisChanged; a
        /// reset does neither.
        /// </summary>
        public static void Analyze(bool isToReset = false)
        {
            if (!isToReset)
            {
                // Blocks until analysisFlag is signalled. A ManualResetEvent stays signalled, so a
                // later run passes straight through unless it is reset again.
                analysisFlag.WaitOne();
            }
            try
            {
                if (isToReset)
                {
                    analyzer.DoReset(currentSample);
                }
                else
                {
                    analyzer.DoAnalysis(currentSample);
                }
            }
            catch (Exception ae)
            {
                MessageBox.Show(ae.Message + ae.StackTrace);
            }

            if (analyzer.Cancelled)
            {
                analyzer = null;
                ShowMessage(Strings.CancelAnalysis);
            }
            else
            {
                if (!isToReset)
                {
                    ShowMessage(Strings.AnalysisComplete);

                    if (AnalysisChanged != null)
                    {
                        AnalysisChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the whole file into a new NonClosableMemoryStream in 4096-byte chunks, disposing
        /// the previous sample first. It then starts analysis or reports the load, depending on the
        /// AutoAnalysis setting. This overload neither reads the CaptureType tag nor infers the
        /// type from length. An error from File.Open reaches the caller.
        /// </summary>
        public static void OpenSample(String fileName)
        {
            System.IO.Stream inFile = System.IO.File.Open(fileName, FileMode.Open);

            byte[] buffer = new byte[4096];
            if (currentSample != null)
            { currentSample.Dispose(); }

            currentSample = new NonClosableMemoryStream();

            int readCnt = inFile.Read(buffer, 0, 4096);
            while (readCnt != 0)
            {
                currentSample.Write(buffer, 0, readCnt);
                readCnt = inFile.Read(buffer, 0, 4096);
            }
            inFile.Close();

            if (Settings1.Default.AutoAnalysis)
            {
                AnalyzeAsync();
            }
            else
            {
                ShowMessage(Strings.OpenSampleComplete);
            }

            //To close the dialog after a sample is selected.
            if (sampleBrowser != null)
            {
                // With AutoAnalysis on, this runs only after AnalyzeAsync's modal progress form
                // has closed, so the browser stays open during the analysis.
                sampleBrowser.Close();
                sampleBrowser = null;
            }

        }

        /// <summary>
        /// Lets the user pick a file, reads a CaptureType value from its comment tag, and loads the
        /// file into memory like the other overload. Two exact byte lengths then override the type.
        /// If the dialog is cancelled, FileName stays empty and nothing changes. An exception from
        /// tag reading or from file I/O is caught and reported with the same tag-error text.
        /// </summary>
        public static void OpenSample()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Settings1.Default.OpenSampleFilter;
            ofd.InitialDirectory = FileContext.GetDirectoryPath(FileContext.DirectoryContext.Sample);
            ofd.ShowDialog();

            if (!String.IsNullOrEmpty(ofd.FileName))
            {
                string filePath = ofd.FileName;

                try
                {
                    // The tag is read as a WAV whatever the file's extension, so the file keeps
                    // its name.
                    string captureType = ReadCustomTagFromWav(filePath, "CaptureType");

                    // Without a tag the previous CaptureType stays, unless the length check below
                    // sets one.
                    if (!string.IsNullOrEmpty(captureType))
                    {
                        HelperClass.CaptureType = captureType;
                    }

                    // The file is opened read-only here.
                    System.IO.Stream inFile = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    byte[] buffer = new byte[4096];
                    if (currentSample != null)
                    {
                        currentSample.Dispose();
                    }

                    currentSample = new NonClosableMemoryStream();

                    int readCnt = inFile.Read(buffer, 0, buffer.Length);
                    while (readCnt != 0)
                    {
                        currentSample.Write(buffer, 0, readCnt);
                        readCnt = inFile.Read(buffer, 0, buffer.Length);
                    }

                    inFile.Close();

                    // An exact length match overrides the tag value. Any other length keeps the
                    // tag value, or the earlier type if there was no tag.
                    if (currentSample.Length == 884736)
                    {
                        HelperClass.CaptureType = "Vowel";
                    }
                    else if (currentSample.Length == 1765376)
                    {
                        HelperClass.CaptureType = "Affirmation";
                    }

                    // Both branches come after the type has been decided, so an automatic analysis
                    // already sees the new CaptureType.
                    if (Settings1.Default.AutoAnalysis)
                    {
                        AnalyzeAsync();
                    }
                    else
                    {
                        ShowMessage(Strings.OpenSampleComplete);
                    }
                }
                catch (Exception ex)
                {
                    ShowMessage("Error processing tags: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Finds the first "Name: " in the WAV comment and returns everything after it up to the
        /// end of the comment, trimmed. For example, the comment "CaptureType: Vowel" gives
        /// "Vowel". Returns null when there is no comment or no marker. The match is
        /// case-sensitive, and AddCustomTagToWav writes the comment in the same form.
        /// </summary>
        private static string ReadCustomTagFromWav(string filePath, string tagName)
        {
            var file = TagLib.File.Create(filePath, "taglib/wav", TagLib.ReadStyle.Average);
            string comment = file.Tag.Comment;
            if (!string.IsNullOrEmpty(comment) && comment.Contains(tagName + ": "))
            {
                int startIndex = comment.IndexOf(tagName + ": ") + (tagName + ": ").Length;
                return comment.Substring(startIndex).Trim();
            }
            return null;
        }
        /// <summary>
        /// Starts true, so the first sample needs no prompt. TakeSample and TakeIntentSample set it
        /// to false before recording, and SaveSample sets it back to true.
        /// </summary>
        private static bool sampleSaved = true;

        /// <summary>
        /// Writes the in-memory bytes as the data of a 44.1 kHz, 16-bit stereo WAV at the chosen
        /// path with its extension changed to .wav. If the chosen name had another extension, the
        /// file is then moved to that name, replacing any file already there. For example, choosing
        /// "x.sample" writes "x.wav" first and ends as "x.sample" holding WAV data.
        /// </summary>
        public static void SaveSample()
        {
            if (currentSample == null)
            {
                ShowMessage(Strings.NoSampleSave);
                return;
            }

            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.InitialDirectory = FileContext.GetDirectoryPath(FileContext.DirectoryContext.Sample);
                saveFileDialog.Filter = Settings1.Default.OpenSampleFilter;
                saveFileDialog.DefaultExt = "sample";
                saveFileDialog.Title = "Save Recorded Sample";

                if (saveFileDialog.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(saveFileDialog.FileName))
                {
                    string filePath = System.IO.Path.ChangeExtension(saveFileDialog.FileName, ".wav");
                    // Rewinds first because CopyTo reads from the current position, and earlier
                    // reading or playback may have left it at the end.
                    currentSample.Seek(0, SeekOrigin.Begin);
                    WaveFormat waveFormat = new WaveFormat(44100, 16, 2);

                    using (var writer = new WaveFileWriter(filePath, waveFormat))
                    {
                        currentSample.CopyTo(writer);
                    }
                    if (!filePath.Equals(saveFileDialog.FileName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (File.Exists(saveFileDialog.FileName))
                        {
                            File.Delete(saveFileDialog.FileName);
                        }
                        File.Move(filePath, saveFileDialog.FileName);
                    }
                    sampleSaved = true;
                    ShowMessage(Strings.SaveSampleComplete);
                }
            }
        }

        /// <summary>
        /// Renames the file to a .wav name so that TagLib chooses its WAV handler by extension. It
        /// sets the comment to "Name: value" and renames the file back. Errors are shown in a
        /// message. A failure between the two moves leaves the file under the .wav name.
        /// </summary>
        private static void AddCustomTagToWav(string filePath, string tagName, string tagValue)
        {
            string tempFile = System.IO.Path.ChangeExtension(filePath, ".wav");
            try
            {
                File.Move(filePath, tempFile);
                var file = TagLib.File.Create(tempFile);

                file.Tag.Comment = tagName + ": " + tagValue;

                file.Save();

                File.Move(tempFile, filePath);
            }
            catch (Exception ex)
            {
                ShowMessage("Error processing tags: " + ex.Message);
            }
        }
        /// <summary>
        /// Writes the raw audio program stream to the chosen file as the analyzer produces it,
        /// without adding a WAV header.
        /// </summary>
        public static void SaveAudioProgram()
        {
            if (Analyzer.CurrentAudioProgram == null)
            {
                ShowMessage(Strings.NoAnalysisSave);
                return;
            }

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = Settings1.Default.OpenAudioAnalysisFilter;
            sfd.InitialDirectory = FileContext.GetDirectoryPath(FileContext.DirectoryContext.Audio);
            sfd.ShowDialog();

            if (sfd.FileName != string.Empty)
            {
                System.IO.Stream outFile = sfd.OpenFile();
                byte[] buffer = new byte[4096];

                // Regenerated after the file is chosen, so the copy reads the stream from this
                // GenerateAudioProgram(false) call and not the one tested above; the copy starts
                // at the stream's current position.
                analyzer.GenerateAudioProgram(false);
                System.IO.Stream outSource = analyzer.CurrentAudioProgram;

                int readCnt = outSource.Read(buffer, 0, 4096);
                while (readCnt != 0)
                {
                    outFile.Write(buffer, 0, readCnt);
                    readCnt = outSource.Read(buffer, 0, 4096);
                }

                outFile.Close();

                ShowMessage(Strings.SaveAudioComplete);
            }
        }

        /// <summary>
        /// Records whether the saved file is to be labelled an imprinting program, checks that an
        /// analysis and its audio program exist, and asks for a target. MP3Save then runs on a
        /// worker thread behind a modal FileSaveProgress. Each call adds the new form's SaveEvent
        /// to the static callback, and handlers of earlier forms stay in its invocation list.
        /// </summary>
        public static void SaveAudioProgramAsMP3(bool mini)
        {
            bSaveMini = mini;
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysisSave);
                return;
            }
            if (analyzer.CurrentAudioProgram == null)
            {
                ShowMessage(Strings.NoAnalysisSave);
                return;
            }

            saveDialog = new SaveFileDialog();
            saveDialog.Filter = "MP3 files (*.mp3)|*.mp3|All files (*.*)|*.*";
            saveDialog.InitialDirectory = FileContext.GetDirectoryPath(FileContext.DirectoryContext.Audio);
            saveDialog.ShowDialog();

            if (saveDialog.FileName != string.Empty)
            {
                fsDialog = new FileSaveProgress();
                callback += new FileSaveProgressDelegate(fsDialog.SaveEvent);
                fsDialog.StartPosition = FormStartPosition.CenterScreen;
                Thread t = new Thread(new ThreadStart(MP3Save));
                t.Start();
                fsDialog.ShowDialog();
            }
        }
        /// <summary>
        /// Picks the converter input for waveform modes other than Normal. A foreground of "none"
        /// in any case gives the temporary tone file; otherwise the mix file is used if it exists,
        /// and the tone file if not. targetPath plays no part in the choice. Both names come from
        /// FrequencyAnalyzer._filename through ToTemporaryFilename and ToMixFilename, not the
        /// ToTemporaryFile and ToMixFile helpers that Normal mode uses.
        /// </summary>
        static string PrepareTempFileForNonStandardModes(string foreground, string targetPath)
        {
            var fileName = FrequencyAnalyzer._filename;
            string ftmpFile = Path.Combine(StringExtensions.GetTempFilePath(""), StringExtensions.ToTemporaryFilename(fileName));
            string fmixFile = Path.Combine(StringExtensions.GetTempFilePath(""), StringExtensions.ToMixFilename(fileName));

            var needsTmp = string.Equals(foreground, "none", StringComparison.OrdinalIgnoreCase);
            if (needsTmp)
                return ftmpFile;

            return File.Exists(fmixFile) ? fmixFile : ftmpFile;
        }
        /// <summary>
        /// Worker body for SaveAudioProgramAsMP3. It waits on analysisFlag, regenerates the audio
        /// program and runs the external converter on the tone or mix file, then deletes the
        /// temporary inputs, tags the target and reports Finished. The file is tracked and a
        /// success dialog shown only if the form was not cancelled and the conversion did not
        /// throw. As an async void method on a raw thread, code after the await may resume on a
        /// thread-pool thread, and its errors reach the outer catch, never the caller.
        /// </summary>
        private static async void MP3Save()
        {
            try
            {
                var prog = new FileSaveProgressArgs
                {
                    Percent = 0,
                    Status = FileSaveStatus.Saving
                };
                // Every report reuses the one prog instance, so handlers always receive the same
                // object carrying the latest percent.
                ProgressCallback = (p) =>
                {
                    prog.Percent = p;
                    prog.Status = FileSaveStatus.Saving;
                    callback.Invoke(prog);
                };

                // The first progress report waits here as well, so the form shows no update until
                // analysisFlag is set.
                analysisFlag.WaitOne();
                callback.Invoke(prog);
                analyzer.GenerateAudioProgram(false);

                bool converted = true;
                var target = saveDialog.FileName;
                var fileName = Path.GetFileName(target);
                var directory = Path.GetDirectoryName(target);
                // Normal mode converts the tone or mix file named from FrequencyAnalyzer._filename
                // and passes that program name to the converter. The other modes choose the input
                // through PrepareTempFileForNonStandardModes and pass the target's file name
                // instead.
                if (Settings1.Default.WaveformGenerationMode == (int)Enums.WaveformMode.Normal)
                {
                    ProgressCallback?.Invoke(70);
                    String programFileName = FrequencyAnalyzer._filename;
                    string ftmpFile = Path.Combine(StringExtensions.GetTempFilePath(""), StringExtensions.ToTemporaryFile(programFileName));
                    string fmixFile = Path.Combine(StringExtensions.GetTempFilePath(""), StringExtensions.ToMixFile(programFileName));
                    // The first item of the current mask is the foreground; no mask or no items
                    // give "None", and the tone file is converted. For example, a mask whose first
                    // item is "rain.mp3" selects fmixFile.
                    var selectedMask = (MaskDef?.Items?.FirstOrDefault()?.FilePath ?? "None");
                    var audioSourceForConvert = (selectedMask.ToLower() == "none") ? ftmpFile : fmixFile;

                    try
                    {
                        await RunConversionDemoAsync(AudioProcessor.AudioGenerationMode.MP3, selectedMask, audioSourceForConvert, target, programFileName);
                    }
                    catch (Exception e)
                    {
                        converted = false;
                        ShowMessage("Error during conversion: " + e.Message);
                    }
                    finally
                    {
                        // Clean up temporary files
                        try
                        {
                            // Deletes the converter input and the tone file. With no mask these
                            // are the same path, and the second check then finds nothing left.
                            if (!string.IsNullOrEmpty(audioSourceForConvert) && File.Exists(audioSourceForConvert))
                                File.Delete(audioSourceForConvert);

                            if (!string.IsNullOrEmpty(ftmpFile) && File.Exists(ftmpFile))
                                File.Delete(ftmpFile);
                        }
                        catch { }
                    }
                }
                else
                {
                    ProgressCallback?.Invoke(70);
                    var selectedMask = (MaskDef?.Items?.FirstOrDefault()?.FilePath ?? "None");
                    var FileName = FrequencyAnalyzer._filename;
                    string ftmpFile = Path.Combine(StringExtensions.GetTempFilePath(""), StringExtensions.ToTemporaryFilename(FileName));
                    var audioSourceForConvert = PrepareTempFileForNonStandardModes(selectedMask, target);
                    try
                    {
                        await RunConversionDemoAsync(AudioProcessor.AudioGenerationMode.MP3, selectedMask, audioSourceForConvert, target, fileName);
                    }
                    catch (Exception e)
                    {
                        converted = false;
                        ShowMessage("Error during conversion: " + e.Message);
                    }
                    finally
                    {
                        // Clean up temporary files
                        try
                        {
                            if (!string.IsNullOrEmpty(audioSourceForConvert) && File.Exists(audioSourceForConvert))
                                File.Delete(audioSourceForConvert);

                            if (!string.IsNullOrEmpty(ftmpFile) && File.Exists(ftmpFile))
                                File.Delete(ftmpFile);
                        }
                        catch { }
                    }
                }

             
                // Tagged only when the converter has left a file at the target.
                if (File.Exists(target))
                {
                    // Tag the saved file with the product name as artist
                    SetArtistTag(target, "Quantum Sound Therapy");
                }

                // FileName is the target's name and FilePath its folder. ProgramType follows the
                // mini flag set by SaveAudioProgramAsMP3.
                var fileTracker = new Models.TrackedFile
                {
                    CaptureType = HelperClass.CaptureType,
                    AudioType = "MP3",
                    ProgramType = bSaveMini ? "Imprinting Program" : "Audio Program",
                    SavedAt = DateTime.Now,
                    FileName = fileName,
                    FilePath = directory
                };

                // Finished is sent whether or not the conversion succeeded.
                prog.Status = FileSaveStatus.Finished;
                callback.Invoke(prog);

                // If the save was cancelled or its conversion failed, the output file is left where
                // it is but is not added to FileTracker and no success dialog is shown.
                if (!fsDialog.cancelled && converted)
                {
                    FileTracker.Instance.AddFile(fileTracker);
                    // When the first open form exists and reports a different UI thread, the
                    // message is marshalled onto that form's thread. With no open forms it is
                    // shown on the current thread.
                    var form = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;

                    if (form != null && form.InvokeRequired)
                    {
                        form.Invoke(new Action(() =>
                        {
                            ShowMessage("MP3 Audio file saved successfully.", "Open Folder", () =>
                            {
                                OpenFileLocationAndSelect(target);
                            });
                        }));
                    }
                    else
                    {
                        ShowMessage("MP3 Audio file saved successfully.", "Open Folder", () =>
                        {
                            OpenFileLocationAndSelect(target);
                        });
                    }
                }
            }
            catch (Exception e)
            {
                ShowMessage(e.Message + " | " + e.StackTrace, "OK", () => { });
            }
        }

        /// <summary>
        /// Encodes a WAV to MP3 at 192000 bit/s with CSCore's Media Foundation encoder, copying
        /// 8192-byte blocks of PCM data. After each block it sends a new Saving record with the
        /// percent of the WAV data length. For example, with 1,000,000 data bytes, three blocks
        /// give 24576 / 1000000 * 100 ≈ 2.46. No Finished status is sent here.
        /// </summary>
        public static void ConvertWavToMp3(string wavFilePath, string mp3FilePath)
        {
            using (var reader = new WaveFileReader(wavFilePath))
            {
                using (var encoder = CSCore.MediaFoundation.MediaFoundationEncoder.CreateMP3Encoder(ConvertToCSCoreWaveFormat(reader.WaveFormat), mp3FilePath, 192000))
                {
                    byte[] buffer = new byte[8192];
                    int bytesRead;
                    long totalBytes = reader.Length;
                    long bytesProcessed = 0;

                    while ((bytesRead = reader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        encoder.Write(buffer, 0, bytesRead);
                        bytesProcessed += bytesRead;

                        float percent = (float)bytesProcessed / totalBytes * 100;

                        var progress = new FileSaveProgressArgs
                        {
                            Percent = percent,
                            Status = FileSaveStatus.Saving
                        };
                        callback.Invoke(progress);
                    }
                }
            }
        }

        /// <summary>
        /// Used by the success dialogs' optional buttons. The quotes keep a path with spaces or
        /// commas as one argument. A missing file shows an error box instead of opening a folder.
        /// </summary>
        public static void OpenFileLocationAndSelect(string filePath)
        {
            if (File.Exists(filePath))
            {
                // Using explorer.exe with the /select switch to open the directory and select the file.
                Process.Start("explorer.exe", $"/select,\"{filePath}\"");
            }
            else
            {
                MessageBox.Show("File not found.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Carries only the sample rate, bits per sample and channel count over to the CSCore
        /// format.
        /// </summary>
        public static CSCore.WaveFormat ConvertToCSCoreWaveFormat(NAudio.Wave.WaveFormat waveFormat)
        {
            return new CSCore.WaveFormat(waveFormat.SampleRate, waveFormat.BitsPerSample, waveFormat.Channels);
        }
        public static string DestName { get => destName; set => destName = value; }

        /// <summary>
        /// Adds burnDialog's handler to CallbackBurn and runs BurnWAV on a worker thread behind the
        /// modal form. burnDialog is the single form created in the static constructor, so every
        /// call adds its handler again, and BurnWAV sets its cancelled flag to true after a
        /// completed run.
        /// </summary>
        public static void BurnPreparation()
        {

            CallbackBurn += new BurnProgressDelegate(burnDialog.SaveEvent);
            burnDialog.StartPosition = FormStartPosition.CenterScreen;

            Thread t = new Thread(new ThreadStart(BurnWAV));
            t.Start();
            burnDialog.ShowDialog();
        }

        /// <summary>
        /// Builds BurnerAudio.wav in the local application data folder in three steps. The raw
        /// audio program is written to TempFile.tmp with a WaveWriter. NAudio reads it back through
        /// a 32-bit mixer at 0.45 volume into TempMix.mix. A second WaveWriter then copies that
        /// into BurnerAudio.wav. Both temporary files are deleted, and BurnCD opens on the result
        /// unless the progress form was cancelled.
        /// </summary>
        private static void BurnWAV()
        {
            analysisFlag.WaitOne();
            analyzer.GenerateAudioProgram(false);
            analyzer.GenerateImprintProgram();

            BurnProgressArgs arg = new BurnProgressArgs();

            arg.Percent = 0;
            arg.Status = BurnStatus.Saving;

            // Read from its current position and closed at the end of this method.
            Stream inSource = analyzer.CurrentAudioProgram;

            string tempFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            string tempFileName = Path.Combine(tempFolder, "TempFile.tmp");
            string tempMixFilename = Path.Combine(tempFolder, "TempMix.mix");
            string burnerAudio = Path.Combine(tempFolder, "BurnerAudio.wav");

            fDest = File.Open(tempFileName, FileMode.Create, FileAccess.Write);
            ww = new WaveWriter(fDest, Evolution.Win32.MultiMediaInterface.WaveFormat.DefaultPlayFormat);

            int bufferSize = 131072;

            // This divisor sets how many 128 KiB blocks pass between one-point increases of
            // Percent. For example, a 100 MiB program gives 104857600 / 100 / 131072 = 8.
            long totalSize = inSource.Length / 100 / bufferSize;
            long progressCount = 0;
            byte[] buffer = new byte[bufferSize];

            int readCnt = inSource.Read(buffer, 0, bufferSize);
            // The loop writes only full blocks, and the first short read ends it; the remainder is
            // written after the loop. After a cancel, the block already read is still written
            // there.
            while (readCnt == bufferSize && !burnDialog.cancelled)
            {
                ww.Write(buffer);
                readCnt = inSource.Read(buffer, 0, bufferSize);

                progressCount++;
                if (progressCount > totalSize)
                {
                    arg.Percent++;
                    progressCount = 0;
                }
                CallbackBurn.Invoke(arg);
            }

            if (readCnt > 0)
            { ww.Write(buffer, 0, readCnt); }
            ww.Close();
            fDest.Close();

            file = new WaveFileReader(tempFileName);
            mixer = new WaveMixerStream32();
            mixer.AutoStop = true;
            tonesOffsetted = new WaveOffsetStream(file, TimeSpan.FromSeconds(0), TimeSpan.Zero, file.TotalTime.Subtract(TimeSpan.FromSeconds(0)));
            tones = new WaveChannel32(file);
            // PadWithZeroes set to false lets WaveChannel32 report the end of the file, and
            // AutoStop ends the mixer once its inputs are done. Without both, CreateWaveFile would
            // keep writing silence.
            tones.PadWithZeroes = false;
            tones.Volume = 0.45f;

            mixer.AddInputStream(tones);
            // The mixer has a single input, so this step converts to 32-bit float, applies the
            // 0.45 volume and converts back to 16-bit.
            WaveFileWriter.CreateWaveFile(tempMixFilename, new Wave32To16Stream(mixer));
            file.Close();
            tones.Close();
            mixer.Close();
            tonesOffsetted.Close();

            Stream fDest2 = File.Open(burnerAudio, FileMode.Create, FileAccess.Write);
            Stream fSource2 = File.Open(tempMixFilename, FileMode.Open, FileAccess.Read);

            WaveWriter ww2 = new WaveWriter(fDest2, Evolution.Win32.MultiMediaInterface.WaveFormat.DefaultPlayFormat);

            int bufferSize2 = 16384;

            // The second copy uses 16384-byte blocks and keeps raising the same arg.Percent that
            // the first copy reached.
            long totalSize2 = fSource2.Length / 100 / bufferSize2;
            long progressCount2 = 0;
            byte[] buffer2 = new byte[bufferSize2];

            int readCnt2 = fSource2.Read(buffer2, 0, bufferSize2);

            while (readCnt2 == bufferSize2 && !burnDialog.cancelled)
            {
                ww2.Write(buffer2);
                readCnt2 = fSource2.Read(buffer2, 0, bufferSize2);

                progressCount2++;
                if (progressCount2 > totalSize2)
                {
                    arg.Percent++;
                    progressCount2 = 0;
                }
                CallbackBurn.Invoke(arg);
            }

            if (readCnt2 > 0)
            { ww2.Write(buffer2, 0, readCnt2); }
            ww2.Close();
            fDest2.Close();
            fSource2.Close();
            inSource.Close();

            if (File.Exists(tempMixFilename))
            {
                File.Delete(tempMixFilename);
            }
            if (File.Exists(tempFileName))
            {
                File.Delete(tempFileName);
            }
            // BurnCD opens modally on this worker thread, and the method returns only after that
            // dialog closes.
            if (!burnDialog.cancelled)
            {
                burnDialog.cancelled = true;
                BurnCD dlg = new BurnCD(burnerAudio);
                dlg.ShowDialog();
            }
        }


        /// <summary>
        /// Runs Tools\AudioProcessor.exe from the application folder through AudioConverterRunner,
        /// passing the foreground, input file, target, program name and output mode. The child's
        /// progress lines are echoed to the console. The default CancellationToken never signals,
        /// so the progress form cannot stop the conversion.
        /// </summary>
        static async Task RunConversionDemoAsync(AudioProcessor.AudioGenerationMode audioGenerationMode,string foreground, string mixOrToneFile, string target, string fileName)
        {
            // Path to the audio processor executable next to the application
            var audioProcessorPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Tools\AudioProcessor.exe");

            var progress = new Progress<string>(msg =>
            {
                Console.WriteLine($"[child] {msg}");
            });

            bool ok = await AudioConverterRunner.ConvertAsync(audioProcessorPath, foreground, mixOrToneFile, target, fileName, audioGenerationMode, progress, default(CancellationToken));

            // A failed conversion is thrown to the caller, which reports it and neither tracks the
            // target nor reports a saved file.
            Console.WriteLine(ok ? "✅ Conversion finished." : "❌ Conversion failed.");
            if (!ok)
                throw new IOException("The audio converter did not write " + target + ".");
        }
        /// <summary>
        /// Same flow as SaveAudioProgramAsMP3, but with the WAV filter setting and WAVsave as the
        /// worker.
        /// </summary>
        public static void SaveAudioProgramAsWAV(bool mini)
        {
            bSaveMini = mini;
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysisSave);
                return;
            }
            if (analyzer.CurrentAudioProgram == null)
            {
                ShowMessage(Strings.NoAnalysisSave);
                return;
            }

            saveDialog = new SaveFileDialog();
            saveDialog.Filter = Settings1.Default.OpenWAVFilter;
            saveDialog.InitialDirectory = FileContext.GetDirectoryPath(FileContext.DirectoryContext.Audio);
            saveDialog.ShowDialog();

            if (saveDialog.FileName != string.Empty)
            {
                fsDialog = new FileSaveProgress();
                callback += new FileSaveProgressDelegate(fsDialog.SaveEvent);
                fsDialog.StartPosition = FormStartPosition.CenterScreen;
                Thread t = new Thread(new ThreadStart(WAVsave));
                t.Start();
                fsDialog.ShowDialog();
            }
        }
        /// <summary>
        /// Returns the mix file when the current mask's Name is not "none" (case-insensitive) and
        /// the mix file exists, and the tone file otherwise. The test uses the mask name, whereas
        /// the save workers use the first item's path.
        /// </summary>
        private static string GetWavSource(string tempFile, string tempMix)
        {
            return (!string.Equals(MaskDef?.Name ?? "None", "none", StringComparison.OrdinalIgnoreCase) && File.Exists(tempMix))
                ? tempMix
                : tempFile;
        }
        /// <summary>
        /// Copies a WAV through NAudio in 16384-byte blocks, keeping its format and sending the
        /// percent of data bytes through callback. It stops early when the FileSaveProgress form is
        /// cancelled. Disposing the writer still finalises a valid header for the part written so
        /// far.
        /// </summary>
        private static void CopyWaveWithProgress(string sourcePath, string destinationPath, FileSaveProgressArgs progArgs)
        {
            using (var reader = new WaveFileReader(sourcePath))
            using (var writer = new WaveFileWriter(destinationPath, reader.WaveFormat))
            {
                byte[] buffer = new byte[16384];
                long totalBytes = reader.Length;
                long bytesWritten = 0;

                int bytesRead;
                while ((bytesRead = reader.Read(buffer, 0, buffer.Length)) > 0 && !fsDialog.cancelled)
                {
                    writer.Write(buffer, 0, bytesRead);
                    bytesWritten += bytesRead;

                    progArgs.Percent = (float)bytesWritten / totalBytes * 100;
                    callback.Invoke(progArgs);
                }
            }
        }
        /// <summary>
        /// A variant of WAVsave that computes the names once for both modes. The converter gets
        /// FrequencyAnalyzer._filename in Normal mode and the target's file name otherwise, and the
        /// temporary names always come from ToTemporaryFile and ToMixFile. It deletes no temporary
        /// files and sets no artist tag.
        /// </summary>
        private static async void WAVsave_()
        {
            analysisFlag.WaitOne();

            var prog = new FileSaveProgressArgs
            {
                Percent = 0,
                Status = FileSaveStatus.Saving
            };
            callback.Invoke(prog);

            ProgressCallback = (p) =>
            {
                prog.Percent = p;
                prog.Status = FileSaveStatus.Saving;
                callback.Invoke(prog);
            };

            analyzer.GenerateAudioProgram(false);

            ProgressCallback?.Invoke(85);
            var target = saveDialog.FileName;
            var fileName = Settings1.Default.WaveformGenerationMode == (int)Enums.WaveformMode.Normal
                          ? FrequencyAnalyzer._filename
                          : Path.GetFileName(target);

            string ftmpFile = Path.Combine(StringExtensions.GetTempFilePath(""), StringExtensions.ToTemporaryFile(fileName));
            string fmixFile = Path.Combine(StringExtensions.GetTempFilePath(""), StringExtensions.ToMixFile(fileName));
            var selectedMask = (MaskDef?.Items?.FirstOrDefault()?.FilePath ?? "None");
            var audioSourceForConvert = (selectedMask.ToLower() == "none") ? ftmpFile : fmixFile;
            var directory = Path.GetDirectoryName(target);
            bool converted = true;

            // The await is on the ContinueWith task, not on the conversion itself. A faulted
            // conversion is reported inside the continuation and never rethrown here, so the
            // Finished step below still runs; the file is not tracked.
            await RunConversionDemoAsync(AudioProcessor.AudioGenerationMode.WAV, selectedMask, audioSourceForConvert, target, fileName).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    converted = false;
                    ShowMessage("Error during conversion: " + task.Exception?.Message);
                }
            });

            // In Normal mode the tracked FileName is the program file name, not the target's name.
            var fileTracker = new Models.TrackedFile
            {
                CaptureType = HelperClass.CaptureType,
                AudioType = "WAV",
                ProgramType = bSaveMini ? "Imprinting Program" : "Audio Program",
                SavedAt = DateTime.Now,
                FileName = fileName,
                FilePath = directory
            };

            prog.Status = FileSaveStatus.Finished;
            callback.Invoke(prog);

            if (!fsDialog.cancelled && converted)
            {
                FileTracker.Instance.AddFile(fileTracker);
                // Shown from whichever thread resumes after the await, without marshalling to a
                // form.
                ShowMessage(Strings.SaveAudioComplete, "Open File Location", () =>
                {
                    OpenFileLocationAndSelect(target);
                });
            }
        }

        /// <summary>
        /// Worker body for SaveAudioProgramAsWAV. It mirrors MP3Save with WAV as the converter mode
        /// and sends 85 after generation. The first report goes out before generation, so the form
        /// shows 0 while the program is built.
        /// </summary>
        private static async void WAVsave()
        {
            analysisFlag.WaitOne();

            var prog = new FileSaveProgressArgs
            {
                Percent = 0,
                Status = FileSaveStatus.Saving
            };
            callback.Invoke(prog);

            ProgressCallback = (p) =>
            {
                prog.Percent = p;
                prog.Status = FileSaveStatus.Saving;
                callback.Invoke(prog);
            };

            analyzer.GenerateAudioProgram(false);

            bool converted = true;
            var target = saveDialog.FileName;
            var directory = Path.GetDirectoryName(target);
            var fileName = Path.GetFileName(target);
            if (Settings1.Default.WaveformGenerationMode == (int)Enums.WaveformMode.Normal)
            {
                // The converter's own progress goes to the console, so the form stays at 85 until
                // Finished.
                ProgressCallback?.Invoke(85);
                var programFileName = FrequencyAnalyzer._filename;
                var selectedMask = (MaskDef?.Items?.FirstOrDefault()?.FilePath ?? "None");
                string ftmpFile = Path.Combine(StringExtensions.GetTempFilePath(""), StringExtensions.ToTemporaryFile(programFileName));
                string fmixFile = Path.Combine(StringExtensions.GetTempFilePath(""), StringExtensions.ToMixFile(programFileName));
                var audioSourceForConvert = (selectedMask.ToLower() == "none") ? ftmpFile : fmixFile;

                try
                {
                    await RunConversionDemoAsync(AudioProcessor.AudioGenerationMode.WAV, selectedMask, audioSourceForConvert, target, programFileName);
                }
                catch (Exception e)
                {
                    converted = false;
                    ShowMessage("Error during conversion: " + e.Message);
                }
                finally
                {
                    // Clean up temporary files
                    try
                    {
                        if (!string.IsNullOrEmpty(audioSourceForConvert) && File.Exists(audioSourceForConvert))
                            File.Delete(audioSourceForConvert);

                        if (!string.IsNullOrEmpty(ftmpFile) && File.Exists(ftmpFile))
                            File.Delete(ftmpFile);
                    }
                    catch { }
                }
            }
            else
            {
                ProgressCallback?.Invoke(85);
                var selectedMask = (MaskDef?.Items?.FirstOrDefault()?.FilePath ?? "None");
                var programFileName = FrequencyAnalyzer._filename;
                string ftmpFile = Path.Combine(StringExtensions.GetTempFilePath(""), StringExtensions.ToTemporaryFilename(programFileName));
                var audioSourceForConvert = PrepareTempFileForNonStandardModes(selectedMask, target);
                try
                {
                    await RunConversionDemoAsync(AudioProcessor.AudioGenerationMode.WAV, selectedMask, audioSourceForConvert, target, fileName);
                }
                catch (Exception e)
                {
                    converted = false;
                    ShowMessage("Error during conversion: " + e.Message);
                }
                finally
                {
                    // Clean up temporary files
                    try
                    {
                        if (!string.IsNullOrEmpty(audioSourceForConvert) && File.Exists(audioSourceForConvert))
                            File.Delete(audioSourceForConvert);

                        if (!string.IsNullOrEmpty(ftmpFile) && File.Exists(ftmpFile))
                            File.Delete(ftmpFile);
                    }
                    catch { }
                }
            }

            if (File.Exists(target))
            {
                // Tag the saved file with the product name as artist
                SetArtistTag(target, "Quantum Sound Therapy");
            }

            prog.Status = FileSaveStatus.Finished;
            callback.Invoke(prog);

            // The TrackedFile is built only on success here, whereas MP3Save builds it first. Both
            // add it only when the save was not cancelled and the conversion succeeded.
            if (!fsDialog.cancelled && converted)
            {
                var fileTracker = new Models.TrackedFile
                {
                    CaptureType = HelperClass.CaptureType,
                    AudioType = "WAV",
                    ProgramType = bSaveMini ? "Imprinting Program" : "Audio Program",
                    SavedAt = DateTime.Now,
                    FileName = fileName,
                    FilePath = directory
                };
                FileTracker.Instance.AddFile(fileTracker);

                var form = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
                if (form != null && form.InvokeRequired)
                {
                    form.Invoke(new Action(() =>
                    {
                        ShowMessage("WAV Audio file saved successfully.", "Open Folder", () =>
                        {
                            OpenFileLocationAndSelect(target);
                        });
                    }));
                }
                else
                {
                    ShowMessage("WAV Audio file saved successfully.", "Open Folder", () =>
                    {
                        OpenFileLocationAndSelect(target);
                    });
                }
            }
        }


        public static void FileSave()
        {
        }
        /// <summary>
        /// Same raw copy as SaveAudioProgram, but of the imprinting stream, in the Imprint folder.
        /// GenerateImprintProgram runs after the file is chosen, and no header is added.
        /// </summary>
        public static void SaveImprintProgram()
        {

            if (Analyzer.CurrentImprintingProgram == null)
            {
                ShowMessage(Strings.NoAnalysisSave);
                return;
            }

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = Settings1.Default.OpenImprintAnalysisFilter;
            sfd.InitialDirectory = FileContext.GetDirectoryPath(FileContext.DirectoryContext.Imprint);
            sfd.ShowDialog();

            if (sfd.FileName != string.Empty)
            {
                System.IO.Stream outFile = sfd.OpenFile();
                byte[] buffer = new byte[4096];

                analyzer.GenerateImprintProgram();

                System.IO.Stream outSource = analyzer.CurrentImprintingProgram;

                int readCnt = outSource.Read(buffer, 0, 4096);
                while (readCnt != 0)
                {
                    outFile.Write(buffer, 0, readCnt);
                    readCnt = outSource.Read(buffer, 0, 4096);
                }

                outFile.Close();

                ShowMessage(Strings.SaveImprintComplete);
            }
        }

        public static void PlayMaskProgram()
        {
            return;
        }

        /// <summary>
        /// Mix level passed to DualFrequencyStream with the mask. Field initializers run before the
        /// static constructor body, and that body sets the value to 75, so 25 is never seen.
        /// </summary>
        private static int maskVolume = 25;
        private static String sample = string.Empty;

        public static int MaskVolume
        {
            get { return maskVolume; }
            set { maskVolume = value; }
        }

        /// <summary>
        /// Stops earlier playback and plays the imprinting stream through a new WaveOutPlayer when
        /// at least one output device exists. It calls GenerateAudioProgram(false) before it reads
        /// CurrentImprintingProgram.
        /// </summary>
        public static void PlayImprintProgram()
        {
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysis);
                return;
            }

            int numDevices = WaveOut.DeviceCount;
            for (int device = 0; device < numDevices; device++)
            {
                WaveOutCapabilities capabilities = WaveOut.GetCapabilities(device);
            }

            // Only the device count decides. With no devices, an error box asks for headphones or
            // a speaker.
            if (numDevices >= 1)
            {
                analyzer.GenerateAudioProgram(false);
                StopPlaying();
                player = new WaveOutPlayer(Analyzer.CurrentImprintingProgram);
            }
            else
            {
                MessageBox.Show("Please connect headphone or speaker in order to play", "Speaker Required", 									 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Error);
            }
        }

        public static string Sample
        {
            get { return sample; }
            set { sample = value; }
        }

        /// <summary>
        /// Picks the stream from IsImprint: the imprinting program when it is set and the audio
        /// program otherwise. Both apply only to a CaptureType of exactly "Vowel" or "Affirmation";
        /// any other type leaves player null and nothing plays. AnalyzeAsync clears IsImprint for
        /// each new analysis.
        /// </summary>
        public static void PlayAudioProgram()
        {
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysis);
                return;
            }

            if (player != null)
            {
                StopPlaying();
            }

            int numDevices = WaveOut.DeviceCount;
            for (int device = 0; device < numDevices; device++)
            {
                WaveOutCapabilities capabilities = WaveOut.GetCapabilities(device);
            }

            if (numDevices >= 1)
            {
                analyzer.GenerateAudioProgram(false);
                if (HelperClass.IsImprint)
                {
                    if (HelperClass.CaptureType == "Vowel")
                    {
                        player = new WaveOutPlayer(Analyzer.CurrentImprintingProgram);
                    }
                    else if (HelperClass.CaptureType == "Affirmation")
                    {
                        player = new WaveOutPlayer(Analyzer.CurrentImprintingProgram);

                    }
                }
                else if (!HelperClass.IsImprint)
                {
                    if (HelperClass.CaptureType == "Vowel")
                    {
                        player = new WaveOutPlayer(Analyzer.CurrentAudioProgram);
                    }

                    else if (HelperClass.CaptureType == "Affirmation")
                    {
                        player = new WaveOutPlayer(Analyzer.CurrentAudioProgram);
                    }
                }

            }
            else
            {
                MessageBox.Show("Please connect headphone or speaker in order to play", "Speaker Required", 									 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Error);
            }
        }

       
        #region Buffer
        /// <summary>
        /// Needs an analysis and at least one output device. saveAudio then builds an MP3 of the
        /// audio program in the samples folder on a worker thread, behind a BufferProgress form,
        /// and plays it through waveoutDevice.
        /// </summary>
        public static void PlayAudioProgramSoundTrackVolume()
        {
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysis);
                return;
            }

            int numDevices = WaveOut.DeviceCount;
            for (int device = 0; device < numDevices; device++)
            {
                WaveOutCapabilities capabilities = WaveOut.GetCapabilities(device);
            }

            if (numDevices >= 1)
            {
                buffDialog = new BufferProgress();
                callbackBuffer += new BufferProgressDelegate(buffDialog.SaveEvent);
                buffDialog.StartPosition = FormStartPosition.CenterScreen;

                Thread t = new Thread(new ThreadStart(saveAudio));
                t.Start();
                buffDialog.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please connect headphone or speaker in order to play", "Speaker Required", 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Waits on analysisFlag, regenerates both programs, and writes the audio program through
        /// Mp3Writer to a file named by GetNewRecording. The suffix is GetTimeStr(15), "00 : 00 :
        /// 15", which becomes "000015" once its separators are removed. If the job was not
        /// cancelled, the path is added to files and opened through CreateInputStream, then
        /// playback starts two seconds in and the wave volume is set.
        /// </summary>
        private static void saveAudio()
        {
            analysisFlag.WaitOne();

            analyzer.GenerateAudioProgram(false);
            analyzer.GenerateImprintProgram();

            BufferProgressArgs arg = new BufferProgressArgs();
            arg.Percent = 0;
            arg.Status = BufferStatus.Saving;

            string bufferFile = GetNewRecording(GetTimeStr(15).Replace(" : ", String.Empty));
            // sample keeps the path for the Sample property and for the playback step below.
            sample = bufferFile;

            Stream outFile = System.IO.File.Open(bufferFile, FileMode.Create, FileAccess.Write);
            Stream outSource = analyzer.CurrentAudioProgram;

            Mp3Writer w = new Mp3Writer(outFile, Evolution.Win32.MultiMediaInterface.WaveFormat.DefaultPlayFormat);

            int bufferSize = 131072;

            // Percent rises by one after every totalSize + 1 blocks. For a 50 MiB program,
            // 52428800 / 100 / 131072 = 4, so one point per 5 blocks; a program under about 12.5
            // MiB gives 0, one point per block.
            long totalSize = outSource.Length / 100 / bufferSize;
            long progressCount = 0;
            byte[] buffer = new byte[bufferSize];

            int readCnt = outSource.Read(buffer, 0, bufferSize);

            while (readCnt == bufferSize && !buffDialog.cancelled)
            {
                w.Write(buffer);
                readCnt = outSource.Read(buffer, 0, bufferSize);

                progressCount++;
                if (progressCount > totalSize)
                {
                    arg.Percent++;
                    progressCount = 0;
                }
                callbackBuffer.Invoke(arg);
            }

            if (readCnt > 0)
            { w.Write(buffer, 0, readCnt); }
            w.Close();

            outFile.Close();
            outSource.Close();
            arg.Status = BufferStatus.Finished;
            callbackBuffer.Invoke(arg);

            if (!buffDialog.cancelled)
            {
                files.Add(sample);

                waveoutDevice = new NAudio.Wave.WaveOut();
                mainOutputStream = CreateInputStream(sample);

                waveoutDevice.Init(mainOutputStream);
            }

            if (!buffDialog.cancelled)
            {
                mainOutputStream.CurrentTime = mainOutputStream.CurrentTime.Add(new TimeSpan(0, 0, 2));
                waveoutDevice.Play();
                AdjustVolumeLevel();
            }
        }

        /// <summary>
        /// Builds newImprintingAudio.wav on a worker thread (SaveImprintAudio) behind a
        /// BufferProgress form, then plays it.
        /// </summary>
        public static void PlayImprintingAudio()
        {
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysis);
                return;
            }

            // The playback of an earlier call holds newImprintingAudio.wav, which is rewritten.
            StopPlaying();
            buffDialog = new BufferProgress();
            callbackBuffer += new BufferProgressDelegate(buffDialog.SaveEvent);
            buffDialog.StartPosition = FormStartPosition.CenterScreen;

            Thread t = new Thread(new ThreadStart(SaveImprintAudio));
            t.Start();
            buffDialog.ShowDialog();
        }

        /// <summary>
        /// SaveImprintAudio sets this to the path of the rebuilt imprinting WAV.
        /// </summary>
        public static string ImprintingWAVlocation = string.Empty;
        public static string ImprintingMP3location = string.Empty;
        /// <summary>
        /// Runs the same three-step build as BurnWAV on the imprinting program: raw stream to
        /// TempFile.tmp, a 0.45-volume mix to TempMix.mix, then a copy to newImprintingAudio.wav
        /// with progress. Unless cancelled, playback then starts two seconds in. These loops write
        /// each read's own count, so short reads are handled inside the loop. The two temporary
        /// files are left in place.
        /// </summary>
        private static void SaveImprintAudio()
        {
            analysisFlag.WaitOne();
            BufferProgressArgs arg = new BufferProgressArgs();
            arg.Percent = 0;
            arg.Status = BufferStatus.Saving;

            analyzer.GenerateAudioProgram(false);
            Stream outSource = analyzer.CurrentImprintingProgram;

            string tempFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            string tempFileName = Path.Combine(tempFolder, "TempFile.tmp");
            string tempMixFilename = Path.Combine(tempFolder, "TempMix.mix");
            string bufferFile = Path.Combine(tempFolder, "newImprintingAudio.wav");

            using (Stream fDest = File.Open(tempFileName, FileMode.Create, FileAccess.Write))
            {
                WaveWriter ww = new WaveWriter(fDest, Evolution.Win32.MultiMediaInterface.WaveFormat.DefaultPlayFormat);
                byte[] buffer = new byte[131072];
                int readCnt;
                while ((readCnt = outSource.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ww.Write(buffer, 0, readCnt);
                }
            }

            using (var file = new WaveFileReader(tempFileName))
            using (var mixer = new WaveMixerStream32 { AutoStop = true })
            {
                var tones = new WaveChannel32(file) { PadWithZeroes = false, Volume = 0.45f };
                mixer.AddInputStream(tones);

                WaveFileWriter.CreateWaveFile(tempMixFilename, new Wave32To16Stream(mixer));
            }


            ImprintingWAVlocation = bufferFile;

            long progressCount = 0;
            int bufferSize = 16384;
            using (Stream fDest2 = File.Open(bufferFile, FileMode.Create, FileAccess.Write))
            {
                using (Stream fSource2 = File.Open(tempMixFilename, FileMode.Open, FileAccess.Read))
                {
                    WaveWriter ww2 = new WaveWriter(fDest2, Evolution.Win32.MultiMediaInterface.WaveFormat.DefaultPlayFormat);

                    byte[] buffer = new byte[bufferSize];
                    // For example, a 16 MiB mix gives 16777216 / 100 / 16384 = 10, so Percent
                    // rises once per 11 blocks.
                    long totalSize = fSource2.Length / 100 / buffer.Length;

                    int readCount;
                    while ((readCount = fSource2.Read(buffer, 0, buffer.Length)) > 0 && !buffDialog.cancelled)
                    {
                        ww2.Write(buffer, 0, readCount);
                        progressCount++;
                        if (progressCount > totalSize)
                        {
                            arg.Percent++;
                            progressCount = 0;
                        }
                        callbackBuffer.Invoke(arg);
                    }
                }
            }
            outSource.Close();
            arg.Status = BufferStatus.Finished;
            callbackBuffer.Invoke(arg);

            if (!buffDialog.cancelled)
            {
                files.Add(bufferFile);
                waveoutDevice = new NAudio.Wave.WaveOut();
                mainOutputStream = CreateInputStream(bufferFile);
                waveoutDevice.Init(mainOutputStream);
            }

            if (!buffDialog.cancelled)
            {
                mainOutputStream.CurrentTime = mainOutputStream.CurrentTime.Add(new TimeSpan(0, 0, 2));
                waveoutDevice.Play();
                AdjustVolumeLevel();
            }
        }

        /// <summary>
        /// Passes a fixed value to WaveOutSetVolume with a null device handle, once buffered
        /// playback has started.
        /// </summary>
        private static void AdjustVolumeLevel()
        {
            unchecked
            {

                uint useVolume = 1932686130;
                NativeMethods.WaveOutSetVolume(IntPtr.Zero, useVolume);
            }
        }

        /// <summary>
        /// Opens an MP3 or WAV, chosen by a case-sensitive lowercase extension, converts it to PCM,
        /// block-aligns it and wraps it in WaveChannel32, which is stored in inputStream. For any
        /// other extension, or after an open error has been shown, it returns whatever inputStream
        /// already held, which may be null or an earlier file's stream.
        /// </summary>
        private static WaveStream CreateInputStream(string song)
        {
            try
            {
                if (song.EndsWith(".mp3"))
                {
                    inputStream = new WaveChannel32(new BlockAlignReductionStream(WaveFormatConversionStream.CreatePcmStream(new Mp3FileReader(song))));
                    return inputStream;
                }
                else if (song.EndsWith(".wav"))
                {
                    inputStream = new WaveChannel32(new BlockAlignReductionStream(WaveFormatConversionStream.CreatePcmStream(new WaveFileReader(song))));
                    return inputStream;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return inputStream;

        }
        /// <summary>
        /// Builds "MMddyyyy-HHmmss-&lt;timeStr&gt;.mp3" in the samples folder. The invariant
        /// culture keeps the digits the same in every locale.
        /// </summary>
        public static string GetNewRecording(string timeStr)
        {
            return Path.Combine(AudioSampleDirectory(), DateTime.Now.ToString("MMddyyyy-HHmmss-", DateTimeFormatInfo.InvariantInfo) + timeStr + ".mp3");
        }

        /// <summary>
        /// Splits a count of seconds into zero-padded hours, minutes and seconds joined by " : ".
        /// For example, 3725 gives "01 : 02 : 05". Hours above 99 print with three digits.
        /// </summary>
        public static string GetTimeStr(int length)
        {
            var str = (length / 3600).ToString("00") + " : ";
            length %= 3600;
            str += (length / 60).ToString("00") + " : ";
            length %= 60;
            str += length.ToString("00");
            return str;

        }

        private static string applicationDirectory = string.Empty;

        /// <summary>
        /// Rebuilds the path on every call from the Program Files folder, a fixed subfolder and
        /// DirectorySpecifications.Samples, ending with a backslash. The base is also stored in
        /// applicationDirectory. The directory is not created here.
        /// </summary>
        public static string AudioSampleDirectory()
        {
            applicationDirectory = new FileInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\Taltevo Imprinting LLC\\Quantum Sound Therapy").ToString();
            return applicationDirectory + DirectorySpecifications.Samples + "\\";
        }
        /// <summary>
        /// saveAudio and SaveImprintAudio append each buffered file path they play, and the Files
        /// property exposes the list.
        /// </summary>
        private static ArrayList files = new ArrayList();
        private static Stream BurnStreamer;
        #endregion

        /// <summary>
        /// Plays the imprinting test program mixed with the current mask at maskVolume when MaskDef
        /// verifies, or the plain audio program when no mask is set. Unlike PlayMaskedAudioProgram,
        /// it does not check for output devices and it calls GenerateImprintProgramTest.
        /// </summary>
        public static void PlayTestMaskedAudioProgram()
        {
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysis);
                return;
            }

            analyzer.GenerateAudioProgram(false);
            analyzer.GenerateImprintProgramTest();

            if (MaskDef != null)
            {
                MaskDefinition mask = MaskDef;

                if (mask.Verify())
                {
                    Analyzer.MaskStream = mask.ToStream();
                    Analyzer.AudioMaskStream = new DualFrequencyStream(Analyzer.MaskStream, Analyzer.CurrentImprintingProgram, maskVolume);

                    StopPlaying();
                    player = new WaveOutPlayer(Analyzer.AudioMaskStream);
                }
                else
                {
                    ShowMessage(Strings.BadMask);
                }
            }
            else
            {
                StopPlaying();
                player = new WaveOutPlayer(Analyzer.CurrentAudioProgram);
            }
        }

        /// <summary>
        /// Regenerates both programs. It plays the imprinting program mixed with the verified mask,
        /// or the audio program alone when no mask is selected. A mask that fails Verify plays
        /// nothing and reports BadMask.
        /// </summary>
        public static void PlayMaskedAudioProgram()
        {
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysis);
                return;
            }
            int numDevices = WaveOut.DeviceCount;
            for (int device = 0; device < numDevices; device++)
            {
                WaveOutCapabilities capabilities = WaveOut.GetCapabilities(device);
            }

            if (numDevices >= 1)
            {
                analyzer.GenerateAudioProgram(false);
                analyzer.GenerateImprintProgram();
                if (MaskDef != null)
                {
                    MaskDefinition mask = MaskDef;

                    if (mask.Verify())
                    {
                        Analyzer.MaskStream = mask.ToStream();
                        Analyzer.AudioMaskStream = new DualFrequencyStream(Analyzer.MaskStream, Analyzer.CurrentImprintingProgram, maskVolume);

                        StopPlaying();
                        player = new WaveOutPlayer(Analyzer.AudioMaskStream);
                    }
                    else
                    {
                        ShowMessage(Strings.BadMask);
                    }

                }
                else
                {
                    StopPlaying();
                    player = new WaveOutPlayer(Analyzer.CurrentAudioProgram);
                }
            }
            else
            {
                MessageBox.Show("Please connect headphone or speaker in order to play", "Speaker Required",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Finds each mask whose ToString equals quickPlayMaskDef and makes it MaskDef. If it
        /// verifies, the mask is mixed at maskVolume with the imprinting program (IsImprint) or the
        /// audio program and played as raw 44.1 kHz 16-bit stereo through waveOut. When several
        /// masks match, each replaces the previous waveOut and the last one plays. IsRepeating is
        /// set at the end in every case, so RepeatTimer_Tick calls this again whenever waveOut has
        /// stopped.
        /// </summary>
        public static void PlayQuickMask()
        {
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysis);
                return;
            }

            if (player != null)
            {
                StopPlaying();
            }

            int numDevices = WaveOut.DeviceCount;
            for (int device = 0; device < numDevices; device++)
            {
                WaveOutCapabilities capabilities = WaveOut.GetCapabilities(device);
            }

            if (numDevices >= 1)
            {

                // Reads the maskDB field, not the MaskDB property, so the database must already
                // have been loaded through MaskDB.
                foreach (MaskDefinition definition in maskDB.Masks)
                {
                    if (definition.ToString() == quickPlayMaskDef)
                    {
                        maskDef = definition;
                        MaskDefinition mask = MaskDef;

                        if (mask.Verify())
                        {
                            Analyzer.MaskStream = mask.ToStream();
                            if (HelperClass.IsImprint)
                            {
                                if (HelperClass.CaptureType == "Vowel")
                                {
                                    Analyzer.AudioMaskStream = new DualFrequencyStream(Analyzer.MaskStream, Analyzer.CurrentImprintingProgram, maskVolume);
                                }
                                else if (HelperClass.CaptureType == "Affirmation")
                                {
                                    Analyzer.AudioMaskStream = new DualFrequencyStream(Analyzer.MaskStream, Analyzer.CurrentImprintingProgram, maskVolume);
                                }
                            }
                            else if (HelperClass.CaptureType == "Vowel")
                            {
                                Analyzer.AudioMaskStream = new DualFrequencyStream(Analyzer.MaskStream, Analyzer.CurrentAudioProgram, maskVolume);
                            }
                            else if (HelperClass.CaptureType == "Affirmation")
                            {
                                Analyzer.AudioMaskStream = new DualFrequencyStream(Analyzer.MaskStream, Analyzer.CurrentAudioProgram, maskVolume);
                            }

                            // A CaptureType other than Vowel or Affirmation leaves AudioMaskStream
                            // at its earlier value, and that stream is played.
                            WaveFormat format = new WaveFormat(44100, 16, 2);
                            waveOut?.Dispose();
                            waveOut = new WaveOut();
                            RawSourceWaveStream outputStream = new RawSourceWaveStream(Analyzer.AudioMaskStream, format);
                            waveOut.Init(outputStream);
                            waveOut.Play();
                        }
                        else
                        {
                            ShowMessage(Strings.BadMask);
                        }
                    }
                }
            }

            HelperClass.IsRepeating = true;
        }
        /// <summary>
        /// Restarts quick-mask playback when repeating is on and waveOut exists but has stopped. A
        /// null waveOut ends the cycle.
        /// </summary>
        public static void RepeatTimer_Tick(object sender, EventArgs e)
        {
            if (HelperClass.IsRepeating == true)
            {
                if (VAApplication.waveOut != null)
                {
                    if (waveOut.PlaybackState == PlaybackState.Stopped)
                    {
                        PlayQuickMask();
                    }
                }
            }
        }
        /// <summary>
        /// Stops, disposes and clears waveOut only while it is not Stopped. A stopped waveOut is
        /// left in place, and RepeatTimer_Tick would still restart it while IsRepeating is true.
        /// Errors are swallowed.
        /// </summary>
        public static void DisposeStream()
        {
            try
            {
                if (waveOut != null && waveOut.PlaybackState != PlaybackState.Stopped)
                {

                    waveOut.Stop();
                    waveOut.Dispose();
                    waveOut = null;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Asks for an MP3 or WAV target according to IsMP3. SaveMixAudio then runs on a worker
        /// thread behind a MixAudioProgress form. The TrackedFile is added as soon as SaveMixAudio
        /// returns, which is after its own nested FileSaveProgress form closes, whatever the
        /// outcome.
        /// </summary>
        public static void SaveMixedAudio(string MixFilename)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.InitialDirectory = FileContext.GetDirectoryPath(FileContext.DirectoryContext.Audio);
            if (HelperClass.IsMP3)
            {
                sfd.Filter = "MP3 Files | *.mp3";
            }
            else if (!HelperClass.IsMP3)
            {
                sfd.Filter = " WAV Files | *.wav";
            }
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                mxDialog = new MixAudioProgress();
                callbackprogress += new MixAudioProgressDelegate(mxDialog.SaveEvent);
                mxDialog.StartPosition = FormStartPosition.CenterScreen;

                Thread t = new Thread(new ThreadStart(delegate ()
                {
                    SaveMixAudio(sfd.FileName, MixFilename);
                    var fileTracker = new Models.TrackedFile
                    {
                        CaptureType = HelperClass.CaptureType,
                        SavedAt = DateTime.Now,
                        AudioType = (HelperClass.IsMP3 ? "MP3" : "WAV"),
                        ProgramType = "Audio Program",
                        FileName = Path.GetFileName(sfd.FileName),
                        FilePath = Path.GetDirectoryName(sfd.FileName)
                    };
                    FileTracker.Instance.AddFile(fileTracker);
                }));
                t.Start();
                mxDialog.ShowDialog();
            }

        }

        public static string saveFileLocation = "";
        /// <summary>
        /// Writes the audio program as toneFile.wav (44.1 kHz, 16-bit stereo) in a fixed folder
        /// under local application data, reporting through callbackprogress. It then joins the
        /// items of the mask named MixFilename into merged.mp3 and starts DoMixingJob on another
        /// thread behind a FileSaveProgress form. saveFileLocation keeps the target because
        /// DoMixingJob writes there.
        /// </summary>
        private static void SaveMixAudio(string location, string MixFilename)
        {
            MixAudioProgressArgs arg = new MixAudioProgressArgs();
            arg.Percent = 0;
            arg.Status = MixAudioStatus.Saving;

            saveFileLocation = location;
            analyzer.GenerateAudioProgram(false);

            rawtones = analyzer.CurrentAudioProgram;

            {
                string company = "Quantum Sound Therapy";

                string tempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), company);

                string toneFile = Path.Combine(tempFolder, "toneFile.wav");

                string tempDestFileName = Path.Combine(tempFolder, "toneFile.mix");

                string mergedFilePath = Path.Combine(tempFolder, "merged.mp3");

                using (Stream fDest2 = File.Open(toneFile, FileMode.Create, FileAccess.Write))
                {
                    using (var writer = new WaveFileWriter(fDest2, new WaveFormat(44100, 16, 2)))
                    {
                        byte[] buffer = new byte[131072];
                        long progressCount = 0;
                        int bufferSize = 131072;
                        // Same percent rule as the other copies. For example, a 50 MiB program
                        // gives 52428800 / 100 / 131072 = 4, so one point per 5 blocks.
                        long totalSize = rawtones.Length / 100 / bufferSize;
                        int bytesread = rawtones.Read(buffer, 0, bufferSize);
                        while (bytesread == bufferSize)
                        {
                            writer.Write(buffer, 0, bytesread);
                            bytesread = rawtones.Read(buffer, 0, bufferSize);

                            progressCount++;
                            if (progressCount > totalSize)
                            {
                                arg.Percent++;
                                progressCount = 0;
                            }
                            callbackprogress.Invoke(arg);
                        }

                        if (bytesread > 0)
                        {
                            writer.Write(buffer, 0, bytesread);
                        }
                    }
                    arg.Status = MixAudioStatus.Finished;
                    callbackprogress.Invoke(arg);
                }

                // This local list hides the static files field inside the block.
                List<string> files = new List<string>();
                // Uses the MaskDB property, which loads the database if needed. When several masks
                // share the name, all their items are added in order.
                foreach (MaskDefinition maskDef in MaskDB.Masks)
                {
                    if (maskDef.ToString() == MixFilename)
                    {
                        foreach (MaskItem maskItem in maskDef.Items)
                        {
                            files.Add(maskItem.FilePath.ToString());
                        }
                    }
                }
                MergeMp3s(files);
                mixfile = mergedFilePath;
                fsDialog = new FileSaveProgress();
                callback += new FileSaveProgressDelegate(fsDialog.SaveEvent);
                fsDialog.StartPosition = FormStartPosition.CenterScreen;
                Thread t = new Thread(new ThreadStart(delegate ()
                {
                    DoMixingJob(mixfile, toneFile, tempDestFileName, location);
                }));
                t.Start();
                fsDialog.ShowDialog();
            }

        }



    /// <summary>
    /// Concatenates MP3 files frame by frame into merged.mp3 without re-encoding, skipping empty
    /// paths. An ID3v2 tag is copied only from the first file read, and only if that file has one,
    /// because later files start after position 0. Other tag data is not copied. Any failure is
    /// shown in a message box and the partial output is kept.
    /// </summary>
    private static void MergeMp3s(List<string> mp3files)
        {
            try
            {

                string company = "Quantum Sound Therapy";
                string tempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), company);
                string mergedFilePath = Path.Combine(tempFolder, "merged.mp3");

                using (FileStream mp3stream = new FileStream(mergedFilePath, FileMode.Create, FileAccess.Write))
                {
                    foreach (string filePath in mp3files)
                    {
                        // Skip empty file paths
                        if (string.IsNullOrEmpty(filePath))
                            continue;

                        using (Mp3FileReader reader = new Mp3FileReader(filePath))
                        {
                            if (mp3stream.Position == 0 && reader.Id3v2Tag != null)
                            {
                                mp3stream.Write(reader.Id3v2Tag.RawData, 0, reader.Id3v2Tag.RawData.Length);
                            }


                            Mp3Frame frame;
                            while ((frame = reader.ReadNextFrame()) != null)
                            {
                                mp3stream.Write(frame.RawData, 0, frame.RawData.Length);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Mixes merged.mp3 and toneFile.wav at 0.45 volume each into a 16-bit WAV at
        /// pDestFileName. It then writes saveFileLocation as MP3 through ConvertWavToMp3, or as a
        /// 44.1 kHz 16-bit stereo WAV copy. Finally it deletes the three working files, reports
        /// Finished and offers to open the location. Any exception shows a generic error box, and
        /// the working files are then left in place.
        /// </summary>
        private static void DoMixingJob(string mixfile, string toneFile, string pDestFileName, string location)
        {
            try
            {
                FileSaveProgressArgs arg = new FileSaveProgressArgs();
                arg.Percent = 0;
                arg.Status = FileSaveStatus.Saving;
                if (!string.IsNullOrEmpty(mixfile))
                {
                    using (var mixReader = new Mp3FileReader(mixfile))
                    using (var toneReader = new WaveFileReader(toneFile))
                    using (var mixer = new WaveMixerStream32 { AutoStop = true })
                    using (var tonesOffsetted = new WaveOffsetStream(toneReader, TimeSpan.Zero, TimeSpan.Zero, toneReader.TotalTime))
                    {
                        // With AutoStop the mix ends when both inputs have run out, so the longer
                        // input sets its length.
                        using (var mix = new WaveChannel32(mixReader) { PadWithZeroes = false, Volume = 0.45f })
                        using (var tones = new WaveChannel32(tonesOffsetted) { PadWithZeroes = false, Volume = 0.45f })
                        {
                            mixer.AddInputStream(mix);
                            mixer.AddInputStream(tones);
                            WaveFileWriter.CreateWaveFile(pDestFileName, new Wave32To16Stream(mixer));
                        }
                    }
                }

               
                // On the MP3 path progress comes from ConvertWavToMp3's own percentages, not from
                // this method's arg.
                if (HelperClass.IsMP3 && !fsDialog.cancelled)
                {


                    ConvertWavToMp3(pDestFileName, saveFileLocation);


                }
                else if (!HelperClass.IsMP3)
                {
                    using (System.IO.Stream fDest2 = File.Open(saveFileLocation, FileMode.Create, FileAccess.Write))
                    {
                        using (Stream fSource2 = File.Open(pDestFileName, FileMode.Open, FileAccess.Read))
                        {
                            using (var writer = new WaveFileWriter(fDest2, new WaveFormat(44100, 16, 2)))
                            {
                                byte[] buffer2 = new byte[131072];
                                int readCnt2;
                                long totalSize2 = fSource2.Length / 100 / buffer2.Length;
                                long progressCount2 = 0;

                                while ((readCnt2 = fSource2.Read(buffer2, 0, buffer2.Length)) > 0 && !fsDialog.cancelled)
                                {
                                    writer.Write(buffer2, 0, readCnt2);

                                    progressCount2++;
                                    if (progressCount2 > totalSize2)
                                    {
                                        arg.Percent++;
                                        progressCount2 = 0;
                                    }
                                    callback.Invoke(arg);
                                }
                            }
                        }
                    }
                }

                if (File.Exists(toneFile))
                {
                    File.Delete(toneFile);
                }

                if (File.Exists(pDestFileName))
                {
                    File.Delete(pDestFileName);
                }

                if (File.Exists(mixfile))
                {
                    File.Delete(mixfile);
                }

                arg.Status = FileSaveStatus.Finished;
                callback.Invoke(arg);

                ShowMessage("Audio file saved successfully!", "Open File Location", () =>
                {
                    OpenFileLocationAndSelect(location);
                });
            }
            catch (Exception)
            {
                MessageBox.Show("Problem saving audio file", "Please try again",
                               MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Burns the raw recorded sample with the current burner. It refuses while InBurnMode is
        /// set, sets the flag, and adds NotBurning to the completion handler so the burner's
        /// completion clears it. Each burn adds one more NotBurning handler, and the extra handlers
        /// only set the flag to false again.
        /// </summary>
        public static void BurnSampleStream()
        {
            if (inBurnMode)
            {
                ShowMessage(Strings.InBurnMode);
                return;
            }
            analyzer.GenerateAudioProgram(false);
            inBurnMode = true;
            currentBurner.CompletionHandler += new Burner.BurnComplete(NotBurning);
            // Rewound so the whole sample is burned, whatever was read from it before.
            currentSample.Seek(0, SeekOrigin.Begin);
            currentBurner.BurnStream(currentSample, true);
        }

        /// <summary>
        /// ToString text of the mask chosen for quick play and masked burning; it is compared with
        /// every MaskDefinition in maskDB.
        /// </summary>
        private static String quickPlayMaskDef = "";
        /// <summary>
        /// Burns the plain audio program, or, when BurnMasked, the program mixed with the
        /// quick-play mask. Vowel captures mix the audio program and Affirmation captures the
        /// imprinting program; any other type burns the AudioMaskStream left from earlier. Like
        /// PlayQuickMask, it reads the maskDB field directly.
        /// </summary>
        public static void BurnAudioStream()
        {
            if (inBurnMode)
            {
                ShowMessage(Strings.InBurnMode);
                return;
            }
            analyzer.GenerateAudioProgram(false);

            inBurnMode = true;
            currentBurner.CompletionHandler += new Burner.BurnComplete(NotBurning);

            if (BurnMasked)
            {
                bool burning = false;
                foreach (MaskDefinition definition in maskDB.Masks)
                {
                    if (definition.ToString() == quickPlayMaskDef)
                    {
                        maskDef = definition;
                        MaskDefinition mask = MaskDef;

                        if (mask.Verify())
                        {
                            Analyzer.MaskStream = mask.ToStream();
                            if (HelperClass.CaptureType == "Vowel")
                            {
                                Analyzer.AudioMaskStream = new DualFrequencyStream(Analyzer.MaskStream, Analyzer.CurrentAudioProgram, maskVolume);
                            }
                            else if (HelperClass.CaptureType == "Affirmation")
                            {
                                Analyzer.AudioMaskStream = new DualFrequencyStream(Analyzer.MaskStream, Analyzer.CurrentImprintingProgram, maskVolume);
                            }

                            currentBurner.BurnStream(Analyzer.AudioMaskStream, true);
                            burning = true;
                        }
                        else
                        {
                            ShowMessage("Bad Mask");
                        }
                    }
                }
                // Without a burn no completion ends burn mode, so it ends here.
                if (!burning)
                    inBurnMode = false;
            }
            else
            {
                currentBurner.BurnStream(analyzer.CurrentAudioProgram, true);
            }
        }

        /// <summary>
        /// Regenerates and burns the imprinting program under the same InBurnMode guard and
        /// completion rule as the other burn methods.
        /// </summary>
        public static void BurnImprintStream()
        {
            if (inBurnMode)
            {
                ShowMessage(Strings.InBurnMode);
                return;
            }
            analyzer.GenerateImprintProgram();
            inBurnMode = true;
            currentBurner.CompletionHandler += new Burner.BurnComplete(NotBurning);
            currentBurner.BurnStream(analyzer.CurrentImprintingProgram, true);
        }

        #region Stop Playing
        /// <summary>
        /// Stops and disposes the WaveOutPlayer, and through DisposeWave the buffered waveoutDevice
        /// playback. waveOut, used by the quick mask and sample playback, is not touched.
        /// Exceptions are swallowed, so the caller goes on to start its own playback.
        /// </summary>
        public static void StopPlaying()
        {
            try
            {
                if (player != null)
                {
                    player.StopPlaying();
                    player.Dispose();
                    player = null;
                }

                if (waveoutDevice != null)
                {
                    DisposeWave();
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }
        }

        /// <summary>
        /// Both fields are cleared, so the next buffered playback creates new objects.
        /// mainOutputStream is disposed even when no device existed.
        /// </summary>
        private static void DisposeWave()
        {
            try
            {
                if (waveoutDevice != null)
                {

                    // A playing device is stopped first; the device and the output stream are
                    // disposed either way.
                    if (waveoutDevice.PlaybackState != PlaybackState.Stopped)
                    {
                        waveoutDevice.Stop();
                    }
                    waveoutDevice.Dispose();
                    waveoutDevice = null;
                }


                if (mainOutputStream != null)
                {
                    mainOutputStream.Dispose();
                    mainOutputStream = null;
                }
            }
            catch
            { }
        }
        #endregion
        private static void PlayAudioProgramThread()
        {
            PlayStream(analyzer.CurrentAudioProgram);
        }

        /// <summary>
        /// Replaces player with a new WaveOutPlayer on the given stream after stopping and
        /// disposing any current one. Unlike StopPlaying, it leaves waveoutDevice alone.
        /// </summary>
        public static void PlayStream(Stream stream)
        {
            if (player != null)
            {
                player.StopPlaying();
                player.Dispose();
                player = null;
            }
            player = new WaveOutPlayer(stream);
        }

        /// <summary>
        /// sampler is null until Sampler(seconds, callback) has been called.
        /// </summary>
        public static void PlaySample()
        {
            StopPlaying();
            sampler.PlaySample();
        }

        /// <summary>
        /// Plays a raw stream from its start as 44.1 kHz 16-bit stereo PCM through a new waveOut,
        /// after stopping the player and buffered playback. RawSourceWaveStream reads no header, so
        /// the stream must hold bare samples in that format.
        /// </summary>
        public static void PlaySampleStream(Stream stream)
        {
            if (stream == null)
            {
                ShowMessage(Strings.NoSample);
                return;
            }

            //Kill Original Player   
            StopPlaying();
            stream.Seek(0, SeekOrigin.Begin);
            if (waveOut != null)
            {
                waveOut.Stop();
                waveOut.Dispose();
                waveOut = null;
            }

            waveOut = new WaveOut();
            WaveFormat format = new WaveFormat(44100, 16, 2);
            RawSourceWaveStream outputStream = new RawSourceWaveStream(stream, format);
            waveOut.Init(outputStream);
            waveOut.Play();
        }

        public static WaveOutPlayer Player
        {
            get { return player; }
            set { player = value; }
        }

        public static Stream CurrentSample
        {
            get { return currentSample; }
            set { currentSample = value; }
        }

        public static Burner CurrentBurner
        {
            get { return currentBurner; }
            set { currentBurner = value; }
        }

        /// <summary>
        /// Runs before the first use of VAApplication. It creates the shared burn progress form,
        /// the repeat timer and the ImapiEngine, binds the burn and save callbacks, and sets
        /// maskVolume to 75.
        /// </summary>
        static VAApplication()
        {
            burnDialog = new BurnerProgress();
            repeatTimer = new System.Windows.Forms.Timer();

            VAApplication.engine = new ImapiEngine();
            VAApplication.AudioBurn = new BurnerDialogCallback(BurnAudioStream);
            VAApplication.ImprintBurn = new BurnerDialogCallback(BurnImprintStream);
            VAApplication.FileSaveCallback = new FileSaveDialogCallback(FileSave);
            maskVolume = 75;
        }
        #endregion

        #region App general

        /// <summary>
        /// Offers to save an unsaved sample before Application.Exit. The other answer exits without
        /// saving.
        /// </summary>
        public static void ExitApplication()
        {
            if (!sampleSaved)
            {
                if (ShowQuestion(Strings.PreviousSampleUnsaved, Strings.ContinueSample, Strings.SaveSample) == DialogResult.OK)
                {
                    SaveSample();
                    sampleSaved = true;
                }
            }
            Application.Exit();
        }
        /// <summary>
        /// After the unsaved-sample prompt, the new sample is marked unsaved before the sampling
        /// dialog opens. Even a cancelled recording therefore brings the prompt next time.
        /// </summary>
        public static void TakeSample()
        {
            if (!sampleSaved)
            {
                if (ShowQuestion(Strings.PreviousSampleUnsaved, Strings.ContinueSample, Strings.SaveSample) == DialogResult.OK)
                {
                    SaveSample();
                    sampleSaved = true;
                }
            }
            sampleSaved = false;

            SamplingDialog dlg = new SamplingDialog();
            dlg.ShowDialog();
        }

        /// <summary>
        /// Same prompt and flag handling as TakeSample, with IntentSamplingDialog.
        /// </summary>
        public static void TakeIntentSample()
        {
            if (!sampleSaved)
            {
                if (ShowQuestion(Strings.PreviousSampleUnsaved, Strings.ContinueSample, Strings.SaveSample) == DialogResult.OK)
                {
                    SaveSample();
                    sampleSaved = true;
                }
            }
            sampleSaved = false;

            IntentSamplingDialog dlg = new IntentSamplingDialog();
            dlg.ShowDialog();
        }

        /// <summary>
        /// Opens a modeless BurningDialog whose callback is ImprintBurn, after the burn-mode and
        /// analysis checks. The imprinting program is generated only when none exists yet.
        /// </summary>
        public static void ShowImprintBurnerDialog()
        {
            if (inBurnMode)
            {
                ShowMessage(Strings.InBurnMode);
                return;
            }

            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysisBurn);
                return;
            }

            if (analyzer.CurrentImprintingProgram == null)
            {
                analyzer.GenerateImprintProgram();
            }

            burnerDialog = new BurningDialog();
            burnerDialog.callback = ImprintBurn;
            burnerDialog.Show();
        }
        public static bool BurnMasked { get => burnMasked; set => burnMasked = value; }

        private static bool burnMasked = false;
        /// <summary>
        /// playMask is stored before any check, so BurnAudioStream later reads it even when this
        /// call is refused. The audio program is regenerated when either program is missing.
        /// </summary>
        public static void ShowAudioBurnerDialog(Boolean playMask)
        {
            burnMasked = playMask;
            if (inBurnMode)
            {
                ShowMessage(Strings.InBurnMode);
                return;
            }

            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysisBurn);
                return;
            }

            if (analyzer.CurrentAudioProgram == null || analyzer.CurrentImprintingProgram == null)
            {
                analyzer.GenerateAudioProgram(false);
            }
            burnerDialog = new BurningDialog();
            burnerDialog.ShowInTaskbar = false;
            burnerDialog.callback = AudioBurn;
            burnerDialog.Show();
        }

        /// <summary>
        /// Modal, unlike the audio and imprint variants; its callback burns the raw sample.
        /// </summary>
        public static void ShowSampleBurnerDialog()
        {
            if (inBurnMode)
            {
                ShowMessage(Strings.InBurnMode);
                return;
            }

            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysisBurn);
                return;
            }

            if (analyzer.CurrentAudioProgram == null)
            {
                analyzer.GenerateAudioProgram(false);
            }

            burnerDialog = new BurningDialog();
            burnerDialog.ShowInTaskbar = false;
            burnerDialog.callback = new BurnerDialogCallback(BurnSampleStream);
            burnerDialog.ShowDialog();
        }

        /// <summary>
        /// Private, so no instance can be created outside the class.
        /// </summary>
        private VAApplication()
        {
        }


        #endregion

        /// <summary>
        /// Creates and stores the Sampler that PlaySample uses, replacing any earlier one.
        /// </summary>
        public static Sampler Sampler(int seconds, Sampler.SampleEventDelegate callback)
        {
            sampler = new Sampler(seconds, callback);
            return sampler;
        }

        public static ImapiEngine Engine
        {
            get { return engine; }
        }

        #region Mask
        public delegate void MaskChangedCallback();
        public static MaskChangedCallback MaskChanged;
        /// <summary>
        /// Raises MaskChanged only when a handler is attached.
        /// </summary>
        public static void NotifyMaskChanged()
        {
            if (MaskChanged != null)
            {
                MaskChanged();
            }
        }

        private static SampleBrowser sampleBrowser;

        private static MaskDatabase maskDB;
        private static MaskDefinition maskDef;
        private static bool inBurnMode = false;
        /// <summary>
        /// Analyze and the save, buffer and burn workers call WaitOne on this before they use
        /// analyzer output. AnalyzeAsync and ResetAsync reset it. As a ManualResetEvent, once set
        /// it lets every waiting and later caller through until the next reset.
        /// </summary>
        public static ManualResetEvent analysisFlag = new ManualResetEvent(false);

        public static bool InBurnMode { get => inBurnMode; set => inBurnMode = value; }
        public static MaskDefinition MaskDef { get => maskDef; set => maskDef = value; }
        /// <summary>
        /// Makes sure the working directories exist on every get, then loads the database from
        /// MaskDataBaseFile on first use and caches it.
        /// </summary>
        public static MaskDatabase MaskDB
        {
            get
            {
                FileContext.EnsureDirectories();
                if (maskDB == null)
                {
                    maskDB = MaskDatabase.Load(Settings1.Default.MaskDataBaseFile);
                }

                return maskDB;
            }
            set
            {
                maskDB = value;
            }
        }
        #endregion
        #region Dialogs
        public static System.Drawing.Printing.PrintDocument Document
        {
            get { return document; }
            set { document = value; }
        }

        /// <summary>
        /// document is null until PrintAnalysis, SaveResultPDF or the Document setter has assigned
        /// it.
        /// </summary>
        public static void DoPreview()
        {
            document.Print();
        }

        /// <summary>
        /// Gives the preview a fresh document drawn by PrintResultPage, which shows the sonogram
        /// image, not the DocumentPrinter page used for printing and PDF output.
        /// </summary>
        public static void PreviewAnalysis(System.Windows.Forms.PrintPreviewControl preview)
        {
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysis);
                return;
            }
            preview.Document = new System.Drawing.Printing.PrintDocument();
            preview.Document.DocumentName = "Voice Analysis Results";
            preview.Document.PrintController = new System.Drawing.Printing.PreviewPrintController();

            preview.Document.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrintResultPage);
        }

        public static void StartApp()
        {

        }
        /// <summary>
        /// PaperSize is measured in hundredths of an inch. If the save dialog is cancelled, nothing
        /// is printed.
        /// </summary>
        public static void SaveResultPDF()
        {
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysis);
                return;
            }

            // Use a consistent document object throughout the method.
            document = new System.Drawing.Printing.PrintDocument()
            {
                DefaultPageSettings = { PaperSize = new System.Drawing.Printing.PaperSize("A4", 827, 1169) }
            };
            // The page is drawn by DocumentPrinter, and PrintToFile sends the driver output to the
            // chosen file instead of the printer.
            document.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PreviewResultPage);

            // Setup the Print Settings for PDF.
            document.PrinterSettings.PrintToFile = true;

            using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                saveFileDialog.Title = "Save Results as PDF";
                saveFileDialog.Filter = "PDF Files (*.pdf)|*.pdf";
                saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Set the PDF save path and print the document.
                    document.PrinterSettings.PrintFileName = saveFileDialog.FileName;
                    document.Print();
                }
            }
        }


        private static void doc_PrintPage(object sender, PrintPageEventArgs e)
        {

        }

        /// <summary>
        /// PrintPage handler for printing and PDF output; DocumentPrinter draws the page.
        /// </summary>
        public static void PreviewResultPage(object sender, PrintPageEventArgs e)
        {
            DocumentPrinter.DrawToPrinter(sender, e);
        }

        /// <summary>
        /// The page handler is attached only after the user confirms, so a cancelled print dialog
        /// leaves the new document without one.
        /// </summary>
        public static void PrintAnalysis()
        {
            if (analyzer == null)
            {
                ShowMessage(Strings.NoAnalysis);
                return;
            }

            // Create a new PrintDocument to avoid conflicts with previous documents.
            document = new System.Drawing.Printing.PrintDocument();
            document.DefaultPageSettings.PaperSize = new System.Drawing.Printing.PaperSize("A4", 827, 1169);

            // Show the default print dialog for users to select their printer and set options.
            System.Windows.Forms.PrintDialog printDialog = new System.Windows.Forms.PrintDialog();
            printDialog.Document = document; // Assign the current document
            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                // Attach the print event to draw the result page
                document.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PreviewResultPage);

                // Start the actual print operation
                document.Print();
            }
        }

        /// <summary>
        /// Scales the sonogram's back buffer into the margin rectangle, which may stretch it, and
        /// always ends after one page.
        /// </summary>
        private static void PrintResultPage(object sender, PrintPageEventArgs e)
        {
            e.Graphics.DrawImage(analyzer.Sonogram.DoubleBuffer, e.MarginBounds);
            e.HasMorePages = false;
        }

        #endregion

        #region others
        #region Event Call Backs
        /// <summary>
        /// Progress delegates pass an args object that the workers usually reuse and change between
        /// reports.
        /// </summary>
        public delegate void AnalysisChangeCallback();
        public delegate void BurnerDialogCallback();
        public delegate void FileSaveDialogCallback();
        public delegate void MixAudioDialogCallback();
        public delegate void PrepareMixDialogCallback();
        public delegate void BufferProgressDelegate(BufferProgressArgs arguments);
        public delegate void BurnProgressDelegate(BurnProgressArgs args);
        public delegate void FileSaveProgressDelegate(FileSaveProgressArgs args);
        public delegate void MixAudioProgressDelegate(MixAudioProgressArgs arg);
        public delegate void PrepareMixProgressDelegate(PrepareMixProgressArgs argument);

        public static AnalysisChangeCallback AnalysisChanged = null;

        /// <summary>
        /// Static multicast delegates invoked by the worker threads. Each progress form's handler
        /// is added with += and is not removed in this class, so a new form joins the earlier ones.
        /// </summary>
        private static FileSaveProgressDelegate callback;
        private static BurnProgressDelegate CallbackBurn;
        private static BufferProgressDelegate callbackBuffer;
        private static MixAudioProgressDelegate callbackprogress;
        private static PrepareMixProgressDelegate callbackpm;
        #endregion
        /// <summary>
        /// Set by the Save*As* methods from their mini flag; it only chooses the ProgramType label
        /// of the tracked file.
        /// </summary>
        private static bool bSaveMini = false;
        private static System.Drawing.Printing.PrintDocument document;

        /// <summary>
        /// Shared between a Save*As* method and its worker, which reads FileName.
        /// </summary>
        private static SaveFileDialog saveDialog = null;
        private static string destName = "";
        /// <summary>
        /// Buffered playback device and stream used by saveAudio and SaveImprintAudio; DisposeWave
        /// releases both.
        /// </summary>
        public static IWavePlayer waveoutDevice;
        public static WaveStream mainOutputStream;
        public static WaveChannel32 inputStream;
        /// <summary>
        /// BurnWAV's working objects are kept in these fields, and it closes them itself after the
        /// mix step.
        /// </summary>
        public static Stream fDest;
        public static WaveFileReader file;
        public static WaveMixerStream32 mixer;
        public static WaveOffsetStream tonesOffsetted;
        public static WaveChannel32 tones;
        public static Stream rawtones;
        public static string mixfile;

        /// <summary>
        /// Progress record for a prepare-mix job: Percent is the shown value, Status the phase, and
        /// Cancel a settable flag. GetCancelled returns a Cancelled record at 0 percent.
        /// </summary>
        public class PrepareMixProgressArgs
        {
            public float Percent;
            public PrepareMixStatus Status;
            private Boolean cancel = false;
            public Boolean Cancel

            {
                get { return cancel; }
                set { cancel = value; }
            }

            public static PrepareMixProgressArgs GetCancelled()
            {
                return new PrepareMixProgressArgs(0, PrepareMixStatus.Cancelled);
            }

            public PrepareMixProgressArgs()
            {

            }
            public PrepareMixProgressArgs(float value, PrepareMixStatus status)
            {

                this.Percent = value;
                this.Status = status;
            }
        }
        /// <summary>
        /// Same shape as PrepareMixProgressArgs; BurnWAV reuses one instance for both of its copy
        /// passes.
        /// </summary>
        public class BurnProgressArgs
        {
            public float Percent;
            public BurnStatus Status;
            private Boolean cancel = false;
            public Boolean Cancel

            {
                get { return cancel; }
                set { cancel = value; }
            }

            public static BurnProgressArgs GetCancelled()
            {
                return new BurnProgressArgs(0, BurnStatus.Cancelled);
            }

            public BurnProgressArgs()
            {

            }
            public BurnProgressArgs(float value, BurnStatus status)
            {

                this.Percent = value;
                this.Status = status;
            }
        }

        /// <summary>
        /// Same shape. MP3Save and the WAV saves reuse one instance per job, while ConvertWavToMp3
        /// creates a new one for every block.
        /// </summary>
        public class FileSaveProgressArgs
        {
            public float Percent;
            public FileSaveStatus Status;
            private Boolean cancel = false;
            public Boolean Cancel

            {
                get { return cancel; }
                set { cancel = value; }
            }

            public static FileSaveProgressArgs GetCancelled()
            {
                return new FileSaveProgressArgs(0, FileSaveStatus.Cancelled);
            }

            public FileSaveProgressArgs()
            {

            }
            public FileSaveProgressArgs(float value, FileSaveStatus status)
            {

                this.Percent = value;
                this.Status = status;
            }
        }

        /// <summary>
        /// Same shape, used by SaveMixAudio for the tone-file copy.
        /// </summary>
        public class MixAudioProgressArgs
        {
            public float Percent;
            public MixAudioStatus Status;
            private Boolean cancel = false;
            public Boolean Cancel

            {
                get { return cancel; }
                set { cancel = value; }
            }

            public static MixAudioProgressArgs GetCancelled()
            {
                return new MixAudioProgressArgs(0, MixAudioStatus.Cancelled);
            }

            public MixAudioProgressArgs()
            {

            }
            public MixAudioProgressArgs(float value, MixAudioStatus status)
            {

                this.Percent = value;
                this.Status = status;
            }
        }

        /// <summary>
        /// Same shape, used by saveAudio and SaveImprintAudio.
        /// </summary>
        public class BufferProgressArgs
        {
            public float Percent;
            public BufferStatus Status;
            private Boolean cancel = false;
            public Boolean Cancel

            {
                get { return cancel; }
                set { cancel = value; }
            }

            public static BufferProgressArgs GetCancelled()
            {
                return new BufferProgressArgs(0, BufferStatus.Cancelled);
            }

            public BufferProgressArgs()
            {

            }
            public BufferProgressArgs(float value, BufferStatus status)
            {

                this.Percent = value;
                this.Status = status;
            }
        }

        /// <summary>
        /// Jobs report Saving while working and Finished at the end. In this class, Cancelled comes
        /// only from the GetCancelled helpers.
        /// </summary>
        public enum PrepareMixStatus
        {
            Saving,
            Finished,
            Cancelled
        }
        public enum BurnStatus
        {
            Saving,
            Finished,
            Cancelled
        }

        public enum FileSaveStatus
        {
            Saving,
            Finished,
            Cancelled
        }

        public enum MixAudioStatus
        {
            Saving,
            Finished,
            Cancelled
        }

        public enum BufferStatus
        {
            Saving,
            Finished,
            Cancelled
        }
        #endregion
    }
}
