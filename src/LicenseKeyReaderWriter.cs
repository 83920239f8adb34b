/*
 * Persists one license-key string under a fixed subkey of the current user's registry hive. Write
 * creates the subkey if needed and overwrites the value, while Read opens it read-only and falls
 * back to an empty string.
 */
using System;
using Microsoft.Win32;

namespace RF1LicenseKeyTool
{
    static class LicenseKeyReaderWriter
    {
        private const string LicenseRegistrySubKeyName = @"SOFTWARE\Selverix-Software\RF1";
        private const string LicenseRegistryValueName = @"{58C5FF28-9257-4856-9B9A-DB88BD29EAB2}";

        public static void Write(string licenseKey)
        {
            using (RegistryKey licenseRootKey = Registry.CurrentUser.CreateSubKey(LicenseRegistrySubKeyName))
            {
                if (licenseRootKey == null) // should not happen
                {
                    throw new Exception("Failed to open the registry key.");
                }
                licenseRootKey.SetValue(LicenseRegistryValueName, licenseKey, RegistryValueKind.String);
            }
        }

        public static string Read()
        {
            string licenseKey = String.Empty;
            using (RegistryKey licenseRootKey = Registry.CurrentUser.OpenSubKey(LicenseRegistrySubKeyName, false))
            {
                if (licenseRootKey != null)
                {
                    // The as cast gives null when the value is absent or is not a string, so the
                    // empty default survives and Read never returns null.
                    string s = licenseRootKey.GetValue(LicenseRegistryValueName) as string;
                    if (s != null) licenseKey = s;
                }
            }
            return licenseKey;
        }
    }
}
