/*
 * A small form listing the sample folder's files by full path, with the Open button and
 * double-click both routed to OpenSelected.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Voice_Analysis
{
    /// <summary>
    /// Lists the samples in the sample folder; opening one hands it to VAApplication.OpenSample,
    /// which closes this window.
    /// </summary>
    public class SampleBrowser : XtraForm
    {
        private readonly ListBox samples = new ListBox { Dock = DockStyle.Fill };

        public SampleBrowser()
        {
            Text = "Manage Samples";
            ClientSize = new Size(360, 300);
            StartPosition = FormStartPosition.CenterParent;
            string folder = FileContext.GetDirectoryPath(FileContext.DirectoryContext.Sample);
            // A missing folder leaves the list empty instead of throwing; GetFiles lists only the
            // folder's top level, with no extension filter.
            if (Directory.Exists(folder))
                samples.Items.AddRange(Directory.GetFiles(folder));
            var open = new SimpleButton { Text = "Open", Dock = DockStyle.Bottom };
            open.Click += (s, e) => OpenSelected();
            samples.DoubleClick += (s, e) => OpenSelected();
            // The Fill list must be added before the Bottom button, because Windows Forms docks
            // the last added control first; reversed, the list would cover the button.
            Controls.Add(samples);
            Controls.Add(open);
        }

        private void OpenSelected()
        {
            if (samples.SelectedItem is string path)
                VAApplication.OpenSample(path);
        }
    }
}
