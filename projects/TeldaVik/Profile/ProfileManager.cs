using System;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Text;
using System.Globalization;
using System.Json;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using Microsoft.Win32;
using csBCrypt;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using TeldaVik.BrowserExtension;
using TeldaVik.Configuration;
using TeldaVik.Profile.SurfTime;
using TeldaVik.Utils;
using TeldaVik.Utils.Collections;
using TeldaVik.Utils.WMI;

namespace TeldaVik.Profile
{
    /// <summary>
    /// central management class for all profile based operations
    /// </summary>
    public class ProfileManager
    {

        

        /// <summary>
        /// exposte surftime-watcher for browser extensions
        /// </summary>
        public SurfTimeWatcher surfTimeWatcher { get; private set; }

        /// <summary>
        /// reference to the profile configuring the parent mode
        /// </summary>
        protected Profile _parentProfile;

        /// <summary>
        /// reference to the profile redering the login profile
        /// </summary>
        protected Profile _logoutProfile;

        /// <summary>
        /// reference to the profile currently active
        /// </summary>
        protected Profile _currentProfile;

        /// <summary>
        /// list of all available child profiles
        /// </summary>
        protected List<Profile> _profiles;


        /// <summary>
        /// List of administrator profiles. Typicall there is only one
        /// </summary>
        protected List<Profile> _adminProfiles;

        /// <summary>
        /// store for the administrator password
        /// </summary>
        protected string _adminpwd_hash;

        /// <summary>
        /// boolean flag telling the system to rather listen on IPV6 interfaces
        /// </summary>
        protected bool _useIpv6;

        /// <summary>
        /// protected backing store to create security questions. Is singleton for optimization
        /// </summary>
        protected List<string> _listSecurityQuestions;

        /// <summary>
        /// name of the storage file containing all profiles and local settings
        /// </summary>
        protected string _profile_storage_file;

        /// <summary>
        /// backing store for getInstance to rather be singleton than static
        /// </summary>
        protected static ProfileManager _instance;

        /// <summary>
        /// flag to tell TeldaVik to start as automated login
        /// </summary>
        protected bool _autostart;

        /// <summary>
        /// flag to tell TeldaVik to auto login as youngest user
        /// </summary>
        protected bool _startIntoChildProfile;
        protected short _startAsChildIndex;

        /// <summary>
        /// flag to indicate the first run of the application
        /// </summary>
        protected bool _firstRun;

        /// <summary>
        /// Flag to used dyndns
        /// </summary>
        protected bool _useDynDns;

        /// <summary>
        /// username for dyn dns service
        /// </summary>
        protected string _dynDnsLogin;

        /// <summary>
        /// password store for the dyndns service
        /// </summary>
        protected string _dynDnsPassword;

        /// <summary>
        /// domain to be reported for dyndns service
        /// </summary>
        protected string _dynDnsDomain;

        /// <summary>
        /// update intervall for the dynds service (minutes)
        /// </summary>
        protected int _dynDnsInterval;

        /// <summary>
        /// backing store for security question selection
        /// </summary>
        protected int _questionIndex;

        /// <summary>
        /// backing store to optionaly defined personal question to authenticate a password renewal
        /// </summary>
        protected string _ownQuestion;

        /// <summary>
        /// backing store holding the answer for the security question selected
        /// </summary>
        protected string _answer;


        /// <summary>
        /// holds the static unique security token from the config file
        /// </summary>
        protected string _securityToken = "";

        /// <summary>
        /// holds the TeldaVik pairing status. TRUE is administrator has completed Pairing but not yet sure if its suspended
        /// is more than a cache. The canonical pairing status always needs to consider the suspended flag, too
        /// </summary>
        protected bool _jpm_Active = false;

        /// <summary>
        /// holds our cache for the jpm suspended state
        /// </summary>
        protected bool _jpm_Suspended = false;

        /// <summary>
        /// holds the device uuid assigned durting pairing
        /// </summary>
        protected string _jpm_DeviceUuid = "";

        /// <summary>
        /// prtected store for the Pairing secret
        /// </summary>
        protected string _jpm_Secret = "";

        /// <summary>
        /// protected cache var for the date of the Pairing
        /// </summary>
        protected string _jpm_Date = "";


        /// <summary>
        /// protected copy of the salted tts token
        /// </summary>
        protected string _securityTokenSalted = "";

        /// <summary>
        /// Protected flag to indicate teh process is in installation mode
        /// </summary>
        bool _isInstallMode = false;

        /// <summary>
        /// backing store for <see cref="isDirty"/>
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// flag if the domain deactivation feature is configured
        /// </summary>
        protected bool _hasDomainDeactivationFeature;

        /// <summary>
        /// domain for the deactivation feature
        /// </summary>
        protected string _domainToDeactivate;

        /// <summary>
        /// ip network for the deactivation feature
        /// </summary>
        protected string _ipNetworkToDeactivate;

        /// <summary>
        /// backing store for <see cref="isAdminInstall"/>
        /// </summary>
        protected bool _isAdminInstall;

        /// <summary>
        /// backing store for <see cref="uninstallHash"/>
        /// </summary>
        protected string _uninstallPin;

        /// <summary>
        /// backing store for <see cref="silentMode"/>
        /// </summary>
        protected bool _silentMode;

        protected const int hoursValid = 7200;
        protected const int tokenLength = 6;

        /// <summary>
        /// backing store for <see cref="useSurftimeRestrictions"/>
        /// </summary>
        private bool _flagHasSurfTimeRestrictions;

        /// <summary>
        /// backing store for <see cref="AutoUpdate"/>
        /// </summary>
        private bool _autoUpdate;

        /// <summary>
        /// asynchronus event emitted when ProfileManager has finished the saveToStorage operation
        /// </summary>
        public event EventHandler<ProfileManagerStorageOperationEventArgs> OnProfileManagerSaved;

        /// <summary>
        /// asynchronus event emitted when ProfileManager has finished the loadFromStorage operation
        /// </summary>
        public event EventHandler<ProfileManagerStorageOperationEventArgs> OnProfileManagerLoaded;

        /// <summary>
        /// asynchronus event emitted when a profile switch has been applied
        /// </summary>
        public event EventHandler<ProfileChangedEventArgs> OnProfileChangedEvent;

        /// <summary>
        /// asynchronus event emitted when a profile was logged out. e.g. server down
        /// </summary>
        public event EventHandler<ProfileLogoutEventArgs> OnProfileLogoutEvent;

        /// <summary>
        /// this event is immediatly emitted when really raised, and it is not canceled in silent mode
        /// </summary>
        public event EventHandler<SilentModeChangedEventArgs> OnSilentModeChangedEvent;

        /// <summary>
        /// this event is raised by the ProfileManager if (on login) there was no migration token for a certain profile and the GUI need to ask the user for its clear password to make a new one
        /// </summary>
        public event EventHandler<ProfilePasswordMigrationEventArgs> OnPasswordMigrationEvent;

        /// <summary>
        /// accessor to the device id
        /// </summary>
        public string JpmDeviceUuid => _jpm_DeviceUuid;

        /// <summary>
        /// accessor to the device secret
        /// </summary>
        public string JpmSecret => _jpm_Secret;

        /// <summary>
        /// Method to inform the process about a successfull outgoing Pairing
        /// </summary>
        /// <param name="deviceUuid">device uuid assigned</param>
        /// <param name="secret">secret key</param>
        public void JpmConnect(string deviceUuid, string secret)
        {
            _jpm_Active = true;
            _jpm_Suspended = false;
            _jpm_DeviceUuid = deviceUuid;
            _jpm_Secret = secret;
            _jpm_Date = DateTime.Now.ToString();
            isDirty = true;
            saveToStorage();
        }

        /// <summary>
        /// Method to inform the process about a severeance in one of the outgoing pairings
        /// </summary>
        public void JpmDisconnect()
        {
            _jpm_Active = false;
            _jpm_Suspended = false;
            _jpm_DeviceUuid = "";
            _jpm_Secret = "";
            _jpm_Date = "";
            _jpm_DataVersion = 0;
            isDirty = true;
            saveToStorage();
        }

        /// <summary>
        /// Method to inform the process about the successfull migration to a password managed by TeldaVik Portal
        /// </summary>
        /// <param name="profile">profile being affected</param>
        /// <returns></returns>
        public bool JpmSendPasswordMigration(Profile profile, string clearPassword)
        {
            if (OnPasswordMigrationEvent != null)
            {
                ProfilePasswordMigrationEventArgs args = new ProfilePasswordMigrationEventArgs(profile, clearPassword);
                OnPasswordMigrationEvent(this, args);
                if (args.Commited)
                {
                    profile.jpmNeedPasswordMigration = false;
                    isDirty = true;
                    saveToStorage();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// read only accessor showing as all pairing functions are compiled in and its only the client that decides if jpm needs to be shown to the user
        /// </summary>
        public bool JpmEnabled => true;

        /// <summary>
        /// holds a revision number for the remote jp config to be sent to signal a newer config
        /// </summary>
        public long JpmDataVersion
        {
            get => _jpm_DataVersion;
            set => this._jpm_DataVersion = value;
        }

        /// <summary>
        /// holds an int flag for the jp configuration data version
        /// </summary>
        protected long _jpm_DataVersion;


        /// <summary>
        /// calculated flag if this instance of the process is active and usable
        /// </summary>
        public bool hasJpmPairing => _jpm_Active && !_jpm_Suspended;

        /// <summary>
        /// Accessor to get and set the complete Jp Portal configuration upon login from the API. If active this is only sent to the portal, ignoring any settings done on the computer
        /// </summary>
        public string JpmConfig
        {
            get => _jpm_Active ? this.toJson().ToString() : "{}";
            set { }
        }

        /// <summary>
        /// current timestamp in seconds since 2020-01-01 (UTC)
        /// </summary>
        public int CurrentTs => (int)DateTime.UtcNow.Subtract(new DateTime(2020, 1, 1)).TotalSeconds;

        /// <summary>
        /// marks all child profiles to need a browser extension installation unless all browsers are allowed
        /// </summary>
        /// <param name="browserKind">browser kind configured</param>
        /// <param name="save">if true the configuration is saved immediately</param>
        public void setNeedBrowserExtInstallationFlagForAllProfiles(BrowserKind browserKind, bool save = true)
        {
            foreach (var p in ProfilesList)
            {
                p.needExtensionInstallation = browserKind != BrowserKind.None;
                p.needExtensionInstallationInitial = p.needExtensionInstallation;
            }

            isDirty = true;
            if (save)
            {
                saveToStorage();
            }
        }

        /// <summary>
        /// flag telling the configuration needs to be saved. Not changed while the screen is loading
        /// </summary>
        public bool isDirty
        {
            get => _isDirty;
            set
            {
                if (ScreenLoading)
                {
                    return;
                }

                _isDirty = value;
            }
        }

        /// <summary>
        /// list of functional url groups
        /// </summary>
        public FunctionalURLGroupList FunctionUrls { get; private set; }

        /// <summary>
        /// sets the culture of the resources and reloads the culture dependent lists
        /// </summary>
        public CultureInfo Culture
        {
            set
            {
                Resources.Culture = value;
                setupSecurityQuestions();
                FunctionUrls.readFromRessources();
            }
        }


        /// <summary>
        /// store for the bcrypt hash of the administrator password
        /// </summary>
        protected string _adminpwd_hash_bc;

        /// <summary>
        /// Tells all profiles that their containing storage data is to be renewd. New blockings will apply
        /// </summary>
        public void recalcSurftimeContingent()
        {
            foreach (var p in _profiles)
            {
                p.recalcSurftimeContingent = true;
            }
        }


        /// <summary>
        /// Singleton based Model Class to manage access to profiles
        /// </summary>
        protected ProfileManager()
        {
            _silentMode = false;
            _isAdminInstall = false;
            _uninstallPin = "";
            _domainToDeactivate = "";
            _ipNetworkToDeactivate = "";
            _hasDomainDeactivationFeature = false;
            _securityToken = "";
            setupSecurityQuestions();
            _profiles = new List<Profile>();
            _adminProfiles = new List<Profile>();
            _currentProfile = null;
            _profile_storage_file = SpecialFolder.appDataFolder("net", "TeldaVik") + "config.dat";
            _useDynDns = false;
            _dynDnsLogin = "";
            _dynDnsPassword = "";
            _dynDnsDomain = "";
            _dynDnsInterval = 0;
            _startAsChildIndex = -1;
            AdminUserWindowsAccounts = new List<string>();
            FunctionUrls = FunctionalURLGroupList.getInstance(this);

            surfTimeWatcher = SurfTimeWatcher.getInstance(this);
            loadFromStorage();
        }



        /// <remarks> This function checkes if a certain profile currently has contingent left to surf.
        /// If so the contingent function is at least 30 seconds true to decide if a robot like request should be blocked
        /// </remarks>
        /// <param name="uuid">unaque identifier of the profile to check</param>
        /// <returns>true if at least 30 seconds of contingent exist</returns>
        public bool surfTimePreCheckByUUID(string uuid)
        {
            return surfTimePreCheck(getProfileByUUID(uuid));
        }


        private static bool surfTimePreCheck(Profile p)
        {
            if (p != null && !p.profileManager.useSurftimeRestrictions)
            {
                return true; //fast track response due to disabled surftime in ProfileConfig
            }
            var time = TimeSpan.FromSeconds(0);
            var endOfLifeTime = TimeSpan.FromSeconds(0);
            if (p != null)
            {
                //at least 30 seconds contingent are left in current block
                p.getSurftimeContingent(DateTime.Now, ref time, ref endOfLifeTime);
                if (time.TotalSeconds >= 30)
                {
                    return true;
                }
            }

            return false;
        }

        /// <remarks> This function checkes if a certain profile currently has contingent left to surf.
        /// If so the contingent function is at least 30 seconds true to decide if a robot like request should be blocked
        /// </remarks>
        /// <param name="loginName">login name of the profile to check</param>
        /// <returns>true if at least 30 seconds of contingent exist</returns>
        public bool surfTimePreCheckByName(string loginName)
        {
            return surfTimePreCheck(getProfileByName(loginName));
        }

        /// <summary>
        /// return human readable strings for validation errors
        /// </summary>
        /// <param name="res">result list</param>
        /// <returns>human readable list</returns>
        public List<string> StringifyValidation(List<ValidateWindowsAccountsResults> res)
        {
            var errors = new List<string>();
            var hasParentError = false;
            foreach (var r in res)
            {
                switch (r)
                {
                    case ValidateWindowsAccountsResults.DuplicateAccountsAssigned:
                        errors.Add(Resources.valerr_winaccount_multiple_correlation);
                        break;
                    case ValidateWindowsAccountsResults.ProfileWithMissingWindowsAccount:
                        errors.Add(Resources.valerr_child_without_winaccount);
                        break;
                    case ValidateWindowsAccountsResults.MissingParentAccountAssignments:
                        errors.Add(Resources.valerr_missing_parent_winaccount);
                        hasParentError = true;
                        break;
                    case ValidateWindowsAccountsResults.ParentChildAccountOverlapping:
                        errors.Add(Resources.valerr_winacc_parent_and_child);
                        hasParentError = true;
                        break;
                }
            }

            if (hasParentError)
            {
                errors.Add(Resources.valerr_parent_settings);
            }

            return errors;
        }

        /// <summary>
        /// this checks the profiles and parent list is valid in windows userlogin mode
        /// </summary>
        /// <returns></returns>
        public List<ValidateWindowsAccountsResults> ValidateWindowsAccounts()
        {
            var errs = new List<ValidateWindowsAccountsResults>();
            var accountsDetected = new List<string>();
            foreach (var p in ProfilesList)
            {
                if (p.WindowsAccount == "")
                {
                    if (!errs.Contains(ValidateWindowsAccountsResults.ProfileWithMissingWindowsAccount))
                    {
                        errs.Add(ValidateWindowsAccountsResults.ProfileWithMissingWindowsAccount);
                    }
                }
                else
                {
                    if (accountsDetected.Contains(p.WindowsAccount))
                    {
                        if (!errs.Contains(ValidateWindowsAccountsResults.DuplicateAccountsAssigned))
                        {
                            errs.Add(ValidateWindowsAccountsResults.DuplicateAccountsAssigned);
                        }
                    }
                    else
                    {
                        accountsDetected.Add(p.WindowsAccount);
                    }

                    if (AdminUserWindowsAccounts.Contains(p.WindowsAccount) &&
                        !errs.Contains(ValidateWindowsAccountsResults.ParentChildAccountOverlapping))
                    {
                        errs.Add(ValidateWindowsAccountsResults.ParentChildAccountOverlapping);
                    }
                }
            }

            if (AdminUserWindowsAccounts.Count == 0 &&
                !errs.Contains(ValidateWindowsAccountsResults.MissingParentAccountAssignments))
            {
                errs.Add(ValidateWindowsAccountsResults.MissingParentAccountAssignments);
            }

            return errs;
        }


        /// <summary>
        /// this killswich stops TeldaVik from emmiting events that lead GUI to open. command line test sets this flag for TeldaVik.exe start
        /// </summary>
        public bool silentMode
        {
            get => _silentMode;
            set
            {
                _silentMode = value;
                RaiseSilentModeChangedEvent(new SilentModeChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Checks for the currently logged in user if the AD suffix is set. If so, it returns the suffix otherwise the empty string
        /// </summary>
        /// <returns></returns>
        protected string findDomainForLoggedUser()
        {
            var s = "";
            try
            {
                var mDomain = Domain.GetCurrentDomain();
                if (mDomain != null)
                {
                    s = mDomain.Name;
                }
            }
            catch (Exception)
            {
            }

            return s;
        }

        /// <summary>
        /// Flag if the process is in administrator installation mode. This dictates the uninstaller with the supplied <see cref="uninstallHash"/> to be shown
        /// </summary>
        public bool isAdminInstall
        {
            get => _isAdminInstall;
            set => _isAdminInstall = value;
        }


        /// <summary>
        /// Sets or gets the system hash used to lock the uninstall program from executing. If empty, no uninstall is possible
        /// </summary>
        public string uninstallHash
        {
            get => _uninstallPin;
            set => _uninstallPin = value;
        }


        /// <summary>
        /// singleton accessor to list of predefined security questions
        /// </summary>
        public List<string> SecurityQuestions
        {
            get
            {
                if (_listSecurityQuestions == null)
                {
                    setupSecurityQuestions();
                }

                return _listSecurityQuestions;
            }
        }

        /// <summary>
        /// set ups the members of <see cref="SecurityQuestions"/>.
        /// </summary>
        protected void setupSecurityQuestions()
        {
            _listSecurityQuestions = new List<string>();

            _listSecurityQuestions.Add(Resources.security_question_1);
            _listSecurityQuestions.Add(Resources.security_question_2);
            _listSecurityQuestions.Add(Resources.security_question_3);
            _listSecurityQuestions.Add(Resources.security_question_4);
            _listSecurityQuestions.Add(Resources.security_question_5);
            _listSecurityQuestions.Add(Resources.security_question_6);
        }

        private string addSaltToToken(string token)
        {
            return "TELDAVIK.net." + token + "<TOKEN_SALT>";
        }


        public bool verifyTotp(string testValue)
        {
            try
            {
                return ComputeTotp(_securityToken) == testValue;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string ComputeTotp(string externalPin)
        {
            DateTime date = DateTime.Now;
            var pin = double.Parse(externalPin);
            var month_day_year = double.Parse(date.ToString("yyMMdd"));
            var year = double.Parse(date.ToString("yyyy"));
            var PI = 3.14159265358979;
            double factor = 0.00014805;
            double result = System.Math.Floor(pin * (month_day_year / PI) * factor - year / 2);
            return result.ToString();
        }

        public enum ExtensionStatus
        {
            Unknown,
            Running,
            NeedsInstall,
            Dead,
            MissingIncognito
        }

        public void NotifyBrowserExtensionStatusChange(
            ProfileManager.ExtensionStatus status,
            string extensionName)
        {
        }


        public enum NotificationType
        {
            Warning,
            All,
            None,
            System
        }

        public enum ValidateWindowsAccountsResults
        {
            Valid,
            DuplicateAccountsAssigned,
            ProfileWithMissingWindowsAccount,
            MissingParentAccountAssignments,
            ParentChildAccountOverlapping
        }

        public List<string> AdminUserWindowsAccounts { get; private set; }
        public bool IsWindowsAccountMode { get; set; }
        public NotificationType ShowNotifications { get; set; }
        public string Locale { get; set; }
        public enum BrowserCacheDestroyingStrategyType
        {
            ChildToChildOnly,
            Always,
            Never
        }
        public BrowserCacheDestroyingStrategyType BrowserCacheDestroyingStrategy { get; set; }
        public BrowserKind browserExtension { get; set; }

        public string GetDisplayNameForBrowser(BrowserKind kind)
        {
            switch (kind)
            {
                case BrowserKind.Chrome:
                    return "Chrome";
                case BrowserKind.EdgeChromeBased:
                    return "MS Edge";
                case BrowserKind.Firefox:
                    return "Firefox";
                case BrowserKind.None:
                case BrowserKind.KIOSK:
                    return "Alle Browser";
                default:
                    return "Unbekannter Browser";
            }
        }

        public string[] GetProcessNameForBrowserExtension()
        {
            var processList = new List<string>();
            if (browserExtension == BrowserKind.Chrome)
            {
                processList.Add("chrome");
            }
            else if (browserExtension == BrowserKind.Firefox)
            {
                processList.Add("firefox");
            }
            else if (browserExtension == BrowserKind.EdgeChromeBased)
            {
                processList.Add("msedge");
            }

            return processList.ToArray();
        }
        /// <summary>
        /// Computes the list of enduser accounts known to TeldaVik to correlate them to the configured child <see cref="Profile">Profiles</see>
        /// </summary>
        public List<string> ChildProfileAccounts
        {
            get
            {
                var l = new List<string>();
                if (IsWindowsAccountMode)
                {
                    foreach (var pr in _profiles)
                    {
                        l.Add(pr.WindowsAccount);
                    }
                }

                return l;
            }
        }

        /// <summary>
        /// returns reference of a profile to a child identified by the name. maybe empty if not found
        /// </summary>
        /// <param name="name">name of the child to find</param>
        /// <returns>a child profile or null if not found</returns>
        public Profile getProfileByName(string name)
        {
            foreach (var p in ProfilesList)
            {
                if (p.loginName == name)
                {
                    return p;
                }
            }

            return null;
        }

        /// <summary>
        /// returns reference of a profile to a child identified by the GUID. maybe empty if not found
        /// </summary>
        /// <param name="uuid">UUID of the child to find</param>
        /// <returns>a child profile or null if not found</returns>
        public Profile getProfileByUUID(string uuid)
        {
            foreach (var p in ProfilesList)
            {
                if (p.UUID == uuid)
                {
                    return p;
                }
            }

            return null;
        }

        /// <summary>
        /// returns the bool if a certain windows user shall get admin permissions when logging in
        /// </summary>
        /// <param name="winuser">the windows user to check for admin rights when applying TeldaVik</param>
        /// <returns>true if admin rights shall be applied</returns>
        public bool IsAdminWindowsUser(string winuser = "")
        {
            if (winuser == "")
            {
                winuser = WindowsAccounts.getCurrentUserFullname();
            }

            return AdminUserWindowsAccounts.Contains(winuser);
        }


        /// <summary>
        /// sets a windows account to be an administrator user when logging in
        /// </summary>
        /// <param name="winuser">windows account</param>
        /// <param name="isAdmin">if its admin or if the last is to be overwriten</param>
        public void setAdminWindowsUser(string winuser, bool isAdmin)
        {
            var current = IsAdminWindowsUser(winuser);
            if (!isAdmin)
            {
                if (current)
                {
                    AdminUserWindowsAccounts.Remove(winuser);
                }
            }
            else
            {
                if (!current)
                {
                    AdminUserWindowsAccounts.Add(winuser);
                }
            }
        }
        /// <summary>
        /// singleton method to get this instance
        /// </summary>
        /// <returns>reference to singelton</returns>

        public static ProfileManager getInstance()
        {
            if (_instance == null)
            {
                _instance = new ProfileManager();
            }

            return _instance;
        }


        /// <summary>
        /// returns all login names to be used in a select box. these are the actual child profiles
        /// </summary>
        /// <returns>list of login names</returns>
        public List<string> ProfilesSelectList
        {
            get
            {
                List<string> names = new List<string>();
                foreach (var a in _profiles)
                {
                    names.Add(a.loginName);
                }

                return names;
            }
        }

        /// <summary>
        /// access to the actuall list of child profiles for iteration
        /// </summary>
        public List<Profile> ProfilesList => _profiles;

        /// <summary>
        /// access to the administrator profiles list. There is a max of one in the moment
        /// </summary>
        public List<Profile> ProfilesListAdmins => _adminProfiles;

        /// <summary>
        /// emits SilentModeChangedEventArgs event handlers
        /// </summary>
        /// <param name="e">SilentModeChangedEventArgs supplied in OnSilentModeChangedEvent</param>
        protected virtual void RaiseSilentModeChangedEvent(SilentModeChangedEventArgs e)
        {
            OnSilentModeChangedEvent?.Invoke(this, e);
        }

        protected virtual void RaiseProfileChangedEvent(ProfileChangedEventArgs e)
        {
            if (!silentMode)
            {
                OnProfileChangedEvent?.Invoke(this, e);
            }
        }

        protected virtual void RaiseProfileLogoutEvent(ProfileLogoutEventArgs e)
        {
            if (!silentMode)
            {
                OnProfileLogoutEvent?.Invoke(this, e);
            }
        }

        /// <summary>
        /// to be called from front end at startup to login to the appropriate profile as configured
        /// </summary>
        /// <param name="youngest">
        /// if true login to the youngest profile configured. Used in setup mode</param>
        /// <param name="index">if true login to the 'default started' profile having the index positiede</param>
        public bool AutoLogin(
            bool? youngest = null,
            bool? index = null,
            bool? overruleDomainFlag = null,
            bool? winAccountChildOnly = null,
            bool? fallbackToInstall = null)
        {
            var needLogSwitch = false;
            var p = _currentProfile;
            if (IsWindowsAccountMode)
            {
                var username = WindowsAccounts.getCurrentUserFullname();
                if (IsAdminWindowsUser(username))
                {
                    p = makeParentProfile();
                    needLogSwitch = true;
                }
                else
                {
                    var profileList = new SortedDictionary<int, Profile>();
                    foreach (var c in ProfilesList)
                    {
                        if (c.WindowsAccount == username)
                        {
                            profileList.Add(c.ageAsInt, c);
                        }
                    }

                    if (profileList.Count > 0)
                    {
                        p = profileList.ElementAt(0).Value;
                        needLogSwitch = true;
                    }
                    else if (winAccountChildOnly.HasValue && winAccountChildOnly.Value)
                    {
                        if (fallbackToInstall.HasValue && fallbackToInstall.Value)
                        {
                            if (p == null)
                            {
                                if (ProfilesList.Count == 1)
                                {
                                    p = ProfilesList[0];
                                }
                                else
                                {
                                    p = makeLogoutProfile();
                                }
                            }
                        }

                        needLogSwitch = true;
                    }
                    else if (IsAdminWindowsUser(username))
                    {
                        p = makeParentProfile();
                        needLogSwitch = true;
                    }
                    else
                    {
                        p = makeLogoutProfile();
                        needLogSwitch = true;
                    }
                }
            }
            else
            {
                if (index.HasValue && index.Value)
                {
                    p = _startAsChildIndex >= 0 && _startAsChildIndex < _profiles.Count ? _profiles[_startAsChildIndex] : StandardProfile;
                    needLogSwitch = true;
                }
                if (youngest.HasValue && youngest.Value)
                {
                    p = null;
                    foreach (var a in _profiles)
                    {
                        if (p == null ||
                            p.ageAsInt > a.ageAsInt)
                        {
                            p = a;
                            needLogSwitch = true;
                        }
                    }
                }
            }

            if (p.needExtensionInstallation)
            {
                needLogSwitch = true;
            }

            if (!p.isFunctional && !surfTimePreCheckByUUID(p.UUID))
            {
                //wenn surfTime-Contingent abgelauefn, dann auch immer Auslogren.
                p = makeLogoutProfile();
            }

            internallySwitchToProfile(p, needLogSwitch);
            return !p.isFunctional;
        }

        /// <summary>
        /// returns flag if the Process is in the special 'InstallMode'
        /// </summary>
        public bool IsInstallMode
        {
            get => _isInstallMode;
            set
            {
                if (_isInstallMode && value)
                {
                    return;
                }

                if (value)
                {
                    var p = makeInstallProfile();
                    _isInstallMode = true;
                    internallySwitchToProfile(p);
                }
                else
                {
                    if (_isInstallMode)
                    {
                        _isInstallMode = false;
                    }

                    if (CurrentProfile.loginName == "___install")
                    {
                        AutoLogin(youngest: true);
                    }
                }
            }
        }

        private string randomPassword => Guid.NewGuid().ToString();

        /// <summary>
        /// Switches to the initial profile: the parent profile in silent mode, an automatic child login if configured, otherwise the logout profile
        /// </summary>
        public bool start()
        {
            if (silentMode)
            {
                internallySwitchToProfile(makeParentProfile(), false);
            }
            else if (StartAsChild || IsWindowsAccountMode)
            {
                AutoLogin(youngest: true, winAccountChildOnly: true, fallbackToInstall: true);
            }
            else
            {
                internallySwitchToProfile(makeLogoutProfile());
            }

            return true;
        }

        private bool DigitsOnly(string s)
        {
            foreach (char c in s)
                if (c < '0' || c > '9')
                    return false;

            return true;
        }

        /// <summary>
        /// creates a new random four digit security token
        /// </summary>
        private static string newSecurityToken()
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                var bytes = new byte[4];
                rng.GetBytes(bytes);
                return (1000 + (int)(BitConverter.ToUInt32(bytes, 0) % 8999)).ToString("D4");
            }
        }

        /// <summary>
        /// class operations to load the app configuration from persistant storage
        /// </summary>
        /// <param name="filename">filename (literally a conventional string) where to load the preferences in JSON from</param>
        public bool loadFromStorage(string filename = "_default_")
        {
            var localIsDirty = false;
            if (filename == "_default_")
            {
                filename = _profile_storage_file;
            }

            try
            {
                File.Exists(filename);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }

            JsonObject parsed = null;
            if (File.Exists(filename))
            {
                StringBuilder s = new StringBuilder();
                using (var fsource = File.OpenRead(filename))
                {
                    byte[] buffer = new byte[1024];
                    UTF8Encoding utf8 = new UTF8Encoding(true);
                    // The decoder keeps a character whose bytes span two reads.
                    var decoder = utf8.GetDecoder();
                    char[] chars = new char[utf8.GetMaxCharCount(buffer.Length)];
                    var source = Crypto.getStreamReader(fsource);
                    int numRead = 0;
                    while ((numRead = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        s.Append(chars, 0, decoder.GetChars(buffer, 0, numRead, chars, 0));
                    }

                    source.Close();
                    fsource.Close();
                }

                try
                {
                    parsed = (JsonObject)JsonValue.Parse(s.ToString());
                }
                catch (Exception)
                {
                    // Content that does not parse gets the defaults of a missing file below.
                }

                // A file whose digest does not match is refused with nothing of it applied.
                if (parsed != null && !fromJson(parsed, ref localIsDirty))
                {
                    return false;
                }
            }

            if (parsed == null)
            {
                _useIpv6 = false;
                _adminpwd_hash = hashPassword("not$yet$set");
                _adminpwd_hash_bc = "";
                _firstRun = true;
                _startIntoChildProfile = true;
                _autostart = false;
                this.Locale = "inital";
            }

            if (localIsDirty)
            {
                saveToStorage();
            }
            else
            {
                OnProfileManagerLoaded?.Invoke(this, new ProfileManagerStorageOperationEventArgs(false, this));
            }

            return true;
        }

        private Profile.AgeDefinition fromAgeString(string age)
        {
            if (age == "0")
            {
                return Profile.AgeDefinition.FromYear0;
            }

            if (age == "6")
            {
                return Profile.AgeDefinition.FromYear6;
            }

            if (age == "12")
            {
                return Profile.AgeDefinition.FromYear12;
            }

            if (age == "16")
            {
                return Profile.AgeDefinition.FromYear16;
            }

            return Profile.AgeDefinition.FromYear0;
        }

        private string ComputeSha256Hash(string rawData)
        {
            // Create a SHA256   
            using (SHA256 sha256Hash = SHA256.Create())
            {
                // ComputeHash - returns byte array  
                byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(rawData));
                // Convert byte array to a string   
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    builder.Append(bytes[i].ToString("x2"));
                }

                return builder.ToString();
            }
        }

        private bool boolParse(string inp)
        {
            return inp == "1" || inp == "true";
        }

        /// <summary>
        /// method to wipe out the storage file
        /// </summary>
        /// <param name="filename"></param>
        public void resetStorage(string filename = "_default_")
        {
            if (filename == "_default_")
            {
                filename = _profile_storage_file;
            }

            string directory = System.IO.Path.GetDirectoryName(filename);
            string parMainDir = Directory.GetParent(directory).FullName;
            File.Delete(filename);
            Directory.Delete(parMainDir, true);
        }

        private void GrantAccess(string fullPath)
        {
            DirectoryInfo dInfo = new DirectoryInfo(fullPath);
            try
            {
                DirectorySecurity dSecurity = dInfo.GetAccessControl();
                dSecurity.AddAccessRule(new FileSystemAccessRule(
                    new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                    FileSystemRights.Read | FileSystemRights.Write,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.NoPropagateInherit,
                    AccessControlType.Allow));
                dInfo.SetAccessControl(dSecurity);
            }
            catch (PlatformNotSupportedException)
            {
                // Windows ACLs are a host feature Mono lacks; the file keeps its folder's rights.
            }
        }


        /// <summary>
        /// method to perform a static write of the predefined json based file
        /// </summary>
        /// <param name="filename">optinal literal string containing the filename to save to</param>
        public void saveToStorage(string filename = "_default_")
        {
            if (!isDirty)
            {
                return;
            }

            if (filename == "_default_")
            {
                filename = _profile_storage_file;
            }

            var json = toJson();
            bool isNewPersistancy = false;
            if (!File.Exists(filename))
            {
                isNewPersistancy = true;
            }

            using (var destination = File.Create(filename))
            {
                destination.Lock(0, 0);
                var writer = Crypto.getStreamWriter(destination);
                byte[] bytes = new UTF8Encoding(true).GetBytes(json.ToString());
                writer.Write(bytes, 0, bytes.Length);
                destination.Unlock(0, 0);
                writer.Close();
                destination.Close();
                isDirty = false;
            }

            if (isNewPersistancy)
            {
                GrantAccess(filename);
            }

            OnProfileManagerSaved?.Invoke(this, new ProfileManagerStorageOperationEventArgs(true, this));
        }

        /// <summary>
        /// main operation to get a JSON string for saving the configuration to TeldaVik Portal
        /// </summary>
        /// <returns></returns>
        public string JpmSaveConfiguration()
        {
            JsonObject messageObj = new JsonObject();
            JsonObject localDataObj = this.toJson(true);
            messageObj.Add("JspCode", "jp-net-win");
            messageObj.Add("Version", "1.0");
            messageObj.Add("Timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            messageObj.Add("PayloadType", "config");
            messageObj.Add("Payload", localDataObj);
            return messageObj.ToString();
        }

        /// <summary>
        /// converts the models state into a json formatted string. This method does never directly write to any storage. this is handled by <see cref="saveToStorage"/>.
        /// </summary>
        /// <returns>JSON-enocded string containign the complete models state</returns>
        protected JsonObject toJson(bool filterForJpm = false)
        {
            var pObj = new JsonArray();
            foreach (var p in _profiles)
            {
                pObj.Add(p.toJson());
            }

            var apObj = new JsonArray();
            foreach (var p in _adminProfiles)
            {
                apObj.Add(p.toJson());
            }

            var cfgObj = new JsonObject();
            cfgObj.Add("security_token", _securityToken);
            cfgObj.Add("adminpwd", _adminpwd_hash);
            cfgObj.Add("adminpwd_bc", _adminpwd_hash_bc);
            cfgObj.Add("use_ipv6", _useIpv6.ToString());
            cfgObj.Add("first_run", _firstRun.ToString());
            cfgObj.Add("use_surftime", _flagHasSurfTimeRestrictions.ToString());
            cfgObj.Add("auto_update", _autoUpdate.ToString());
            cfgObj.Add("autostart", _autostart.ToString());
            cfgObj.Add("start_as_child", _startIntoChildProfile.ToString());
            cfgObj.Add("start_as_child_index", _startAsChildIndex.ToString());
            cfgObj.Add("show_notifications", ShowNotifications.ToString());
            cfgObj.Add("browser_cachedestroying_strategy", BrowserCacheDestroyingStrategy.ToString());
            cfgObj.Add("browserExtension", browserExtension.ToString());
            cfgObj.Add("show_splash_screen", ShowSplashScreen.ToString());
            cfgObj.Add("locale", Locale.ToString());
            var admJsonList = new JsonArray();
            foreach (var name in AdminUserWindowsAccounts)
            {
                admJsonList.Add(name);
            }

            cfgObj.Add("admin_accounts", admJsonList);
            cfgObj.Add("is_windows_account_mode", IsWindowsAccountMode.ToString());

            var pwLostObj = new JsonObject();
            pwLostObj.Add("quest_index", _questionIndex.ToString());
            pwLostObj.Add("own_quest", _ownQuestion);
            pwLostObj.Add("answer", _answer);
            cfgObj.Add("passwordforgot", pwLostObj);

            JsonObject adminCfgObj = new JsonObject();
            adminCfgObj.Add("domainDeactivateMode", _hasDomainDeactivationFeature.ToString());
            adminCfgObj.Add("domainToDeactivate", _domainToDeactivate);
            adminCfgObj.Add("ipNetworkToDeactivate", _ipNetworkToDeactivate);
            adminCfgObj.Add("adminInstall", _isAdminInstall.ToString());
            adminCfgObj.Add("uninstallHash", _uninstallPin);

            var projsonobj = new JsonObject();
            projsonobj.Add("profiles", pObj);
            projsonobj.Add("adminProfiles", apObj);
            projsonobj.Add("config", cfgObj);
            projsonobj.Add("adminConfig", adminCfgObj);
            var jpmCfgObj = new JsonObject();

            jpmCfgObj.Add("active", _jpm_Active.ToString());
            jpmCfgObj.Add("suspended", _jpm_Suspended.ToString());
            jpmCfgObj.Add("pairing_date", _jpm_Date.ToString());
            jpmCfgObj.Add("device_uuid", _jpm_DeviceUuid);
            jpmCfgObj.Add("secret", _jpm_Secret);
            jpmCfgObj.Add("dataversion", _jpm_DataVersion.ToString());
            projsonobj.Add("jpmConfig", jpmCfgObj);
            projsonobj.Add("globalcfg", ConfigurationManager.getInstance().globalConfiguration.toJson());


            var jsonobj = new JsonObject();
            jsonobj.Add("data", projsonobj);
            jsonobj.Add("version", "1");
            jsonobj.Add("digest",
                Crypto.computeSha256Hash(projsonobj.ToString(), "<CONFIG_DIGEST_SALT>"));

            return jsonobj;
        }

        /// <summary>
        /// method to inherit a JSON from an external loaded JSON string and populate all fields.
        /// Used by <see cref="loadFromStorage"/>
        /// </summary>
        /// <param name="obj">json object containing export of a TeldaVik configuraion</param>
        /// <param name="localIsDirty">a dirty flag set to 'true' here indicates the storage neeeds to be overwritten be dfaults are populated</param>
        /// <returns>false, with nothing applied, when the digest does not match the data</returns>
        protected bool fromJson(JsonObject obj, ref bool localIsDirty)
        {
            var payload = (JsonObject)obj["data"];
            var cfgObj = (JsonObject)payload["config"];

            var ver = obj["version"].ToString();
            var dig = obj["digest"].ToString().Trim('\"');
            var newDig = Crypto.computeSha256Hash(payload.ToString(),
                "<CONFIG_DIGEST_SALT>");
            if (dig != newDig)
            {
                return false;
            }

            var globalCfgObj = payload.ContainsKey("globalcfg") ? (JsonObject)payload["globalcfg"] : null;
            if (globalCfgObj != null)
            {
                ConfigurationManager.getInstance().globalConfiguration.fromJson(globalCfgObj);
            }

            JsonObject adminCfgObj = null;
            if (payload.ContainsKey("adminConfig"))
            {
                adminCfgObj = (JsonObject)payload["adminConfig"];
            }
            else
            {
                adminCfgObj = new JsonObject();
            }

            JsonObject jpmObj = null;
            if (payload.ContainsKey("jpmConfig"))
            {
                jpmObj = (JsonObject)payload["jpmConfig"];

                _jpm_Active = bool.Parse(jpmObj["active"].ToString().Trim('\"'));
                _jpm_Suspended = bool.Parse(jpmObj["suspended"].ToString().Trim('\"'));
                _jpm_Date = jpmObj["pairing_date"].ToString().Trim('\"');
                _jpm_DeviceUuid = jpmObj["device_uuid"].ToString().Trim('\"');
                _jpm_Secret = jpmObj["secret"].ToString().Trim('\"');
                try
                {
                    _jpm_DataVersion = long.Parse(jpmObj["dataversion"].ToString().Trim('\"'));
                }
                catch (Exception)
                {
                    _jpm_DataVersion = 0;
                }
            }
            else
            {
                _jpm_Active = false;
                _jpm_Suspended = false;
                _jpm_Date = "";
                _jpm_DeviceUuid = "";
                _jpm_Secret = "";
                _jpm_DataVersion = 0;
            }

            var profilesObj = (JsonArray)payload["profiles"];
            JsonArray adminProfilesObj = null;
            try
            {
                adminProfilesObj = (JsonArray)payload["adminProfiles"];
            }
            catch
            {
                adminProfilesObj = new JsonArray();
            }

            try
            {
                _securityToken = cfgObj["security_token"].ToString().Trim('\"').Trim();
            }
            catch (Exception)
            {
                _securityToken = "";
            }

            if (_securityToken == "" || !DigitsOnly(_securityToken) || _securityToken.Length != 4)
            {
                _securityToken = newSecurityToken();
                localIsDirty = true;
            }

            _adminpwd_hash = cfgObj["adminpwd"].ToString().Trim('\"');
            try
            {
                _adminpwd_hash_bc = cfgObj["adminpwd_bc"].ToString().Trim('\"');
            }
            catch (Exception)
            {
                _adminpwd_hash_bc = "";
            }

            try
            {
                _useIpv6 = bool.Parse(cfgObj["use_ipv6"].ToString().Trim('\"'));
            }
            catch (Exception)
            {
                _useIpv6 = false;
            }

            try
            {
                _firstRun = bool.Parse(cfgObj["first_run"].ToString().Trim('\"'));
            }
            catch (Exception)
            {
                _firstRun = true;
            }

            try
            {
                _autoUpdate = bool.Parse(cfgObj["auto_update"].ToString().Trim('\"'));
            }
            catch (Exception)
            {
                _autoUpdate = true;
            }

            try
            {
                _flagHasSurfTimeRestrictions = bool.Parse(cfgObj["use_surftime"].ToString().Trim('\"'));
            }
            catch (Exception)
            {
                _flagHasSurfTimeRestrictions = true;
            }

            try
            {
                ShowSplashScreen = bool.Parse(cfgObj["show_splash_screen"].ToString().Trim('\"'));
            }
            catch (Exception)
            {
                ShowSplashScreen = true;
            }

            try
            {
                _autostart = bool.Parse(cfgObj["autostart"].ToString().Trim('\"'));
            }
            catch (Exception)
            {
                _autostart = false;
            }

            try
            {
                _startIntoChildProfile = bool.Parse(cfgObj["start_as_child"].ToString().Trim('\"'));
            }
            catch (Exception)
            {
                _startIntoChildProfile = false;
            }

            try
            {
                _startAsChildIndex = short.Parse(cfgObj["start_as_child_index"].ToString().Trim('\"'));
            }
            catch (Exception)
            {
                _startAsChildIndex = -1;
            }

            try
            {
                var asstr = cfgObj["show_notifications"].ToString().Trim('\"');
                if (asstr == NotificationType.All.ToString())
                {
                    ShowNotifications = NotificationType.All;
                }
                else if (asstr == NotificationType.None.ToString())
                {
                    ShowNotifications = NotificationType.None;
                }
                else if (asstr == NotificationType.System.ToString())
                {
                    ShowNotifications = NotificationType.System;
                }
            }
            catch (Exception)
            {
                ShowNotifications = NotificationType.Warning;
            }

            try
            {
                var asstr = cfgObj["locale"].ToString().Trim('\"');
                Locale = asstr;
            }
            catch (Exception)
            {
                Locale = "";
            }

            try
            {
                var asstr = cfgObj["browser_cachedestroying_strategy"].ToString().Trim('\"');
                if (asstr == BrowserCacheDestroyingStrategyType.Always.ToString())
                {
                    BrowserCacheDestroyingStrategy = BrowserCacheDestroyingStrategyType.Always;
                }
                else if (asstr == BrowserCacheDestroyingStrategyType.ChildToChildOnly.ToString())
                {
                    BrowserCacheDestroyingStrategy = BrowserCacheDestroyingStrategyType.ChildToChildOnly;
                }
                else if (asstr == BrowserCacheDestroyingStrategyType.Never.ToString())
                {
                    BrowserCacheDestroyingStrategy = BrowserCacheDestroyingStrategyType.Never;
                }
            }
            catch (Exception)
            {
                BrowserCacheDestroyingStrategy = BrowserCacheDestroyingStrategyType.ChildToChildOnly;
            }

            try
            {
                IsWindowsAccountMode = bool.Parse(cfgObj["is_windows_account_mode"].ToString().Trim('\"'));
            }
            catch (Exception)
            {
                IsWindowsAccountMode = true;
            }

            try
            {
                var admJsonList = (JsonArray)cfgObj["admin_accounts"];
                AdminUserWindowsAccounts.Clear();
                foreach (var admin in admJsonList)
                {
                    setAdminWindowsUser((string)admin, true);
                }
            }
            catch (Exception)
            {
                AdminUserWindowsAccounts.Clear();
            }

            try
            {
                var asstr = cfgObj["browserExtension"].ToString().Trim('\"');
                if (asstr == BrowserKind.None.ToString())
                {
                    browserExtension = BrowserKind.None;
                }
                else if (asstr == BrowserKind.Chrome.ToString())
                {
                    browserExtension = BrowserKind.Chrome;
                }
                else if (asstr == BrowserKind.Firefox.ToString())
                {
                    browserExtension = BrowserKind.Firefox;
                }
                else if (asstr == BrowserKind.EdgeChromeBased.ToString())
                {
                    browserExtension = BrowserKind.EdgeChromeBased;
                }
            }
            catch (Exception)
            {
                browserExtension = BrowserKind.None;
            }

            try
            {
                var JSONdynDNS = (JsonObject)cfgObj["dyndns"];
                _useDynDns = bool.Parse(JSONdynDNS["use_dyn_dns"].ToString().Trim('\"'));
                _dynDnsDomain = JSONdynDNS["dyn_dns_domain"].ToString().Trim('\"');
                _dynDnsLogin = JSONdynDNS["dyn_dns_login"].ToString().Trim('\"');
                _dynDnsPassword = JSONdynDNS["dyn_dns_password"].ToString().Trim('\"');
                _dynDnsInterval = int.Parse(JSONdynDNS["use_dyn_interval"].ToString().Trim('\"'));
            }
            catch (Exception)
            {
                _useDynDns = false;
                _dynDnsDomain = "";
                _dynDnsInterval = 120;
                _dynDnsLogin = "";
                _dynDnsPassword = "";
            }

            try
            {
                var pwLostObj = (JsonObject)cfgObj["passwordforgot"];
                _questionIndex = int.Parse(pwLostObj["quest_index"].ToString().Trim('\"'));
                _ownQuestion = (string)pwLostObj["own_quest"];
                _answer = (string)pwLostObj["answer"];
            }
            catch (Exception)
            {
                _questionIndex = -1;
                _ownQuestion = "";
                _answer = "";
            }

            try
            {
                if (adminCfgObj.ContainsKey("adminInstall"))
                {
                    var asstr = adminCfgObj["adminInstall"].ToString().Trim('\"');
                    _isAdminInstall = string.Equals(asstr, "true", StringComparison.OrdinalIgnoreCase);
                    asstr = adminCfgObj["uninstallHash"].ToString().Trim('\"');
                    _uninstallPin = asstr;
                }
                else
                {
                    _isAdminInstall = false;
                    _uninstallPin = "";
                }
            }
            catch (Exception)
            {
                _isAdminInstall = false;
                _uninstallPin = "";
            }

            try
            {
                if (adminCfgObj.ContainsKey("domainDeactivateMode"))
                {
                    var asstr = adminCfgObj["domainDeactivateMode"].ToString().Trim('\"');
                    _hasDomainDeactivationFeature = string.Equals(asstr, "true", StringComparison.OrdinalIgnoreCase);
                    _domainToDeactivate = adminCfgObj["domainToDeactivate"].ToString().Trim('\"');
                    _ipNetworkToDeactivate = adminCfgObj["ipNetworkToDeactivate"].ToString().Trim('\"');
                }
                else
                {
                    _hasDomainDeactivationFeature = false;
                    _domainToDeactivate = "";
                    _ipNetworkToDeactivate = "";
                }
            }
            catch (Exception)
            {
                _hasDomainDeactivationFeature = false;
                _domainToDeactivate = "";
                _ipNetworkToDeactivate = "";
            }

            var newList = new List<Profile>();
            foreach (JsonObject c in profilesObj)
            {
                newList.Add(new Profile(this, c));
            }

            _profiles = newList;
            var newAdminList = new List<Profile>();
            foreach (JsonObject ac in adminProfilesObj)
            {
                newAdminList.Add(new Profile(this, ac));
            }

            _adminProfiles = newAdminList;
            return true;
        }

        /// <summary>
        /// Accessor to the portal internal static security token
        /// </summary>
        public string securityToken => _securityToken;


        /// <summary>
        /// Accessor to the password reset security question. Is an index to a list of predefined questions
        /// </summary>
        public int questionIndex
        {
            get => _questionIndex;
            set => _questionIndex = value;
        }


        /// <summary>
        /// Accessor to personal (non predefined) security question. If empty its not used. Otherwise its (if chosen by sysmte) used in the password reset dialog
        /// </summary>
        public string ownQuestion
        {
            get => _ownQuestion;
            set => _ownQuestion = value;
        }


        /// <summary>
        /// Accessor to the answer supplied for <see cref="ownQuestion"/>
        /// </summary>
        public string answer
        {
            get => _answer;
            set => _answer = value;
        }


        /// <summary>
        /// Accesso for teh flag to indicate the process is in the initial installation process
        /// </summary>
        public bool FirstRun
        {
            get => _firstRun;
            set => _firstRun = value;
        }

        public bool ShowSplashScreen { get; set; }


        /// <summary>
        /// accesssor (write only) to the reset value of the administrator password. only accepts new values.
        /// Getter always returns ******
        /// </summary>
        public string adminPassword
        {
            get => "******";
            set
            {
                _adminpwd_hash = hashPassword(value);
                _adminpwd_hash_bc = "";
            }
        }

        /// <summary>
        /// Accessor to milti variant bcrypt hashed administrator password. Setting this property does never change the hashed password - 
        /// it supplies it to the model when loading from persistent storage
        /// </summary>
        public string adminPasswordHashBcrypt
        {
            get => _adminpwd_hash_bc;
            set => _adminpwd_hash_bc = value;
        }

        /// <summary>
        /// contains the hashed administrator password. really only known internally
        /// </summary>
        public string adminPasswordHash
        {
            get => _adminpwd_hash;
            set => _adminpwd_hash = value;
        }

        /// <summary>
        /// Accessor to flag to listen on IPv6 interfaces
        /// </summary>
        public bool useIPv6
        {
            get => _useIpv6;
            set => _useIpv6 = value;
        }


        /// <summary>
        /// Accessor to flag to autostart TeldaVik on logon. If true setting filter to default profile
        /// </summary>
        public bool Autostart
        {
            get => _autostart;
            set => _autostart = value;
        }

        /// <summary>
        /// falg to indicate if ExitFilter are to be shown an executed
        /// </summary>
        public bool useSurftimeRestrictions
        {
            get => _flagHasSurfTimeRestrictions;
            set => _flagHasSurfTimeRestrictions = value;
        }


        /// <summary>
        /// flag to try to update upon login
        /// </summary>
        public bool AutoUpdate
        {
            get => _autoUpdate;
            set => _autoUpdate = value;
        }

        /// <summary>
        /// flag to auto login as child profile
        /// </summary>
        public bool StartAsChild
        {
            get => _startIntoChildProfile;
            set => _startIntoChildProfile = value;
        }

        /// <summary>
        /// flag to start the application filter as default on start
        /// </summary>
        public short StartAsChildIndex
        {
            get => _startAsChildIndex;
            set => _startAsChildIndex = value;
        }


        /// <summary>
        /// Static method to proviide hashign of admin passwords
        /// </summary>
        /// <param name="clearPassword">password in clear terms to be hashed for storage</param>
        /// <returns></returns>
        public static string hashPassword(string clearPassword)
        {
            return Crypto.computeSha256Hash(clearPassword, "<CONFIG_DIGEST_SALT>");
        }


        /// <summary>
        /// public method to add a child profile. This is access by the GUI on certain operations to add a child seamlessly
        /// </summary>
        /// <param name="login">loginname to of the child profile</param>
        /// <param name="password">password to be used by the child (optional)</param>
        /// <param name="age">age configuration of the child</param>
        /// <returns></returns>
        public Profile addProfile(string login, string password, Profile.AgeDefinition age,
            string domainAccount = "")
        {
            string potentialNewName = login;
            if (login == "")
            {
                potentialNewName = Resources.profile_default_displayname;
            }

            int prefixIndex = 1;
            var p = _profiles.FirstOrDefault(itm => itm.loginName == potentialNewName);
            while (p != null)
            {
                potentialNewName = login + " - " + prefixIndex.ToString();
                prefixIndex++;
                p = _profiles.FirstOrDefault(itm => itm.loginName == potentialNewName);
            }

            Profile np = new Profile(this, age, potentialNewName, password, domainAccount);
            _profiles.Add(np);
            isDirty = true;
            return np;
        }


        /// <summary>
        /// public method to add an admin profile. This is access by the GUI on certain operations to add an admin seamlessly
        /// </summary>
        /// <param name="login">loginname to of the child profile</param>
        /// <param name="password">password to be used by the child (optional)</param>
        /// <param name="age">age configuration of the child</param>
        /// <returns></returns>
        public Profile addAdminProfile(string login, string password, Profile.AgeDefinition age,
            string domainAccount = "")
        {
            string potentialNewName = login;
            if (login == "")
            {
                potentialNewName = Resources.profile_default_displayname;
            }

            int prefixIndex = 1;
            var p = _adminProfiles.FirstOrDefault(itm => itm.loginName == potentialNewName);
            while (p != null)
            {
                potentialNewName = login + " - " + prefixIndex.ToString();
                prefixIndex++;
                p = _adminProfiles.FirstOrDefault(itm => itm.loginName == potentialNewName);
            }

            Profile np = new Profile(this, age, potentialNewName, password, domainAccount);
            _adminProfiles.Add(np);
            isDirty = true;
            return np;
        }

        public bool removeAdminProfile(string uuid)
        {
            if (_adminProfiles.Count > 1)
            {
                for (int i = 0; i < _adminProfiles.Count; i++)
                {
                    if (_adminProfiles[i].UUID == uuid)
                    {
                        _adminProfiles[i].deleteRegistryUserFolder();
                        _adminProfiles.RemoveAt(i);
                        isDirty = true;
                        return true;
                    }
                }
            }

            return false;
        }

        public bool removeProfile(string uuid)
        {
            if (_profiles.Count > 1)
            {
                for (int i = 0; i < _profiles.Count; i++)
                {
                    if (_profiles[i].UUID == uuid)
                    {
                        _profiles[i].deleteRegistryUserFolder();
                        _profiles.RemoveAt(i);
                        isDirty = true;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// returns count of configured profiles
        /// </summary>
        public int ProfileCount => _profiles.Count;

        /// <summary>
        /// returns count of configured admin profiles
        /// </summary>
        public int AdminProfileCount => _adminProfiles.Count;

        /// <summary>
        /// access the currently active profile. This method returns the active child (or empty) profile even if the parent profile is active.
        /// 
        /// The logout profile is made available before returning.
        /// </summary>
        public Profile CurrentProfile
        {
            get
            {
                makeLogoutProfile();

                return _currentProfile;
            }
        }

        /// <summary>
        /// returns the only child profile or the one with the lowest age configuration
        /// </summary>
        public Profile StandardProfile
        {
            get
            {
                if (_profiles.Count == 1)
                {
                    return _profiles[0];
                }

                Profile st = null;
                foreach (var p in _profiles)
                {
                    if (st == null)
                    {
                        st = p;
                    }

                    if (p.age <= st.age)
                    {
                        st = p;
                    }
                }

                return st;
            }
        }

        /// <summary>
        /// is true if the BrowserExtension is aconnected vua the Native Messaging Host executable
        /// </summary>
        public bool BrowserConnectionEstablished { get; set; }

        /// <summary>
        /// trys to authenticate as an administrator
        /// </summary>
        /// <param name="clearPassword"></param>
        /// <returns></returns>
        public bool parentLogin(string clearPassword)
        {
            var logged_in = false;

            if (isParentPassword(clearPassword))
            {
                logged_in = true;
                internallySwitchToProfile(makeParentProfile());
            }

            return logged_in;
        }

        /// <summary>
        /// The bcrypt hash when one is stored, else the legacy hash; no profile switch.
        /// </summary>
        public bool isParentPassword(string clearPassword)
        {
            bool compareHashResult = false;

            if (_adminpwd_hash_bc != null && _adminpwd_hash_bc != "")
            {
                try
                {
                    compareHashResult = BCrypt.VerifyPlaintext(clearPassword, _adminpwd_hash_bc);
                }
                catch (Exception)
                {
                    compareHashResult = false;
                }
            }
            else
            {
                compareHashResult = (hashPassword(clearPassword) == _adminpwd_hash);
            }

            return compareHashResult;
        }


        /// <summary>
        /// this is the inverse operation to forceSilentMode. Used to ensure login via xml-rpc
        /// </summary>
        /// <param name="secParam"></param>
        public void parentLoginForce(string secParam)
        {
            if (secParam == "<PARENT_LOGIN_FORCE_KEY>")
            {
                internallySwitchToProfile(makeParentProfile(), false);
            }
        }

        /// <summary>
        /// flag to indicate if the system is logged out or logged in. Row accessor
        /// </summary>
        public bool isLoggedOut => _currentProfile == null || _currentProfile.isLoggedOut;

        public string AllowedBrowser
        {
            get {
                if (browserExtension == BrowserKind.Chrome) {
                     return Resources.Browser_2txt_Chrome;
                } else if (browserExtension == BrowserKind.Firefox) {
                    return Resources.Browser_2txt_Firefox;
                } else if (browserExtension == BrowserKind.EdgeChromeBased) {
                    return Resources.Browser_2txt_Edge;
                }

                return Resources.Browser_2txt_all;
            }
        }

        /// <summary>
        /// getter / setter for the status of the native browser extension. Extesions basically change the registry contents there.
        /// </summary>
        public BrowserConnectionStatus persistentBrowserConnectionStatus
        {
            get
            {
                var status = default(BrowserConnectionStatus);
                RegistryKey root = null;
                try
                {
                    root = Registry.CurrentUser.OpenSubKey(
                        "SOFTWARE\\Wow6432Node\\TeldaVik\\DorneVex\\browserext\\", true);
                }
                catch
                {
                    root = Registry.CurrentUser.CreateSubKey(
                        "SOFTWARE\\Wow6432Node\\TeldaVik\\DorneVex\\browserext\\", true);
                }

                if (root == null)
                {
                    root = Registry.CurrentUser.CreateSubKey(
                        "SOFTWARE\\Wow6432Node\\TeldaVik\\DorneVex\\browserext\\", true);
                }

                if (root != null)
                {
                    try
                    {
                        var cachedStatus = root.GetValue("connstatus").ToString();
                        status = (BrowserConnectionStatus)Enum.Parse(typeof(BrowserConnectionStatus),
                            cachedStatus);
                    }
                    catch
                    {
                        status = default(BrowserConnectionStatus);
                    }
                }

                root?.Close();

                return status;
            }
            set
            {
                var keypath = "SOFTWARE\\Wow6432Node\\TeldaVik\\DorneVex\\browserext\\";
                if (persistentBrowserConnectionStatus == BrowserConnectionStatus.Installing &&
                    value != BrowserConnectionStatus.ConnectionEstablished)
                {
                    return; //cant switch from install => dead before conn=running
                }

                var root = Registry.CurrentUser.CreateSubKey(keypath, true);

                root.SetValue("connstatus", value.ToString());
                root.Close();
            }
        }


        protected void applyGroupPoliciesFromProfile(bool chromeSafeSearch = false)
        {
            if (chromeSafeSearch)
            {
                var keypath = "Software\\Policies\\Google\\Chrome";
                try
                {
                    var root = Registry.CurrentUser.OpenSubKey(keypath, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    if (root == null)
                    {
                        root = Registry.CurrentUser.CreateSubKey(keypath, true);
                    }

                    if (root != null)
                    {
                        root.SetValue("ForceGoogleSafeSearch", this._currentProfile.ifSafeSearchEngine ? 1 : 0,
                            RegistryValueKind.DWord);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// uuid of the profile, that wants an browser extension to be installed as soon as it logs out
        /// </summary>
        public string uuidOfCurrentExtensionInstallingProfile { get; set; }

        /// <summary>
        /// If the Managed Browser remains in loading state even after Managed Filter has loaded
        /// </summary>
        public bool ScreenLoading { get; set; }

        /// <summary>
        /// method to internally perform the profile switch and inform all bell sounding entities to update their wheels
        /// </summary>
        /// <param name="p">To-Be-Switched-To Profile P</param>
        protected void internallySwitchToProfile(Profile p, bool raiseChangeEvent = true)
        {
            if (raiseChangeEvent && _currentProfile != null && !_currentProfile.isLoggedOut)
            {
                RaiseProfileLogoutEvent(new ProfileLogoutEventArgs(_currentProfile.isParentMode, _currentProfile));
            }

            _currentProfile = p;
            applyGroupPoliciesFromProfile();
            if (raiseChangeEvent)
            {
                p.currentContingentSecs = 0;
                RaiseProfileChangedEvent(new ProfileChangedEventArgs(p.isParentMode, p));
            }
        }


        /// <summary>
        /// generator function to create the 'parent' - profile having an age = 99 - the highest possible number.
        /// </summary>
        /// <returns>the parent profile using <see cref="_adminpwd_hash"/></returns>
        protected Profile makeParentProfile()
        {
            if (_parentProfile == null)
            {
                _parentProfile = new Profile(this, Profile.AgeDefinition.FromYear99, "_parent_profile_", _adminpwd_hash,
                    "", false, true, true);
            }

            return _parentProfile;
        }


        /// <summary>
        /// generator function for the logout profile settign any blaclist to 0, that is completly blocking all connections unconditionally (default blacklist but no entries)
        /// </summary>
        /// <returns></returns>
        protected Profile makeLogoutProfile()
        {
            if (_logoutProfile == null)
            {
                _logoutProfile =
                    new Profile(this, Profile.AgeDefinition.FromYear6, "_logout_profile_", randomPassword, "",
                        true, false, true);
            }

            return _logoutProfile;
        }


        protected Profile makeInstallProfile()
        {
            Profile p = new Profile(this, Profile.AgeDefinition.FromYear6, "___install", this.randomPassword, "",
                true, false, true);
            var whlist = "";
            var blklist = "";
            switch (browserExtension)
            {
                case BrowserKind.Chrome:
                    whlist = Resources.installprofile_whitelist_chrome;
                    blklist = Resources.installprofile_blacklist_chrome;
                    break;
                case BrowserKind.Firefox:
                    whlist = Resources.installprofile_whitelist_firefox;
                    blklist = Resources.installprofile_blacklist_firefox;
                    break;
                case BrowserKind.EdgeChromeBased:
                    whlist = Resources.installprofile_whitelist_edge;
                    blklist = Resources.installprofile_blacklist_edge;
                    break;
            }

            foreach (var w in whlist.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries))
            {
                p.WhiteList.addDomain(w.Trim('\n', '\r'), true, true);
            }


            foreach (var w in blklist.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries))
            {
                p.BlackList.addDomain(w.Trim('\n', '\r'), true, true);
            }

            return p;
        }

        /// <summary>
        /// top level method to logout from the active child-profile.
        /// </summary>
        /// <returns>! if the active profile is now the logout profile</returns>
        public bool Logout()
        {
            makeLogoutProfile();
            if (_logoutProfile != null)
            {
                internallySwitchToProfile(_logoutProfile, raiseChangeEvent: true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// top level method to trigger a child profile login to one of the configured child profiles
        /// </summary>
        /// <param name="login">login name</param>
        /// <param name="password">password (clear)</param>
        /// <returns></returns>
        public bool login(string login, string password)
        {
            var logged_in = false;

            foreach (Profile p in _profiles)
            {
                if (p.loginName == login)
                {
                    if (p.checkPassword(password))
                    {
                        logged_in = true;
                        internallySwitchToProfile(p);
                        break;
                    }
                }
            }

            return logged_in;
        }


        /// <summary>
        /// Method to force the login to a certain child either by UUID (resource) or LoginName (Legacy). To be used from XMLRPC for AdminRPC Calls
        /// </summary>
        /// <param name="uuid"></param>
        public void AdminForceLoginByUuid(string uuid)
        {
            foreach (Profile p in _profiles)
            {
                if (p.UUID == uuid)
                {
                    internallySwitchToProfile(p);
                    return;
                }
            }
        }

        public void AdminForceLogin(string loginName)
        {
            foreach (Profile p in _profiles)
            {
                if (p.loginName == loginName)
                {
                    internallySwitchToProfile(p);
                    return;
                }
            }
        }


        public void AdminForceLogin(Profile p)
        {
            internallySwitchToProfile(p);
        }

        public Profile createInitialProfilFromSetup(string childName, string adminPassword,
            Profile.AgeDefinition age, bool autoStart, bool autoLogin, int questionIndex,
            string ownQuestion, string answer, string aBrowserExtension, string executablePath)
        {
            this.adminPassword = adminPassword;
            _startIntoChildProfile = autoLogin;
            _autostart = autoStart;
            StartOptions.RegisterAsStartup(autoStart, executablePath);
            Profile p = addProfile(childName, "", age);
            _flagHasSurfTimeRestrictions = false;
            p.surfTimeContingent.makeDefault();
            _autoUpdate = true;
            _firstRun = false;
            _useIpv6 = true;
            _questionIndex = questionIndex;
            _ownQuestion = ownQuestion;
            _answer = answer;
            isDirty = true;
            ShowSplashScreen = true;
            this.parseBrowserExtensionString(aBrowserExtension);
            p.needExtensionInstallationInitial = browserExtension != BrowserKind.None;
            p.needExtensionInstallation = p.needExtensionInstallationInitial;

            _securityToken = newSecurityToken();
            saveToStorage();
            if (browserExtension != BrowserKind.None)
            {
                persistentBrowserConnectionStatus = BrowserConnectionStatus.Installing;
            }

            return p;
        }

        private void parseBrowserExtensionString(string code)
        {
            this.browserExtension = BrowserExtensionService.parseBrowserExtensionString(code);
            BrowserExtensionService
                .getInstance(
                    default(BrowserExtensionService.Mode),
                    this.browserExtension).browserExtensionKind = this.browserExtension;
        }
    }
}
