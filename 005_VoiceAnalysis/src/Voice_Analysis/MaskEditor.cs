using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Voice_Analysis
{
    /// <summary>
    /// The window of the audio mix editor (MaskEditorControl), showing the mix database.
    /// </summary>
    public class MaskEditor : XtraForm
    {
        public MaskEditor()
        {
            Text = "Audio Mixes";
            ClientSize = new Size(532, 315);
            var editor = new MaskEditorControl { Dock = DockStyle.Fill };
            Controls.Add(editor);
            Load += (s, e) => editor.LoadDatabase();
        }
    }
}
