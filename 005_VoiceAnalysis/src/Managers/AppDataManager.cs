/*
 * Keeps a single encrypted licence record in a per-user registry value and reads it back. Activate
 * and Deactivate overwrite the whole record. CheckIn, SyncSessions and SetDeactivationStatus each
 * load the stored record, change one field and save it again. A single lazily created instance
 * serves every caller.
 */
using System;
using Frameworks;
using Microsoft.Win32;
using Models;

namespace Managers
{
    /// <summary>
    /// Keeps the licence record (AppData) in the registry beside the activation, encrypted with
    /// CryptoService.
    /// </summary>
    public class AppDataManager
    {
        private const string KeyPath = "Software\\GarroTec";
        private const string ValueName = "AppData";

        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so only one instance is built even if
        /// several threads ask at once.
        /// </summary>
        private static readonly Lazy<AppDataManager> _instance = new Lazy<AppDataManager>(() => new AppDataManager());

        public static AppDataManager Instance => _instance.Value;

        private AppDataManager() { }

        /// <summary>
        /// The stored record, or null when none is stored.
        /// </summary>
        public AppData GetAppData()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                string stored = key?.GetValue(ValueName) as string;
                // A missing key, a missing value, a non-string value or an empty string all give
                // null; otherwise the whole value is decrypted.
                return string.IsNullOrEmpty(stored) ? null : CryptoService.Instance.Decrypt<AppData>(stored);
            }
        }

        public void Activate(AppData data)
        {
            Save(data);
        }

        public void Deactivate(AppData data)
        {
            Save(data);
        }

        /// <summary>
        /// A check-in brings only the time of the last contact with the server.
        /// </summary>
        public void CheckIn(AppData data)
        {
            Update(stored => stored.LastInternetAccess = data.LastInternetAccess);
        }

        public void SyncSessions(AppData data)
        {
            Update(stored => stored.IsCheckIn = data.IsCheckIn);
        }

        public void SetDeactivationStatus(bool isDeactivated)
        {
            Update(stored => stored.IsDeactivated = isDeactivated);
        }

        public void RemoveRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath, true))
            {
                // With false, a value that is already gone is not an error, and a missing key
                // makes the call do nothing.
                key?.DeleteValue(ValueName, false);
            }
        }

        private void Update(Action<AppData> change)
        {
            AppData stored = GetAppData();
            // With no stored record there is nothing to merge into, so a partial update never
            // creates one.
            if (stored == null)
                return;
            change(stored);
            Save(stored);
        }

        private void Save(AppData data)
        {
            // CreateSubKey opens the key or creates it, so the first save works on a profile that
            // has no key yet.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(ValueName, CryptoService.Instance.Encrypt(data));
            }
        }
    }
}
