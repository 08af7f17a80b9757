/*
 * Presents profile and configuration data as plain properties and converts the age setting between
 * enum values, localized display strings and list positions. ConfigurationModel and ProfileModel
 * keep no values of their own. Every get and set passes straight through to the ProfileManager or
 * Profile given to their constructors, so changes land on that object at once. SetupModel instead
 * holds its values in its own fields until createInitialProfilFromSetup hands them over in a
 * single call. All age conversions use the same four-way mapping and fall back to FromYear6 for
 * anything they don't recognise.
 */
using System;
using System.Resources;
using TeldaVik.Profile;
using TeldaVik.Configuration;
using DorneVex.Properties;

namespace DorneVex.DataModel
{
    /// <summary>
    /// Pairs one age enum value with its localized label. The label is chosen once, in the
    /// constructor, from the Resources strings.
    /// </summary>
    class TAge
    {
        public string Name { get; set; }
        public Profile.AgeDefinition Age { get; set; }
        public int AgeInt { get; set; }
        /// <summary>
        /// The label is fixed here and is not recomputed if Age is assigned later. Reassigning Age
        /// afterwards leaves Name showing the old label.
        /// </summary>
        public TAge(Profile.AgeDefinition _age)
        {
            Age = _age;
            switch(_age)
			{
                case Profile.AgeDefinition.FromYear0:
                    Name = Resources.zero_years;
                    break;
                case Profile.AgeDefinition.FromYear6:
                    Name = Resources.six_years;
                    break;
                case Profile.AgeDefinition.FromYear12:
                    Name = Resources.twelf_years;
                    break;
                case Profile.AgeDefinition.FromYear16:
                    Name = Resources.sixteen_years;
                    break;
                // Any enum value outside the four known ones gets the six-year label. Age is reset
                // to FromYear6 as well, so Name and Age still describe the same value.
                default:
                    Name = Resources.six_years;
                    Age = Profile.AgeDefinition.FromYear6;
                    break;
			}
        }
    }

    public class ConfigurationModel
    {
        private ProfileManager _profileManager;
        /// <summary>
        /// The manager is shared, not copied. Every property below reads and writes it directly.
        /// </summary>
        public ConfigurationModel(ProfileManager profileManager)
        {
            _profileManager = profileManager;
        }

        public string AdminPassword
        {
            get { return _profileManager.adminPassword; }
            set { _profileManager.adminPassword = value; }
        }
        public bool useIPV6
        {
            get { return _profileManager.useIPv6; }
            set { _profileManager.useIPv6 = value; }
        }
        /// <summary>
        /// The getter narrows the manager's index to Int16. The setter passes the Int16 straight
        /// back to the manager.
        /// </summary>
        public Int16 questionIndex
        {
            get { return (Int16)_profileManager.questionIndex; }
            set { _profileManager.questionIndex = value; }
        }
        public string ownQuestion
        {
            get { return _profileManager.ownQuestion; }
            set { _profileManager.ownQuestion = value; }
        }
        public string answer
        {
            get { return _profileManager.answer; }
            set { _profileManager.answer = value; }
        }
        public bool Autostart
        {
            get { return _profileManager.Autostart; }
            set { _profileManager.Autostart = value; }
        }
        public bool StartAsChild
        {
            get { return _profileManager.StartAsChild; }
            set { _profileManager.StartAsChild = value; }
        }
        public int StartAsChildIndex
        {
            get { return _profileManager.StartAsChildIndex; }
            // The int is cast to short before it is stored. Only values in the short range come
            // back unchanged through the getter.
            set { _profileManager.StartAsChildIndex = (short)value; }
        }
    }
    public class ProfileModel
    {
        private Profile _innerProfile = null;

        /// <summary>
        /// Wraps an existing Profile. Edits made through this model change that Profile object
        /// directly.
        /// </summary>
        public ProfileModel(Profile profile)
        {
            _innerProfile = profile;
        }

        public string login
        {
            get { return _innerProfile.loginName; }
            set { _innerProfile.loginName = value; }
        }

        public string DomainAccount
        {
            get { return _innerProfile.WindowsAccount; }
            set { _innerProfile.WindowsAccount = value; }
        }

        public string password
        {
            get { return _innerProfile.password; }
            set { _innerProfile.password = value; }
        }

        public Profile.AgeDefinition age
        {
            get { return _innerProfile.age; }
            set { _innerProfile.age = value; }
        }

        /// <summary>
        /// Maps the stored age to the same localized strings that TAge uses. An age outside the
        /// four known values reads as the six-year label.
        /// </summary>
        public string ageValue
        {
            get {
                switch(_innerProfile.age)
				{
                    case Profile.AgeDefinition.FromYear0:
                        return Resources.zero_years;
                    case Profile.AgeDefinition.FromYear6:
                        return Resources.six_years;
                    case Profile.AgeDefinition.FromYear12:
                        return Resources.twelf_years;
                    case Profile.AgeDefinition.FromYear16:
                        return Resources.sixteen_years;
				}
                return Resources.six_years;
            }
            // The string is matched by exact equality against each resource label. Any text that
            // isn't one of them, including null, stores FromYear6, so it reads back as the
            // six-year label.
            set {
				if (Resources.zero_years == value)
				{
                    _innerProfile.age = Profile.AgeDefinition.FromYear0;
				}
				else if (Resources.six_years == value)
				{
                    _innerProfile.age = Profile.AgeDefinition.FromYear6;
                }
				else if (Resources.twelf_years == value)
				{
                    _innerProfile.age = Profile.AgeDefinition.FromYear12;
                }
				else if (Resources.sixteen_years == value)
				{
                    _innerProfile.age = Profile.AgeDefinition.FromYear16;
                }
                else
				{
                    _innerProfile.age = Profile.AgeDefinition.FromYear6;
                }
            }
        }

        /// <summary>
        /// Maps the four ages to list positions 0 to 3, in ascending age order. This order has to
        /// match whatever list the index is used with.
        /// </summary>
        public int ageIndex
        {
            get
            {
                switch (_innerProfile.age)
                {
                    case Profile.AgeDefinition.FromYear0:
                        return 0;
                    case Profile.AgeDefinition.FromYear6:
                        return 1;
                    case Profile.AgeDefinition.FromYear12:
                        return 2;
                    case Profile.AgeDefinition.FromYear16:
                        return 3;
                }
                return 1;
            }
            set
            {
                switch (value)
                {
                    case 0:
                        _innerProfile.age = Profile.AgeDefinition.FromYear0;
                        break;
                    case 1:
                        _innerProfile.age = Profile.AgeDefinition.FromYear6;
                        break;
                    case 2:
                        _innerProfile.age = Profile.AgeDefinition.FromYear12;
                        break;
                    case 3:
                        _innerProfile.age = Profile.AgeDefinition.FromYear16;
                        break;
                    // Any index other than 0 to 3, such as -1 or 7, stores FromYear6. Reading the
                    // property afterwards then returns 1, not the value that was written.
                    default:
                        _innerProfile.age = Profile.AgeDefinition.FromYear6;
                        break;
                }
            }
        }
    }
    
    /// <summary>
    /// Buffers the answers gathered during first-time setup in its own fields. Nothing reaches the
    /// ProfileManager until createInitialProfilFromSetup runs.
    /// </summary>
    public class SetupModel
    {
        protected ProfileManager _profileManager;

        public string BrowserExtension { get; set; }

        protected string _adminPassword;
        protected string _adminPasswordConfirm;
        protected bool _autostart;
        protected bool _startIntoChildProfile;
        protected Profile.AgeDefinition _age;

        protected int _questionIndex;
        protected string _ownQuestion;
        protected string _answer;
        public int questionIndex
        {
            get { return _questionIndex; }
            set { _questionIndex = value;  }
        }
        public string ownQuestion
        {
            get { return _ownQuestion; }
            set { _ownQuestion = value; }
        }
        public string answer
        {
            get { return _answer; }
            set { _answer = value; }
        }

        protected string _nameOfFirstChild;
        public string NameOfFirstChild
        {
            get { return _nameOfFirstChild; }
            set { _nameOfFirstChild = value; }
        }

        /// <summary>
        /// Autostart and starting into the child profile are on by default, and the age starts at
        /// FromYear12. The name, passwords, question fields and BrowserExtension stay null or 0
        /// until they are set.
        /// </summary>
        public SetupModel(ProfileManager profileManager)
        {
            this._profileManager = profileManager;
            _autostart = true;
            _startIntoChildProfile = true;
            _age = Profile.AgeDefinition.FromYear12;
        }

        /// <summary>
        /// Sends all buffered values to the manager in one call, together with the running
        /// executable's path. The values should be set before this is called. AdminPasswordConfirm
        /// is held in this class but not passed on here.
        /// </summary>
        public void createInitialProfilFromSetup(ConfigurationManager configManager)
        {
            _profileManager.createInitialProfilFromSetup(_nameOfFirstChild,
                                                         _adminPassword,
                                                         _age,
                                                         _autostart,
                                                         _startIntoChildProfile,
                                                         _questionIndex,
                                                         _ownQuestion,
														 _answer,
														 BrowserExtension,
                                                         System.Windows.Forms.Application.ExecutablePath);
        }

        public string AdminPassword
        {
            get { return _adminPassword; }
            set { _adminPassword = value; }
        }
        /// <summary>
        /// Stored separately from AdminPassword. Nothing in this class compares the two values.
        /// </summary>
        public string AdminPasswordConfirm
        {
            get { return _adminPasswordConfirm; }
            set { _adminPasswordConfirm = value; }
        }

        public bool Autostart
        {
            get { return _autostart; }
            set { _autostart = value; }
        }
        public bool StartAsChild
        {
            get { return _startIntoChildProfile; }
            set { _startIntoChildProfile = value; }
        }
        public Profile.AgeDefinition age
        {
            get { return _age; }
            set { _age = value; }
        }
    }
}
