/*
 * Declares the user32 SendMessage import, which sends lParam as a wide string, and the cue-banner
 * message code.
 */
using System;
using System.Runtime.InteropServices;

namespace TeldaVik.UI.Extensions
{
    public static class User32
    {
        public const int EM_SETCUEBANNER = 0x1501;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam,
            [MarshalAs(UnmanagedType.LPWStr)] string lParam);
    }
}
