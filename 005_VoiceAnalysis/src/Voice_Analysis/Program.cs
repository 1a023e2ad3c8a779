using System;
using System.Linq;
using System.Windows.Forms;
using Security;

namespace Voice_Analysis
{
    internal static class Program
    {
        /// <summary>
        /// Records the open, then shows the splash, which checks the licence and opens the main
        /// window or the activation form. The program ends when no window is left open.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            CaptchaGate.RecordAppOpen();

            var splash = new SplashScreenForm();
            splash.FormClosed += (s, e) =>
            {
                if (!Application.OpenForms.Cast<Form>().Any(f => f != splash && f.Visible))
                    Application.ExitThread();
            };
            splash.Show();
            Application.Run();
        }
    }
}
