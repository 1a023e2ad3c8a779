using System.Windows.Forms;

namespace Voice_Analysis
{
    /// <summary>
    /// A question with two answers: the OK caption's button returns OK, the other Cancel.
    /// </summary>
    public class OkCancelDialog : MessageDialog
    {
        public OkCancelDialog(string message, string cancelCaption, string okCaption) : base(message, okCaption)
        {
            CancelButton = AddButton(cancelCaption, DialogResult.Cancel);
        }
    }
}
