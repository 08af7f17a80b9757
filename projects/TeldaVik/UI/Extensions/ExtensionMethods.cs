/*
 * Adds a TextBox extension that shows grey placeholder text through the native cue-banner message.
 */
using System.Windows.Forms;

namespace TeldaVik.UI.Extensions
{
    public static class ExtensionMethods
    {
        public static void SetPlaceholder(this TextBox box, string text)
        {
            User32.SendMessage(box.Handle, User32.EM_SETCUEBANNER, System.IntPtr.Zero, text);
        }
    }
}
