using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Voice_Analysis
{
    /// <summary>
    /// The window of the CD ripper (RippingControl).
    /// </summary>
    public class RippingDialog : XtraForm
    {
        public RippingDialog()
        {
            Text = "Rip Audio CD";
            ClientSize = new Size(520, 400);
            Controls.Add(new RippingControl { Dock = DockStyle.Fill });
        }
    }
}
