/*
 * Checks the program end to end: activation against a licence server process started under Mono,
 * and the main window's menus with its Exit command. The activation test also confirms that a
 * refused request leaves the provider unactivated both before and after.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Frameworks;
using Voice_Analysis;
using Xunit;

namespace VoiceAnalysis.Tests
{
	public class ProgramTests
	{
		[Fact]
		public void ActivationOfAMachineNeverActivatedIsRefusedByTheLicenceServer()
		{
			string server = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ProgramTests).Assembly.Location),
				"../../../stubs/LicenceServer/bin/Debug/LicenceServer.exe"));
			using (Process process = Process.Start(new ProcessStartInfo("mono", "\"" + server + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
			{
				// Reading one line of the server's output waits until the server has started
				// before the activation is sent.
				process.StandardOutput.ReadLine();
				Assert.False(LicenseProvider.Instance.IsActivated);

				var (success, message, title) = LicenseService.Instance.Activate("user@example.com", "ABCD-1234").Result;

				// The process is killed before the asserts, so a failing assert does not leave it
				// running.
				process.Kill();
				Assert.False(success);
				Assert.Equal("The licence server refuses this request.", message);
				Assert.Equal("Activation Error", title);
				Assert.False(LicenseProvider.Instance.IsActivated);
			}
		}

		[Fact]
		public void MainWindowShowsTheMenusAndExitEndsTheProgram()
		{
			string[] menus = null;
			MainForm form = null;
			Ui.Run(() =>
			{
				form = new MainForm();
				form.Shown += (s, e) =>
				{
					// The menu bar is the first tool strip, two levels inside the window's first
					// control, that holds drop-down buttons.
					ToolStrip menu = form.Controls[0].Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<ToolStrip>())
						.First(t => t.Items.OfType<ToolStripDropDownButton>().Any());
					// Only available items that are not separators count, so hidden entries are
					// not part of the expected list.
					menus = menu.Items.OfType<ToolStripItem>().Where(i => i.Available && !(i is ToolStripSeparator)).Select(i => i.Text).ToArray();
					var sampling = (ToolStripDropDownButton)menu.Items[0];
					// Exit is clicked from inside Shown, so the window ends while ShowDialog is
					// still running.
					sampling.DropDownItems.OfType<ToolStripItem>().First(i => i.Text == "Exit").PerformClick();
				};
				try
				{
					form.ShowDialog();
				}
				catch (ObjectDisposedException)
				{
					// Exit ends the program, which disposes the window under ShowDialog.
				}
			});
			Assert.Equal(new[] { "Sampling", "Analysis Tools", "Audio Mixes", "Help" }, menus);
			Assert.True(form.IsDisposed);
		}
	}
}
