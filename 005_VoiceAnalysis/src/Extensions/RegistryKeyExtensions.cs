/*
 * Deletes one named value from a vendor subkey of the given registry key. A null key, a missing
 * subkey, a missing value or any other error leaves things unchanged, and no exception reaches the
 * caller.
 */
using Microsoft.Win32;
using System;

namespace Extensions
{
    public static class RegistryKeyExtensions
    {
        public static void RemoveValue(this RegistryKey registryKey, string applicationVendor, string applicationGuid)
        {
            try
            {
                if (registryKey == null)
                {
                    throw new ArgumentNullException(nameof(registryKey));
                }

                using (RegistryKey appKey = registryKey.OpenSubKey(applicationVendor, true))
                {
                    appKey?.DeleteValue(applicationGuid, false);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
