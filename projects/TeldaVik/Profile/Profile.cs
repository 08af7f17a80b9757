/*
 * Models one user's profile for surf-time and web-access control: a login with a legacy password
 * hash and an optional bcrypt hash, an age class that resets the internet flags and the functional
 * URL group settings, black and white domain lists, extension-install state and a surf-time
 * contingent. A profile is built in one of two ways. The first is fresh, where createCollections,
 * a new id and the age defaults come first. The second is from a JsonObject, where fromJson reads
 * the keys that toJson writes. Remaining surf time lives in a per-user registry key named by UUID
 * and reached through userRegKey. ProfileManager supplies the functional URL catalogue, the
 * current timestamp and password hashing.
 */
using TeldaVik.Profile.SurfTime;
using TeldaVik.Utils;
using TeldaVik.Utils.Collections;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices;
using System.Json;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using csBCrypt;

namespace TeldaVik.Profile
{
    /// <summary>
    /// Per-profile setting for one functional URL group, keyed by Name in FunctionalUrlsGroupInfos.
    /// Active decides whether syncFunctionalURLs sends the group's URLs to the whitelist or the
    /// blacklist. ifSafeModeFlagChanged keeps SafeSearch in step with the category flags.
    /// </summary>
    public class FunctionalUrlInfo
    {
        public FunctionalUrlInfo(string name, bool active, bool safeSearch)
            : base()
        {
            Name = name;
            Active = active;
            SafeSearch = safeSearch;
        }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool SafeSearch { get; set; }
    }

    public class Profile
    {   // "Präambel" Regelungen / Benutzerrestriktionen                          
        /// <summary>
        /// Extension-install state: 0 means none, 1 means requested, with a timestamp in the next
        /// field, and 2 means the initial request. Both getters test this value, and toJson and
        /// fromJson persist it as a string.
        /// </summary>
        protected int _needExtensionInstallation;
        protected int _BrowserExtensionInstallRequestTimestamp;
        public DomainList BlackList { get; private set; }
        //statische Listen
        public DomainList WhiteList { get; private set; }
        /// <summary>
        /// Passes the pending recalc flag to the contingent and then clears it, so a forced reset
        /// from today's restriction happens on one call only. No time left in the current block
        /// gives EndOfAvailiableBlock, and a daily remainder of zero or less gives
        /// DailyContingentExhausted; both set availiable to zero and leave availiableToday as
        /// passed. Otherwise availiable is the smaller of the two values. For example, 1800 s left
        /// in the block and 3600 s left today give 30 and 60 minutes.
        /// </summary>
        public SurfTimeBalloutType getSurftimeContingent(DateTime relevantTime, ref TimeSpan availiable, ref TimeSpan availiableToday)
        {
            var result = surfTimeContingent.getSurftimeContingent(ref availiable,ref availiableToday, relevantTime, this.recalcSurftimeContingent);
            recalcSurftimeContingent = false;
            return result;
        }
        public bool isLoggedOut
        {
            get
            {
                // Logged-out is a profile whose login equals this fixed marker, not a separate
                // flag; isChild excludes it.
                return loginName == "_logout_profile_";
            }
        }

        internal Int32 BrowserExtensionInstallRequestTimestamp
        { get
            {
                return this._BrowserExtensionInstallRequestTimestamp;
            }
        }

        public bool needExtensionInstallation
        { 
            get
            {
                return this._needExtensionInstallation > 0;
            }

            set
            {
                // Setting true stores state 1 and stamps the request with
                // profileManager.CurrentTs, which overwrites state 2. Setting false clears both
                // the state and the timestamp.
                if (value)
                {
                    this._needExtensionInstallation = 1;
                    this._BrowserExtensionInstallRequestTimestamp = profileManager.CurrentTs;
                }
                else
                {
                    this._needExtensionInstallation = 0;
                    this._BrowserExtensionInstallRequestTimestamp = 0;
                }
            }
        }

        public bool needExtensionInstallationInitial
        {
            get
            {
                // True only in state 2, while needExtensionInstallation is true here as well
                // because it tests for any value above zero.
                return this._needExtensionInstallation > 1;
            }

            set
            {
                // Neither branch touches the timestamp, so clearing here leaves the last request
                // time in place.
                if (value)
                {
                    this._needExtensionInstallation = 2;
                }
                else
                {
                    this._needExtensionInstallation = 0;
                }
            }
        }


        // Registry
        private Microsoft.Win32.RegistryKey _userKey = null;

        private const string _prefixRegistry = @"SOFTWARE\Wow6432Node\TeldaVik\DorneVex\users\";
        public RegistryKey userRegKey
        {
            get
            {
                // The key is opened writable once and then cached, so a later UUID change doesn't
                // move it. A missing key is created for ordinary profiles. For a functional
                // profile it stays null and is retried on the next access, and the surf-time code
                // then reports zero seconds left.
                if (_userKey == null)
                {
                    _userKey = Registry.CurrentUser.OpenSubKey(_prefixRegistry + UUID, true);
                    if(_userKey == null)
                    {
                        if (!isFunctional)
                        {
                            _userKey = Registry.CurrentUser.CreateSubKey(_prefixRegistry + UUID, true);
                        }
                    }
                }
                return _userKey;
            }
        }

        public void deleteRegistryUserFolder()
        {
            // Goes through userRegKey, so a non-functional profile without a key gets one created
            // just before the delete. A functional profile without a key is skipped.
            if (userRegKey != null)
            {
                userRegKey.DeleteSubKeyTree("");
            }
        }

        protected DomainList InternalBlackList { get; set; }
        protected DomainList InternalWhiteList { get; set; }
        public Dictionary<string, FunctionalUrlInfo> FunctionalUrlsGroupInfos { get; set; }
        /// <summary>
        /// Adds a new group entry or overwrites both flags of an existing one. Any exception, such
        /// as ContainsKey rejecting a null name, is swallowed and the call has no effect.
        /// </summary>
        public void setFunctionalUrl(string name, bool active, bool safeSearch)
        {
            try
            {
                if (!this.FunctionalUrlsGroupInfos.ContainsKey(name))
                {
                    this.FunctionalUrlsGroupInfos.Add(name, new FunctionalUrlInfo(name, active, safeSearch));
                }
                else
                {
                    this.FunctionalUrlsGroupInfos[name].Active = active;
                    this.FunctionalUrlsGroupInfos[name].SafeSearch = safeSearch;
                }
            }
            catch { }
        }

        /// <summary>
        /// Pushes each group named in FunctionalUrlsGroupInfos into one of the two lists passed in:
        /// the whitelist when isFunctionalUrlActive holds, otherwise the blacklist. A name the
        /// catalogue doesn't know (getGroup returns null) counts as inactive and is still handed to
        /// transferToDomainlist with the blacklist.
        /// </summary>
        public void syncFunctionalURLs(DomainList whitelist, DomainList blacklist)
        {
            var functionsUrls = profileManager.FunctionUrls;
            foreach (var item in FunctionalUrlsGroupInfos)
            {
                var group = functionsUrls.getGroup(item.Key);
                
                    if (isFunctionalUrlActive(item.Key, group))
                    {

                        functionsUrls.transferToDomainlist(item.Key, whitelist);
                    }
                    else{
                        functionsUrls.transferToDomainlist(item.Key,blacklist);
                        }
                }
            }
        

        /// <summary>
        /// True only when the catalogue knows the group, the profile has an entry for the key and
        /// that entry is Active; every other case gives false.
        /// </summary>
        private bool isFunctionalUrlActive(string key, FunctionalURLGroup group)
        {
            if(group != null)
            {
                if (FunctionalUrlsGroupInfos.ContainsKey(key))
                {
                    if (FunctionalUrlsGroupInfos[key].Active == false)
                    {
                        return false;
                    }
                    else return true;
                }
                else return false;
            }
            else return false;
        }

        public String UUID { get; set; }

        internal String MakeId()
        {
            // Format N gives 32 hex digits without hyphens. The id names the registry key and is
            // saved as uuid.
            UUID = Guid.NewGuid().ToString("N");
            return UUID;
        }

        /// <summary>
        /// While this is true, every successful checkPassword passes the clear password to
        /// profileManager.JpmSendPasswordMigration. fromJson sets it to true when the key is
        /// absent.
        /// </summary>
        public bool jpmNeedPasswordMigration { get; set; }

        /// <summary>
        /// Persisted as a decimal string; fromJson restores 0 when the key is missing or the text
        /// doesn't parse.
        /// </summary>
        public int contingentIncentive { get; set; }

        public int contingentIncentiveReserved { get; set; }

        /// <summary>
        /// Setting this forces the next getSurftimeContingent to reset the day's counters from the
        /// restriction; that call then clears it.
        /// </summary>
        public bool recalcSurftimeContingent { get; set; }
        #region kindabstract

        /// <summary>
        /// Each value is the lower age bound in years, so ageAsInt yields it directly (FromYearNone
        /// gives -1). ageAsIndex covers only 0, 6, 12 and 16.
        /// </summary>
        public enum AgeDefinition
        {
            FromYearNone = -1,
            FromYear0 = 0,
            FromYear6 = 6,
            FromYear12 = 12,
            FromYear16 = 16,
            FromYear99 = 99,
        };

        //____________________________________________________________________Attributes
        public bool isChild
        {
                    get
                    {
                        // A child is whatever is left: not parent mode, not a functional profile
                        // and not the logged-out marker.
                        return (!isParentMode && !isFunctional && !isLoggedOut);
                    }
                }

        protected bool _isParentMode;
        public bool isParentMode
        {
            get { return _isParentMode; }
            set { _isParentMode = value; }
        }

        /// <summary>
        /// Set only by the first constructor; the JSON constructor leaves it false. When it is
        /// true, userRegKey won't create a missing registry key.
        /// </summary>
        public bool isFunctional { get; private set; }

        protected string _login;
        protected string _password_hash;
        protected string _password_hash_bcrypt;


        protected AgeDefinition _age;
        protected string _domainAccount;

        public string WindowsAccount
        {
            get
            {
                return _domainAccount;
            }
            set
            {
                _domainAccount = value;
            }
        }

        public String loginName
        {
            get
            {
                return _login;
            }
            set
            {
                _login = value;
            }
        }

        public bool hasEmptyPassword
        {
            get
            {
                // Compares only the legacy hash with the hash of an empty string; the bcrypt hash
                // plays no part.
                return _password_hash == hashPassword("");
            }
        }

        public String passwordHash
        {
            get
            {
                return _password_hash;
            }
            set
            {
                _password_hash = value;
            }
        }

        public String passwordHashBc
        {
            get
            {
                return _password_hash_bcrypt;
            }
            set
            {
                _password_hash_bcrypt = value;
            }
        }

        /// <summary>
        /// Never reveals the password, only empty or a fixed mask. Setting it updates the legacy
        /// hash and drops the bcrypt hash, which belongs to the former password.
        /// </summary>
        public String password
        {
            get
            {
                if (hasEmptyPassword)
                {
                    return "";
                }
                else
                {
                    return "*****";
                }
            }
            set
            {
                _password_hash = hashPassword(value);
                _password_hash_bcrypt = "";
            }
        }

        /// <summary>
        /// Text that doesn't parse leaves 0, and any number other than 0, 6, 12, 16 or 99 falls to
        /// default, so both give FromYear0. For example, "12" gives FromYear12 and "10" gives
        /// FromYear0. Assignment goes through the age setter, so a real change resets the flags and
        /// the group settings.
        /// </summary>
        public void applyJpmAge(String jpmAge)
        {
            int jpmAgeNum = 0;
            Int32.TryParse(jpmAge, out jpmAgeNum);
            switch (jpmAgeNum)
            {
                case 0:
                    this.age = AgeDefinition.FromYear0;
                    break;
                case 6:
                    this.age = AgeDefinition.FromYear6;
                    break;
                case 12:
                    this.age = AgeDefinition.FromYear12;
                    break;
                case 16:
                    this.age = AgeDefinition.FromYear16;
                    break;
                case 99:
                    this.age = AgeDefinition.FromYear99;
                    break;
                default:
                    this.age = AgeDefinition.FromYear0;
                    break;
            }
        }

        public Int16 ageAsInt16
        {
            get
            {
                // Converting an enum yields its underlying value, e.g. FromYear12 gives 12.
                return Convert.ToInt16(age);
            }
        }

        public Int32 ageAsInt
        {
            get
            {
                return Convert.ToInt32(age);
            }
        }

        public Int32 ageAsIndex
        {
            get
            {
                // Maps the four age classes to positions 0 to 3. FromYear99 and FromYearNone also
                // give 0, so writing the index back turns them into FromYear0.
                switch (age)
                {
                    case AgeDefinition.FromYear0:
                        return 0;
                    case AgeDefinition.FromYear6:
                        return 1;
                    case AgeDefinition.FromYear12:
                        return 2;
                    case AgeDefinition.FromYear16:
                        return 3;
                    default:
                        return 0;
                }
            }
            set
            {
                // Inverse of the getter; any index outside 0 to 3 selects FromYear0.
                switch (value)
                {
                    case 0:
                        age = AgeDefinition.FromYear0;
                        break;
                    case 1:
                        age = AgeDefinition.FromYear6;
                        break;
                    case 2:
                        age = AgeDefinition.FromYear12;
                        break;
                    case 3:
                        age = AgeDefinition.FromYear16;
                        break;
                    default:
                        age = AgeDefinition.FromYear0;
                        break;
                }
            }
        }

        public AgeDefinition age
        {
            get
            {
                return _age;
            }
            set
            {
                // Only an actual change runs ageChanged, which resets the internet flags and
                // replaces FunctionalUrlsGroupInfos with the age defaults, discarding per-group
                // choices. Assigning the same age keeps them.
                if (_age != value)
                {
                    _age = value;
                    ageChanged();
                }
            }
        }

        public SurfTimeContingent surfTimeContingent { get; private set; }

        public ProfileManager profileManager { get; private set; }

        public Profile(ProfileManager pm, AgeDefinition age, String login, String password, string windowsAccount = "", bool doHashing = true, bool isParent = false, bool isFunctional = false)
        {
            // createCollections runs first so the lists and the contingent exist. ageChanged then
            // replaces the empty group dictionary with the defaults for the given age.
            this.profileManager = pm;
            this.createCollections();
            this.MakeId();
            // Set directly so that the age defaults also apply to FromYear0, the field's default.
            _age = age;
            ageChanged();
            _isParentMode = isParent;
            _domainAccount = windowsAccount;
            this.setCredentials(login, password, doHashing);
            this.isFunctional = isFunctional;
        }

        public enum InetFlags {
            Otf = 0,
            AgeDeXml = 1,
            SafeSearchEngine = 2,
            SafeSearchSocial = 3,
        }

        /// <summary>
        /// Every age starts with the four safe flags on. ifOtf is off only for FromYear0 and
        /// FromYear16 and on for every other value, including FromYear99 and FromYearNone.
        /// </summary>
        protected void defaultsForInetFlagByAge(AgeDefinition age)
        {
            ifAgeDeXml = true;
            ifSafeSearchEngine = true;
            ifSafeModeSocial = true;
            ifSafeModeVideo = true;
            switch (age)
            {
                case AgeDefinition.FromYear0:
                case AgeDefinition.FromYear16:
                    ifOtf = false;
                    break;
                default:
                    ifOtf = true;
                    break;
            }
        }
        protected void ageChanged()
        {
            defaultsForInetFlagByAge(this.age);
            // Rebuilds the group infos from profileManager's catalogue for the current age, so
            // earlier per-group choices are lost; profileManager must already be set.
            FunctionalUrlsGroupInfos = profileManager.FunctionUrls.GroupInfosDefaulted(this.age, false);
        }

        public Profile(ProfileManager pm, JsonObject obj)
        {
            this.profileManager = pm;
            // The FromYear0 group defaults are loaded first so that fromJson's funcurls merge over
            // them, and createCollections keeps this dictionary because it isn't null. fromJson
            // sets _age without ageChanged, so the flags come only from the JSON.
            this.FunctionalUrlsGroupInfos = profileManager.FunctionUrls.GroupInfosDefaulted(AgeDefinition.FromYear0, true);
            this.createCollections();
            this.fromJson(obj);
        }

        /// <summary>
        /// Fills only members that are still null, so a repeated call keeps existing lists. A
        /// contingent without restrictions gets makeDefault: one full-week restriction of 1439
        /// minutes in full-week mode.
        /// </summary>
        public void createCollections()
        {
            if (this.BlackList == null)
            {
                this.BlackList = new DomainList();
            }
            if (this.WhiteList == null)
            {
                this.WhiteList = new DomainList();
            }
            if (this.InternalBlackList == null)
            {
                this.InternalBlackList = new DomainList();
            }
            if (this.InternalWhiteList == null)
            {
                this.InternalWhiteList = new DomainList();
            }
            if (this.FunctionalUrlsGroupInfos == null)
            {
                this.FunctionalUrlsGroupInfos = new Dictionary<string, FunctionalUrlInfo>();
            }
            if (surfTimeContingent == null)
            {
                surfTimeContingent = new SurfTimeContingent(this);
            }
            if (surfTimeContingent.Restrictions == null)
            {
                surfTimeContingent.makeDefault();
            }
        }
        /// <summary>
        /// With doHashing false, the argument is taken as an already hashed value and stored as is.
        /// The bcrypt hash is left untouched in both cases.
        /// </summary>
        public void setCredentials(String login, String password, bool doHashing = true)
        {
            _login = login;
            if (doHashing)
            {
                _password_hash = hashPassword(password);
            }
            else
            {
                _password_hash = password;
            }
        }
        protected String hashPassword(String clearPassword)
        {
            return ProfileManager.hashPassword(clearPassword);
        }

        public bool checkPassword(String clearPassword)
        {
            // Parent mode accepts any input and skips the migration call.
            if (isParentMode)
                return true;
            // A stored bcrypt hash is the only one checked; a malformed one counts as a mismatch.
            // The legacy hash counts only when no bcrypt hash is stored.
            bool valid = false;
            if (_password_hash_bcrypt != null && _password_hash_bcrypt != "")
            {
                try
                {
                    valid = BCrypt.VerifyPlaintext(clearPassword, _password_hash_bcrypt);
                }
                catch (Exception )
                {
                    valid = false;
                }
            }
            else
            {
                valid = hashPassword(clearPassword) == _password_hash;
            }
            // This method never clears the migration flag, so the call repeats on each successful
            // check while the flag stays set.
            if (valid && jpmNeedPasswordMigration)
            {
                this.profileManager.JpmSendPasswordMigration(this, clearPassword);
            }
            return valid;
        }

        /// <summary>
        /// Writes most scalars as strings: the age as its enum name such as "FromYear12", the
        /// migration flag as "True" or "False" and the counters as decimal text. The funcurls flags
        /// are JSON booleans. fromJson reads both forms because it strips quotes from ToString
        /// before parsing.
        /// </summary>
        public JsonObject toJson()
        {
            JsonObject o = new JsonObject();
            o.Add("uuid", UUID);
            o.Add("login", _login);
            o.Add("passw", _password_hash);
            o.Add("passw_bc", _password_hash_bcrypt);
            o.Add("need_passw_migrate", jpmNeedPasswordMigration.ToString());
            o.Add("age", _age.ToString());
            // domainAccount is left out when blank, and fromJson then restores an empty string.
            if(_domainAccount.Trim() != "")
                o.Add("domainAccount", _domainAccount.ToString());
            o.Add("blacklist", BlackList.toJson());
            o.Add("whitelist", WhiteList.toJson());
            o.Add("contingentIncentive",this.contingentIncentive.ToString());
            o.Add("contingentIncentiveReserved",this.contingentIncentiveReserved.ToString());
            var contingent = surfTimeContingent.toJson();
            // The contingent returns null when it has no restrictions, and the key is then
            // omitted.
            if (contingent != null)
            {
                o.Add("surf_time_contingent", contingent);
            }
            JsonArray jsoninetFuncArray = new JsonArray();
            foreach (var nameValue in FunctionalUrlsGroupInfos)
            {
                JsonObject funcUrl = new JsonObject();
                funcUrl.Add("name",nameValue.Value.Name);
                funcUrl.Add("active", nameValue.Value.Active);
                funcUrl.Add("safesearch", nameValue.Value.SafeSearch);
                jsoninetFuncArray.Add(funcUrl);
            }
            o.Add("funcurls", jsoninetFuncArray);

            // All five flags are always written as name and active pairs, using the names fromJson
            // compares against.
            JsonArray jsoninetflagsarray = new JsonArray();
            JsonObject jsoninetflags = new JsonObject( );
            jsoninetflags.Add("name","otf");
            jsoninetflags.Add("active",ifOtf.ToString());
            jsoninetflagsarray.Add(jsoninetflags);

            jsoninetflags = new JsonObject( );
            jsoninetflags.Add("name","agede");
            jsoninetflags.Add("active",ifAgeDeXml.ToString());
            jsoninetflagsarray.Add(jsoninetflags);

            jsoninetflags = new JsonObject( );
            jsoninetflags.Add("name","ssengine");
            jsoninetflags.Add("active",ifSafeSearchEngine.ToString());
            jsoninetflagsarray.Add(jsoninetflags);

            jsoninetflags = new JsonObject( );
            jsoninetflags.Add("name","sssocial");
            jsoninetflags.Add("active",ifSafeModeSocial.ToString());
            jsoninetflagsarray.Add(jsoninetflags);

            jsoninetflags = new JsonObject( );
            jsoninetflags.Add("name","ssvideo");
            jsoninetflags.Add("active",ifSafeModeVideo.ToString());
            jsoninetflagsarray.Add(jsoninetflags);

            o.Add("inetflags",jsoninetflagsarray);

            // Stored as decimal strings because fromJson casts them to String before
            // Int32.TryParse.
            o.Add("needExtensionInstallation", _needExtensionInstallation.ToString());
            o.Add("browserExtensionInstallRequestTs", _BrowserExtensionInstallRequestTimestamp.ToString());
            return o;
        }

        /// <summary>
        /// Call after changing ifSafeSearchEngine, ifSafeModeVideo or ifSafeModeSocial. Each flag
        /// is copied into SafeSearch of every group the catalogue classifies as Search, Video or
        /// Social; unknown groups and other classifications keep their setting.
        /// </summary>
        public void ifSafeModeFlagChanged()
        {
            var functionUrls = profileManager.FunctionUrls;
            foreach (var nameValue in FunctionalUrlsGroupInfos)
            {
                var group = functionUrls.getGroup(nameValue.Key);
                if(group != null)
                {
                    switch (group.classification)
                    {
                        case ClassificationType.Search:
                            nameValue.Value.SafeSearch = ifSafeSearchEngine;
                            break;
                        case ClassificationType.Video:
                            nameValue.Value.SafeSearch = ifSafeModeVideo;
                            break;
                        case ClassificationType.Social:
                            nameValue.Value.SafeSearch = ifSafeModeSocial;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns false as soon as login, passw or age is missing. Fields read up to that point
        /// stay assigned and the rest keep their values; every other key falls back to a default.
        /// String values go through ToString and a quote trim because ToString on a JSON string
        /// primitive gives its quoted JSON text.
        /// </summary>
        public bool fromJson(JsonObject o)
        {
            if (o.ContainsKey("login"))
            {
                _login = (string)o["login"];
                if (_login == null)
                {
                    // A login that casts to null is replaced by a fixed placeholder, so _login is
                    // not null after this step.
                    _login = "__empty$$$";
                }
            }
            else
                return false;
            if (o.ContainsKey("passw"))
                _password_hash = o["passw"].ToString().Trim(new char[] { '\"' });
            else
                return false;
            if (o.ContainsKey("passw_bc"))
                _password_hash_bcrypt = o["passw_bc"].ToString().Trim(new char[] { '\"' });
            else
                _password_hash_bcrypt = "";
            if (o.ContainsKey("need_passw_migrate"))
            {
                // A missing key means true, but a value that is present and doesn't parse ends up
                // false, because TryParse writes false to val on failure.
                bool val = true;
                bool.TryParse(o["need_passw_migrate"].ToString().Trim(new char[] { '\"' }), out val);
                jpmNeedPasswordMigration = val;
            }
            else
                jpmNeedPasswordMigration = true;
            // Sets _age directly and bypasses the setter, so loading doesn't reset the flags or
            // the group infos.
            if (o.ContainsKey("age"))
                _age = ageToEnum(o["age"].ToString().Trim(new char[] { '\"' }));
            else
                return false;
            if (o.ContainsKey("domainAccount"))
                _domainAccount = (string)o["domainAccount"];
            else
                _domainAccount = "";
            if (o.ContainsKey("uuid"))
            {
                UUID = o["uuid"].ToString().Trim(new char[] { '\"' });
            }
            else
            {
                // A profile saved without a uuid gets a new one, and with it a different registry
                // key.
                MakeId();
            }
            if (o.ContainsKey("surf_time_contingent"))
            {
                // SurfTimeContingent.fromJson swallows its own errors, so an unreadable
                // restriction list keeps the default set by createCollections.
                surfTimeContingent.fromJson((JsonObject)o["surf_time_contingent"]);
            }
            else
            {
                surfTimeContingent.makeDefault();
            }
            if (o.ContainsKey("blacklist"))
            {
                BlackList.fromJson((JsonArray)o["blacklist"]);
            }
            else
            {
                BlackList.Clear();
            }
            if (o.ContainsKey("whitelist"))
            {
                WhiteList.fromJson((JsonArray)o["whitelist"]);
            }
            else
            {
                WhiteList.Clear();
            }
            if(o.ContainsKey("needExtensionInstallation"))
            {
                // Text that doesn't parse leaves 0, since TryParse writes 0 on failure; the same
                // holds for the timestamp below.
                _needExtensionInstallation = 0;
                Int32.TryParse( (String)o["needExtensionInstallation"], out _needExtensionInstallation);
            }
            else
            {
                _needExtensionInstallation = 0;
            }
            
            if (o.ContainsKey("browserExtensionInstallRequestTs"))
            {
                _BrowserExtensionInstallRequestTimestamp = 0;
                Int32.TryParse((String)o["browserExtensionInstallRequestTs"], out _BrowserExtensionInstallRequestTimestamp);
            }
            else
            {
                _BrowserExtensionInstallRequestTimestamp = 0;
            }

            if (o.ContainsKey("contingentIncentive"))
            {
                Int32 val = 0;
                Int32.TryParse( (String)o["contingentIncentive"], out val);
                contingentIncentive = val;
            }
            else
            {
                contingentIncentive = 0;
            }
            if (o.ContainsKey("contingentIncentiveReserved"))
            {
                Int32 val = 0;
                Int32.TryParse( (String)o["contingentIncentiveReserved"], out val);
                contingentIncentiveReserved = val;
            }
            else
            {
                contingentIncentiveReserved = 0;
            }
            if (o.ContainsKey("funcurls"))
            {
                JsonArray a = (JsonArray)o["funcurls"];
                // Entries lacking any of the three keys are skipped, and complete ones merge over
                // the defaults through setFunctionalUrl. A non-boolean active or safesearch value
                // makes bool.Parse throw out of fromJson, because setFunctionalUrl's catch doesn't
                // cover evaluating its arguments.
                foreach (JsonObject element in a)
                {
                    if (element.ContainsKey("name") && element.ContainsKey("active")&&element.ContainsKey("safesearch"))
                    {
                        setFunctionalUrl( element["name"].ToString().Trim(new char[] { '\"' }),  bool.Parse( element["active"].ToString().Trim(new char[] { '\"' })),bool.Parse( element["safesearch"].ToString().Trim(new char[] { '\"' })));
                    }
                }
            }
            if (o.ContainsKey("inetflags"))
            {
                JsonArray a = (JsonArray)o["inetflags"];
                foreach (JsonObject element in a)
                {
                    if (element.ContainsKey("name") && element.ContainsKey("active"))
                    {
                        string name = element["name"].ToString().Trim(new char[] { '\"' });
                        bool active = bool.Parse( element["active"].ToString().Trim(new char[] { '\"' }));
                        // Unknown names are ignored. Flags that aren't listed keep their current
                        // value, which is false for a profile built from JSON.
                        if(name == "otf")
                            ifOtf = active;
                        else if (name == "agede")
                            ifAgeDeXml = active;
                        else if (name == "ssengine")
                            ifSafeSearchEngine = active;
                        else if (name == "sssocial")
                            ifSafeModeSocial = active;
                        else if (name == "ssvideo")
                            ifSafeModeVideo = active;
                    }
                }
            }
            else
            {
                // Without the array every flag is off, not set to the age defaults.
                ifOtf = false;
                ifAgeDeXml = false;
                ifSafeSearchEngine = false;
                ifSafeModeSocial = false;
                ifSafeModeVideo = false;
            }
            return true;
        }

        
        public enum TMode
        {
            undefined = 0,
            allow,
            deny,
            allowWithActiveBrowserExtension,
        }
        public bool ifOtf { get; set; }

        public bool ifAgeDeXml { get; set; }

        public bool ifSafeSearchEngine { get; set; }

        public bool ifSafeModeSocial { get; set; }

        public bool ifSafeModeVideo {get;set;}
        public Int32 currentContingentSecs
        {
            get;
            internal set;
        }

        /// <summary>
        /// Exact, case-sensitive match on the enum names toJson writes. Anything else, FromYearNone
        /// included, becomes FromYear0.
        /// </summary>
        protected Profile.AgeDefinition ageToEnum(String txt)
        {
            if (txt == "FromYear0")
            {
                return Profile.AgeDefinition.FromYear0;
            }
            else if (txt == "FromYear6")
            {
                return Profile.AgeDefinition.FromYear6;
            }
            else if (txt == "FromYear12")
            {
                return Profile.AgeDefinition.FromYear12;
            }
            else if (txt == "FromYear16")
            {
                return Profile.AgeDefinition.FromYear16;
            }
            else if (txt == "FromYear99")
            {
                return Profile.AgeDefinition.FromYear99;
            }
            else
                return Profile.AgeDefinition.FromYear0;
        }

        /// <summary>
        /// Only stops or starts the given watcher; the profile keeps no reference to it.
        /// </summary>
        internal void releaseSurftimeWatcher(SurfTimeWatcher surfTimeWatcher)
        {
            surfTimeWatcher.Stop();
        }

        internal void connectSurftimeWatcher(SurfTimeWatcher surfTimeWatcher)
        {
            surfTimeWatcher.Start();
        }


        #endregion kindabstract

    }
}
