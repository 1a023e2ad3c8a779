/*
 * Turns an analysed voice recording into a sequence of tone segments and then into combined WAV
 * files. DoAnalysis averages the input stream, loads the result into an octave map, and calls
 * GenerateAudioProgram. GenerateAudioProgram appends streams to one shared StreamChain in a fixed
 * order and writes each stage to its own segment file, 18 in all. It then combines the segments,
 * optionally mixes them with a foreground file, combines again and deletes the segments. In
 * analysis mode no files are written and only the note and element selection runs, with a CSV log
 * kept when developer mode is on.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Evolution.Synthesis;
using VoiceAnalyzerApplication.Frameworks;
using Voice_Analysis;
using Evolution.StaticData;
using Extensions;

namespace Frameworks
{
    /// <summary>
    /// Each instance owns one run: its segment file names, its progress counter and its log file
    /// are set up in the constructor and used by every later step.
    /// </summary>
    public class FrequencyAnalyzer
    {
        /// <summary>
        /// Created fresh by GenerateAudioProgram; every segment step appends to this same chain, so
        /// later segments are built on top of the streams added by earlier ones.
        /// </summary>
        public Evolution.Synthesis.StreamChain CurrentAudioProgram;

        /// <summary>
        /// Filled by AudioElements with the ElementPair objects that passed the checks in
        /// AddAudioElements, and then published to VAApplication.Analyzer.Elements.
        /// </summary>
        ArrayList _elements;
        Evolution.Synthesis.OctaveMap _octaveMap;
        Evolution.Synthesis.AnalysisAverageSet _analysisAverage;
        /// <summary>
        /// Passed with _bufferStep to AnalysisAverageSet; the step of 4096 is half the size of
        /// 8192.
        /// </summary>
        private readonly int _bufferSize; // Made readonly as it's assigned in ctor
        private readonly int _bufferStep; // Made readonly as it's assigned in ctor
        /// <summary>
        /// Static, so every new instance overwrites the foreground and output name seen by all
        /// instances; DoMix and CombineMix read these shared values.
        /// </summary>
        public static string _foreground;
        public static string _filename;
        private readonly bool _isToAnalyze; // Made readonly as it's assigned in ctor
        /// <summary>
        /// Counts segments actually written and drives ReportProgress; it is never reset, so it
        /// only counts correctly across one GenerateAudioProgram call per instance.
        /// </summary>
        private int segmentIndex;
        /// <summary>
        /// The initializer value 12 also acts as the upper limit applied in the constructor.
        /// </summary>
        private readonly int _silenceLength = 12;
        private readonly int _octaveLength = 70;
        /// <summary>
        /// One slot per written segment: 0-2 from DoFirstThree, 3-10 from DoOctavesAudio, and 11-17
        /// from AddAudioElements (slot 10 + notesValue + 1 for notesValue 0 to 6).
        /// </summary>
        private readonly string[] _segments = new string[18];
        private readonly int totalSegments = 18;

        // New fields for logging
        private string _logFilePath;
        /// <summary>
        /// Serialises the header write and every append to the CSV log.
        /// </summary>
        private readonly object _logLock = new object();
        /// <summary>
        /// Per-instance copy of the output name, kept because the static _filename can be replaced
        /// by a later instance before this one logs.
        /// </summary>
        private readonly string _instanceLogFilename;

        public FrequencyAnalyzer(string foreground, int silenceLength, bool isToAnalyze = false)
        {
            _bufferSize = 8192;
            _bufferStep = 4096;
            // At this point _silenceLength still holds its initializer 12, so the result is the
            // smaller of the two values: 20 becomes 12, and 5 stays 5.
            _silenceLength = silenceLength > 12 ? _silenceLength : silenceLength;
            _foreground = foreground;
            // Every segment name and the .tmp and .mix outputs are derived from this base name.
            _filename = LicenseProvider.Instance.HardDriveSerial + Extensions.StringExtensions.GetDateTimeString(DateTime.Now) + ".wav";
            _instanceLogFilename = _filename; // Store the original filename for log reference
            _isToAnalyze = isToAnalyze;
            // Replaces the empty 18-slot array with the segment file names derived from the base
            // name; the slot order matters because each step writes to fixed indices.
            _segments = Extensions.StreamChainExtension.GetSegmentFilenames(_segments, _filename);
            // Runs last because it needs _isToAnalyze and _instanceLogFilename to be set.
            InitializeLogFile();
        }

        private void InitializeLogFile()
        {
            try
            {
                // Only initialize log file if we should analyze and developer mode is active
                if (!_isToAnalyze || !VAApplication.IsDeveloperMode)
                {
                    return;
                }
                
                string logDir = Path.Combine(Extensions.StringExtensions.GetTempFilePath(""), "logs");
                Directory.CreateDirectory(logDir); // Creates directory if it doesn't exist
                // For a base name such as X.wav the log becomes X_frequencies.csv in a logs folder
                // under the temp path.
                _logFilePath = Path.Combine(logDir, $"{Path.GetFileNameWithoutExtension(_instanceLogFilename)}_frequencies.csv");

                // Always overwrite the log for each new FrequencyAnalyzer instance.
                lock (_logLock) // Ensure file operations are thread-safe
                {
                    // WriteAllText replaces any earlier file, so each instance starts its log with
                    // only the header line.
                    File.WriteAllText(_logFilePath, FrequencyLogEntry.GetCsvHeader() + Environment.NewLine);
                }
                // Log an initialization message
                LogFrequencyData(new FrequencyLogEntry("FrequencyAnalyzer", null, $"Log initialized for: {_instanceLogFilename} at {_logFilePath}"));
            }
            catch (Exception ex)
            {
                // _logFilePath can still be null here if the failure happened before it was
                // assigned, which is why the message substitutes a placeholder.
                MessageBox.Show($"Error initializing log file in standard location ({_logFilePath ?? "Unknown primary path"}): {ex.Message}", "Log Initialization Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                
                // FALLBACK ATTEMPT: Try to write to a known temporary location
                try
                {
                    // The fallback folder lives under the system temp path, independent of the
                    // application's own temp location that just failed.
                    string tempFallbackDir = Path.Combine(Path.GetTempPath(), "DravaZa", "QuantumSoundTherapyLogs_Fallback");
                    Directory.CreateDirectory(tempFallbackDir);
                    _logFilePath = Path.Combine(tempFallbackDir, $"{Path.GetFileNameWithoutExtension(_instanceLogFilename)}_frequencies.csv");
                    lock (_logLock) { File.WriteAllText(_logFilePath, FrequencyLogEntry.GetCsvHeader() + Environment.NewLine); }
                    LogFrequencyData(new FrequencyLogEntry("FrequencyAnalyzer", null, $"Log initialized (FALLBACK) for: {_instanceLogFilename} at {_logFilePath}"));
                    MessageBox.Show($"Logging experienced an issue with the standard path. Logs will be written to a temporary fallback location: {_logFilePath}", "Log Fallback Notice", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception exFallback)
                {
                    MessageBox.Show($"FATAL: Could not initialize logging in any location. Error: {exFallback.Message}", "Critical Log Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // A null path makes LogFrequencyData return immediately, so the rest of the
                    // run continues without logging.
                    _logFilePath = null; // Disable logging if all attempts fail
                }
            }
        }

        /// <summary>
        /// Appends one CSV row per entry; any I/O error is swallowed so logging can never stop
        /// audio generation.
        /// </summary>
        private void LogFrequencyData(FrequencyLogEntry entry)
        {
            if (string.IsNullOrEmpty(_logFilePath))
            {
                return; // Logging disabled or path not set
            }
            try
            {
                lock (_logLock) // Ensure thread-safe writes
                {
                    File.AppendAllText(_logFilePath, entry.ToCsvString() + Environment.NewLine);
                }
            }
            catch (Exception) // Catching and ignoring to prevent logging errors from halting execution
            {
            }
        }

        private void ReportProgress(int index, int total)
        {
            // Maps segment count onto 0-70 percent of overall progress: for example, 9 of 18
            // segments gives 9 / 18 * 70 = 35.
            float progressPercentage = (float)index / total * 70f; // Scale to 70% of overall progress
            VAApplication.ProgressCallback?.Invoke(progressPercentage);
        }

        public void DoAnalysis(Stream stream)
        {
            LogFrequencyData(new FrequencyLogEntry("DoAnalysis", null, "Starting."));
            // The averaged analysis result is the only input to the octave map, and every later
            // note choice comes from that map.
            _analysisAverage = new Evolution.Synthesis.AnalysisAverageSet(_bufferSize, _bufferStep, stream);
            _octaveMap = new Evolution.Synthesis.OctaveMap();
            _octaveMap.LoadIntensities(_analysisAverage.result);
            // Must follow LoadIntensities; the segment steps check for a null map but not for an
            // empty one.
            GenerateAudioProgram();
            LogFrequencyData(new FrequencyLogEntry("DoAnalysis", null, "Finished."));
        }

        public void GenerateAudioProgram()
        {
            LogFrequencyData(new FrequencyLogEntry("GenerateAudioProgram", null, "Starting."));
            // A new chain per call, so streams from an earlier run are not carried over.
            CurrentAudioProgram = new Evolution.Synthesis.StreamChain();
            // The order of these five calls matters: segments must exist before CombineSegments,
            // CombineMix deletes them, so it has to run last, and it follows DoMix.
            DoFirstThree();
            DoOctavesAudio();
            CombineSegments(); // This combines the wav segments
            DoMix(); // This mixes with foreground audio
            CombineMix();
            LogFrequencyData(new FrequencyLogEntry("GenerateAudioProgram", null, "Finished."));
        }

        private void DoFirstThree()
        {
            LogFrequencyData(new FrequencyLogEntry("DoFirstThree", null, "Starting."));
            try
            {
                // Returns quietly when DoAnalysis has not run; with no segments written, the later
                // combine steps receive the unwritten slots.
                if (_octaveMap == null || _analysisAverage == null || CurrentAudioProgram == null)
                {
                    LogFrequencyData(new FrequencyLogEntry("DoFirstThree", null, $"Prerequisites not met, returning."));
                    return;
                }

                // 44100 * 40 = 1,764,000, passed as the first argument of each stream in this
                // step.
                int divEvenBits = 44100 * 40;
                Evolution.Synthesis.FrequencyGenerator.Waveform waveForm1 = Evolution.Synthesis.FrequencyGenerator.Waveform.Sine;
                VoiceAnalyzerApplication.Frameworks.FrequencyAudioStream fas1, fas2;
                // Only the first three entries of the order OrderByIntensity returns are used
                // here.
                var notes = _octaveMap.OrderByIntensity(); // Get notes once

                if (notes == null || notes.Length < 3) // Check if notes array is null or has fewer than 3 elements
                {
                    LogFrequencyData(new FrequencyLogEntry("DoFirstThree", null, $"Not enough notes found (need 3, got {notes?.Length}), returning."));
                    return;
                }

                for (int i = 0; i < 3; i++)
                {
                    // Both channels get identical sine streams on the same note, so the left and
                    // right halves of this segment match.
                    fas1 = new FrequencyAudioStream(divEvenBits, waveForm1, notes[i].Frequency, waveForm1, notes[i].Frequency, 2, 3, 44100);
                    fas2 = new FrequencyAudioStream(divEvenBits, waveForm1, notes[i].Frequency, waveForm1, notes[i].Frequency, 2, 3, 44100);
                    var entry = new FrequencyLogEntry("DoFirstThree", _segments[i], null) {
                        SourceNoteInfo = $"Note Index {i} ({notes[i].Symbol})",
                        L_Freq1_Hz = notes[i].Frequency, L_Waveform1 = waveForm1.ToString(),
                        L_Freq2_Hz = notes[i].Frequency, L_Waveform2 = waveForm1.ToString(),
                        R_Freq1_Hz = notes[i].Frequency, R_Waveform1 = waveForm1.ToString(),
                        R_Freq2_Hz = notes[i].Frequency, R_Waveform2 = waveForm1.ToString()
                    };
                    LogFrequencyData(entry);
                    // The write below follows AddStream, so the stream just added is in the chain
                    // when segment i is written.
                    CurrentAudioProgram.AddStream(new Evolution.Synthesis.DualFrequencyStream(fas1, fas2));
                    if (!_isToAnalyze)
                    {
                        // This step writes with gain argument 1f through WriteToWavFile, while
                        // most later steps use WriteToWavFile_Legacy.
                        CurrentAudioProgram.WriteToWavFile(_segments[i], _silenceLength, 1f); segmentIndex++; ReportProgress(segmentIndex, totalSegments);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining segments of this step only; the program still
                // moves on to DoOctavesAudio.
                LogFrequencyData(new FrequencyLogEntry("DoFirstThree", null, $"ERROR: {ex.Message}"));
            }
            LogFrequencyData(new FrequencyLogEntry("DoFirstThree", null, "Finished."));
        }

        public void DoOctavesAudio()
        {
            LogFrequencyData(new FrequencyLogEntry("DoOctavesAudio", null, "Starting."));
            if (_octaveMap == null || CurrentAudioProgram == null)
            {
                LogFrequencyData(new FrequencyLogEntry("DoOctavesAudio", null, $"Prerequisites not met, returning."));
                return;
            }
            
            // 70 * 44100 = 3,087,000, used for every stream in this method.
            int divEvenBits = _octaveLength * 44100;
            var notes = _octaveMap.OrderByIntensity(); // Get notes once

            // Index 59 is the highest note used below, so fewer than 60 notes ends the step before
            // any segment 4-11 is written and also skips AudioElements.
            if (notes == null || notes.Length < 60) // Need at least 60 notes for segments 4-9
            {
                LogFrequencyData(new FrequencyLogEntry("DoOctavesAudio", null, $"Not enough notes (need 60, got {notes?.Length}), returning."));
                return;
            }
            
            // From here the first stream of each pair uses square waves and the second uses sine
            // waves on the same note.
            Evolution.Synthesis.FrequencyGenerator.Waveform waveForm1 = Evolution.Synthesis.FrequencyGenerator.Waveform.Square;
            Evolution.Synthesis.FrequencyGenerator.Waveform waveForm2 = Evolution.Synthesis.FrequencyGenerator.Waveform.Sine;
            VoiceAnalyzerApplication.Frameworks.FrequencyAudioStream fas1, fas2;
            
            // Segment 4: notes[0..2]
            Evolution.Synthesis.StreamChain scOctave = CurrentAudioProgram;
            // Used only for segments 8 and 9, which are written through WriteToWavFile instead of
            // the legacy writer.
            float divider = 0.5f;
            for (int i = 0; i < 3; i++)
            {
                fas1 = new FrequencyAudioStream(divEvenBits, waveForm1, notes[i].Frequency, waveForm1, notes[i].Frequency, 2, 3, 44100);
                fas2 = new FrequencyAudioStream(divEvenBits, waveForm2, notes[i].Frequency, waveForm2, notes[i].Frequency, 2, 3, 44100);
                var entry = new FrequencyLogEntry("DoOctavesAudio", _segments[3 + i], null) {
                    SourceNoteInfo = $"Note Index {i} ({notes[i].Symbol})",
                    L_Freq1_Hz = notes[i].Frequency, L_Waveform1 = waveForm1.ToString(),
                    L_Freq2_Hz = notes[i].Frequency, L_Waveform2 = waveForm1.ToString(),
                    R_Freq1_Hz = notes[i].Frequency, R_Waveform1 = waveForm2.ToString(),
                    R_Freq2_Hz = notes[i].Frequency, R_Waveform2 = waveForm2.ToString()
                };
                LogFrequencyData(entry);
                scOctave.AddStream(new Evolution.Synthesis.DualFrequencyStream(fas1, fas2));
                if (!_isToAnalyze)
                {
                    // Slots 3, 4 and 5 take notes 0, 1 and 2 in turn.
                    scOctave.WriteToWavFile_Legacy(_segments[3 + i], _silenceLength);
                    segmentIndex++;
                    ReportProgress(segmentIndex, totalSegments);
                }
            }

            // Segment 7: notes[0]
            fas1 = new FrequencyAudioStream(divEvenBits, waveForm1, notes[0].Frequency, waveForm1, notes[0].Frequency, 2, 3, 44100);
            // Slot 6 repeats note 0 in the same square and sine form as the loop above.
            fas2 = new FrequencyAudioStream(divEvenBits, waveForm2, notes[0].Frequency, waveForm2, notes[0].Frequency, 2, 3, 44100);
            var entry7 = new FrequencyLogEntry("DoOctavesAudio", _segments[6], null) {
                SourceNoteInfo = $"Note Index 0 ({notes[0].Symbol})",
                L_Freq1_Hz = notes[0].Frequency, L_Waveform1 = waveForm1.ToString(),
                L_Freq2_Hz = notes[0].Frequency, L_Waveform2 = waveForm1.ToString(),
                R_Freq1_Hz = notes[0].Frequency, R_Waveform1 = waveForm2.ToString(),
                R_Freq2_Hz = notes[0].Frequency, R_Waveform2 = waveForm2.ToString()
            };
            LogFrequencyData(entry7);
            scOctave.AddStream(new Evolution.Synthesis.DualFrequencyStream(fas1, fas2));
            if (!_isToAnalyze)
            {
                scOctave.WriteToWavFile_Legacy(_segments[6], _silenceLength);
                segmentIndex++;
                ReportProgress(segmentIndex, totalSegments);
            }

            // Segments 8 & 9 (using notes[59] and notes[58])
            int[] segment8_9_idx = { 59, 58 };
            // Index 0 takes note 59 into slot 7, and index 1 takes note 58 into slot 8.
            for (int i=0; i<segment8_9_idx.Length; ++i)
            {
                int noteArrayIdx = segment8_9_idx[i];
                fas1 = new FrequencyAudioStream(divEvenBits, waveForm1, notes[noteArrayIdx].Frequency, waveForm1, notes[noteArrayIdx].Frequency, 2, 3, 44100);
                fas2 = new FrequencyAudioStream(divEvenBits, waveForm2, notes[noteArrayIdx].Frequency, waveForm2, notes[noteArrayIdx].Frequency, 2, 3, 44100);
                var entry8_9 = new FrequencyLogEntry("DoOctavesAudio", _segments[7+i], null) {
                    SourceNoteInfo = $"Note Index {noteArrayIdx} ({notes[noteArrayIdx].Symbol})",
                    L_Freq1_Hz = notes[noteArrayIdx].Frequency, L_Waveform1 = waveForm1.ToString(),
                    L_Freq2_Hz = notes[noteArrayIdx].Frequency, L_Waveform2 = waveForm1.ToString(),
                    R_Freq1_Hz = notes[noteArrayIdx].Frequency, R_Waveform1 = waveForm2.ToString(),
                    R_Freq2_Hz = notes[noteArrayIdx].Frequency, R_Waveform2 = waveForm2.ToString()
                };
                LogFrequencyData(entry8_9);
                scOctave.AddStream(new Evolution.Synthesis.DualFrequencyStream(fas1, fas2));
                if(!_isToAnalyze)
                {
                    scOctave.WriteToWavFile(_segments[7+i], _silenceLength, divider); segmentIndex++; ReportProgress(segmentIndex, totalSegments);
                }
            }

            // Segment 10: L(0-29), R(30-59)
            fas1 = new FrequencyAudioStream(_octaveLength * 44100, waveForm1, notes[0].Frequency, waveForm2, notes[29].Frequency, 2, 3, 44100);
            // Each stream carries two notes: the first stream uses notes 0 and 29, the second uses
            // notes 30 and 59, and the log labels them L and R.
            fas2 = new FrequencyAudioStream(_octaveLength * 44100, waveForm1, notes[30].Frequency, waveForm2, notes[59].Frequency, 2, 3, 44100);
            var entry10 = new FrequencyLogEntry("DoOctavesAudio", _segments[9], null) {
                SourceNoteInfo = $"Notes L(0,29), R(30,59) - Symbols L({notes[0].Symbol},{notes[29].Symbol}), R({notes[30].Symbol},{notes[59].Symbol})",
                L_Freq1_Hz = notes[0].Frequency, L_Waveform1 = waveForm1.ToString(),
                L_Freq2_Hz = notes[29].Frequency, L_Waveform2 = waveForm2.ToString(),
                R_Freq1_Hz = notes[30].Frequency, R_Waveform1 = waveForm1.ToString(),
                R_Freq2_Hz = notes[59].Frequency, R_Waveform2 = waveForm2.ToString()
            };
            LogFrequencyData(entry10);
            scOctave.AddStream(new Evolution.Synthesis.DualFrequencyStream(fas1, fas2));
            if(!_isToAnalyze)
            {
                scOctave.WriteToWavFile_Legacy(_segments[9], _silenceLength);
                segmentIndex++;
                ReportProgress(segmentIndex, totalSegments);
            }

            // Segment 11: L(29,30), R(29,30)
            fas1 = new FrequencyAudioStream(_octaveLength * 44100, waveForm1, notes[29].Frequency, waveForm2, notes[30].Frequency, 2, 3, 44100);
            // Both streams carry notes 29 and 30, so left and right are identical in this segment.
            fas2 = new FrequencyAudioStream(_octaveLength * 44100, waveForm1, notes[29].Frequency, waveForm2, notes[30].Frequency, 2, 3, 44100);
            var entry11 = new FrequencyLogEntry("DoOctavesAudio", _segments[10], null) {
                SourceNoteInfo = $"Notes L(29,30), R(29,30) - Symbols L({notes[29].Symbol},{notes[30].Symbol}), R({notes[29].Symbol},{notes[30].Symbol})",
                L_Freq1_Hz = notes[29].Frequency, L_Waveform1 = waveForm1.ToString(),
                L_Freq2_Hz = notes[30].Frequency, L_Waveform2 = waveForm2.ToString(),
                R_Freq1_Hz = notes[29].Frequency, R_Waveform1 = waveForm1.ToString(),
                R_Freq2_Hz = notes[30].Frequency, R_Waveform2 = waveForm2.ToString()
            };
            LogFrequencyData(entry11);
            scOctave.AddStream(new Evolution.Synthesis.DualFrequencyStream(fas1, fas2));
            if(!_isToAnalyze)
            {
                scOctave.WriteToWavFile_Legacy(_segments[10], _silenceLength);
                segmentIndex++;
                ReportProgress(segmentIndex, totalSegments);
            }
            // Passes the same ordered notes and the same chain on, so slots 11-17 continue in the
            // same program.
            AudioElements(notes, scOctave); // Pass ordered notes
            LogFrequencyData(new FrequencyLogEntry("DoOctavesAudio", null, "Finished."));
        }

        private void AudioElements(Evolution.Synthesis.Note[] notes, Evolution.Synthesis.StreamChain stream)
        {
            LogFrequencyData(new FrequencyLogEntry("AudioElements", null, "Starting."));
            // Reset before the null checks, so an early return leaves an empty list here but does
            // not publish it.
            _elements = new ArrayList();
            float factor = .717f;
            if (notes == null)
            {
                LogFrequencyData(new FrequencyLogEntry("AudioElements", null, $"Notes array is null, returning."));
                return;
            }
            if (notes.Length == 0)
            {
                LogFrequencyData(new FrequencyLogEntry("AudioElements", null, $"Notes array is empty, returning."));
                return;
            }

            // At most seven elements are chosen, one for each of the first seven notes, matching
            // the seven remaining segment slots.
            for (int i = 0; i < 7; i++)
            {
                if (i >= notes.Length)
                {
                    LogFrequencyData(new FrequencyLogEntry("AudioElements", null, $"Not enough notes for element iteration {i + 1}, stopping."));
                    break;
                }

                // The octave and index are combined and scaled by 0.717, then truncated: octave 2,
                // index 4 gives (3 * 5 + 2) * 0.717 = 12.19, which becomes 12.
                int index = (int)(((notes[i].Octave + 1) * (notes[i].Index + 1) + notes[i].Octave) * factor);
                // The result is capped at 43: octave 5, index 11 gives 77 * 0.717 = 55.2, which
                // becomes 55 and is then held at 43.
                if (index >= 43)
                    index = 43;

                string idxLogMessage = $"ElementIndex: {index} from Note Index {notes[i].Index} (Octave: {notes[i].Octave}, Symbol: {notes[i].Symbol})";
                LogFrequencyData(new FrequencyLogEntry("AudioElements", null, idxLogMessage));
                // A null pair skips this note, so no segment is written into its slot and the
                // progress count stays below 18.
                ElementPair ep = ElementPairs.GetPair(index);
                if (ep == null)
                {
                    LogFrequencyData(new FrequencyLogEntry("AudioElements", null, $"Could not retrieve ElementPair for index {index}. Skipping AddAudioElements for iteration {i}."));
                    continue; // Skip if ep is null
                }
                AddAudioElements(ep, stream, true, notes, i);
            }
            // Published only after the loop, so readers of Analyzer.Elements see the pairs that
            // passed the checks in AddAudioElements.
            VAApplication.Analyzer.Elements = _elements;
            LogFrequencyData(new FrequencyLogEntry("AudioElements", null, "Finished."));
        }

        private void AddAudioElements(Evolution.StaticData.ElementPair element, Evolution.Synthesis.StreamChain stream, bool addSilence, Evolution.Synthesis.Note[] notes, int notesValue)
        {
            if (element == null)
            {
                LogFrequencyData(new FrequencyLogEntry("AddAudioElements", null, "Provided element is null, returning."));
                return;
            }
            string elementMsg = $"notesValue: {notesValue}, Element: {element.ToString()}, addSilence: {addSilence}";
            LogFrequencyData(new FrequencyLogEntry("AddAudioElements", null, $"Starting. {elementMsg}"));

            if (_elements == null)
            {
                LogFrequencyData(new FrequencyLogEntry("AddAudioElements", null, "_elements ArrayList is null, returning."));
                return;
            }
            // Guards the notes[notesValue] reads below; AudioElements already stops before this
            // can happen.
            if (notesValue >= notes.Length)
            {
                LogFrequencyData(new FrequencyLogEntry("AddAudioElements", null, $"notesValue {notesValue} is out of bounds (notes length {notes.Length}), returning."));
                return;
            }

            // The element is recorded before any audio is built, even when the run only analyses.
            _elements.Add(element);

            Evolution.Synthesis.FrequencyGenerator.Waveform waveForm1 = Evolution.Synthesis.FrequencyGenerator.Waveform.Square;
            Evolution.Synthesis.FrequencyGenerator.Waveform waveForm2 = Evolution.Synthesis.FrequencyGenerator.Waveform.Sine;
            float elementFreqA = element.FreqA;
            float elementFreqB = element.FreqB;
            float harmonic = 0;
            // Product over absolute sum: 200 Hz and 300 Hz give 60000 / 500 = 120; a zero sum
            // leaves the value at 0. The result goes into the log entry.
            if (Math.Abs(elementFreqA + elementFreqB) > float.Epsilon) { harmonic = (elementFreqA * elementFreqB) / Math.Abs(elementFreqA + elementFreqB); } else { LogFrequencyData(new FrequencyLogEntry("AddAudioElements", null, "Warning: FreqA + FreqB is zero, harmonic calculation skipped to avoid division by zero.")); }
            // AudioElements always passes true, so this debug row appears only for other callers.
            if (!addSilence) { LogFrequencyData(new FrequencyLogEntry("AddAudioElements", null, $"Debug (addSilence=false): ElementPair: {element.ToString()}, PairFreqs: {elementFreqA:F2}, {elementFreqB:F2}, Harmonic: {harmonic:F2}" )); }
            // notesValue 0 to 6 maps to slots 11 to 17.
            string currentSegmentFilename = _segments[10 + notesValue + 1];

            // 44100 * 75 = 3,307,500, longer than the octave segments; the tones come from the
            // chosen note, and the element's frequencies appear only in the log.
            VoiceAnalyzerApplication.Frameworks.FrequencyAudioStream fas1 = new VoiceAnalyzerApplication.Frameworks.FrequencyAudioStream(44100 * 75, waveForm1, notes[notesValue].Frequency, waveForm1, notes[notesValue].Frequency, 2, 3, 44100);
            VoiceAnalyzerApplication.Frameworks.FrequencyAudioStream fas2 = new VoiceAnalyzerApplication.Frameworks.FrequencyAudioStream(44100 * 75, waveForm2, notes[notesValue].Frequency, waveForm2, notes[notesValue].Frequency, 2, 3, 44100);
            var entry = new FrequencyLogEntry("AddAudioElements", currentSegmentFilename, null)
            {
                SourceNoteInfo = $"Based on notes[{notesValue}] ({notes[notesValue].Symbol}) for ElementPair {element.ToString()}",
                L_Freq1_Hz = notes[notesValue].Frequency, L_Waveform1 = waveForm1.ToString(),
                L_Freq2_Hz = notes[notesValue].Frequency, L_Waveform2 = waveForm1.ToString(),
                R_Freq1_Hz = notes[notesValue].Frequency, R_Waveform1 = waveForm2.ToString(),
                R_Freq2_Hz = notes[notesValue].Frequency, R_Waveform2 = waveForm2.ToString(),
                Element_FreqA_Hz = elementFreqA,
                Element_FreqB_Hz = elementFreqB,
                Calculated_Harmonic_Hz = harmonic
            };
            LogFrequencyData(entry);
            // Appended to the chain passed in, which is CurrentAudioProgram when called through
            // DoOctavesAudio.
            stream.AddStream(new Evolution.Synthesis.DualFrequencyStream(fas1, fas2));

            if (!_isToAnalyze)
            {
                stream.WriteToWavFile_Legacy(currentSegmentFilename, _silenceLength);
                segmentIndex++;
                ReportProgress(segmentIndex, totalSegments);
            }
            LogFrequencyData(new FrequencyLogEntry("AddAudioElements", currentSegmentFilename, $"Finished for notesValue: {notesValue}."));
        }

        private void DoMix()
        {
            FrequencyLogEntry entry = new FrequencyLogEntry("DoMix", null, "Starting.");
            // Analysis mode writes no segments, so there is nothing to mix.
            if (_isToAnalyze)
            {
                entry.OtherInfo += " _isToAnalyze is true, skipping mix.";
                LogFrequencyData(entry);
                return;
            }
            // The check is case-insensitive on the file name only, so a path ending in None also
            // skips the mix.
            if (string.IsNullOrEmpty(_foreground) || Path.GetFileName(_foreground).ToLower() == "none") // Check if foreground is specified
            {
                entry.OtherInfo += " No foreground specified, skipping mix.";
                LogFrequencyData(entry);
                return;
            }
            VoiceAnalyzerApplication.Frameworks.MixWav mw = new VoiceAnalyzerApplication.Frameworks.MixWav();
            entry.OtherInfo += $" Mixing {_filename} with foreground {_foreground}.";
            LogFrequencyData(entry); // Log the intent before actual mixing
            // Runs after CombineSegments has produced the .tmp file and before CombineMix deletes
            // the segment files.
            mw.SegmentsMixForegroundToWav(_filename, _foreground);
            LogFrequencyData(new FrequencyLogEntry("DoMix", null, "Finished."));
        }

        public void CombineSegments() // This method combines the WAV segments
        {
            FrequencyLogEntry entry = new FrequencyLogEntry("CombineSegments", null, "Starting.");
            if (_isToAnalyze)
            {
                entry.OtherInfo += " _isToAnalyze is true, skipping segment combination.";
                LogFrequencyData(entry);
                return;
            }
            // Builds the list of segment paths from all 18 slots, in slot order.
            var segmentsPath = Extensions.ArrayExtension.GetSegmentsPath(_segments);
            string tempDir = Extensions.StringExtensions.GetTempFilePath("");
            Directory.CreateDirectory(tempDir); // Ensure base temp dir exists
            // With base name X.wav the result is X.tmp in the application temp folder.
            string combinedFilename = Path.Combine(tempDir, Path.ChangeExtension(_filename, ".tmp")); // Combine tmp file in base temp
            entry.OtherInfo += $" Combining segments to {combinedFilename}.";
            LogFrequencyData(entry);
            // The segment files are left in place here; CombineMix deletes them.
            Extensions.ArrayExtension.CombineWavFiles(segmentsPath, combinedFilename);
            LogFrequencyData(new FrequencyLogEntry("CombineSegments", null, "Finished."));
        }

        private void CombineMix() // This method combines the mixed WAV segments (after DoMix)
        {
            FrequencyLogEntry entry = new FrequencyLogEntry("CombineMix", null, "Starting.");
            if (_isToAnalyze)
            {
                entry.OtherInfo += " _isToAnalyze is true, skipping mix combination.";
                LogFrequencyData(entry);
                return;
            }
            
            var segmentsPath = Extensions.ArrayExtension.GetSegmentsPath(_segments); // These are base segment paths

            // Same foreground test as DoMix, so the two methods agree on whether a mix took place.
            if (string.IsNullOrEmpty(_foreground) || Path.GetFileName(_foreground).ToLower() == "none") // Check if foreground is specified
            {
                 entry.OtherInfo += " No foreground. Cleaning up segment files.";
                 LogFrequencyData(entry);
                 // Without a foreground only the .tmp from CombineSegments remains; no .mix file
                 // is written.
                 Extensions.ArrayExtension.CleanupSegmentFiles(segmentsPath);
                LogFrequencyData(new FrequencyLogEntry("CombineMix", null, "Segments cleaned (no mix)."));
                return;
            }
            string tempDir = Extensions.StringExtensions.GetTempFilePath("");
            Directory.CreateDirectory(tempDir); // Ensure base temp dir exists
            // With base name X.wav the result is X.mix next to the .tmp file.
            string finalFilename = Path.Combine(tempDir, Path.ChangeExtension(_filename, ".mix")); // Combine final file in base temp
            entry.OtherInfo += $" Combining mixed segments to {finalFilename}.";
            LogFrequencyData(entry);
            Extensions.ArrayExtension.CombineWavFiles(segmentsPath, finalFilename);
            // Deletion follows the combine, so the segment files are still there when
            // CombineWavFiles reads them.
            Extensions.ArrayExtension.CleanupSegmentFiles(segmentsPath);
               
               LogFrequencyData(new FrequencyLogEntry("CombineMix", null, "Finished. Segments cleaned."));
        }
    }
}
