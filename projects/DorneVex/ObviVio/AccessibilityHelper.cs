using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using TeldaVik.UI;

namespace ObviVio
{
    /// <summary>
    /// Tells whether a screen reader or high contrast is on, hands notices to the screen reader
    /// and gives forms the system colours in high contrast.
    /// </summary>
    public class AccessibilityHelper
    {
        private const uint SPI_GETSCREENREADER = 0x0046;

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
        private static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref bool pvParam, uint fWinIni);

        private static AccessibilityHelper _instance = null;

        /// <summary>
        /// The screen-reader state as last asked from Windows; null until asked again.
        /// </summary>
        private bool? _screenReaderActive = null;

        public static AccessibilityHelper getInstance()
        {
            if (_instance == null)
            {
                _instance = new AccessibilityHelper();
            }
            return _instance;
        }

        public bool IsScreenreaderActive
        {
            get
            {
                if (_screenReaderActive == null)
                {
                    bool active = false;
                    SystemParametersInfo(SPI_GETSCREENREADER, 0, ref active, 0);
                    _screenReaderActive = active;
                }
                return _screenReaderActive.Value;
            }
        }

        public void ClearScreenReaderCache()
        {
            _screenReaderActive = null;
        }

        /// <summary>
        /// A change of the accessibility settings may have started or stopped a screen reader.
        /// </summary>
        public void informUserPreferenceChanged(UserPreferenceCategory category)
        {
            if (category == UserPreferenceCategory.Accessibility)
            {
                ClearScreenReaderCache();
            }
        }

        /// <summary>
        /// With a screen reader running, forms drop their decorative backgrounds.
        /// </summary>
        public static bool IsCleanContent => getInstance().IsScreenreaderActive;

        public static bool IsHighContrast => SystemInformation.HighContrast;

        /// <summary>
        /// Speaks the text when a screen reader is running; without one nothing is spoken.
        /// </summary>
        public void readTextToSpeech(string text)
        {
            if (IsScreenreaderActive && !String.IsNullOrEmpty(text))
            {
                speak(text);
            }
        }

        /// <summary>
        /// Kept apart so System.Speech is loaded only when something is spoken.
        /// </summary>
        private void speak(string text)
        {
            System.Speech.Synthesis.SpeechSynthesizer synthesizer = new System.Speech.Synthesis.SpeechSynthesizer();
            synthesizer.SpeakCompleted += (sender, e) => synthesizer.Dispose();
            synthesizer.SpeakAsync(text);
        }

        /// <summary>
        /// In high contrast the form and all its controls take the system window colours, and
        /// the app buttons paint flat.
        /// </summary>
        public void highContrastAdoption(Form form)
        {
            if (!IsHighContrast)
            {
                return;
            }
            form.BackgroundImage = null;
            adoptColors(form);
        }

        private void adoptColors(Control control)
        {
            control.BackColor = SystemColors.Window;
            control.ForeColor = SystemColors.WindowText;
            if (control is UIButton)
            {
                ((UIButton)control).switchToAccessibilityMode(true);
            }
            foreach (Control child in control.Controls)
            {
                adoptColors(child);
            }
        }
    }
}
