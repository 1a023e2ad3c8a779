/*
 * Reads the entry assembly's GUID and company attributes once, in the static constructor, into
 * static properties, and stores Base64-encoded values in the executable's appSettings. Both static
 * values stay null when their attribute is absent, and the public setters let other code replace
 * them.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Frameworks
{
    public class AppInfo
    {
        private static string applicationGuid;
        public static string ApplicationGuid { get { return applicationGuid; } set { applicationGuid = value; } }

        private static string applicationVendor;
        public static string ApplicationVendor { get { return applicationVendor; } set { applicationVendor = value; } }

        /// <summary>
        /// Attributes are matched by type name and then cast with as, so a type of the same name
        /// from another namespace fails the cast and is skipped. If several attributes match, the
        /// last one wins.
        /// </summary>
        static AppInfo()
        {
            object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(true);
            foreach (var a in attributes)
            {
                switch (a.GetType().Name)
                {
                    case "GuidAttribute":
                        var guidAttribute = a as GuidAttribute;
                        if (guidAttribute != null) { ApplicationGuid = guidAttribute.Value; }
                        break;

                    case "AssemblyCompanyAttribute":
                        var companyAttribute = a as AssemblyCompanyAttribute;
                        if (companyAttribute != null) { ApplicationVendor = companyAttribute.Company.Trim(); }
                        break;
                }
            }
        }

        /// <summary>
        /// Encodes the ASCII bytes of the value as Base64, then adds the key or overwrites it.
        /// RefreshSection makes later AppSettings reads return the new value without a restart.
        /// Characters outside ASCII become '?', and "abc" is stored as "YWJj".
        /// </summary>
        public void SaveToBase64(string key, string value)
        {
            Configuration appConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            string encodedValue = Convert.ToBase64String(Encoding.ASCII.GetBytes(value));

            if (appConfig.AppSettings.Settings[key] == null)
            {
                appConfig.AppSettings.Settings.Add(key, encodedValue);
            }
            else appConfig.AppSettings.Settings[key].Value = encodedValue;

#pragma warning disable CS0618
            appConfig.Save(ConfigurationSaveMode.Modified);
#pragma warning restore CS0618
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
