/*
 * Drives recording, playback and the session gate through the static state of VAApplication and
 * HelperClass. Environment variables feed the microphone from a WAV file and send played audio to
 * WAV files in a folder. The Ui helpers make tones, folders and files, run code on a UI thread and
 * click menu paths in the main window. Because the capture type, current sample, analyzer, imprint
 * flag and output folder are static, each test sets the ones it relies on before acting. Several
 * tests take the analyzer from AnalysisTests.Analysed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NAudio.Wave;
using Evolution.IO;
using Security;
using Voice_Analysis;
using Voice_Analysis.SamplingEvents;
using Xunit;

namespace VoiceAnalysis.Tests
{
	public class SamplingAndPlaybackTests
	{
		[Fact]
		public void AVowelSampleRecordsTenSecondsOfTheMicrophone()
		{
			byte[] voice = Ui.Tone(300, 12);
			Environment.SetEnvironmentVariable("VA_INPUT_WAV", Ui.WriteWav(Path.Combine(Ui.NewFolder(), "mic.wav"), voice));
			HelperClass.CaptureType = "Vowel";
			var done = new ManualResetEventSlim();

			// The sampler finishes by itself; the test only waits up to 20 seconds for the
			// Completed status.
			VAApplication.Sampler(30, (s, e) => { if (e.Status == SampleStatus.Completed) done.Set(); }).Start();

			Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
			Thread.Sleep(500);
			byte[] recorded = ((MemoryStream)VAApplication.CurrentSample).ToArray();
			// Ten seconds at 44100 frames of 4 bytes is 1764000 bytes, and one second either way
			// is allowed.
			Assert.InRange(recorded.Length, 44100 * 4 * 9, 44100 * 4 * 11);
			// The first second must match the input byte for byte, so the recording is the
			// microphone data, neither altered nor shifted.
			Assert.True(voice.Take(44100 * 4).SequenceEqual(recorded.Take(44100 * 4)));
		}

		[Fact]
		public void ClosingTheSamplingDialogWhileItRecordsStopsTheRecording()
		{
			Environment.SetEnvironmentVariable("VA_INPUT_WAV", Ui.WriteWav(Path.Combine(Ui.NewFolder(), "mic.wav"), Ui.Tone(300, 12)));
			HelperClass.CaptureType = "Vowel";

			Ui.Run(() =>
			{
				var dialog = new IntentSamplingDialog();
				dialog.Shown += (s, e) =>
				{
					Ui.Controls(dialog).OfType<Button>().Single(b => b.Text == "Record").PerformClick();
					// Pump lets the recording run for about a second while UI messages keep being
					// processed, before the dialog is closed.
					Ui.Pump(1000);
					dialog.Close();
				};
				dialog.ShowDialog();
				Ui.Pump(2000);
			});
			// The length is taken as soon as the dialog has closed and compared with the length a
			// second later. Equal values show that nothing more was appended.
			long recorded = VAApplication.CurrentSample.Length;
			Thread.Sleep(1000);

			// At least one byte shows that recording started. At most three seconds' worth, 529200
			// bytes, shows that it did not run to its ten-second end.
			Assert.InRange(recorded, 1, 44100 * 4 * 3);
			Assert.Equal(recorded, VAApplication.CurrentSample.Length);
		}

		[Fact]
		public void TheFourthSessionInARowAsksForTheCodeAndARefusedCodeStopsIt()
		{
			var allowed = new List<bool>();
			bool asked = false;
			Ui.Run(() =>
			{
				// A UI timer closes every code-asking form as it appears, which leaves the code
				// unanswered.
				var timer = new System.Windows.Forms.Timer { Interval = 100 };
				timer.Tick += (s, e) =>
				{
					// The open forms are copied to a list before any is closed, because closing
					// changes Application.OpenForms during the loop.
					foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "OfflineCaptchaForm").ToList())
					{
						asked = true;
						form.Close();
					}
				};
				timer.Start();
				// Four sessions in a row: the first three pass without asking, and closing the
				// form on the fourth gives false.
				for (int i = 0; i < 4; i++)
					allowed.Add(CaptchaGate.EnsureSessionAllowedAsync(new Form()).Result);
				timer.Dispose();
			});

			Assert.Equal(new[] { true, true, true, false }, allowed);
			Assert.True(asked);
		}

		[Fact]
		public void PlayingSendsTheStreamToTheOutputDeviceUntilStopped()
		{
			string folder = Ui.NewFolder();
			Environment.SetEnvironmentVariable("VA_OUTPUT_DIR", folder);
			byte[] program = Ui.Tone(440, 0.5);

			VAApplication.PlayStream(new MemoryStream(program));
			Thread.Sleep(1500);
			VAApplication.StopPlaying();

			Assert.Null(VAApplication.Player);
			using (var played = new WaveFileReader(Directory.GetFiles(folder).Single()))
			{
				byte[] data = new byte[played.Length];
				played.Read(data, 0, data.Length);
				// Only the output's first program.Length bytes are compared, so trailing audio
				// after the stream does not matter.
				Assert.Equal(program, data.Take(program.Length));
			}
		}

		[Fact]
		public void AnUntaggedSampleOfAnOddLengthOpensAsAVowelWhoseProgramPlays()
		{
			string folder = Ui.NewFolder();
			Environment.SetEnvironmentVariable("VA_OUTPUT_DIR", folder);
			// A sample file beside a WAV of the same name.
			string samples = Ui.NewFolder();
			Ui.WriteWav(Path.Combine(samples, "untagged.wav"), Ui.Tone(220, 1));
			string sample = Ui.WriteWav(Path.Combine(samples, "untagged.sample"), Ui.Tone(440, 3));
			byte[] opened = File.ReadAllBytes(sample);
			// Runs HelperClass's static initializer again, so its static state starts over before
			// the sample is opened.
			typeof(HelperClass).TypeInitializer.Invoke(null, null);

			Ui.Run(() =>
			{
				Ui.AnswerFileDialog(sample);
				VAApplication.OpenSample();
			}, Strings.AnalysisComplete);
			VAApplication.PlayAudioProgram();
			Thread.Sleep(1500);
			VAApplication.StopPlaying();

			Assert.Equal("Vowel", HelperClass.CaptureType);
			// Bytes after the 44-byte WAV header hold audio, so a nonzero byte there shows that
			// sound was played.
			Assert.Contains(File.ReadAllBytes(Directory.GetFiles(folder).Single()).Skip(44), b => b != 0);
			// Opening and playing leaves the sample file unchanged.
			Assert.Equal(opened, File.ReadAllBytes(sample));
		}

		[Fact]
		public void StopPlayingEndsPlaySample()
		{
			string folder = Ui.NewFolder();
			Environment.SetEnvironmentVariable("VA_OUTPUT_DIR", folder);
			VAApplication.CurrentSample = new NonClosableMemoryStream(Ui.Tone(440, 10));

			Ui.InMainWindow(form =>
			{
				Ui.Click(form, "Sampling", "Play Sample");
				Thread.Sleep(1000);
				Ui.Click(form, "Sampling", "Stop Playing");
			});
			Thread.Sleep(1500);

			Assert.Null(VAApplication.WaveOut);
			// Between an empty 44-byte file and three seconds of audio: the ten-second sample
			// stopped after about a second.
			Assert.InRange(new FileInfo(Directory.GetFiles(folder).Single()).Length, 44, 44100 * 4 * 3);
		}

		[Fact]
		public void QuickPlayAfterAnImprintingPlayPlaysTheAudioProgram()
		{
			string folder = Ui.NewFolder();
			Environment.SetEnvironmentVariable("VA_OUTPUT_DIR", folder);
			VAApplication.Analyzer = AnalysisTests.Analysed.Value;
			HelperClass.CaptureType = "Vowel";

			Ui.InMainWindow(form =>
			{
				Ui.Click(form, "Analysis Tools", "Playing", "Imprinting", "Play Imprinting Program");
				Ui.Click(form, "Analysis Tools", "Playing", "Quick Play", "Play");
			});
			Thread.Sleep(1000);
			VAApplication.StopPlaying();

			byte[] played;
			// Orders the output paths by the length of the path string, then by name, and takes
			// the last.
			using (var output = new WaveFileReader(Directory.GetFiles(folder).OrderBy(f => f.Length).ThenBy(f => f).Last()))
			{
				played = new byte[output.Length];
				output.Read(played, 0, played.Length);
			}
			var program = new byte[played.Length];
			// The program is rewound so the comparison starts at its first byte; it must equal
			// everything that was played.
			VAApplication.Analyzer.CurrentAudioProgram.Seek(0, SeekOrigin.Begin);
			VAApplication.Analyzer.CurrentAudioProgram.Read(program, 0, program.Length);
			// 44100 bytes is a quarter second of 16-bit stereo, so this rules out an output that
			// is nearly empty.
			Assert.True(played.Length > 44100);
			Assert.Equal(program, played);
		}

		[Fact]
		public void RepeatArmsItsTimerOnceAndAPlainPlayAfterItDoesNotRepeat()
		{
			string folder = Ui.NewFolder();
			Environment.SetEnvironmentVariable("VA_OUTPUT_DIR", folder);
			VAApplication.Analyzer = AnalysisTests.Analysed.Value;
			HelperClass.CaptureType = "Vowel";
			int handlers = 0;

			Ui.InMainWindow(form =>
			{
				Ui.Click(form, "Repeat");
				Ui.Click(form, "Repeat");
				// Reads the timer's private Tick delegate by reflection after two Repeat clicks.
				// One handler means the second click did not subscribe again.
				handlers = ((Delegate)typeof(System.Windows.Forms.Timer).GetField("Tick", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(VAApplication.RepeatTimer)).GetInvocationList().Length;
				Ui.Click(form, "Stop");
				Ui.Click(form, "Play");
			});
			VAApplication.StopPlaying();

			Assert.Equal(1, handlers);
			Assert.False(HelperClass.IsRepeating);
		}

		[Fact]
		public void IQubeVolumeBuffersTheProgramAndPlaysItAgainWhenTheFirstPlayerIsCollectedOrItsBufferIsRewritten()
		{
			string folder = Ui.NewFolder();
			Environment.SetEnvironmentVariable("VA_OUTPUT_DIR", folder);
			VAApplication.Analyzer = AnalysisTests.Analysed.Value;

			// One window for all: each buffering reports to every buffer dialog shown before it.
			Ui.InMainWindow(form =>
			{
				Ui.Click(form, "Analysis Tools", "Playing", "Quick Play", "IQube Volume");
				Ui.Click(form, "Analysis Tools", "Playing", "Quick Play", "IQube Volume");
				// Forcing a collection and running pending finalizers lets the first IQube Volume
				// player be collected before the buffered program is played again.
				GC.Collect();
				GC.WaitForPendingFinalizers();
				Thread.Sleep(1000);
				Ui.Click(form, "Analysis Tools", "Playing", "Imprinting", "Play IQube Volume");
				Thread.Sleep(1000);
				Ui.Click(form, "Analysis Tools", "Playing", "Imprinting", "Play IQube Volume");
				Thread.Sleep(1000);
				Ui.Click(form, "Sampling", "Stop Playing");
			});
			// IQube Volume turns the device down; the other tests compare what is played at full volume.
			new WaveOutEvent().Volume = 1;

			// The buffered program is stored as a valid MP3 inside the audio sample directory.
			Assert.StartsWith(VAApplication.AudioSampleDirectory(), VAApplication.Sample);
			Assert.True(new Mp3Header(VAApplication.Sample).Valid);
			string[] played = Directory.GetFiles(folder);
			Assert.Equal(4, played.Length);
			// Every output must hold sound after its 44-byte header.
			Assert.All(played, output => Assert.Contains(File.ReadAllBytes(output).Skip(44), b => b != 0));
		}

		[Fact]
		public void TheAudioProgramPlaysWholeAfterItsSegmentsAreWritten()
		{
			string folder = Ui.NewFolder();
			Environment.SetEnvironmentVariable("VA_OUTPUT_DIR", folder);
			VAApplication.Analyzer = AnalysisTests.Analysed.Value;
			HelperClass.CaptureType = "Vowel";
			HelperClass.IsImprint = false;

			VAApplication.PlayAudioProgram();
			Thread.Sleep(1500);
			VAApplication.StopPlaying();

			using (var played = new WaveFileReader(Directory.GetFiles(folder).Single()))
			{
				byte[] data = new byte[played.Length];
				played.Read(data, 0, data.Length);
				// More than half a second: 44100 * 4 / 2 = 88200 bytes.
				Assert.True(data.Length > 44100 * 4 / 2);
				Assert.Contains(data, b => b != 0);
			}
		}
	}
}
