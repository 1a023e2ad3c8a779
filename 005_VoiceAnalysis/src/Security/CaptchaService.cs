using System.Threading.Tasks;
using System.Windows.Forms;

namespace Security
{
    public static class CaptchaService
    {
        /// <summary>
        /// Asks for the code of an OfflineCaptchaForm over the owner; true when it was entered.
        /// </summary>
        public static Task<bool> EnsureHumanAsync(Control owner)
        {
            using (var form = new OfflineCaptchaForm())
            {
                return Task.FromResult(form.ShowDialog(owner) == DialogResult.OK);
            }
        }
    }
}
