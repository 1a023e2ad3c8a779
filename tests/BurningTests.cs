/*
 * Drives Burner objects from ImapiEngine, which here sit on the ImapiWrapper recorder that writes
 * each disc as Disc<N>.wav. Every test points the process-wide VA_BURN_DIR variable at a fresh
 * folder before burning, so it can find Disc1.wav there. The tests also set VAApplication statics
 * such as InBurnMode, BurnMasked and CurrentBurner, and these stay in force for later tests unless
 * reset. Asynchronous burns are awaited through CompletionHandler or by polling InBurnMode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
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
			// The recorder reads VA_BURN_DIR at each burn, so it must be set before BurnStream.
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
			// The disc is expected to hold the whole track even though the stream sits at 1000.
			// The burn must therefore read the stream from its start.
			sample.Position = 1000;
			// true makes the burn asynchronous, so the test waits up to 10 seconds for
			// CompletionHandler.
			burner.BurnStream(sample, true);

			Assert.True(done.Wait(10000));
			Assert.Equal(Burner.BurnState.Preparing, states[0]);
			Assert.Equal(Burner.BurnState.Complete, states[states.Count - 1]);
			Assert.True(states.IndexOf(Burner.BurnState.Adding) < states.IndexOf(Burner.BurnState.Burning));
			Assert.True(states.IndexOf(Burner.BurnState.Burning) < states.IndexOf(Burner.BurnState.Closing));
			byte[] disc = File.ReadAllBytes(Path.Combine(folder, "Disc1.wav"));
			// The first 44 bytes are the RIFF, fmt and data headers (12 + 24 + 8). The rest must
			// equal the track byte for byte.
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
			// Polls up to 1200 times at 100 ms, which is two minutes, for burn mode to end.
			for (int i = 0; i < 1200 && VAApplication.InBurnMode; i++)
				Thread.Sleep(100);

			Assert.False(VAApplication.InBurnMode);
			long program = VAApplication.Analyzer.CurrentImprintingProgram.Length;
			// The disc file may be as short as 90% of the imprinting program, or as long as the
			// program plus its 44-byte header.
			Assert.InRange(new FileInfo(Path.Combine(folder, "Disc1.wav")).Length, program * 9 / 10, program + 44);
		}

		[Fact]
		public void ABurnAskedForWhileOneRunsIsRefusedAndAMixThatCannotBeBurnedEndsBurnMode()
		{
			// Burn mode is set by hand so that BurnAudioStream must refuse with exactly the
			// InBurnMode message. It is cleared at once so that later burns are not refused.
			VAApplication.InBurnMode = true;
			var messages = Ui.Run(VAApplication.BurnAudioStream);
			VAApplication.InBurnMode = false;

			Assert.Equal(new[] { Strings.InBurnMode }, messages);

			// A mix whose MP3 has been removed.
			VAApplication.Analyzer = AnalysisTests.Analysed.Value;
			VAApplication.CurrentBurner = new ImapiEngine().Recorders[0];
			VAApplication.MaskDB.Add("Removed");
			// The mask points at an MP3 that was never created, so the burn must report Bad Mask
			// and leave burn mode.
			VAApplication.MaskDB.Masks.Single(m => m.Name == "Removed").Add(Path.Combine(Ui.NewFolder(), "removed.mp3"));
			VAApplication.BurnMasked = true;
			VAApplication.QuickPlayMaskDef = "Removed";
			messages = Ui.Run(VAApplication.BurnAudioStream);
			VAApplication.BurnMasked = false;

			Assert.Equal(new[] { "Bad Mask" }, messages);
			Assert.False(VAApplication.InBurnMode);
		}

		[Fact]
		public void EscapeClosesTheBurningDialogWithoutBurning()
		{
			string folder = Ui.NewFolder();
			Environment.SetEnvironmentVariable("VA_BURN_DIR", folder);
			VAApplication.Analyzer = AnalysisTests.Analysed.Value;
			VAApplication.MaskDef = null;
			bool closed = false;

			Ui.Run(() =>
			{
				VAApplication.ShowAudioBurnerDialog(false);
				// The dialog is found among the open forms by its type name. Single throws if none
				// or more than one is open.
				Form dialog = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "BurningDialog");
				dialog.FormClosed += (s, e) => closed = true;
				Ui.Controls(dialog).OfType<ListView>().Single().Items[0].Selected = true;
				// ProcessDialogKey is protected, so it is called through reflection to feed Escape
				// to the form as its key handling would receive it.
				typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { Keys.Escape });
				Ui.Pump(2000);
			});

			Assert.True(closed);
			Assert.False(VAApplication.InBurnMode);
			// An empty folder shows that nothing was burned.
			Assert.Empty(Directory.GetFiles(folder));
		}

		[Fact]
		public void ARecorderThatFailsReportsToTheCallerOfASynchronousBurnAndEndsAnAsynchronousOne()
		{
			// The folder that the recorder writes its disc into cannot be made under a file.
			string file = Path.Combine(Ui.NewFolder(), "file");
			File.WriteAllText(file, "");
			Environment.SetEnvironmentVariable("VA_BURN_DIR", Path.Combine(file, "discs"));
			Burner burner = new ImapiEngine().Recorders[0];
			var ended = new ManualResetEventSlim();
			burner.CompletionHandler += () => ended.Set();

			// A synchronous burn (false) must pass the IOException from creating the folder on to
			// its caller.
			Assert.ThrowsAny<IOException>(() => burner.BurnStream(new MemoryStream(new byte[4096]), false));
			burner.BurnStream(new MemoryStream(new byte[4096]), true);

			// An asynchronous burn that fails must still end through CompletionHandler.
			Assert.True(ended.Wait(10000));
		}
	}
}
