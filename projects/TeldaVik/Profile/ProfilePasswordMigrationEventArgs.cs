using System;

namespace TeldaVik.Profile
{
    /// <summary>
    /// Passed when a profile's password is migrated; handlers set Commited to report that the
    /// change was applied.
    /// </summary>
    public class ProfilePasswordMigrationEventArgs: EventArgs
    {
        private Profile _profile;
        private String _clearPassword;
        private bool _commited=false;

        /// <summary>
        /// With a null profile neither field is set, so the password is dropped as well.
        /// </summary>
        public ProfilePasswordMigrationEventArgs(Profile p, String clearPassword) : base()
        {
            if (p != null)
            {
                this._profile = p;
                this._clearPassword = clearPassword;
                
            }

        }
        public bool Commited
        {
            get
            {
                return this._commited;
                
            }
            set
            {
                _commited = value;
                
            }

            
        }
        public Profile Profile
        {
            get
            {
                return this._profile;
            }
        }
        public string ClearPassword
        {
            get
            {
                return this._clearPassword;
            }
        }
    }
}
