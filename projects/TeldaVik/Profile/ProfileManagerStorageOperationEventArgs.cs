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
        public ProfileManagerStorageOperationEventArgs(bool isSaveOrLoad, ProfileManager pm) : base()
        {
            this.profileManager = pm;
            
            this.isSaveOrLoad = isSaveOrLoad;
        }
        public ProfileManager profileManager { get; private set; }
        /// <summary>
        /// Tells whether the operation was a save or a load.
        /// </summary>
        public bool isSaveOrLoad { get; private set; }
    }
}
