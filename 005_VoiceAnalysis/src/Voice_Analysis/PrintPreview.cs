using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Voice_Analysis
{
    /// <summary>
    /// The printed results, previewed page by page.
    /// </summary>
    public class PrintPreview : XtraUserControl
    {
        private readonly PrintPreviewControl preview = new PrintPreviewControl { Dock = DockStyle.Fill, AutoZoom = true };

        public PrintPreview()
        {
            Controls.Add(preview);
        }

        /// <summary>
        /// Prepares the preview of the current analysis and draws it again.
        /// </summary>
        public void InvalidatePreview()
        {
            VAApplication.PreviewAnalysis(preview);
            preview.InvalidatePreview();
        }
    }
}
