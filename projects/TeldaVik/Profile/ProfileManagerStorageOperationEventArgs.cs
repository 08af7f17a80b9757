using System;
using TeldaVik.Profile;

namespace TeldaVik.Profile
{
    /// <summary>
    /// Event used when profiles are loaded or stored
    /// It holds information about the storage: if it was load or save and the profile manager object
    /// </summary>
    public class ProfileManagerStorageOperationEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are set once here and are read-only afterwards.
        /// </summary>
        public ProfileManagerStorageOperationEventArgs(bool isSave, ProfileManager pm) : base()
        {
            this.profileManager = pm;
            
            this.isSave = isSave;
        }
        public ProfileManager profileManager { get; private set; }
        /// <summary>
        /// True for a save, false for a load.
        /// </summary>
        public bool isSave { get; private set; }
    }
}
