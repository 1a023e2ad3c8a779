using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Voice_Analysis
{
    /// <summary>
    /// The window of the audio mix editor (MaskEditorControl).
    /// </summary>
    public class MaskEditor : XtraForm
    {
        public MaskEditor()
        {
            Text = "Audio Mixes";
            ClientSize = new Size(532, 315);
            Controls.Add(new MaskEditorControl { Dock = DockStyle.Fill });
        }
    }
}
