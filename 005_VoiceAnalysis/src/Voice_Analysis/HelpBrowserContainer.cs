using System.Windows.Forms;
using DevExpress.XtraEditors;
using Shell32;

namespace Voice_Analysis
{
    /// <summary>
    /// The content of the help window: the link to the web help.
    /// </summary>
    public class HelpBrowserContainer : XtraUserControl
    {
        public HelpBrowserContainer()
        {
            var link = new LinkLabel { Text = Settings1.Default.WebHelpURL, Dock = DockStyle.Fill };
            link.LinkClicked += (s, e) => new ShellClass().Open(Settings1.Default.WebHelpURL);
            Controls.Add(link);
        }
    }
}
