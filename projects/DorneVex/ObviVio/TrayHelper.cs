using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObviVio
{
    /// <summary>
    /// Finds where the tray icons sit on the screen, so the pointer can be moved there.
    /// </summary>
    public static class TrayHelper
    {
        /// <summary>
        /// A window rectangle in screen coordinates, laid out as Windows' RECT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// The rectangle of the taskbar's notification area, which holds the icon. Without a
        /// taskbar the rectangle stays empty (0,0,0,0).
        /// </summary>
        public static RECT GetIconRect(NotifyIcon icon)
        {
            RECT rect = new RECT();
            IntPtr taskbar = FindWindow("Shell_TrayWnd", null);
            if (taskbar != IntPtr.Zero)
            {
                IntPtr notifyArea = FindWindowEx(taskbar, IntPtr.Zero, "TrayNotifyWnd", null);
                if (notifyArea != IntPtr.Zero)
                {
                    GetWindowRect(notifyArea, out rect);
                }
            }
            return rect;
        }
    }
}
