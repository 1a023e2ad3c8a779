/*
 * Asks the CAPTCHA service to confirm a human user, anchoring its prompt on the control's form, or
 * on the control itself when it has no form.
 */
namespace Extensions
{
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Security;

    public static class ControlExtensions
    {
        public static async Task<bool> EnsureHuman(this Control control)
        {
            // FindForm works for children on a Form; fallback to control itself
            var owner = control.FindForm() ?? (Control)control;
            return await CaptchaService.EnsureHumanAsync(owner);
        }
    }
}
