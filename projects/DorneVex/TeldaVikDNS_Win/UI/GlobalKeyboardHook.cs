using System;
using System.Runtime.InteropServices;

namespace TeldaVikDNS_Win.UI
{
    /// <summary>
    /// One key event seen by the hook: the key and whether it went down or up.
    /// </summary>
    public class GlobalKeyboardHookEventArgs : EventArgs
    {
        public GlobalKeyboardHook.LowLevelKeyboardInputEvent KeyboardData { get; private set; }
        public GlobalKeyboardHook.KeyboardState KeyboardState { get; private set; }

        public GlobalKeyboardHookEventArgs(GlobalKeyboardHook.LowLevelKeyboardInputEvent keyboardData, GlobalKeyboardHook.KeyboardState keyboardState)
        {
            KeyboardData = keyboardData;
            KeyboardState = keyboardState;
        }
    }

    /// <summary>
    /// System-wide low-level keyboard hook: raises KeyboardPressed for every key that goes down
    /// or up in any application. Create it on a thread that runs a message loop.
    /// </summary>
    public class GlobalKeyboardHook
    {
        public event EventHandler<GlobalKeyboardHookEventArgs> KeyboardPressed;

        /// <summary>
        /// The keyboard message that reached the hook.
        /// </summary>
        public enum KeyboardState
        {
            KeyDown = 0x0100,
            KeyUp = 0x0101,
            SysKeyDown = 0x0104,
            SysKeyUp = 0x0105
        }

        /// <summary>
        /// Laid out as Windows' KBDLLHOOKSTRUCT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LowLevelKeyboardInputEvent
        {
            public int VirtualCode;
            public int HardwareScanCode;
            public int Flags;
            public int TimeStamp;
            public IntPtr AdditionalInformation;
        }

        private const int WH_KEYBOARD_LL = 13;

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Held in a field so the collector keeps the callback alive while Windows holds it.
        /// </summary>
        private HookProc _hookProc;
        private IntPtr _hookHandle = IntPtr.Zero;

        public GlobalKeyboardHook()
        {
            _hookProc = LowLevelKeyboardProc;
            // A low-level hook runs in this process; the module handle is this assembly's.
            _hookHandle = SetWindowsHookEx(WH_KEYBOARD_LL, _hookProc, Marshal.GetHINSTANCE(typeof(GlobalKeyboardHook).Module), 0);
        }

        private IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // A negative code must be passed on untouched.
            if (nCode >= 0 && Enum.IsDefined(typeof(KeyboardState), wParam.ToInt32()))
            {
                LowLevelKeyboardInputEvent data = (LowLevelKeyboardInputEvent)Marshal.PtrToStructure(lParam, typeof(LowLevelKeyboardInputEvent));
                KeyboardPressed?.Invoke(this, new GlobalKeyboardHookEventArgs(data, (KeyboardState)wParam.ToInt32()));
            }
            return CallNextHookEx(_hookHandle, nCode, wParam, lParam);
        }
    }
}
