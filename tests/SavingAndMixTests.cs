/*
 * Covers saving and mixing: converting a program file, reporting a save whose conversion cannot
 * write its target, mixing a foreground into segment files, tracking saved files, the mix editor's
 * volume and the mix database. Saves are made to fail by targeting /proc, which the converter
 * cannot write to, so each save ends in the exact error message the test expects. Like the
 * playback tests, these set the static analyzer, mix definition and imprint flag before acting.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evolution.IO;
using Evolution.Win32;
using Extensions;
using Frameworks;
using Models;
using Voice_Analysis;
using Xunit;

namespace VoiceAnalysis.Tests
{
	public class SavingAndMixTests
	{
		/// <summary>
		/// The converter is run by the path of the assembly that holds AudioProcessor.AudioMixer.
		/// </summary>
		static readonly string Converter = typeof(AudioProcessor.AudioMixer).Assembly.Location;

		[Fact]
		public void TheConverterMakesATaggedMp3OfTheProgramAndReportsAFailure()
		{
			string folder = Ui.NewFolder();
			string program = Ui.WriteWav(Path.Combine(folder, "program.tmp"), Ui.Tone(440, 2));
			string target = Path.Combine(folder, "program.mp3");

			bool done = AudioConverterRunner.ConvertAsync(Converter, "None", program, target, "program",
				AudioProcessor.AudioGenerationMode.MP3, new Progress<string>(), default).Result;
			bool again = AudioConverterRunner.ConvertAsync(Converter, "None", program, Path.Combine(folder, "again.mp3"), "again",
				AudioProcessor.AudioGenerationMode.MP3, new Progress<string>(), default).Result;

			Assert.True(done);
			// After a successful conversion the source program file is gone.
			Assert.False(File.Exists(program));
			Assert.Equal("0:02", new Mp3Header(target).FormattedLength);
			using (var file = TagLib.File.Create(target))
				Assert.Equal("Calm Wave Studio", file.Tag.Title);
			// The second conversion names the same source, which the first one removed, so it
			// reports failure.
			Assert.False(again);
		}

		[Fact]
		public void ASaveWhoseConversionFailsIsReportedAndNotTracked()
		{
			VAApplication.Analyzer = AnalysisTests.Analysed.Value;
			VAApplication.MaskDef = null;
			HelperClass.IsImprint = false;
			// The converter cannot write into /proc.
			string failure = "Error during conversion: The audio converter did not write /proc/program.wav.";

			var messages = Ui.Run(() =>
			{
				Ui.AnswerFileDialog("/proc/program.wav", "Save As");
				VAApplication.SaveAudioProgramAsWAV(false);
			}, failure);

			// The failure is the only message shown.
			Assert.Equal(new[] { failure }, messages);
			// A failed save adds no tracked entry for its target.
			Assert.DoesNotContain(FileTracker.Instance.GetTrackedFiles(), f => f.FileName == "program.wav" && f.FilePath == "/proc");
		}

		[Fact]
		public void ANewSamplesProgramsSaveAfterAnImprintingProgramWasPlayed()
		{
			Environment.SetEnvironmentVariable("VA_OUTPUT_DIR", Ui.NewFolder());
			VAApplication.Analyzer = AnalysisTests.Analysed.Value;
			VAApplication.MaskDef = null;
			string sample = Ui.WriteWav(Path.Combine(Ui.NewFolder(), "next.wav"), Ui.Tone(262, 3));
			// The converter cannot write into /proc, so each save that runs ends in its failure.
			string imprinting = "Error during conversion: The audio converter did not write /proc/imprinting.mp3.";
			string audio = "Error during conversion: The audio converter did not write /proc/audio.mp3.";

			Ui.InMainWindow(form =>
			{
				// An imprinting program is played and stopped first, so the saves below run for a
				// newly opened sample after that play.
				Ui.Click(form, "Analysis Tools", "Playing", "Imprinting", "Play Imprinting Program");
				Ui.Click(form, "Stop");
			});
			Ui.Run(() =>
			{
				Ui.AnswerFileDialog(sample);
				VAApplication.OpenSample();
			}, Strings.AnalysisComplete);
			var messages = Ui.InMainWindow(form =>
			{
				Ui.AnswerFileDialog("/proc/imprinting.mp3", "Save As");
				Ui.Click(form, "Analysis Tools", "Saving", "Save Imprinting Program", "Save as MP3");
				Ui.AnswerFileDialog("/proc/audio.mp3", "Save As");
				Ui.Click(form, "Analysis Tools", "Saving", "Save Audio Program", "Save as MP3");
			});

			// Both saves run, in menu order, and each reports its own target.
			Assert.Equal(new[] { imprinting, audio }, messages);
		}

		[Fact]
		public void AMixedSegmentGoesOnWithoutTheForegroundOnceTheForegroundHasEnded()
		{
			string name = Guid.NewGuid().ToString("N") + ".wav";
			// Segment files sit in the temporary folder, named after the mix with a two-digit
			// index; all 18 are written, and only the first is checked.
			string first = Path.Combine(StringExtensions.GetTempFilePath(""), Path.GetFileNameWithoutExtension(name) + "-segment-01.wav");
			byte[] tone = Ui.Tone(440, 6);
			for (int i = 1; i <= 18; i++)
				Ui.WriteWav(first.Replace("-01.wav", "-" + i.ToString("D2") + ".wav"), tone);
			string foreground = Ui.WriteWav(Path.Combine(Ui.NewFolder(), "foreground.wav"), Ui.Tone(220, 1));

			new VoiceAnalyzerApplication.Frameworks.MixWav().SegmentsMixForegroundToWav(name, foreground);

			// AudioFileReader yields one float per 16-bit sample, so half the tone's byte count is
			// its sample count.
			var mixed = new float[tone.Length / 2];
			using (var reader = new NAudio.Wave.AudioFileReader(first))
				Assert.Equal(mixed.Length, reader.Read(mixed, 0, mixed.Length));
			// From 1.5 s on, after the foreground's second, the segment is the tone alone.
			for (int i = 44100 * 3; i < mixed.Length; i++)
				Assert.Equal(BitConverter.ToInt16(tone, i * 2) / 32768f, mixed[i]);
		}

		[Fact]
		public void TheImprintingProgramIsWrittenToTheTemporaryFileThatTheSavesConvert()
		{
			Analyzer analyzer = AnalysisTests.Analysed.Value;
			VAApplication.MaskDef = null;
			HelperClass.IsImprint = true;
			// With IsImprint set, generating writes the imprinting program; the flag is cleared
			// afterwards so later tests start with it off.
			analyzer.GenerateAudioProgram(false);
			HelperClass.IsImprint = false;

			// The temporary file that the saves convert is found from the analyzer's file name.
			string program = StringExtensions.GetTempFilePath(FrequencyAnalyzer._filename.ToTemporaryFilename());
			long length = analyzer.CurrentImprintingProgram.Length;
			using (var reader = new NAudio.Wave.WaveFileReader(program))
				Assert.InRange(reader.Length, length * 9 / 10, length);
		}

		[Fact]
		public void LastAudioShowsTheNewestSavedProgramInTheExplorer()
		{
			string folder = Ui.NewFolder();
			string program = Ui.WriteWav(Path.Combine(folder, "program.wav"), Ui.Tone(440, 1));
			string opened = Path.Combine(folder, "opened.txt");
			string stubs = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Converter), "../../../stubs/bin"));
			// Puts the stubs/bin folder first on the colon-separated PATH so a command there is
			// found first; VA_OPEN_LOG names the file the test waits for.
			Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
			Environment.SetEnvironmentVariable("VA_OPEN_LOG", opened);
			// The entry is dated one second after the newest tracked file, or after now if none is
			// tracked, so it becomes the last audio.
			FileTracker.Instance.AddFile(new TrackedFile { FileName = "program.wav", FilePath = folder, SavedAt = (FileTracker.Instance.GetLastAudio()?.SavedAt ?? DateTime.Now).AddSeconds(1) });

			Ui.InMainWindow(form => Ui.Click(form, "Analysis Tools", "Open", "Last Audio"));

			// Waits up to five seconds, in 100 ms steps, for the log file to appear.
			for (int i = 0; i < 50 && !File.Exists(opened); i++)
				System.Threading.Thread.Sleep(100);
			Assert.Equal("explorer.exe /select," + program + "\n", File.ReadAllText(opened));
		}

		[Fact]
		public void SavedProgramsAreListedNewestFirstAndKeptEncrypted()
		{
			string name = Guid.NewGuid().ToString("N");
			// The newer entry is dated a day ahead and added first, so the order of adding does
			// not decide the listing.
			var newer = new TrackedFile { FileName = name + ".mp3", FilePath = "/programs", SavedAt = DateTime.Now.AddDays(1) };
			var older = new TrackedFile { FileName = name + ".wav", FilePath = "/programs", SavedAt = DateTime.Now };

			FileTracker.Instance.AddFile(newer);
			FileTracker.Instance.AddFile(older);

			Assert.Same(newer, FileTracker.Instance.GetLastAudio());
			var listed = FileTracker.Instance.GetTrackedFiles();
			Assert.True(listed.IndexOf(newer) < listed.IndexOf(older));
			string stored = File.ReadAllText(StringExtensions.GetTempFilePath("trackedFiles.json"));
			// The stored file must not show the name in plain text, while its decrypted text must.
			Assert.DoesNotContain(name, stored);
			Assert.Contains(name + ".wav", EncryptionHelper.Decrypt(stored));
		}

		[Fact]
		public void TheVolumeSetOnTheMixEditorsSliderIsTheMixVolumeOnceItsPopupCloses()
		{
			int volume = -1;
			Ui.Run(() =>
			{
				var editor = new MaskEditor();
				editor.Shown += (s, e) =>
				{
					// The volume button is the one tool strip button without text: one click opens
					// its popup, and a second click closes it.
					ToolStripButton button = Ui.Controls(editor).OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripButton>()).Single(i => string.IsNullOrEmpty(i.Text));
					button.PerformClick();
					TrackBar slider = Ui.Controls(editor.OwnedForms.Single()).OfType<TrackBar>().Single();
					// The new value always differs from the current one, so the final check cannot
					// pass on an unchanged volume.
					slider.Value = slider.Value == 40 ? 60 : 40;
					button.PerformClick();
					volume = slider.Value;
					editor.Close();
				};
				editor.ShowDialog();
			});

			Assert.Equal(volume, VAApplication.MaskVolume);
		}

		[Fact]
		public void TheMixDatabaseKeepsItsBuiltInMixesRefusesDuplicatesAndSavesMixes()
		{
			string folder = Ui.NewFolder();
			string database = Path.Combine(folder, "mixes.xml");
			string mp3 = Path.Combine(folder, "waves.mp3");
			var writer = new Mp3Writer(File.Create(mp3), MultiMediaInterface.WaveFormat.DefaultPlayFormat);
			writer.Write(Ui.Tone(220, 2));
			writer.Close();

			MaskDatabase mixes = MaskDatabase.Load(database);
			// WHALES is refused as a duplicate of the built-in Whales, which keeps its own
			// spelling.
			mixes.Add("WHALES");
			mixes.Add("Mine");
			// Surf is removed here yet appears again after loading, so the built-in mixes return
			// on every load.
			mixes.Remove(mixes.Masks.First(m => m.Name == "Surf"));
			mixes.Masks.First(m => m.Name == "Mine").Add(mp3);
			mixes.Save(database);
			MaskDatabase loaded = MaskDatabase.Load(database);

			Assert.Equal(new[] { "Whales", "Surf", "Eternal OM", "None", "Mine" }, loaded.Masks.Select(m => m.Name));
			// An item shows as its file name followed by its length in minutes and seconds.
			Assert.Equal("waves.mp3 (0:02)", loaded.Masks.Last().Items.Single().ToString());
			Assert.True(loaded.Masks.Last().Verify());
		}
	}
}
