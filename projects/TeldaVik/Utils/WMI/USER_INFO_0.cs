/*
 * Sequential, Unicode-marshaled struct holding a single name string for native calls.
 */
using System.Runtime.InteropServices;

namespace TeldaVik.Utils.WMI
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct USER_INFO_0
    {
        public string name;
    };
}
