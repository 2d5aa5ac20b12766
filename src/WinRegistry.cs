/*
 * Reads, writes and deletes values under the current user's registry hive. Each method uses
 * GlobalClass.registryLoc when location is null and appends a non-empty inFolder as a subkey, so
 * GetRegistryKey("x", null, "a") reads x from that path plus \a. Every error is swallowed: the
 * getter returns null, while the set and delete methods do nothing.
 */
using Microsoft.Win32;

namespace AlphaEntryLogViewer
{
    class WinRegistry
    {
        public static void SetRegistryKey(string name, object value, string location, string inFolder)
        {
            try
            {
                if (location == null) { location = GlobalClass.registryLoc; }
                if (inFolder != null && inFolder != "")
                {
                    location = location + @"\" + inFolder;
                }
                // Creates the key path when it does not exist yet, so the first write still
                // succeeds.
                RegistryKey baseKey = Registry.CurrentUser.OpenSubKey(location, true);
                if (baseKey == null)
                {
                    baseKey = Registry.CurrentUser.CreateSubKey(location);
                }
                baseKey.SetValue(name, value);
                baseKey.Close();
            }
            catch { }
        }

        public static object GetRegistryKey(string name, string location, string inFolder)
        {
            object returnValue = null;
            try
            {
                if (location == null) { location = GlobalClass.registryLoc; }
                if (inFolder != null && inFolder != "")
                {
                    location = location + @"\" + inFolder;
                }
                // If the key is missing, OpenSubKey returns null and GetValue then throws; the
                // catch turns this into a null result.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(location))
                {
                    returnValue = key.GetValue(name);
                }
            }
            catch { }
            return returnValue;
        }

        public static void DeleteRegistryKey(string name, string location, string inFolder)
        {
            try
            {
                if (location == null) { location = GlobalClass.registryLoc; }
                if (inFolder != null && inFolder != "")
                {
                    location = location + @"\" + inFolder;
                }
                RegistryKey baseKey = Registry.CurrentUser.OpenSubKey(location, true);
                if (baseKey != null)
                {
                    // Deleting a value that does not exist throws, and the catch ignores it.
                    baseKey.DeleteValue(name);
                }
            }
            catch { }
        }
    }
}
