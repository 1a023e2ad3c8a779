using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Evolution.Burning;

namespace Voice_Analysis
{
    /// <summary>
    /// Burns an audio file to a CD on the recorder the user picks.
    /// </summary>
    public class BurnCD : XtraForm
    {
        private readonly ListBox recorders = new ListBox { Dock = DockStyle.Fill };

        public BurnCD(string audioFile)
        {
            Text = "Burn CD";
            ClientSize = new Size(360, 200);
            StartPosition = FormStartPosition.CenterParent;
            recorders.Items.AddRange(VAApplication.Engine.Recorders.Cast<object>().ToArray());
            var burn = new SimpleButton { Text = "Burn", Dock = DockStyle.Bottom };
            burn.Click += (s, e) =>
            {
                if (recorders.SelectedItem is Burner burner)
                {
                    burner.BurnFile(audioFile, true);
                    Close();
                }
            };
            Controls.Add(recorders);
            Controls.Add(burn);
        }
    }
}
