/*
 * A modal dialog for offline human verification: it shows a generated six-character code as an
 * image, compares the typed input with it, and sets DialogResult.OK on a match. A wrong answer or
 * the refresh button replaces the code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Security
{
    internal sealed class OfflineCaptchaForm : Form
    {
        private string _currentCode;
        private readonly PictureBox _pic = new PictureBox();
        private readonly TextBox    _txt = new TextBox();
        private readonly Button _btnOk = new Button { Text = "Verify" };
        private readonly Button _btnRefresh = new Button { Text = "↻", Width = 40 };

        public OfflineCaptchaForm() : base()
        {
            this.Text = "Human verification (offline)"; StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog; MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(280, 170);

            _pic.SizeMode = PictureBoxSizeMode.StretchImage;
            _pic.Location = new Point(10, 10); _pic.Size = new Size(260, 70);

            _txt.Location = new Point(10, 90); _txt.Width = 180;
            _btnRefresh.Location = new Point(200, 88);

            _btnOk.Location = new Point(10, 120); _btnOk.Width = 250;
            _btnOk.Click += (_, __) => Validate();
            _btnRefresh.Click += (_, __) => Generate();

            this.Controls.AddRange(new Control[] { _pic, _txt, _btnOk, _btnRefresh });
            Generate();
        }

        private void Generate()
        {
            // The N format gives 32 hex digits, so the code is six characters drawn from 0-9 and
            // A-F.
            _currentCode = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
            // The previous bitmap is disposed before it is replaced, since each Draw call creates
            // a new one.
            _pic.Image?.Dispose();
            _pic.Image = CaptchaGenerator.Draw(_currentCode);
            _txt.Clear();
        }

        /// <summary>
        /// This hides Control.Validate with new. The match ignores case and surrounding spaces, and
        /// setting DialogResult closes a form shown with ShowDialog.
        /// </summary>
        private new void Validate()
        {
            if (string.Equals(_txt.Text.Trim(), _currentCode, StringComparison.OrdinalIgnoreCase))
            { DialogResult = DialogResult.OK; return; }
            MessageBox.Show(this, "Incorrect, please try again.", "CAPTCHA",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // A fresh code after each failure means a wrong guess cannot be retried on the same
            // image.
            Generate();
        }
    }
}
