using System.Reflection;
using Microsoft.Win32;

// Stand-in for a host that is missing here: on Windows the shell keeps its per-user tray icon
// settings (which icons are always shown) in its own registry data. There is no such shell here,
// so this only records the program's exe path as "always visible" under the program's own
// per-user key, where nothing else reads it.
namespace TeldaVik.Utils.Utils
{
    public static class SystrayIconStreamAlwaysVisible
    {
        public static void MarkAssemblyAlwaysVisible(Assembly assembly)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Wow6432Node\TeldaVik\DorneVex\systray", true))
            {
                key.SetValue("always_visible", assembly.Location);
            }
        }
    }
}
