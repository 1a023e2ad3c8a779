using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NAudio.Wave;
using Voice_Analysis;
using Xunit;

namespace VoiceAnalysis.Tests
{
	/// <summary>
	/// Runs program code on a UI thread of its own, answering the program's message dialogs and
	/// message boxes with their default button and keeping their texts (a message box's title).
	/// A dialog that a worker thread of the program shows is closed on that thread; with a text to
	/// await, the run goes on until a dialog with that text has been answered.
	/// </summary>
	internal static class Ui
	{
		public static List<string> Run(Action action, string awaited = null)
		{
			var texts = new List<string>();
			var answered = new HashSet<Form>();
			Exception error = null;
			var thread = new Thread(() =>
			{
				var timer = new System.Windows.Forms.Timer { Interval = 100 };
				timer.Tick += (s, e) =>
				{
					foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f is MessageDialog || f.GetType().Name == "MessageBoxForm").ToList())
					{
						if (!answered.Add(dialog))
							continue;
						texts.Add(dialog is MessageDialog ? dialog.Controls.OfType<Label>().First().Text : dialog.Text);
						dialog.BeginInvoke(new Action(dialog.Close));
					}
				};
				timer.Start();
				try { action(); }
				catch (Exception e) { error = e; }
				while (awaited != null && !texts.Contains(awaited))
				{
					Application.DoEvents();
					Thread.Sleep(50);
				}
				timer.Dispose();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			Assert.True(thread.Join(TimeSpan.FromMinutes(5)), "the UI thread did not finish");
			if (error != null)
				throw new Exception("UI thread failed", error);
			return texts;
		}

		/// <summary>
		/// Shows the main window on a UI thread of its own, uses it, then closes it; returns the
		/// texts of the dialogs answered meanwhile.
		/// </summary>
		public static List<string> InMainWindow(Action<MainForm> use) => Run(() =>
		{
			var form = new MainForm();
			form.Shown += (s, e) => { use(form); form.Close(); };
			form.ShowDialog();
		});

		/// <summary>
		/// Clicks the main window's menu item found by its captions from the menu bar down.
		/// </summary>
		public static void Click(MainForm form, params string[] captions)
		{
			IEnumerable<ToolStripItem> items = form.Controls[0].Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<ToolStrip>()).SelectMany(t => t.Items.OfType<ToolStripItem>());
			ToolStripItem item = null;
			foreach (string caption in captions)
			{
				item = items.First(i => i.Text == caption);
				items = (item as ToolStripDropDownItem)?.DropDownItems.OfType<ToolStripItem>();
			}
			item.PerformClick();
		}

		/// <summary>
		/// Answers the next file dialog with the file, as the user types its name and presses Open
		/// (or the button of the dialog's title, Save for Save As).
		/// </summary>
		public static void AnswerFileDialog(string path, string title = "Open")
		{
			var timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title);
				if (dialog == null)
					return;
				timer.Dispose();
				Controls(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
				Controls(dialog).OfType<Button>().First(b => b.Text == (title == "Open" ? "Open" : "Save")).PerformClick();
			};
			timer.Start();
		}

		/// <summary>
		/// Lets the UI thread handle its messages for about the given time.
		/// </summary>
		public static void Pump(int milliseconds)
		{
			for (int waited = 0; waited < milliseconds; waited += 100, Thread.Sleep(100))
				Application.DoEvents();
		}

		internal static IEnumerable<Control> Controls(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

		/// <summary>
		/// Raw 16-bit stereo PCM of a sine tone at 44.1 kHz.
		/// </summary>
		public static byte[] Tone(double frequency, double seconds)
		{
			var pcm = new byte[(int)(44100 * seconds) * 4];
			for (int i = 0; i < pcm.Length / 4; i++)
			{
				short s = (short)(12000 * Math.Sin(2 * Math.PI * frequency * i / 44100));
				BitConverter.GetBytes(s).CopyTo(pcm, i * 4);
				BitConverter.GetBytes(s).CopyTo(pcm, i * 4 + 2);
			}
			return pcm;
		}

		public static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "va-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		public static string WriteWav(string path, byte[] pcm)
		{
			using (var writer = new WaveFileWriter(path, new WaveFormat(44100, 16, 2)))
				writer.Write(pcm, 0, pcm.Length);
			return path;
		}
	}
}
