/*
 * Keeps a single per-user activation record that ties this install's GUID to a drive's volume
 * serial. The one instance is created on first access and reads a base URL from settings, the
 * serial of drive C, and the GUID and vendor from AppInfo. SaveActivation stores the serial in the
 * current user's registry under a value named by the GUID. CheckActivation reports activation only
 * while that stored value matches the current serial, and ClearActivation removes the value. A
 * machine whose drive serial differs from the stored one therefore reads as not activated.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Voice_Analysis;

namespace Frameworks
{
	/// <summary>
	///  Utility class providing software license management functions.
	/// </summary>
	using RegistryKey = Microsoft.Win32.RegistryKey;

	public class LicenseProvider
	{
		/// <summary>
		///  Private constructor to implement singleton pattern.
		///  Setting are loaded during this function.
		/// </summary>
		private LicenseProvider()
		{
			// The serial is always read from drive C, and the GUID and vendor are copied once
			// here, so later changes in AppInfo are not picked up.
			LoadConfig();
			HardDriveSerial = GetVolumeSerial("C");
			ApplicationGuid = AppInfo.ApplicationGuid;
			ApplicationVendor = AppInfo.ApplicationVendor;
		}


		private object BaseUrl;
		private const string VendorKey = "GarroTec";
		/// <summary>
		/// Reference to the form used for activating the software.
		/// </summary>
		LicenseActivationForm activationForm;
		/// <summary>
		/// Shows the activation form.
		/// </summary>
		public void ShowActivation()
		{
			// The form is shown modally, so this call blocks until the user closes it. The form is
			// disposed right after, and a fresh one is made on each call.
			activationForm = new LicenseActivationForm();
			activationForm.ShowDialog();
			activationForm.Dispose();
		}


		/// <summary>
		///  Encapsulated singleton member.
		/// </summary>
		private static readonly Lazy<LicenseProvider> _instance = new Lazy<LicenseProvider>(() => new LicenseProvider());

		/// <summary>
		///  Singleton of this object.
		/// </summary>
		public static LicenseProvider Instance { get { return _instance.Value; } }
		/// <summary>
		/// Static fields initialise in textual order, so _instance already exists when this runs.
		/// Reading Instance here builds the singleton as soon as the class is first touched. The
		/// GUID captured here is fixed for the life of the process, even if ApplicationGuid is
		/// changed later.
		/// </summary>
		static readonly string guidKey = Instance.ApplicationGuid;
		/// <summary>
		///  Gets or sets a value indicating if the software is authorized.
		/// </summary>
		public bool Activated { get; set; }

		/// <summary>
		///  GUID of this software instalation.
		/// </summary>
		public string ApplicationGuid { get; set; }

		/// <summary>
		///  Gets the software software vendor name.
		/// </summary>
		public string ApplicationVendor { get; set; }

		/// <summary>
		///  Gets or sets the volume serial number of the system drive.
		/// </summary>
		public string HardDriveSerial { get; set; }



		/// <summary>
		///  Gets a value indicating if the software is activated.
		/// </summary>
		public bool IsActivated
		{
			get { return CheckActivation(); }
		}



		/// <summary>
		///  Gets a value indicating if the software is licensed.
		/// </summary>
		public bool IsLicensed
		{
			get
			{
				return false;
			}
		}



		/// <summary>
		///  Loads config variables into the class.
		/// </summary>
		void LoadConfig()
		{
			BaseUrl = Settings1.Default.GFBaseUrl;
		}



		//Function to save the activation state::::::::::::::::::::::
		public void SaveActivation()
		{
			// CreateSubKey opens the key if it exists or creates it, so saving also works on first
			// run. The value's name is the GUID and its data is the drive serial text.
			using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\GarroTec", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree))
			{
				key.SetValue(guidKey, Instance.HardDriveSerial);
			}
		}
		/// <summary>
		/// Activation holds only when the stored value is a non-empty string equal to the current
		/// drive serial, ignoring case. A missing key, a missing value, or a value that is not a
		/// string all give false.
		/// </summary>
		public static bool CheckActivation()
		{
			using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\GarroTec"))
			{
				string storedGuid = key?.GetValue(guidKey) as string;
				return !string.IsNullOrEmpty(storedGuid) &&
					   string.Equals(storedGuid, Instance.HardDriveSerial, StringComparison.OrdinalIgnoreCase);
			}
		}
		public static void ClearActivation()
		{
			try
			{
				// The key is opened writable because DeleteValue needs write access. A missing key
				// yields null, and the delete is then skipped.
				using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\GarroTec", true))
				{
					key?.DeleteValue(guidKey, false); // 'false' prevents exception if the value doesn't exist.
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Failed to clear activation: " + ex.Message);
			}
		}



		/// <summary>
		///  Gets the volume serial of the specified drive.
		/// </summary>
		public  string GetVolumeSerial(string strDriveLetter)
		{
			uint serNum = 0;
			uint maxCompLen = 0;
			StringBuilder VolLabel = new StringBuilder(256);
			uint VolFlags = 0;
			StringBuilder FSname = new StringBuilder(256);
			// The volume API expects a root path, so "C" becomes "C:\".
			strDriveLetter += @":\";

			long Ret = GetVolumeInformation(strDriveLetter, VolLabel, (uint)VolLabel.Capacity,
				ref serNum, ref maxCompLen, ref VolFlags, FSname, (uint)FSname.Capacity);

			// The serial is returned as an unsigned decimal string, which is the same text
			// SaveActivation stores and CheckActivation compares against.
			return Convert.ToString(serNum);
		}
		[DllImport("kernel32.dll")]
		private static extern long GetVolumeInformation(
			string PathName,
			StringBuilder VolumeNameBuffer,
			uint VolumeNameSize,
			ref uint VolumeSerialNumber,
			ref uint MaximumComponentLength,
			ref uint FileSystemFlags,
			StringBuilder FileSystemNameBuffer,
			uint FileSystemNameSize
			);


		/// <summary>
		///  Opens or creates the vendor's registry subkey under Software.
		/// </summary>
		/// <returns>Returns a reference to the vendor's registry subkey.
		/// </returns>
		public RegistryKey OpenAppKey()
		{
			// The vendor subkey is opened writable if present and created otherwise. The caller
			// receives the open key and is responsible for disposing it.
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", true);

			return (key.OpenSubKey(this.ApplicationVendor, true) ??
				key.CreateSubKey(this.ApplicationVendor));
		}


	}

}
