using Microsoft.Win32;

namespace TeldaVik.Utils
{
    public static class StartOptions
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string ValueName = "DorneVex";

        /// <summary>
        /// Adds or removes the current user's Run entry "DorneVex" that starts exePath at logon.
        /// </summary>
        public static void RegisterAsStartup(bool enable, string exePath)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey, true))
            {
                if (enable)
                {
                    key.SetValue(ValueName, "\"" + exePath + "\"");
                }
                else
                {
                    key.DeleteValue(ValueName, false);
                }
            }
        }
    }
}
