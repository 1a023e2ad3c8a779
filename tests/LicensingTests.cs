/*
 * Runs the licence example program in its own application domain and answers its activation form
 * from a background thread. It checks that the activation is refused, with exit code 1 and an
 * error box. The callback is started inside the domain before the program runs, and the two share
 * the answer only through the domain's "answer" data slot.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Voice_Analysis;
using Xunit;

namespace VoiceAnalysis.Tests
{
	public class LicensingTests
	{
		[Fact]
		public void TheExampleAsksForActivationWhichTheFtpProviderRefuses()
		{
			string bin = Path.GetDirectoryName(typeof(LicensingTests).Assembly.Location);
			string example = Path.GetFullPath(Path.Combine(bin, "../../../examples/FtpLicenseExample/bin/Debug/FtpLicenseExample.exe"));
			// The domain takes the test binaries folder as its base, so the example's dependencies
			// resolve there, while it reads the example's own configuration file.
			AppDomain domain = AppDomain.CreateDomain("example", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = example + ".config" });

			domain.DoCallBack(AnswerTheActivationForm);
			int exitCode = domain.ExecuteAssembly(example);

			Assert.Equal(1, exitCode);
			Assert.Equal("Activation Error", domain.GetData("answer"));
			AppDomain.Unload(domain);
		}

		/// <summary>
		/// Enters an e-mail address and a code into the activation form when it appears, activates,
		/// and keeps the title of the message box that answers.
		/// </summary>
		private static void AnswerTheActivationForm()
		{
			new Thread(() =>
			{
				// Polls every 100 ms for up to 300 turns, about 30 seconds, and stops as soon as
				// an answer is stored.
				for (int i = 0; i < 300 && AppDomain.CurrentDomain.GetData("answer") == null; i++, Thread.Sleep(100))
				{
					Form[] forms = Application.OpenForms.Cast<Form>().ToArray();
					Form box = forms.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					var activation = forms.OfType<LicenseActivationForm>().FirstOrDefault();
					if (box != null)
						box.Invoke(new Action(() => { AppDomain.CurrentDomain.SetData("answer", box.Text); box.Close(); }));
					else if (activation != null && activation.Controls.OfType<TextBox>().All(t => t.Text == ""))
						activation.BeginInvoke(new Action(() =>
						{
							activation.Controls.OfType<TextBox>().First(c => c.Name == "email").Text = "user@example.com";
							activation.Controls.OfType<TextBox>().First(c => c.Name == "activationCode").Text = "ABCD-1234";
							activation.Controls.OfType<Button>().First(c => c.Name == "activate").PerformClick();
						}));
				}
			}) { IsBackground = true }.Start();
		}
	}
}
