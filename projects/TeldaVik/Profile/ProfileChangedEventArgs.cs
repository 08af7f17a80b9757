using System;

namespace TeldaVik.Profile
{
    public class ProfileChangedEventArgs : EventArgs
    {
        private Profile _profile;
        private Boolean _parentMode;

        /// <summary>
        /// The parentMode argument is ignored; the flag comes from the profile, and stays false
        /// when the profile is null.
        /// </summary>
        public ProfileChangedEventArgs(bool parentMode, Profile p) : base()
        {
            if(p!=null)
            {
                this._profile = p;
                this._parentMode = p.isParentMode;
            }

    }

        public Profile Profile
        {
            get
            {
                 return this._profile;
            }
        }

        public bool ParentMode
        {
            get
            {
                return this._parentMode;
            }
        }
    }
}
