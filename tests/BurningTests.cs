using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Evolution.Burning;
using Evolution.IO;
using Voice_Analysis;
using Xunit;

namespace VoiceAnalysis.Tests
{
	public class BurningTests
	{
		[Fact]
		public void BurnWritesTheTrackReportsEachStageAndCallsTheCompletionHandler()
		{
			string folder = Ui.NewFolder();
			Environment.SetEnvironmentVariable("VA_BURN_DIR", folder);
			byte[] track = new byte[44100 * 4];
			new Random(3).NextBytes(track);
			var states = new List<Burner.BurnState>();
			var done = new ManualResetEventSlim();

			Burner[] recorders = new ImapiEngine().Recorders;
			Assert.Single(recorders);
			Burner burner = recorders[0];
			burner.BurnProgressHandler = (state, args) => { lock (states) states.Add(state); };
			burner.CompletionHandler += () => done.Set();
			var sample = new NonClosableMemoryStream(track);
			sample.Position = 1000;
			burner.BurnStream(sample, true);

			Assert.True(done.Wait(10000));
			Assert.Equal(Burner.BurnState.Preparing, states[0]);
			Assert.Equal(Burner.BurnState.Complete, states[states.Count - 1]);
			Assert.True(states.IndexOf(Burner.BurnState.Adding) < states.IndexOf(Burner.BurnState.Burning));
			Assert.True(states.IndexOf(Burner.BurnState.Burning) < states.IndexOf(Burner.BurnState.Closing));
			byte[] disc = File.ReadAllBytes(Path.Combine(folder, "Disc1.wav"));
			Assert.Equal(track, new ArraySegment<byte>(disc, 44, disc.Length - 44));
		}

		[Fact]
		public void TheImprintingProgramBurnsOnThePickedRecorderAndEndsBurnMode()
		{
			string folder = Ui.NewFolder();
			Environment.SetEnvironmentVariable("VA_BURN_DIR", folder);
			VAApplication.Analyzer = AnalysisTests.Analysed.Value;
			VAApplication.CurrentBurner = new ImapiEngine().Recorders[0];

			VAApplication.ImprintBurn();
			Assert.True(VAApplication.InBurnMode);
			for (int i = 0; i < 1200 && VAApplication.InBurnMode; i++)
				Thread.Sleep(100);

			Assert.False(VAApplication.InBurnMode);
			long program = VAApplication.Analyzer.CurrentImprintingProgram.Length;
			Assert.InRange(new FileInfo(Path.Combine(folder, "Disc1.wav")).Length, program * 9 / 10, program + 44);
		}

		[Fact]
		public void ABurnAskedForWhileOneRunsIsRefused()
		{
			VAApplication.InBurnMode = true;
			var messages = Ui.Run(VAApplication.BurnAudioStream);
			VAApplication.InBurnMode = false;

			Assert.Equal(new[] { Strings.InBurnMode }, messages);
		}
	}
}
