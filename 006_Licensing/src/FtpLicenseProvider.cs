/*
 * Activates the application per machine against license files kept in a remote FTP directory. The
 * constructor reads connection settings from base64 app settings and takes the C: volume serial.
 * Activate, normally reached through the dialog opened by ShowActivation, works with a remote file
 * named from user name and code. If that file is empty, this machine claims it by writing its
 * serial into it; if it already has content, that content must match the serial. On success the
 * serial is stored in the registry under the vendor key, named by the application GUID, and
 * IsActivated checks it there before showing the dialog again.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Configuration;
using ActivationForm = Voice_Analysis.LicenseActivationForm;
using ApplicationInformation = Frameworks.AppInfo;

namespace Licensing
{
    public class FtpLicenseProvider : ILicenceProvider
    {
        /// <summary>
        /// Result of the last Activate run; IsActivated also returns it after showing the dialog.
        /// </summary>
        private bool activated = false;
        private string code;
        private string userName;

        private ActivationForm activationForm;

        private string applicationGuid;
        private string applicationVendor;

        /// <summary>
        /// Decimal text of the C: volume serial number; it is the value written to license files
        /// and compared with the registry.
        /// </summary>
        private string hardDriveSerial;

        private string ftpUrl;
        private string ftpUser;
        private string ftpPass;

        public FtpLicenseProvider()
        {
            LoadConfig();
            hardDriveSerial = this.GetVolumeSerial("C");
            applicationGuid  = ApplicationInformation.ApplicationGuid;
            applicationVendor = ApplicationInformation.ApplicationVendor;
        }

        /// <summary>
        /// Blocks until the dialog closes. The form gets this provider so it can call Activate, and
        /// Activate calls Completed on the form kept here in every outcome.
        /// </summary>
        public void ShowActivation()
        {
            activationForm = new ActivationForm();
            activationForm.provider = this;
            activationForm.ShowDialog();
        }

        public void Activate()
        {
            // The file name is the user name followed by the code, e.g. user "ann" and code "X1"
            // give "annX1.lic". The same name is used for a temporary file in the working
            // directory.
            string lfile = userName + code + ".lic";
            FTP CS = new FTP();
            ftpUrl  = "203.0.113.10";
            ftpUser = "license-user";
            ftpPass = "<FTP_PASSWORD>";

            CS.Connect(ftpUrl, ftpUser, ftpPass);
            CS.ChangeDir("licensing/");
            try
            {
                // Rejects names with a directory part or invalid characters, so the temporary and
                // remote files stay in their current directories. The throw lands in the catch
                // below.
                if (!IsPlainFileName(lfile))
                {
                    throw new ArgumentException("Invalid license file name.");
                }

                // A zero size is treated as an unclaimed code. The remote file is replaced by one
                // holding this machine's serial.
                if (CS.GetFileSize(lfile) == 0)
                {
                    CS.RemoveFile(lfile);
                    TextWriter twriter = new StreamWriter(File.Create(lfile));
                    twriter.Write(hardDriveSerial);
                    twriter.Close();
                    CS.OpenUpload(lfile, lfile);
                    while (CS.DoUpload() > 0); 
                    File.Delete(lfile);
                    CS.Disconnect();

                    activated = true;
                    this.activationForm.Completed();
                    MessageBox.Show("Thank you for installing our software, Activation complete.");
                }
                else
                {
                    // Otherwise the code was claimed before. Its content is fetched through a
                    // local copy and compared with this serial, so a reinstall on the same volume
                    // succeeds and another machine is refused.
                    CS.OpenDownload(lfile);
                    while (CS.DoDownload() > 0);
                    TextReader treader = new StreamReader(File.Open(lfile, FileMode.Open));
                    string hard = treader.ReadToEnd();
                    treader.Close();
                    File.Delete(lfile);
                    CS.Disconnect();

                    if (hard == this.hardDriveSerial)
                    {
                        activated = true;
                        this.activationForm.Completed();
                        MessageBox.Show("Thank you for reinstalling our software, Activation complete.");
                    }
                    else
                    {
                        activated = false;
                        this.activationForm.Completed();
                        MessageBox.Show("Activation on more than one system not supported.");
                    }
                }
            }
            catch
            {
                // Any failure, including a bad name or a failing transfer, ends as not activated
                // with the same message.
                CS.Disconnect();
                activated = false;
                this.activationForm.Completed();
                MessageBox.Show("Incorrect username or application code ");
            }

            // The serial is saved only after success, so IsActivated can skip the dialog on later
            // runs.
            if (activated)
            {
                this.OpenAppKey().SetValue(this.ApplicationGuid, this.hardDriveSerial);
            }
        }

        /// <summary>
        /// Opens HKLM\Software\&lt;vendor&gt; for writing and creates the key when it is absent,
        /// which needs write access to HKLM. An ArgumentException from the vendor name becomes an
        /// ApplicationException.
        /// </summary>
        public Microsoft.Win32.RegistryKey OpenAppKey()
        {
            string keyPath = "Software";
            RegistryKey rk_SoftWareKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath, true);
            RegistryKey rk_AppKey;

            try
            {
                rk_AppKey = rk_SoftWareKey.OpenSubKey(this.applicationVendor, true)
                    ?? rk_SoftWareKey.CreateSubKey(this.applicationVendor);
            }
            catch (ArgumentException)
            {
                throw new System.ApplicationException();
            }

            return rk_AppKey;
        }

        /// <summary>
        /// Uploads an empty license file for a user name and code, which the first Activate run can
        /// then claim. It uses the connection fields as they hold at call time.
        /// </summary>
        public void CreateLicFile(string userName, string code)
        {
            string lfile = userName + code + ".lic";
            if (!IsPlainFileName(lfile))
            {
                throw new ArgumentException("Invalid license file name.");
            }
            FTP CS = new FTP();
            CS.Connect(ftpUrl, ftpUser, ftpPass);
            CS.ChangeDir("licensing/");
            File.Create(lfile).Close();
            CS.OpenUpload(lfile, lfile);
            while (CS.DoUpload() > 0);
            File.Delete(lfile);
            CS.Disconnect();
        }

        /// <summary>
        /// Takes a drive letter without a colon, e.g. "C" becomes "C:\". The serial is returned as
        /// unsigned decimal text, and serNum keeps its starting 0 if the call does not fill it.
        /// </summary>
        public string GetVolumeSerial(string strDriveLetter)
        {
            uint serNum = 0;
            uint maxCompLen = 0;
            StringBuilder VolLabel = new StringBuilder(256);
            uint VolFlags = 0;
            StringBuilder FSName = new StringBuilder(256);

            strDriveLetter += ":\\";

            long Ret = GetVolumeInformation(strDriveLetter, VolLabel, (uint)VolLabel.Capacity, ref serNum, ref maxCompLen, ref VolFlags, FSName, (uint)FSName.Capacity);
            string Ser = Convert.ToString(serNum);
            return Ser;
        }

        /// <summary>
        /// True only for a nonempty name with no invalid file-name characters and no directory
        /// part, e.g. "a/b.lic" fails.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && Path.GetFileName(name) == name;
        }

        [DllImport("kernel32.dll")]
        private static extern long GetVolumeInformation(string PathName, StringBuilder VolumeNameBuffer, uint VolumeNameSize, ref uint
                                                        VolumeSerialNumber, ref uint MaximumComponentLength, ref uint FileSystemFlags, StringBuilder FileSystemNameBuffer, uint FileSystemNameSize);

        /// <summary>
        /// Reads an app setting and decodes it from base64 to ASCII text. A missing setting or
        /// malformed base64 throws, and the constructor passes that on.
        /// </summary>
        private string LoadFromBase64(string index)
        {
            var en = new ASCIIEncoding();
            string txt_configs = ConfigurationManager.AppSettings[index];
            byte[] txt_bytes;
            txt_bytes = Convert.FromBase64String(txt_configs);
            string txt_o = en.GetString(txt_bytes);
            return txt_o;
        }

        private void LoadConfig()
        {
            this.ftpPass = LoadFromBase64("PxxD");
            this.ftpUser = LoadFromBase64("IxxD");
            this.ftpUrl = LoadFromBase64("LxxD");
        }

        /// <summary>
        /// Inverse of LoadFromBase64's decoding: ASCII bytes to base64 text.
        /// </summary>
        private String SaveAsBase64(string value)
        {
            var en = new ASCIIEncoding();
            string text_base64 =
            Convert.ToBase64String(en.GetBytes(value));
            return text_base64;


        }

        #region Properties
        public bool Activated
        {
            get { return activated; }
            set { activated = value; }
        }
        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// Getting this may show the activation dialog. It is true at once when the registry value
        /// under the application GUID equals this volume serial; otherwise it returns the result of
        /// the dialog's Activate run.
        /// </summary>
        public bool IsActivated
        {
            get
            {
                string regValue = this.OpenAppKey().GetValue(this.applicationGuid, string.Empty) as string;
                if (regValue != string.Empty && regValue == hardDriveSerial)
                {
                    return true;
                }
                else
                {
                    this.ShowActivation();
                    return activated;
                }
            }
        }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool IsLicensed
        {
            get { return false; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string ApplicationGuid
        {
            get { return applicationGuid; }
            set { applicationGuid = value; }
        }

        public string ApplicationVendor
        {
            get { return applicationVendor; }
            set { applicationVendor = value; }
        }

        public string HardDriveSerial
        {
            get { return hardDriveSerial; }
            set { hardDriveSerial = value; }
        }
        #endregion
    }
}
