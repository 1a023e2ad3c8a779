/*
 * Tests the voice analysis on generated samples, using the static VAApplication state that the
 * program itself uses. Analysed builds one Analyzer lazily and stores it in VAApplication, so
 * every test that reads it shares that instance, and a test that changes it, such as one
 * generating the legacy program, leaves the change for the tests that follow. The dialog tests
 * show AnalysisProgress and ClientEditor modally and act on them from their Shown handlers. The
 * print test sends the results to the default printer and reads the text back from the PDF that
 * appears.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Evolution.IO;
using Evolution.StaticData;
using Voice_Analysis;
using Xunit;

namespace VoiceAnalysis.Tests
{
	public class AnalysisTests
	{
		/// <summary>
		/// A 10 s sample of a 440 Hz tone, analysed as the program does it.
		/// </summary>
		internal static readonly Lazy<Analyzer> Analysed = new Lazy<Analyzer>(() =>
		{
			// CurrentSample is set before the Analyzer is made and run, and the Lazy runs this
			// only once, so all users of Analysed share both values.
			VAApplication.CurrentSample = new NonClosableMemoryStream(Ui.Tone(440, 10));
			VAApplication.Analyzer = new Analyzer();
			VAApplication.Analyzer.DoAnalysis(VAApplication.CurrentSample);
			return VAApplication.Analyzer;
		});

		[Fact]
		public void AnalysisFindsTheNoteOfTheVoiceAndItsElementPairs()
		{
			Analyzer analyzer = Analysed.Value;

			// OrderByIntensity()[0] is the strongest note, and a 440 Hz tone must name A.
			Assert.Equal("A", analyzer.OctaveMap.OrderByIntensity()[0].Symbol);
			Assert.NotEmpty(analyzer.Elements.Cast<ElementPair>());
			Assert.NotNull(analyzer.Linogram.DoubleBuffer);
			Assert.NotNull(analyzer.Octavegram.DoubleBuffer);
			Assert.NotNull(analyzer.Sonogram.DoubleBuffer);
			Assert.True(analyzer.CurrentAudioProgram.Length > 0);
		}

		[Fact]
		public void ASilentSampleIsAnalysedAndItsGraphsAreDrawn()
		{
			// At 4 bytes per frame (16-bit stereo at 44.1 kHz), these 352800 zero bytes are two
			// seconds of silence.
			VAApplication.CurrentSample = new NonClosableMemoryStream(new byte[44100 * 4 * 2]);
			VAApplication.Analyzer = new Analyzer();
			VAApplication.Analyzer.DoAnalysis(VAApplication.CurrentSample);

			Assert.True(VAApplication.Analyzer.Linogram.BitmapDone);
			Assert.True(VAApplication.Analyzer.Octavegram.BitmapDone);
			// The notes' names stand at the foot of the octave view.
			var octaves = VAApplication.Analyzer.Octavegram.DoubleBuffer;
			// Passes if any pixel in the bottom 20 rows has non-zero alpha. That is the band where
			// the note names are drawn.
			Assert.Contains(Enumerable.Range(0, octaves.Width), x => Enumerable.Range(octaves.Height - 20, 20).Any(y => octaves.GetPixel(x, y).A > 0));
		}

		[Fact]
		public void TheLegacyProgramBeginsWithTheDominantNoteOnBothChannels()
		{
			Analyzer analyzer = AnalysisTests.Analysed.Value;
			analyzer.GenerateLegacyAudioProgram(true);

			// At 4 bytes per frame, 44100 × 4 × 4 bytes is the first four seconds of the program.
			// Even 16-bit sample indexes are the left channel and odd ones the right.
			var start = new byte[44100 * 4 * 4];
			analyzer.CurrentAudioProgram.Read(start, 0, start.Length);
			short[] samples = Enumerable.Range(0, start.Length / 2).Select(i => BitConverter.ToInt16(start, i * 2)).ToArray();
			// 10000 is about 30% of the 32767 full scale, so silence or a faint signal on either
			// channel fails.
			Assert.Contains(samples.Where((s, i) => i % 2 == 0), s => Math.Abs(s) > 10000);
			Assert.Contains(samples.Where((s, i) => i % 2 == 1), s => Math.Abs(s) > 10000);
		}

		[Fact]
		public void CancelOnTheProgressDialogStopsTheAnalysisAndClosesTheDialog()
		{
			var analyzer = new Analyzer();
			bool closed = false;
			Ui.Run(() =>
			{
				var dialog = new AnalysisProgress();
				dialog.Shown += (s, e) =>
				{
					// The dialog's only button is clicked before the callback is hooked up and the
					// analysis starts. The analysis therefore meets the cancel from its first
					// report. Single throws if the dialog has any other number of buttons.
					dialog.Controls.OfType<Button>().Single().PerformClick();
					analyzer.Callback += dialog.AnalysisEvent;
					analyzer.DoAnalysis(new NonClosableMemoryStream(Ui.Tone(440, 2)));
				};
				dialog.FormClosed += (s, e) => closed = true;
				dialog.ShowDialog();
			});

			Assert.True(closed);
			// OctaveMap stays null only if the analysis stopped before building it.
			Assert.Null(analyzer.OctaveMap);
		}

		[Fact]
		public void ClientDetailsEnteredInTheEditorArePrintedWithTheResults()
		{
			VAApplication.Analyzer = Analysed.Value;
			Ui.Run(() =>
			{
				var editor = new ClientEditor();
				editor.Shown += (s, e) =>
				{
					// The text boxes are taken in the order of the table's Controls collection.
					// The first three receive the first name, the last name and the address line.
					var edits = editor.Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<TextBox>().ToArray();
					edits[0].Text = "Ada";
					edits[1].Text = "Lovelace";
					edits[2].Text = "Row 12";
					editor.AcceptButton.PerformClick();
				};
				editor.ShowDialog();
			});
			Assert.Equal("Lovelace", VAApplication.Client.Lastname);

			// Relies on the default printer writing each job as a new PDF into the PDF folder of
			// the user's home. Files already there are noted so that only the new one counts.
			string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
			string[] before = Directory.Exists(pdfs) ? Directory.GetFiles(pdfs) : new string[0];
			var document = new PrintDocument { PrintController = new StandardPrintController() };
			document.PrintPage += DocumentPrinter.DrawToPrinter;
			document.Print();

			string pdf = null;
			// Polls up to 60 times at 500 ms, which is 30 seconds. The extra second afterwards
			// lets the printer finish writing the file.
			for (int i = 0; i < 60 && pdf == null; i++, Thread.Sleep(500))
				pdf = Directory.Exists(pdfs) ? Directory.GetFiles(pdfs).Except(before).FirstOrDefault() : null;
			Assert.NotNull(pdf);
			Thread.Sleep(1000);
			// With "-" as its output, pdftotext writes the extracted text to standard output,
			// which is read here.
			var text = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd();
			Assert.Contains("Ada Lovelace", text);
			Assert.Contains("Row 12", text);
			Assert.Contains("Frequency Plot", text);
			Assert.Contains("Element pairs of the voice", text);
		}
	}
}
