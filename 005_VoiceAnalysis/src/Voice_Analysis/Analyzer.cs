/*
 * Turns a voice recording into analysis results and generated tone programs. DoAnalysis builds an
 * averaged spectrum and a time spectrum from the source, loads the averages into an OctaveMap,
 * draws three bitmaps and then builds a program in memory, reporting each stage to a callback that
 * may cancel. GenerateAudioProgram picks an imprinting, Legacy, GoldenSix or FrequencyAnalyzer
 * program; the generators append tones and silences to a StreamChain from notes in
 * OctaveMap.OrderByIntensity order. When writing, each block also goes to its own segment file,
 * and the segments are combined, mixed with a foreground file and recombined.
 */
using Evolution.Synthesis;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using VoiceAnalyzerApplication;
using VoiceAnalyzerApplication.Frameworks;
using Frameworks;
using Extensions;

namespace Voice_Analysis {
	public class Analyzer {
		/// <summary>
		/// Names for up to 18 segment files, one for each block a Legacy run writes.
		/// GenerateAudioProgram replaces the array with 1, 18 or 16 names from GetSegmentFiles
		/// before writing. The FrequencyAnalyzer branch leaves it unchanged.
		/// </summary>
		private string[] segments = new string[18].GetSegmentFilenames(FrequencyAnalyzer._filename);

		/// <summary>
		/// Slot in segments for the next written block. Every write increments it, so the blocks
		/// written in one run must not outnumber segments.Length. Legacy and GoldenSix runs reset
		/// it to 0, and the imprinting path writes segments[0] directly.
		/// </summary>
		private int segmentIndex = 0;

		private AnalysisProgressDelegate callback;
		/// <summary>
		/// Set to true by DoAnalysis when the callback sets Cancel on its args; nothing in this
		/// class sets it back to false.
		/// </summary>
		private bool cancelled;
		/// <summary>
		/// Averaged spectrum from DoAnalysis or DoReset. Its result feeds the OctaveMap, and the
		/// linogram is drawn from it.
		/// </summary>
		private AnalysisAverageSet analysisAverage;
		private OctaveMap octaveMap;
		private AnalysisTimeSet analysisTime;
		float[] top20;
		/// <summary>
		/// FFT window size and step, read from settings in the constructor and passed to both
		/// analysis sets.
		/// </summary>
		int fftBufferSize;
		int fftBufferStep;

		LinogramBitmap linogram;
		SonogramBitmap sonogram;
		OctaveBitmap octavegram;

		StreamChain currentImprintingProgram;
		StreamChain currentAudioProgram;

		/// <summary>
		/// Element pairs chosen for the last program built. Legacy_AudioElements and
		/// ImprintElements each start a new list before adding up to seven pairs, so runs do not
		/// accumulate.
		/// </summary>
		public ArrayList Elements;
		Stream maskStream;
		DualFrequencyStream audioMaskStream;


		/// <summary>
		/// Seconds of silence after each block; GetSilence turns it into 44,100 samples per second.
		/// It is also passed to every WriteToWavFile_Legacy call.
		/// </summary>
		int silenceLength = Settings1.Default.TherapyOctaveSilence;
		/// <summary>
		/// Seconds per tone block: the block generators use octaveLength * 44100 samples, so a
		/// value of 4 gives 176,400 samples.
		/// </summary>
		int octaveLength = Settings1.Default.TherapyOctaveLength; // set to 2,3 and 4 if the therapy is too short

		/// <summary>
		/// Stages reported through AnalysisProgressArgs.Status. DoAnalysis reports each of the
		/// other values, and Cancelled only through GetCancelled.
		/// </summary>
		public enum AnalyzerStatus {
			LoadData,
			AnalyzeData,
			GeneratingLineGraph,
			GeneratingSonogram,
			GeneratingNoteMap,
			Finished,
			Cancelled
		}

		/// <summary>
		/// Progress message passed to the callback. DoAnalysis reuses one instance for every stage,
		/// so a Cancel set by the callback stays set and is read right after the call.
		/// </summary>
		public class AnalysisProgressArgs {
			public float Percent;
			public AnalyzerStatus Status;
			bool cancel;

			public bool Cancel {
				get { return cancel; }
				set { cancel = value; }
			}

			/// <summary>
			/// Fresh args at 0 percent with Cancelled status, sent as the last message of a
			/// cancelled run.
			/// </summary>
			public static AnalysisProgressArgs GetCancelled() {
				AnalysisProgressArgs cancelled = new AnalysisProgressArgs(0, AnalyzerStatus.Cancelled);

				return cancelled;
			}
			public AnalysisProgressArgs() {

			}

			public AnalysisProgressArgs(float value, AnalyzerStatus status) {
				Percent = value;
				Status = status;
			}
		}

		public delegate void AnalysisProgressDelegate(AnalysisProgressArgs args);

		public bool Cancelled {
			get { return cancelled; }
			set { cancelled = value; }
		}

		public AnalysisProgressDelegate Callback {
			get { return callback; }
			set { callback = value; }
		}


		public OctaveBitmap Octavegram {
			get { return octavegram; }
			set { octavegram = value; }
		}

		public StreamChain CurrentAudioProgram {
			get { return currentAudioProgram; }
			set { currentAudioProgram = value; }
		}

		public StreamChain CurrentImprintingProgram {
			get { return currentImprintingProgram; }
			set { currentImprintingProgram = value; }
		}

		public SonogramBitmap Sonogram {
			get { return this.sonogram; }
			set { this.sonogram = value; }
		}

		public LinogramBitmap Linogram {
			get { return linogram; }
			set { linogram = value; }
		}

		public DualFrequencyStream AudioMaskStream {
			get { return audioMaskStream; }
			set { audioMaskStream = value; }
		}

		public Stream MaskStream {
			get { return maskStream; }
			set { maskStream = value; }
		}

		/// <summary>
		/// Legacy program: three one-minute tones, then the octave blocks and the element tones.
		/// With isToAnalyze false it writes up to 18 segments (3 + 8 + up to 7), which is the size
		/// GenerateAudioProgram gives segments in this mode.
		/// </summary>
		public void GenerateLegacyAudioProgram(bool isToAnalyze) {
			// A new chain drops earlier blocks. segmentIndex is not reset here;
			// GenerateAudioProgram sets it to 0 before calling.
			currentAudioProgram = new StreamChain();
			Legacy_DoFirstThree(isToAnalyze);
			Legacy_DoOctavesAudio(isToAnalyze);
		}
		private void Legacy_DoFirstThree(bool isToAnalyze) {
			// Reads the first three notes in the returned order. Each gives a block of the same
			// frequency on both channels, followed by 10 seconds of silence (441,000 samples).
			Note[] orderedNotes = OctaveMap.OrderByIntensity();

			int samples = 44100 * 60; // minute each
			FrequencyGenerator.Waveform wave = FrequencyGenerator.Waveform.Source;

			for (int i = 0; i < 3; i++) {
				float freq = orderedNotes[i].Frequency;
				FrequencyAudioStream fsLeft = new FrequencyAudioStream(samples, wave, freq, wave, freq);
				FrequencyAudioStream fsRight = new FrequencyAudioStream(samples, wave, freq, wave, freq);
				DualFrequencyStream dualStream = new DualFrequencyStream(fsLeft, fsRight);
				FrequencyAudioStream silenceStream = GetSilence(10);

				currentAudioProgram.AddStream(dualStream);
				currentAudioProgram.AddStream(silenceStream);

				// Only when writing: the same stream objects go into a one-block chain that is
				// written to the next segment file, and then progress is reported.
				if (!isToAnalyze) {
					StreamChain segment = new StreamChain();

					segment.AddStream(dualStream);
					segment.AddStream(silenceStream);

					segment.WriteToWavFile_Legacy(segments[segmentIndex], silenceLength);
					segmentIndex++;
					ReportProgress(segmentIndex, segments.Length);
				}
			}
		}

		/// <summary>
		/// Complexes for this function specified in config file!!!!!
		/// </summary>
		public void Legacy_DoOctavesAudio(bool isToAnalyze) {
			// Frequencies below are read from fixed positions up to 59, so OrderByIntensity must
			// return at least 60 notes.
			double samples = octaveLength * 44100;
			Note[] orderedNotes = OctaveMap.OrderByIntensity();
			FrequencyGenerator.Waveform toneWave = FrequencyGenerator.Waveform.Sine;
			FrequencyGenerator.Waveform monauralWave = FrequencyGenerator.Waveform.Source;

			StreamChain current = currentAudioProgram;

			// FOR_1  do first 3 freqs
			for (int i = 0; i < 3; i++) {
				float freq = orderedNotes[i].Frequency;
				FrequencyAudioStream fsLeftTone = new FrequencyAudioStream(samples, toneWave, freq, toneWave, freq);
				FrequencyAudioStream fsRightMonaural = new FrequencyAudioStream(samples, monauralWave, freq, monauralWave, freq);
				DualFrequencyStream dsMonauralTone = new DualFrequencyStream(fsLeftTone, fsRightMonaural);
				FrequencyAudioStream silenceStream = GetSilence(silenceLength);

				current.AddStream(dsMonauralTone);
				current.AddStream(silenceStream);

				if (!isToAnalyze) {
					StreamChain segment = new StreamChain();

					segment.AddStream(dsMonauralTone);
					segment.AddStream(silenceStream);

					segment.WriteToWavFile_Legacy(segments[segmentIndex], silenceLength);
					segmentIndex++;
					ReportProgress(segmentIndex, segments.Length);
				}
			}

			// FOR_2  do lowest isochronic self beat
			float scaleFreq = orderedNotes[0].Frequency;
			// Repeats the first note as one more block, with the left stream on Sine and the right
			// stream on Source.
			FrequencyAudioStream fsLeftIso = new FrequencyAudioStream(samples, toneWave, scaleFreq, toneWave, scaleFreq);
			FrequencyAudioStream fsRightIso = new FrequencyAudioStream(samples, monauralWave, scaleFreq, monauralWave, scaleFreq);
			DualFrequencyStream dsIso = new DualFrequencyStream(fsLeftIso, fsRightIso);
			FrequencyAudioStream doSilenceStream = GetSilence(silenceLength);

			current.AddStream(dsIso);
			current.AddStream(doSilenceStream);

			if (!isToAnalyze) {
				StreamChain segment = new StreamChain();

				segment.AddStream(dsIso);
				segment.AddStream(doSilenceStream);

				segment.WriteToWavFile_Legacy(segments[segmentIndex], silenceLength);
				segmentIndex++;
				ReportProgress(segmentIndex, segments.Length);
			}


			// FOR_3  do the two octave diff sets (12 -') 
			for (int i = 59; i > 57; i--) {
				float left = orderedNotes[i].Frequency / 2;
				float right = orderedNotes[i].Frequency;
				FrequencyAudioStream fsLeft = new FrequencyAudioStream(samples / 2, toneWave, left, toneWave, left);
				FrequencyAudioStream fsRight = new FrequencyAudioStream(samples / 2, monauralWave, right, monauralWave, right);
				DualFrequencyStream dualStream = new DualFrequencyStream(fsLeft, fsRight);
				FrequencyAudioStream silence = GetSilence(silenceLength);

				current.AddStream(dualStream);
				current.AddStream(silence);

				if (!isToAnalyze) {
					StreamChain segment = new StreamChain();

					segment.AddStream(dualStream);
					segment.AddStream(silence);

					segment.WriteToWavFile_Legacy(segments[segmentIndex], silenceLength);
					segmentIndex++;
					ReportProgress(segmentIndex, segments.Length);
				}
			}

			// For- add the real 441 set
			DualFrequencyStream ds = new DualFrequencyStream(new FrequencyAudioStream(
					6615000, toneWave, orderedNotes[0].Frequency, monauralWave, orderedNotes[29].Frequency),
					new FrequencyAudioStream(6615000, toneWave, orderedNotes[30].Frequency, monauralWave, orderedNotes[59].Frequency));

			// The block just built lasts 6,615,000 samples, which is 150 seconds at 44,100 per
			// second. Its left stream pairs notes 0 and 29, and its right stream pairs notes 30
			// and 59.
			FrequencyAudioStream doubleLow = GetSilence(silenceLength);

			current.AddStream(ds);
			current.AddStream(doubleLow);

			if (!isToAnalyze) {
				StreamChain segment = new StreamChain();

				segment.AddStream(ds);
				segment.AddStream(doubleLow);

				segment.WriteToWavFile_Legacy(segments[segmentIndex], silenceLength);
				segmentIndex++;
				ReportProgress(segmentIndex, segments.Length);
			}


			// For- add the only partial 441 set :~)
			DualFrequencyStream ds2 = new DualFrequencyStream(new FrequencyAudioStream(
				5292000, toneWave, orderedNotes[29].Frequency, monauralWave, orderedNotes[30].Frequency),
				new FrequencyAudioStream(5292000, toneWave, orderedNotes[29].Frequency, monauralWave, orderedNotes[30].Frequency));

			// silence time
			FrequencyAudioStream silentTime = GetSilence(silenceLength);

			// ds2 lasts 5,292,000 samples (120 seconds) and pairs notes 29 and 30 on both
			// channels.
			current.AddStream(ds2);
			current.AddStream(silentTime);

			if (!isToAnalyze) {
				StreamChain segment = new StreamChain();

				segment.AddStream(ds2);
				segment.AddStream(silentTime);

				segment.WriteToWavFile_Legacy(segments[segmentIndex], silenceLength);
				segmentIndex++;
				ReportProgress(segmentIndex, segments.Length);
			}

			// Element tones close the program and write up to seven more segments.
			Legacy_AudioElements(orderedNotes, current, isToAnalyze);
		}


		private void Legacy_AudioElements(Note[] notes, StreamChain current, bool isToAnalyze) {
			Elements = new ArrayList();

			float freqFactor = 0.717f;

			// Maps each of the first seven notes to a table index: ((Octave + 1) * (Index + 1) +
			// Octave) * 0.717, truncated and capped at 43. Octave 2 with Index 5 gives (3 * 6 + 2)
			// * 0.717 = 14.34, so 14. Octave 4 with Index 11 gives 64 * 0.717 = 45.9, which is
			// capped to 43.
			for (int i = 0; i < 7; i++) {
				int index = (int)(((notes[i].Octave + 1) * (notes[i].Index + 1) + notes[i].Octave) *
					freqFactor);
				if (index > 43) {
					index = 43;
				}

				Evolution.StaticData.ElementPair pair = Evolution.StaticData.ElementPairs.GetPair(index);

				// A missing pair adds no block and writes no segment, so fewer than 18 segment
				// files can exist. CombineSegments skips names whose files are absent.
				if (pair != null) {
					Legacy_AddAudioElements(pair, current, true, isToAnalyze);
				}
			}
		}






		/// <summary>
		/// Records the pair in Elements and appends one 120-second block (5,292,000 samples) built
		/// from the pair's two frequencies, with both waveforms Sine.
		/// </summary>
		private void Legacy_AddAudioElements(Evolution.StaticData.ElementPair element, StreamChain current,
			bool addSilence, bool isToAnalyze) {

			Elements.Add(element);

			FrequencyGenerator.Waveform toneWave = FrequencyGenerator.Waveform.Sine;
			FrequencyGenerator.Waveform monauralWave = FrequencyGenerator.Waveform.Sine;

			float left = element.FreqA;
			float right = element.FreqB;

			// mix is the product divided by the absolute sum, and it stays 0 when the sum is zero
			// so there is no division by zero. For example, 200 Hz and 300 Hz give 60,000 / 500 =
			// 120 Hz. Each channel pairs its own frequency with mix.
			float mix = 0;
			if (Math.Abs(left + right) > float.Epsilon) {
				mix = ((left * right) / Math.Abs(left + right));
			}

			FrequencyAudioStream fsLeft;
			FrequencyAudioStream fsRight;
			DualFrequencyStream dual;
			FrequencyAudioStream silenceStream;

			fsLeft = new FrequencyAudioStream(5292000, toneWave, left, monauralWave, mix);
			fsRight = new FrequencyAudioStream(5292000, toneWave, right, monauralWave, mix);
			dual = new DualFrequencyStream(fsLeft, fsRight);

			silenceStream = GetSilence(silenceLength);

			current.AddStream(dual);

			// Silence is optional here; Legacy_AudioElements always passes true.
			if (addSilence) {
				current.AddStream(silenceStream);
			}

			if (!isToAnalyze) {
				StreamChain segment = new StreamChain();

				segment.AddStream(dual);
				if (addSilence) {
					segment.AddStream(silenceStream);
				}
				segment.WriteToWavFile_Legacy(segments[segmentIndex], silenceLength);
				segmentIndex++;
				ReportProgress(segmentIndex, segments.Length);
			}

		}

		/// <summary>
		/// Same opening three one-minute tones as Legacy, then the GoldenSix blocks. With
		/// isToAnalyze false it writes up to 16 segments (3 + 6 + up to 7), the size
		/// GenerateAudioProgram gives segments in this mode.
		/// </summary>
		public void GenerateGoldenSixAudioProgram(bool isToAnalyze) {
			currentAudioProgram = new StreamChain();
			Legacy_DoFirstThree(isToAnalyze);
			Legacy_DoGoldenSixOnly(isToAnalyze);
		}
		/// <summary>
		/// Repeats the first three sections of Legacy_DoOctavesAudio: the three tone blocks, the
		/// first-note block and the two octave pairs. It leaves out the two long cross-note blocks
		/// and goes straight to the element tones.
		/// </summary>
		private void Legacy_DoGoldenSixOnly(bool isToAnalyze) {

			double samples = octaveLength * 44100;
			Note[] orderedNotes = OctaveMap.OrderByIntensity();
			FrequencyGenerator.Waveform toneWave = FrequencyGenerator.Waveform.Sine;
			FrequencyGenerator.Waveform monauralWave = FrequencyGenerator.Waveform.Source;

			StreamChain current = currentAudioProgram;

			// FOR_1  do first 3 freqs
			for (int i = 0; i < 3; i++) {
				float freq = orderedNotes[i].Frequency;
				FrequencyAudioStream fsLeftTone = new FrequencyAudioStream(samples, toneWave, freq, toneWave, freq);
				FrequencyAudioStream fsRightMonaural = new FrequencyAudioStream(samples, monauralWave, freq, monauralWave, freq);
				DualFrequencyStream dsMonauralTone = new DualFrequencyStream(fsLeftTone, fsRightMonaural);
				FrequencyAudioStream silenceStream = GetSilence(silenceLength);

				current.AddStream(dsMonauralTone);
				current.AddStream(silenceStream);

				if (!isToAnalyze) {
					StreamChain segment = new StreamChain();

					segment.AddStream(dsMonauralTone);
					segment.AddStream(silenceStream);

					segment.WriteToWavFile_Legacy(segments[segmentIndex], silenceLength);
					segmentIndex++;
					ReportProgress(segmentIndex, segments.Length);
				}
			}

			// FOR_2  do lowest isochronic self beat
			float scaleFreq = orderedNotes[0].Frequency;
			FrequencyAudioStream fsLeftIso = new FrequencyAudioStream(samples, toneWave, scaleFreq, toneWave, scaleFreq);
			FrequencyAudioStream fsRightIso = new FrequencyAudioStream(samples, monauralWave, scaleFreq, monauralWave, scaleFreq);
			DualFrequencyStream dsIso = new DualFrequencyStream(fsLeftIso, fsRightIso);
			FrequencyAudioStream doSilenceStream = GetSilence(silenceLength);

			current.AddStream(dsIso);
			current.AddStream(doSilenceStream);

			if (!isToAnalyze) {
				StreamChain segment = new StreamChain();

				segment.AddStream(dsIso);
				segment.AddStream(doSilenceStream);

				segment.WriteToWavFile_Legacy(segments[segmentIndex], silenceLength);
				segmentIndex++;
				ReportProgress(segmentIndex, segments.Length);
			}


			// FOR_3  do the two octave diff sets (12 -') 
			for (int i = 59; i > 57; i--) {
				float left = orderedNotes[i].Frequency / 2;
				float right = orderedNotes[i].Frequency;
				FrequencyAudioStream fsLeft = new FrequencyAudioStream(samples / 2, toneWave, left, toneWave, left);
				FrequencyAudioStream fsRight = new FrequencyAudioStream(samples / 2, monauralWave, right, monauralWave, right);
				DualFrequencyStream dualStream = new DualFrequencyStream(fsLeft, fsRight);
				FrequencyAudioStream silence = GetSilence(silenceLength);

				current.AddStream(dualStream);
				current.AddStream(silence);

				if (!isToAnalyze) {
					StreamChain segment = new StreamChain();

					segment.AddStream(dualStream);
					segment.AddStream(silence);

					segment.WriteToWavFile_Legacy(segments[segmentIndex], silenceLength);
					segmentIndex++;
					ReportProgress(segmentIndex, segments.Length);
				}
			}

			// add the elements here
			Legacy_AudioElements(orderedNotes, current, isToAnalyze);

		}
		/// <summary>
		/// Scales the written segments onto 0 to 70 percent, so segment 9 of 18 reports 35. The
		/// callback is static on VAApplication and is skipped when null.
		/// </summary>
		private void ReportProgress(int index, int total) {
			float fraction = (float)index / total;
			float percentage = fraction * 70; // if you want 0-70 range
			VAApplication.ProgressCallback?.Invoke(percentage);
		}
		/// <summary>
		/// The default false writes files. DoAnalysis passes true to build the program in memory
		/// only.
		/// </summary>
		public void GenerateAudioProgram(bool isToAnalyze = false) {
			// HelperClass.IsImprint takes precedence over the configured waveform mode.
			if (HelperClass.IsImprint) {
				GenerateImprintProgram();
				if (!isToAnalyze) {
					// The saves read the program from the temporary files that the segments are
					// combined and mixed into, as for the Legacy program; the imprinting program
					// is written as one segment and then rewound.
					FrequencyAnalyzer._filename = "Imprint_" + StringExtensions.GetDateTimeString(DateTime.Now) + ".wav";
					FrequencyAnalyzer._foreground = VAApplication.MaskDef?.Items?.FirstOrDefault()?.FilePath ?? "None";
					// A single segment name, so segments[0] receives the whole imprinting program.
					segments = new string[1].GetSegmentFiles(FrequencyAnalyzer._filename);
					currentImprintingProgram.WriteToWavFile_Legacy(segments[0], 0);
					currentImprintingProgram.Seek(0, SeekOrigin.Begin);
					FinalizeSegmentsAndMix(isToAnalyze);
				}
			}
			else {
				// The mode comes from settings as an integer cast to the enum. Any value other
				// than Legacy or GoldenSix falls to the FrequencyAnalyzer branch.
				Enums.WaveformMode GenerationMode = (Enums.WaveformMode)Settings1.Default.WaveformGenerationMode;

				if (GenerationMode == Enums.WaveformMode.Legacy) {
					FrequencyAnalyzer._filename = "Legacy_" + StringExtensions.GetDateTimeString(DateTime.Now) + ".wav";
					FrequencyAnalyzer._foreground = VAApplication.MaskDef?.Items?.FirstOrDefault()?.FilePath ?? "None";
					segments = new string[18].GetSegmentFiles(FrequencyAnalyzer._filename);
					// Reset so writing starts at the first of the new names.
					segmentIndex = 0;

					GenerateLegacyAudioProgram(isToAnalyze);
					FinalizeSegmentsAndMix(isToAnalyze);

				}
				else if (GenerationMode == Enums.WaveformMode.GoldenSix) {
					FrequencyAnalyzer._filename = "GoldenSix_" + StringExtensions.GetDateTimeString(DateTime.Now) + ".wav";
					FrequencyAnalyzer._foreground = VAApplication.MaskDef?.Items?.FirstOrDefault()?.FilePath ?? "None";
					segments = new string[16].GetSegmentFiles(FrequencyAnalyzer._filename);
					segmentIndex = 0;

					GenerateGoldenSixAudioProgram(isToAnalyze);
					FinalizeSegmentsAndMix(isToAnalyze);
				}
				else {
					string foreground = VAApplication.MaskDef?.Items?.FirstOrDefault()?.FilePath ?? "None";
					// Builds the program through FrequencyAnalyzer from
					// VAApplication.CurrentSample, not from a stream held by this class. The
					// previous program is disposed before it is replaced.
					FrequencyAnalyzer analyzer = new FrequencyAnalyzer(foreground, silenceLength, isToAnalyze);

					analyzer.DoAnalysis(VAApplication.CurrentSample);
					((IDisposable)CurrentAudioProgram)?.Dispose();
					CurrentAudioProgram = analyzer.CurrentAudioProgram;
				}
				// Writing the segment files read the program's streams, so the program is rewound
				// for the callers that play, burn or copy it next.
				currentAudioProgram?.Seek(0, SeekOrigin.Begin);
			}
		}
		/// <summary>
		/// Skips all file work when only analyzing. The order matters: the mixer is given the
		/// segment names, and CombineMix deletes segment files, so it must run last.
		/// </summary>
		private void FinalizeSegmentsAndMix(bool isToAnalyze) {
			if (isToAnalyze) return;
			CombineSegments();
			DoMix();
			CombineMix();
		}
		/// <summary>
		/// Joins the segment files found in the temporary folder into &lt;filename&gt;.tmp, passing
		/// them in segments order. Names with no file are dropped, and nothing is written when none
		/// exist.
		/// </summary>
		private void CombineSegments() {
			if (this.segments == null || this.segments.Length == 0) {
				return;
			}

			string tempDir = StringExtensions.GetTempFilePath("");
			Directory.CreateDirectory(tempDir); // make sure the directory exists

			string justFilename = Path.GetFileNameWithoutExtension(FrequencyAnalyzer._filename);
			string musicFile = Path.Combine(tempDir, justFilename + ".tmp");

			// Full paths
			var fileArr = this.segments
				.Select(s => Path.Combine(tempDir, s))
				.Where(File.Exists)
				.ToArray();

			if (fileArr.Length == 0) {
				// Nothing to combine
				return;
			}

			// Combine
			ArrayExtension.CombineWavFiles(fileArr, musicFile);
		}
		private void DoMix() {
			// Mixing is skipped when no foreground is set or it is "none" in any letter case.
			// "None" is the value GenerateAudioProgram stores when no mask item exists.
			if (string.IsNullOrEmpty(FrequencyAnalyzer._foreground) || FrequencyAnalyzer._foreground.ToLower() == "none") {
				return;
			}

			if (this.segments == null || segments.Length == 0) {
				return;
			}

			MixWav wavMixer = new MixWav();
			wavMixer.SegmentsMixForegroundToWav(this.segments, FrequencyAnalyzer._foreground);
		}
		private void CombineMix() {
			// Without a foreground, the .tmp from CombineSegments is the result and the raw
			// segment files are deleted. With one, the .wav files for the segment names are
			// combined into <filename>.mix and then deleted.
			if (string.IsNullOrEmpty(FrequencyAnalyzer._foreground) || FrequencyAnalyzer._foreground.ToLower() == "none") {
				// Must delete the original segments
				if (this.segments != null && this.segments.Length > 0) {
					string tempDir = StringExtensions.GetTempFilePath("");
					var originalSegments = this.segments
						.Select(s => Path.Combine(tempDir, s))
						.Where(File.Exists)    // only those that exist
						.ToArray();

					foreach (var origPath in originalSegments) {
						try {
							// A failed delete is ignored, so a leftover file does not stop the
							// run.
							File.Delete(origPath);
						}
						catch {
							// handle file-deletion errors
						}
					}
				}

				// Then we do nothing else
				return;
			}

			if (this.segments == null || segments.Length == 0) {
				return;
			}

			// Compose
			string tempDir2 = StringExtensions.GetTempFilePath("");
			Directory.CreateDirectory(tempDir2);

			// final combined output
			string justFilename = Path.GetFileNameWithoutExtension(FrequencyAnalyzer._filename);
			string mixedFile = Path.Combine(tempDir2, justFilename + ".mix");

			// The array of actual file paths for *.wav
			var mixedSegments = this.segments
				.Select(s => Path.Combine(tempDir2, Path.ChangeExtension(s, ".wav")))
				.Where(File.Exists)
				.ToArray();

			if (mixedSegments.Length == 0) {
				return;
			}

			// Combine them into mixedFile
			ArrayExtension.CombineWavFiles(mixedSegments, mixedFile);

			foreach (var wavToDelete in mixedSegments) {
				try {
					File.Delete(wavToDelete);
				}
				catch {
				}
			}
		}

		public void GenerateImprintProgram() {
			// Replaces any earlier imprinting program before filling the new one.
			currentImprintingProgram = new StreamChain();
			DoOctavesImprint();
		}

		public void GenerateImprintProgramTest() {
			currentImprintingProgram = new StreamChain();
			DoOctavesImprintTest();
		}

		/// <summary>
		/// Test program: one 10-second block (441,000 samples) at a third of the first note's
		/// frequency, so 300 Hz gives 100 Hz.
		/// </summary>
		public void DoOctavesImprintTest() {
			// This shit is imprinted       
			double samples = 441000;
			Note[] orderedNotes = OctaveMap.OrderByIntensity();
			FrequencyGenerator.Waveform toneWave = FrequencyGenerator.Waveform.Sine;
			FrequencyGenerator.Waveform monauralWave = FrequencyGenerator.Waveform.Source;

			StreamChain current = currentImprintingProgram;

			FrequencyAudioStream fsLeft = new FrequencyAudioStream(samples, toneWave, orderedNotes[0].Frequency / 3, toneWave, orderedNotes[0].Frequency / 3);
			FrequencyAudioStream fsRight = new FrequencyAudioStream(samples, monauralWave, orderedNotes[0].Frequency / 3, monauralWave, orderedNotes[0].Frequency / 3);
			current.AddStream(new DualFrequencyStream(fsLeft, fsRight));
		}


		/// <summary>
		/// Appends three 40-second blocks (1,764,000 samples) for the first three notes, each
		/// followed by 10 seconds of silence. currentAudioProgram must already exist and
		/// analysisAverage must be set.
		/// </summary>
		public void DoOctavesFirstThree() {
			// Get the top notes samples
			float[] top3 = analysisAverage.GetTopN(3);
			int samples = 44100 * 40; // 40 seconds
			FrequencyGenerator.Waveform toneWave = FrequencyGenerator.Waveform.Sine;
			FrequencyGenerator.Waveform monauralWave = FrequencyGenerator.Waveform.Source;
			Note[] orderedNotes = OctaveMap.OrderByIntensity();

			FrequencyAudioStream fsLeft1 = new FrequencyAudioStream(samples, toneWave, orderedNotes[0].Frequency, monauralWave, orderedNotes[0].Frequency);
			FrequencyAudioStream fsRight1 = new FrequencyAudioStream(samples, monauralWave, orderedNotes[0].Frequency, monauralWave, orderedNotes[0].Frequency);
			DualFrequencyStream dual1 = new DualFrequencyStream(fsLeft1, fsRight1);
			currentAudioProgram.AddStream(dual1);
			currentAudioProgram.AddStream(GetSilence(10));

			FrequencyAudioStream fsLeft2 = new FrequencyAudioStream(samples, toneWave, orderedNotes[1].Frequency, monauralWave, orderedNotes[1].Frequency);
			FrequencyAudioStream fsRight2 = new FrequencyAudioStream(samples, monauralWave, orderedNotes[1].Frequency, monauralWave, orderedNotes[1].Frequency);
			DualFrequencyStream dual2 = new DualFrequencyStream(fsLeft2, fsRight2);
			currentAudioProgram.AddStream(dual2);
			currentAudioProgram.AddStream(GetSilence(10));

			FrequencyAudioStream fsLeft3 = new FrequencyAudioStream(samples, toneWave, orderedNotes[2].Frequency, monauralWave, orderedNotes[2].Frequency);
			FrequencyAudioStream fsRight3 = new FrequencyAudioStream(samples, monauralWave, orderedNotes[2].Frequency, monauralWave, orderedNotes[2].Frequency);
			DualFrequencyStream dual3 = new DualFrequencyStream(fsLeft3, fsRight3);
			currentAudioProgram.AddStream(dual3);
			currentAudioProgram.AddStream(GetSilence(10));
		}

		/// <summary>
		/// Builds eight blocks of octaveLength seconds, each followed by silenceLength seconds of
		/// silence. They use notes 0, 1, 2, 0 again, 59 and 58, then one block pairing notes 0/29
		/// with 30/59 and one pairing 29/30 on both channels. Seven element tones follow.
		/// </summary>
		public void DoOctavesImprint() {
			// This shit is imprinted       
			double samples = octaveLength * 44100; // 44100 = 1 second
			Note[] orderedNotes = OctaveMap.OrderByIntensity();
			FrequencyGenerator.Waveform toneWave = FrequencyGenerator.Waveform.Sine;
			FrequencyGenerator.Waveform monauralWave = FrequencyGenerator.Waveform.Source;

			StreamChain current = currentImprintingProgram;
			FrequencyAudioStream fsLeft1 = new FrequencyAudioStream(samples, toneWave, orderedNotes[0].Frequency, toneWave, orderedNotes[0].Frequency);
			FrequencyAudioStream fsRight1 = new FrequencyAudioStream(samples, monauralWave, orderedNotes[0].Frequency, monauralWave, orderedNotes[0].Frequency);
			current.AddStream(new DualFrequencyStream(fsLeft1, fsRight1));
			current.AddStream(GetSilence(silenceLength));

			FrequencyAudioStream fsLeft2 = new FrequencyAudioStream(samples, toneWave, orderedNotes[1].Frequency, toneWave, orderedNotes[1].Frequency); 
			FrequencyAudioStream fsRight2 = new FrequencyAudioStream(samples, monauralWave, orderedNotes[1].Frequency, monauralWave, orderedNotes[1].Frequency);
			current.AddStream(new DualFrequencyStream(fsLeft2, fsRight2));
			current.AddStream(GetSilence(silenceLength));

			FrequencyAudioStream fsLeft3 = new FrequencyAudioStream(samples, toneWave, orderedNotes[2].Frequency, toneWave, orderedNotes[2].Frequency);
			FrequencyAudioStream fsRight3 = new FrequencyAudioStream(samples, monauralWave, orderedNotes[2].Frequency, monauralWave, orderedNotes[2].Frequency);
			current.AddStream(new DualFrequencyStream(fsLeft3, fsRight3));
			current.AddStream(GetSilence(silenceLength));

			FrequencyAudioStream fsLeft4 = new FrequencyAudioStream(samples, toneWave, orderedNotes[0].Frequency, toneWave, orderedNotes[0].Frequency);
			FrequencyAudioStream fsRight4 = new FrequencyAudioStream(samples, monauralWave, orderedNotes[0].Frequency, monauralWave, orderedNotes[0].Frequency);
			current.AddStream(new DualFrequencyStream(fsLeft4, fsRight4));
			current.AddStream(GetSilence(silenceLength));

			FrequencyAudioStream fsLeft5 = new FrequencyAudioStream(samples, toneWave, orderedNotes[59].Frequency, toneWave, orderedNotes[59].Frequency);
			FrequencyAudioStream fsRight5 = new FrequencyAudioStream(samples, monauralWave, orderedNotes[59].Frequency, monauralWave, orderedNotes[59].Frequency);
			current.AddStream(new DualFrequencyStream(fsLeft5, fsRight5));
			current.AddStream(GetSilence(silenceLength));

			FrequencyAudioStream fsLeft6 = new FrequencyAudioStream(samples, toneWave, orderedNotes[58].Frequency, toneWave, orderedNotes[58].Frequency);
			FrequencyAudioStream fsRight6 = new FrequencyAudioStream(samples, monauralWave, orderedNotes[58].Frequency, monauralWave, orderedNotes[58].Frequency);
			current.AddStream(new DualFrequencyStream(fsLeft6, fsRight6));
			current.AddStream(GetSilence(silenceLength));

			FrequencyAudioStream fsLeft7 = new FrequencyAudioStream(octaveLength * 44100, toneWave, orderedNotes[0].Frequency, monauralWave, orderedNotes[29].Frequency);
			FrequencyAudioStream fsRight7 = new FrequencyAudioStream(octaveLength * 44100, toneWave, orderedNotes[30].Frequency, monauralWave, orderedNotes[59].Frequency);
			current.AddStream(new DualFrequencyStream(fsLeft7, fsRight7));
			current.AddStream(GetSilence(silenceLength));

			FrequencyAudioStream fsLeft8 = new FrequencyAudioStream(octaveLength * 44100, toneWave, orderedNotes[29].Frequency, monauralWave, orderedNotes[30].Frequency);
			FrequencyAudioStream fsRight8 = new FrequencyAudioStream(octaveLength * 44100, toneWave, orderedNotes[29].Frequency, monauralWave, orderedNotes[30].Frequency);
			current.AddStream(new DualFrequencyStream(fsLeft8, fsRight8));
			current.AddStream(GetSilence(silenceLength));


			this.ImprintElements(orderedNotes, current);
		}

		/// <summary>
		/// Same index mapping as Legacy_AudioElements, but the pair is passed on without a null
		/// check and with addSilence false.
		/// </summary>
		private void ImprintElements(Note[] notes, StreamChain current) {
			this.Elements = new ArrayList();

			float freqFactor = 0.717f;

			for (int i = 0; i < 7; i++) {
				int index = (int)(((notes[i].Octave + 1) * (notes[i].Index + 1) + notes[i].Octave) *
					freqFactor);
				if (index > 43) {
					index = 43;
				}

				Evolution.StaticData.ElementPair pair = Evolution.StaticData.ElementPairs.GetPair(index);
				this.AddAudioElements(pair, current, false, notes, i);
			}
		}

		/// <summary>
		/// Records the pair in Elements but builds the block from the note's own frequency, not the
		/// pair's: 3,307,500 samples, or 75 seconds. Silence is added only outside imprint mode and
		/// when addSilence is true, so calls from ImprintElements add none.
		/// </summary>
		private void AddAudioElements(Evolution.StaticData.ElementPair element, StreamChain current, bool addSilence, Note[] notes, int notesValue) {
			this.Elements.Add(element);

			FrequencyGenerator.Waveform toneWave = FrequencyGenerator.Waveform.Sine;
			FrequencyGenerator.Waveform monauralWave = FrequencyGenerator.Waveform.Source;

			float left = element.FreqA;
			float right = element.FreqB;
			float mix = (left * right) / Math.Abs(left + right);

			FrequencyAudioStream fsLeft = new FrequencyAudioStream(3307500, toneWave, notes[notesValue].Frequency, toneWave, notes[notesValue].Frequency);
			FrequencyAudioStream fsRight = new FrequencyAudioStream(3307500, monauralWave, notes[notesValue].Frequency, monauralWave, notes[notesValue].Frequency);
			DualFrequencyStream dual = new DualFrequencyStream(fsLeft, fsRight);

			current.AddStream(dual);

			if (!HelperClass.IsImprint) {
				if (addSilence) {
					current.AddStream(GetSilence(silenceLength));
				}
			}
		}

		/// <summary>
		/// Silence is a Source-waveform stream at 0 Hz on both frequencies, 44,100 samples per
		/// second requested, so 10 gives 441,000.
		/// </summary>
		private FrequencyAudioStream GetSilence(int seconds) {
			return new FrequencyAudioStream(44100 * seconds, FrequencyGenerator.Waveform.Source,
				0, FrequencyGenerator.Waveform.Source, 0);
		}

		/// <summary>
		/// Each stage first reports to the callback and then checks args.Cancel. Without a
		/// callback, Cancel stays false and no stage is cancelled.
		/// </summary>
		public void DoAnalysis(Stream source) {
			AnalysisProgressArgs args = new AnalysisProgressArgs();

			// Loading Data
			if (callback != null) {
				args.Percent = 0;
				args.Status = AnalyzerStatus.LoadData;
				callback(args);
			}

			if (args.Cancel) {
				cancelled = true;
				callback(AnalysisProgressArgs.GetCancelled());
				return;
			}

			// do a local analysis
			analysisAverage = new AnalysisAverageSet(
				fftBufferSize,
				fftBufferStep,
				source);

			// Analyzing data
			if (callback != null) {
				args.Percent = 50;
				args.Status = AnalyzerStatus.AnalyzeData;
				callback(args);
			}

			if (args.Cancel) {
				cancelled = true;
				callback(AnalysisProgressArgs.GetCancelled());
				return;
			}

			analysisTime = new AnalysisTimeSet(fftBufferSize, fftBufferStep, source);

			// mapping notes
			if (callback != null) {
				args.Percent = 60;
				args.Status = AnalyzerStatus.GeneratingNoteMap;
				callback(args);
			}

			if (args.Cancel) {
				cancelled = true;
				callback(AnalysisProgressArgs.GetCancelled());
				return;
			}

			// The octave map is loaded from the averaged spectrum, so analysisAverage must be
			// built first. OrderByIntensity on this map feeds every program generator.
			octaveMap = new OctaveMap();
			octaveMap.LoadIntensities(analysisAverage.result);

			//linogram generation
			if (callback != null) {
				args.Percent = 80;
				args.Status = AnalyzerStatus.GeneratingLineGraph;
				callback(args);
			}

			if (args.Cancel) {
				cancelled = true;
				callback(AnalysisProgressArgs.GetCancelled());
				return;
			}
			// linogram generation
			if (callback != null) {
				args.Percent = 80;
				args.Status = AnalyzerStatus.GeneratingLineGraph;
				callback(args);
			}

			if (args.Cancel) {
				cancelled = true;
				callback(AnalysisProgressArgs.GetCancelled());
				return;
			}

			linogram = new LinogramBitmap(analysisAverage);
			linogram.DrawLinogram();

			//sonogram generation
			if (callback != null) {
				args.Percent = 80;
				args.Status = AnalyzerStatus.GeneratingSonogram;
				callback(args);
			}

			if (args.Cancel) {
				cancelled = true;
				callback(AnalysisProgressArgs.GetCancelled());
				return;
			}

			// The sonogram is drawn from the time set, and the linogram from the average set.
			sonogram = new SonogramBitmap(analysisTime);
			sonogram.DrawSonogram();

			// octave map generation
			octavegram = new OctaveBitmap(octaveMap);
			octavegram.DrawOctave();

			//Generate program
			GenerateAudioProgram(true);

			// analysis finished
			if (callback != null) {
				// Finished is sent after the program has been built with isToAnalyze true, so
				// analysis writes no segment files.
				args.Percent = 100;
				args.Status = AnalyzerStatus.Finished;
				callback(args);
			}
		}
		/// <summary>
		/// Rebuilds only the two analysis sets from a new source. The octave map, bitmaps and
		/// programs keep their earlier values until DoAnalysis runs again.
		/// </summary>
		public void DoReset(Stream source) {
			analysisAverage = new AnalysisAverageSet(
				fftBufferSize,
				fftBufferStep,
				source);

			analysisTime = new AnalysisTimeSet(fftBufferSize, fftBufferStep, source);
		}

		public float[] Top20 {
			get { return top20; }
			set { top20 = value; }
		}

		public AnalysisTimeSet AnalysisTime {
			get { return analysisTime; }
			set { analysisTime = value; }
		}

		public OctaveMap OctaveMap {
			get { return octaveMap; }
			set { octaveMap = value; }
		}

		public AnalysisAverageSet AnalysisAverage {
			get { return analysisAverage; }
			set { analysisAverage = value; }
		}

		/// <summary>
		/// Buffer size and step are read only here, so a settings change affects only Analyzer
		/// instances created afterwards.
		/// </summary>
		public Analyzer() {
			fftBufferSize = Settings1.Default.AnalysisBufferSize;
			fftBufferStep = Settings1.Default.AnalysisBufferStep;
		}
	}
}
