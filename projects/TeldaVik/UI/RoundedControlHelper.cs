/*
 * Declares Gdi32 imports for creating a native rounded-rectangle region and freeing it; callers
 * copy the handle into a managed Region, then delete it.
 */
using System;
using System.Runtime.InteropServices;


namespace TeldaVik.UI
{
    public static class RoundedControlHelper
    {
        /// <summary>
        /// CreateRoundRectRgn - Win32 function for creating rounded rectangles
        /// </summary>
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        public static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect,
            int nTopRect,
            int nRightRect,
            int nBottomRect,
            int nWidthEllipse,
            int nHeightEllipse
        );

        /// <summary>
        /// Frees a GDI handle such as one from CreateRoundRectRgn; the bool reports success.
        /// </summary>
        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
