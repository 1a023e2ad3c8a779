using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NAudio.Wave;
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

			VAApplication.Sampler(30, (s, e) => { if (e.Status == SampleStatus.Completed) done.Set(); }).Start();

			Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
			Thread.Sleep(500);
			byte[] recorded = ((MemoryStream)VAApplication.CurrentSample).ToArray();
			Assert.InRange(recorded.Length, 44100 * 4 * 9, 44100 * 4 * 11);
			Assert.True(voice.Take(44100 * 4).SequenceEqual(recorded.Take(44100 * 4)));
		}

		[Fact]
		public void TheFourthSessionInARowAsksForTheCodeAndARefusedCodeStopsIt()
		{
			var allowed = new List<bool>();
			bool asked = false;
			Ui.Run(() =>
			{
				var timer = new System.Windows.Forms.Timer { Interval = 100 };
				timer.Tick += (s, e) =>
				{
					foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "OfflineCaptchaForm").ToList())
					{
						asked = true;
						form.Close();
					}
				};
				timer.Start();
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
				Assert.Equal(program, data.Take(program.Length));
			}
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
				Assert.True(data.Length > 44100 * 4 / 2);
				Assert.Contains(data, b => b != 0);
			}
		}
	}
}
