using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Voice_Analysis
{
    /// <summary>
    /// The main window: the menus, toolbar and views of MainFormContainer. Closing it ends the
    /// program.
    /// </summary>
    public class MainForm : XtraForm
    {
        public MainForm()
        {
            Text = "Voice Analysis";
            ClientSize = new Size(827, 452);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new MainFormContainer { Dock = DockStyle.Fill });
            FormClosed += (s, e) => Application.Exit();
        }
    }
}
