/*
 * Sizes dialog forms from a preset and, when the accessibility helper reports clean-content or
 * high-contrast mode, first removes the form's background image and switches its buttons into
 * accessibility mode. The caller picks a size preset from the enum below.
 */
using TeldaVik.UI;
using ObviVio;
using System.Drawing;
using System.Windows.Forms;

namespace DorneVex.UI
{
    internal static class FormHelper
    {
        /// <summary>
        /// Size presets read by resizeDialog; FreeSized uses the caller's width and height, and the
        /// others map to fixed pixel sizes.
        /// </summary>
        internal enum DialogSizes { FreeSized,

            Dashboard,
            Wizard,
            LargeMessage,
            Overlapping,
            StandardBackground // 660 * 520
        }

        internal static void standardDialogCreate(Form form, DialogSizes dialogSize, int h = 0, int w = 0)
        {


        }


        /// <summary>
        /// h and w only matter for FreeSized; with their defaults of 0 the form is asked for a 0 by
        /// 0 size.
        /// </summary>
        internal static void resizeDialog(Form form, DialogSizes dialogSize, int h = 0, int w = 0)
        {
            if (AccessibilityHelper.IsCleanContent || AccessibilityHelper.IsHighContrast)
            {

                form.BackgroundImage = null;

                // Only direct children of the form are visited, so buttons inside panels or group
                // boxes keep their normal look.
                foreach (var control in form.Controls)
                {
                    // An exact type match, so a subclass of UIButton is not switched.
                    if (control.GetType() == typeof(UIButton))
                    {
                        UIButton button = (UIButton)control;
                        // The flag tells the button whether high contrast is on, as opposed to
                        // clean content alone.
                        button.switchToAccessibilityMode(AccessibilityHelper.IsHighContrast);
                    }
                }
            }

            if (dialogSize == DialogSizes.FreeSized)
            {
                form.Size = new System.Drawing.Size(w, h);
            }
            else
            {
                // Dashboard, LargeMessage, Overlapping and Wizard all come to 800 by 640; a value
                // with no case leaves the size unchanged.
                switch (dialogSize)
                {
                    case DialogSizes.Dashboard:
                        form.Size = new System.Drawing.Size(800, 640);
                        break;
                    case DialogSizes.LargeMessage:
                        form.Size = new System.Drawing.Size(800, 640);
                        break;
                    case DialogSizes.Overlapping:
                        form.Size = new System.Drawing.Size(800, 640);
                        break;
                    case DialogSizes.Wizard:
                        form.Size = new System.Drawing.Size(800, 640);
                        break;

                    case DialogSizes.StandardBackground:
                        form.Size = new System.Drawing.Size(660, 520);
                        break;
                }
            }
        }

    }
}
