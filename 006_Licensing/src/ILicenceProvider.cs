/*
 * Contract for a license provider: activation state and user credentials, with Activate to verify
 * them and ShowActivation to ask the user.
 */
using System.Windows.Forms;

namespace Licensing
{
    public interface ILicenceProvider
    {
        #region Properties
        bool Activated
        {
            get;
            set;
        }

       string Code
       {
            get;
            set;
       }

        bool IsActivated
        {
            get;

        }

        bool IsLicensed
        {
            get;
        }

        string UserName
        {
            get;
            set;
        }
        #endregion

        void Activate();

        void ShowActivation();
    }
}
