using System;

namespace TeldaVik.Profile {
    /// <summary>
    /// Carries the new quiet mode state.
    /// </summary>
    public class SilentModeChangedEventArgs: System.EventArgs{
        protected bool _mode;
        public SilentModeChangedEventArgs(bool mode){
        this._mode = mode;
            }
        public bool Mode { get { return this._mode; } }

    }
}
