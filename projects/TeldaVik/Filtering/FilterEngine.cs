/*
 * Decides, per network request and per connecting process, whether traffic may pass for the active
 * profile, returning a BlockingReasons value. Filter_RequestAllowed combines the merged white and
 * black domain lists, a remote URL check and age-de.xml labels (through AgeDeXmlHandling). It
 * memoises each result per host, path and SSL flag in _evalCache. Filter_ApplicationAndPortAllowed
 * gates processes using IsProcessAllowed and the profile's browser-extension state. Profile
 * changes arrive through the ProfileManager event, which reloads the lists and clears caches while
 * _configuring holds request evaluation in a wait loop, and blocking notifications are posted to
 * syncContext rather than raised inline.
 */
using System;
using System.IO;
using TeldaVik.TeldaVikAPI;
using TeldaVik.Utils;
using TeldaVik.Profile;
using System.Collections.Generic;
using TeldaVik.Configuration;
using TeldaVik.Utils.Logging;
using System.Threading;
using System.Runtime.Remoting.Messaging;
using TeldaVik.Utils.Collections;
using TeldaVik.Utils.Network;
using System.Net.NetworkInformation;
using TeldaVik.Filtering.AgeXml;
using TeldaVik.Utils.ProcessId;
using TeldaVik.BrowserExtension;

namespace TeldaVik.Filtering
{
    /// <summary>
    /// The shared instance is created through getInstance; the constructor is protected, so only
    /// this class or a subclass can build one.
    /// </summary>
    public class FilterEngine : IFilter
    {
        protected Profile.Profile _currentProfile;
        protected ProfileManager _profileManager;
        protected JpApiClient _teldaVikAPI;
        protected ConfigurationManager _configurationManager;
        protected ProcessIdCache _processIdCache;
        protected static FilterEngine _filterEngine;
        /// <summary>
        /// Memoised decisions keyed by host, path and SSL flag text; every access in this class
        /// locks on the dictionary itself, because lookup, store and clear happen in different
        /// methods.
        /// </summary>
        public Dictionary<string, BlockingReasons> _evalCache;
       
        /// <summary>
        /// True while a profile change is rewriting state; Filter_RequestAllowed sleeps in 10 ms
        /// steps until it returns to false.
        /// </summary>
        protected bool _configuring;
        protected bool isLogout { get; set; } = false;
        
        /// <summary>
        /// Profile age passed to every URL API call; refreshed on each profile change.
        /// </summary>
        protected int _ageProfile = 0;
        
        public AgeXmlManager ageXmlManager { get; private set; }
        
        protected bool _testForProcessNames = false;
        protected string _processNames = null; 
        /// <summary>
        /// Only names[0] is read: an empty first string clears the name and turns the test off, and
        /// any other string becomes the single allowed name. An empty array throws
        /// IndexOutOfRangeException.
        /// </summary>
        protected void setAllowedProcessNames(string[] names)
        {
            var name = names[0];
            if (name.Length == 0)
            {
                _processNames = "";
                _testForProcessNames = false;
            }
            else
            {
                _processNames = name;
                _testForProcessNames = true;
            }

        }


        protected Logger _filterLogger = null;
        protected Logger _blackLogger = null;
        protected Logger _appblockerLogger = null;

        
        
        /// <summary>
        /// Names from global configuration that pass every process check; rebuilt by
        /// RefreshBlackWhiteLists.
        /// </summary>
        private List<string> _whitelistedProcessNames;
        
        /// <summary>
        /// Set by each getInstance call, not by the constructor; the Raise* forwarders and the list
        /// merge skip it while it is null.
        /// </summary>
        private FilterManager _filterManager;
        
        private Logger _ageDeLogger;
        /// <summary>
        /// The profile-change handler is attached last, so _currentProfile stays null and both
        /// lists stay empty until the first profile event; until then request checks return
        /// BLOCK_REASON_NOT_LOGGED_IN.
        /// </summary>
        protected FilterEngine(ProfileManager pm)
        {
            _configuring = true;

            setAllowedProcessNames(new[] { "" });

            _whitelistedProcessNames = new List<string>();

            _filterLogger = Logger.getInstance("FilterLogging", "filtering.log");
            _appblockerLogger = Logger.getInstance("AppBlockerLogging", "app-blocker.log");
            _ageDeLogger = Logger.getInstance("FilterAgeDeLogging", "filtering-age-de.log"); 
            _blackLogger = Logger.getInstance("BlackListLogging", "filtering-black.log");
          
            _blackList = new DomainList();
            _whiteList = new DomainList();
            _processIdCache = ProcessIdCache.getInstance();
            _processIdCache.Warmup(false);

            _evalCache = new Dictionary<string,BlockingReasons>();

            _profileManager = pm;
            ageXmlManager = AgeXmlManager.getInstance();
            ageXmlManager.logger = Logger.getInstance("AgeDeXml", "age-de-xml.log");

            _teldaVikAPI = JpApiClient.getInstance();

            _configurationManager = ConfigurationManager.getInstance();
            
            _profileManager.OnProfileChangedEvent += new EventHandler<ProfileChangedEventArgs>(ProfileManager_OnProfileChangedEvent);
         
            _configuring = false;

            _filterLogger?.Warn("FilterEngine created");
        }

        public SynchronizationContext syncContext { get; set; }

        public event EventHandler<BlockingEventArgs> OnBlockingEvent;
        private void InvokeOnBlockingEvent(BlockingReasons reason, string domain, string extra)
        {
            OnBlockingEvent?.Invoke(this, new BlockingEventArgs(reason, domain, extra));
        }    
            
        /// <summary>
        /// Posts to syncContext so OnBlockingEvent handlers run on that context; when syncContext
        /// is null the event is not raised at all.
        /// </summary>
        private void raiseBlockingEvent(BlockingReasons reason, string domain, string extra)
        {
            syncContext?.Post(
                state => InvokeOnBlockingEvent(reason, domain, extra)
                , null);
        }

        /// <summary>
        /// Forwarded asynchronously through syncContext; nothing happens if either _filterManager
        /// or syncContext is null.
        /// </summary>
        public void RaiseBrowserNotAllowed(string processName, bool checkInstall)
        {
            if (_filterManager != null)
                syncContext?.Post(
                    state => _filterManager.RaiseBrowserNotAllowed(processName, checkInstall)
                    , null);
        }

        public void RaiseBrowserAwaitingExtension(string processName, bool checkInstall)
        {
            if (_filterManager != null)
                syncContext?.Post(
                    state => _filterManager.RaiseBrowserAwaitingExtension(processName, checkInstall)
                    ,null);

        }

        public void RaiseNotLogged()
        {
            if (_filterManager != null)
                syncContext?.Post(
                    state => _filterManager.RaiseNotLogged()
                    ,null);
        }


        /// <summary>
        /// The constructor runs only on the first call, so pm is ignored afterwards; every call
        /// replaces the FilterManager the shared instance reports to.
        /// </summary>
        public static FilterEngine getInstance(FilterManager filterManager, ProfileManager pm)
        {
            if (_filterEngine == null)
            {
                _filterEngine = new FilterEngine(pm);
            }
            _filterEngine._filterManager = filterManager;
            return _filterEngine;
        }


        /// <summary>
        /// Cleared and refilled in place by RefreshBlackWhiteLists rather than replaced.
        /// </summary>
        public DomainList _blackList { get; set; }

        public DomainList _whiteList { get; set; }


        /// <summary>
        /// Exact, case-sensitive match against the configured names.
        /// </summary>
        private bool isProcessNameWhitelisted(string processName)
        {
            return _whitelistedProcessNames.Contains(processName);
        }

        /// <summary>
        /// Resolves pid to a name, written back through pname, then checks it. Whitelisted names
        /// pass first. With no browser extension configured every process passes. With one
        /// configured, only the matching executable name passes, compared in lower case. For
        /// example, "Chrome" becomes "chrome" and passes under BrowserKind.Chrome, while "msedge"
        /// under Chrome yields BLOCK_REASON_BROWSER_NOT_ALLOWED.
        /// </summary>
        private BlockingReasons IsProcessAllowed(int pid, ref string pname)
        {
            var browser = _profileManager.browserExtension;
            pname = _processIdCache.ProcessName(pid);

            _appblockerLogger?.Info($"\tIsProcessAllowed:: ProcessName {pname} (#{pid}) - browser: {browser.ToString()}");
           
            if (isProcessNameWhitelisted(pname))
                return BlockingReasons.BLOCK_NOT_NECESSARY;

            if(browser != BrowserKind.None)
            {
                var lowerName = pname.ToLower();

                if(browser == BrowserKind.Chrome)
                {
                    // lowerName[0] fails on an empty process name. The first-character test is only a
                    // quick reject before the full comparison.
                    return lowerName[0] == 'c' && lowerName == "chrome" ? BlockingReasons.BLOCK_NOT_NECESSARY : BlockingReasons.BLOCK_REASON_BROWSER_NOT_ALLOWED;
                }

                if(browser == BrowserKind.Firefox)
                {
                    return lowerName[0] == 'f' && lowerName == "firefox" ? BlockingReasons.BLOCK_NOT_NECESSARY : BlockingReasons.BLOCK_REASON_BROWSER_NOT_ALLOWED;
                }

                if(browser == BrowserKind.EdgeChromeBased)
                {
                    return lowerName[0] == 'm' && lowerName == "msedge" ? BlockingReasons.BLOCK_NOT_NECESSARY : BlockingReasons.BLOCK_REASON_BROWSER_NOT_ALLOWED;
                }

                // here we make sure a reason is always given
                return BlockingReasons.BLOCK_REASON_BROWSER_NOT_ALLOWED;
                
            }
           
            
            return BlockingReasons.BLOCK_NOT_NECESSARY;
            
       }

        /// <summary>
        /// Runs with _configuring set, so request checks wait until the new profile, caches and
        /// lists are all in place. The API cache and Win32DnsCache are both cleared, so answers
        /// computed for the previous profile are not reused.
        /// </summary>
        private void ProfileManager_OnProfileChangedEvent(object sender, ProfileChangedEventArgs e)
        {
            _configuring = true;
            _currentProfile = e.Profile;
            _ageProfile = _currentProfile.ageAsInt;
            isLogout = _currentProfile.isLoggedOut;
            _teldaVikAPI.clearCache();
            Win32DnsCache.ClearCache();
            RefreshBlackWhiteLists();

            if (_currentProfile.isParentMode)
            {
                _filterLogger?.Warn("Profile changed : PARENT MODE !");
            }
            else
            {
                _filterLogger?.Warn("Profile changed : " + _currentProfile.loginName + " (age: " + _currentProfile.ageAsInt + ")");
            }

            // When no extension is configured, the previously allowed process name is left
            // unchanged.
            if (_currentProfile.profileManager.browserExtension != BrowserKind.None)
                setAllowedProcessNames(_currentProfile.profileManager.GetProcessNameForBrowserExtension());
            _configuring = false;
        }
        /// <summary>
        /// Rebuilds both domain lists from scratch, merging global configuration first, then the
        /// current profile, then the FilterManager's global lists. _currentProfile must already be
        /// set, since it is read without a null check. Clearing the eval cache by default keeps
        /// decisions made against the old lists from being reused.
        /// </summary>
        public void RefreshBlackWhiteLists(
            bool clearEvalCache = true
            )
        {
            if (clearEvalCache)
                lock (_evalCache) _evalCache.Clear();

            // Read once, so the null check and both uses below see the same FilterManager even if
            // getInstance swaps it meanwhile.
            var filterManager = _filterManager;
            _whitelistedProcessNames.Clear();
            _whitelistedProcessNames.AddRange(_configurationManager.globalConfiguration.WhiteListedProcessNames); 
            
            _blackList.Clear();

            _blackList.addDomainRange(_configurationManager.globalConfiguration.BlackList, false);
            _blackList.addDomainRange(_currentProfile.BlackList, false);
            if (filterManager != null) _blackList.addDomainRange(filterManager.globalBlackList, false);


            _whiteList.Clear();
            _whiteList.addDomainRange(_configurationManager.globalConfiguration.WhiteList, false);
            _whiteList.addDomainRange(_currentProfile.WhiteList, false);
            if (filterManager != null) _whiteList.addDomainRange(filterManager.globalWhiteList, false);
            // Runs only for profiles that are neither functional nor in parent mode; the profile
            // receives both freshly built lists.
            if (!_currentProfile.isFunctional && !_currentProfile.isParentMode)
            {
                _currentProfile.syncFunctionalURLs(_whiteList, _blackList);
            }
            // Logging only; any exception while listing entries is swallowed, and the rebuilt
            // lists stay in effect.
            try
            {
                foreach (var d in _blackList.domainList)
                    _filterLogger?.Warn("BlackList : " + d.url + " " + d.active);
                foreach (var w in _whiteList.domainList)
                    _filterLogger?.Warn("WhiteList : " + w.url + " " + w.active);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Evaluation order: an empty host or localhost passes untouched, no profile means
        /// NOT_LOGGED_IN, and parent mode passes. Otherwise the cache is consulted before the
        /// lists, the URL API and the age-de.xml label. Whitelist hits still go to the API, while
        /// blacklist hits skip both the API and the label. The result is cached unless the label
        /// handling set doNotCache.
        /// </summary>
        public BlockingReasons Filter_RequestAllowed(string sHost, string sPath, bool bSSL)
        {
            BlockingReasons tReturnTmp = BlockingReasons.BLOCK_NOT_NECESSARY;

            // For host "example.org", path "/a" over SSL, the key is "example.org/aTrue".
            var key = (sHost + sPath + bSSL.ToString());
            var doNotCache = false;

            // Waits in 10 ms steps while a profile change is in progress, so evaluation never
            // reads half-updated lists.
            if (_configuring)
            {
                while (_configuring) { Thread.Sleep(10); }
                _filterLogger?.Info("Skipped Configuring");
            }

            if (sHost.Length == 0 || sHost == "localhost")
            {
                //do nothing, do not report to server 
            }
            else
            {
                _filterLogger?.Info("RequestAllowed " + sHost);

                //Evaluate

                if (_currentProfile == null)
                {
                    // This result and parent-mode results are never cached, because caching
                    // happens only in the branch below.
                    tReturnTmp = BlockingReasons.BLOCK_REASON_NOT_LOGGED_IN;
                }
                else if (!_currentProfile.isParentMode)
                {
                    bool isCached;
                    BlockingReasons cachedReason;
                    // The lock is released before evaluation, so two threads can evaluate the same
                    // key at once; the store below allows for that.
                    lock (_evalCache) isCached = _evalCache.TryGetValue(key, out cachedReason);
                    if (isCached)
                    {
                        tReturnTmp = cachedReason;
                    }
                    else
                    {
                        // Whitelist is checked first, so a host on both lists counts as
                        // whitelisted; the mark only means the API must still confirm it.
                        if (_whiteList.match(sHost))
                        {
                            tReturnTmp = BlockingReasons.BLOCK_REASON_WHITELISTED_APICONFIRM_NEEDED;

                        }
                        else if (_blackList.match(sHost))
                        {
                            _blackLogger?.Info("_blackList *** match *** " + sHost);
                            tReturnTmp = BlockingReasons.BLOCK_REASON_BLACKLIST;
                        }
                        else
                        {
                            _blackLogger?.Info("_blackList NO match " + sHost);
                        }

                        // Blacklisted hosts stop here, with no API call and no label check.
                        if (tReturnTmp != BlockingReasons.BLOCK_REASON_BLACKLIST)
                        {
                            JpApiClient.AgeXmlStatus ageDeXmlStatus = JpApiClient.AgeXmlStatus.Undefined;
                            JpApiClient.AgeXmlStatus ageXmlStatus = JpApiClient.AgeXmlStatus.Undefined;

                            BlockReasonType reason_api;
                            // Called for every host that is not blacklisted, including whitelisted
                            // ones; the ref arguments return the age-xml statuses that feed the
                            // label lookup below.
                            reason_api = _teldaVikAPI.TestURL(
                                ref ageXmlStatus,
                                ref ageDeXmlStatus
                                , sHost
                                , _currentProfile.ifOtf
                                , _ageProfile
                                );
                            if (ageDeXmlStatus != JpApiClient.AgeXmlStatus.Undefined || ageXmlStatus != JpApiClient.AgeXmlStatus.Undefined)
                            {
                                _filterLogger?.Info("ageXml API Status AgeDe: " + ageDeXmlStatus.ToString() + " AgeXml:" + ageXmlStatus.ToString());
                            }

                            // Label check only for profiles with ifAgeDeXml set. The handler gets
                            // host and path joined by one slash, so "example.org" and "/a" give
                            // "example.org/a".
                            if (_currentProfile.ifAgeDeXml)
                            {
                                if (ageXmlManager.HasAgeXml(ageDeXmlStatus, sHost, bSSL))
                                {
                                    _filterLogger?.Info("HasAgeXml => " + sHost);
                                    var agedexml = ageXmlManager.GetAgeDeXml(ageDeXmlStatus, sHost, bSSL);
                                    var isRequestFromBrowserWithExtension =  _profileManager.browserExtension != BrowserKind.None;
                                    var ageReason = AgeDeXmlHandling(sHost + "/" + sPath.TrimStart('/'), bSSL, isRequestFromBrowserWithExtension, agedexml, _currentProfile, ref doNotCache);
                                    // A pass is marked _AGEDE_PRE so the merge below can tell a
                                    // label pass from the plain default.
                                    if (ageReason == BlockingReasons.BLOCK_NOT_NECESSARY)
                                    {
                                        tReturnTmp = BlockingReasons.BLOCK_NOT_NECESSARY_AGEDE_PRE;
                                    }
                                    else if (ageReason == BlockingReasons.BLOCK_REASON_AGEDEXML_ALLOW_HEADER_OVERW)
                                    {
                                        tReturnTmp = BlockingReasons.BLOCK_REASON_AGEDEXML_ALLOW_HEADER_OVERW;
                                    }
                                    else
                                    {
                                        // EmitAgeDePush is called only for a label that exists and
                                        // is not yet acknowledged.
                                        if (agedexml != null && agedexml.hasXml == true && !agedexml.isAcknowledged)
                                        {
                                            ageXmlManager.EmitAgeDePush(agedexml, sHost);
                                        }
                                        _filterLogger?.Info("AgeDeXml BLOCK (age:" + _ageProfile + ") " + sHost);

                                        tReturnTmp = BlockingReasons.BLOCK_REASON_AGEDEXML;
                                    }
                                }
                            }

                            // Merges the API verdict with earlier marks, unless the label already
                            // blocked. An API pass wins over everything, including a
                            // header-overwrite mark. A whitelisted host becomes FORBIDDEN only if
                            // the API says so; otherwise it passes. A label pass overrides an API
                            // block, and a header-overwrite mark is kept. Anything else takes the
                            // API's block reason.
                            if (tReturnTmp != BlockingReasons.BLOCK_REASON_AGEDEXML)
                            {
                                if (reason_api == BlockReasonType.BLOCK_NOT_NECESSARY)
                                {
                                    tReturnTmp = BlockingReasons.BLOCK_NOT_NECESSARY;
                                }
                                else if (tReturnTmp == BlockingReasons.BLOCK_REASON_WHITELISTED_APICONFIRM_NEEDED)
                                {
                                    if (reason_api == BlockReasonType.BLOCK_REASON_TELDAVIKAPI_FORBIDDEN)
                                    {
                                        //FORCE BLOCK BY API EVEN IF BROWSER PROD 
                                        _filterLogger?.Info("WhiteList entry forbidden by API " + sHost);
                                        tReturnTmp = BlockingReasons.BLOCK_REASON_TELDAVIKAPI_FORBIDDEN;
                                    }
                                    else
                                    {
                                        _filterLogger?.Info("WhiteList entry confirmed by API " + sHost);
                                        tReturnTmp = BlockingReasons.BLOCK_NOT_NECESSARY;
                                    }
                                }
                                else if (tReturnTmp == BlockingReasons.BLOCK_REASON_AGEDEXML_ALLOW_HEADER_OVERW || tReturnTmp == BlockingReasons.BLOCK_NOT_NECESSARY_AGEDE_PRE)
                                {
                                    if (tReturnTmp == BlockingReasons.BLOCK_NOT_NECESSARY_AGEDE_PRE)
                                    {
                                        tReturnTmp = BlockingReasons.BLOCK_NOT_NECESSARY;
                                    }
                                }
                                else
                                {
                                    if (reason_api == BlockReasonType.BLOCK_REASON_TELDAVIKAPI_FORBIDDEN)
                                    {
                                        tReturnTmp = BlockingReasons.BLOCK_REASON_TELDAVIKAPI_FORBIDDEN;
                                    }
                                    else
                                        tReturnTmp = BlockingReasons.BLOCK_REASON_TELDAVIKAPI;
                                }
                            }

                        }
                        // Skipped when an extension browser met an unacknowledged label, so later
                        // requests re-evaluate instead of reusing this verdict.
                        if (!doNotCache)
                        {
                            lock (_evalCache)
                            {
                                // Another thread may have stored the same key since the lookup,
                                // and Dictionary.Add throws on a duplicate key.
                                if (!_evalCache.ContainsKey(key))
                                {
                                    _filterLogger?.Info("Store to cache");
                                    _evalCache.Add(key, tReturnTmp);
                                }
                            }
                        }
                    }
                }
                _filterLogger?.Info("RequestAllowed ret " + tReturnTmp);
            }

            // Only SSL requests raise the event, and only for outcomes other than a plain pass or
            // the header-overwrite case; NOT_LOGGED_IN also raises it.
            if (bSSL && (tReturnTmp != BlockingReasons.BLOCK_NOT_NECESSARY && tReturnTmp != BlockingReasons.BLOCK_REASON_AGEDEXML_ALLOW_HEADER_OVERW))
            {

                raiseBlockingEvent(tReturnTmp, sHost, "");
            }

            return tReturnTmp;
        }

        /// <summary>
        /// Turns an age-de.xml label into a verdict for one URL. It first derives isAgeXmlOK from
        /// the label's scope ages against the profile age, then the transport decides how that
        /// value is used. doNotCache is set whenever an extension browser meets an unacknowledged
        /// label in these comparisons.
        /// </summary>
        protected BlockingReasons AgeDeXmlHandling(string url, bool isSSL, bool isRequestFromBrowserWithExtension, AgeDeXml ageXml, Profile.Profile profile, ref bool doNotCache)
        {
            BlockingReasons tReturnTmp = BlockingReasons.BLOCK_NOT_NECESSARY;
            var isAgeXmlOK = false;

            if (ageXml != null && (ageXml.hasXml == true))
            {
                if (!ageXml.Labeltype.httpHeader)
                {
                    var highestScopeAge = ageXml.getHighestScopeAge();
                    var defaultAge = ageXml.Labeltype.defaultAge;
                    // A low default age with an adult-rated scope, for example defaultAge 6 and
                    // highest scope 18, is accepted here whatever the profile age.
                    if (defaultAge < 12 && (highestScopeAge >= 16))
                    {


                        if (isRequestFromBrowserWithExtension)
                        {
                            if (ageXml.isAcknowledged == false)
                                doNotCache = true;
                        }

                        isAgeXmlOK = true;
                    }
                    else
                    {

                        // Passes when no scope is rated above the profile. For example, profile 12
                        // with highest scope 16 asks hasMinAgeLessThan(12, true) instead, and an
                        // extension browser also needs the label acknowledged.
                        if (!(ageXml.getHighestScopeAge() > profile.ageAsInt16))
                        {
                            isAgeXmlOK = true;
                        }
                        else
                        {
                            isAgeXmlOK = ageXml.hasMinAgeLessThan(profile.ageAsInt16, true);
                            
                            if (isRequestFromBrowserWithExtension)
                            {
                                if (ageXml.isAcknowledged == false)
                                    doNotCache = true;
                                isAgeXmlOK &= ageXml.isAcknowledged;
                            }
                            
                        }
                    }
                }
                else
                {
                    // Same comparison as the branch above, without the low-default shortcut.
                    if (!(ageXml.getHighestScopeAge() > profile.ageAsInt16))
                    {
                        isAgeXmlOK = true;
                    }
                    else
                    {
                        isAgeXmlOK = ageXml.hasMinAgeLessThan(profile.ageAsInt16, true);
                        
                        if (isRequestFromBrowserWithExtension)
                        {
                            if (ageXml.isAcknowledged == false)
                                doNotCache = true;
                            isAgeXmlOK &= ageXml.isAcknowledged;
                        }
                    }

                }
            }

            // Over SSL with an extension browser, the verdict follows isAgeXmlOK. Without an
            // extension only the label's default age counts: defaultAge 16 against profile age 12
            // blocks, while defaultAge 12 passes.
            if (isSSL)
            {
                if (isRequestFromBrowserWithExtension)
                {
                    if (isAgeXmlOK)
                    {
                        tReturnTmp = BlockingReasons.BLOCK_NOT_NECESSARY;
                    }
                    else
                    {
                        tReturnTmp = BlockingReasons.BLOCK_REASON_AGEDEXML;
                    }
                }
                else
                {
                    if (ageXml.Labeltype.defaultAge > profile.ageAsInt)
                    {
                        tReturnTmp = BlockingReasons.BLOCK_REASON_AGEDEXML;
                    }
                }
            }
            else {
                // Plain HTTP: a label carried in a header or HTML meta yields ALLOW_HEADER_OVERW;
                // otherwise canAccess decides for the full URL and profile age.
                if (ageXml.Labeltype.httpHeader || ageXml.Labeltype.htmlMeta)
                {
                    tReturnTmp = BlockingReasons.BLOCK_REASON_AGEDEXML_ALLOW_HEADER_OVERW;
                }
                else {
                    if (!ageXml.canAccess(url, profile.ageAsInt))
                    {
                        tReturnTmp = BlockingReasons.BLOCK_REASON_AGEDEXML;
                    }
                }
            }
            return tReturnTmp;
        }

        /// <summary>
        /// A logged-out profile blocks every process before anything else. With no profile, or in
        /// parent mode, every process passes. Otherwise sAppName is filled from processId via
        /// IsProcessAllowed, and the allowed browser also needs an extension connection when one is
        /// configured.
        /// </summary>
        public BlockingReasons Filter_ApplicationAndPortAllowed(short nPort, uint processId, ref string sAppName)
        {
            if (isLogout)
            {
                _appblockerLogger?.Info($"ApplicationAndPortAllowed:: blocked not logged in");
                return BlockingReasons.BLOCK_REASON_NOT_LOGGED_IN;
            }

            if (_currentProfile != null && !_currentProfile.isParentMode)
            {
                BlockingReasons tReturnTmp = IsProcessAllowed((int)processId, ref sAppName);
                // Only whitelisted processes pass here; the configured browser still needs its
                // extension below.
                if (tReturnTmp == BlockingReasons.BLOCK_NOT_NECESSARY && isProcessNameWhitelisted(sAppName))
                    return tReturnTmp;
                if (tReturnTmp == BlockingReasons.BLOCK_REASON_BROWSER_NOT_ALLOWED)
                {
                    _appblockerLogger?.Info($"ApplicationAndPortAllowed:: browser blocked {sAppName}");
                    return BlockingReasons.BLOCK_REASON_BROWSER_NOT_ALLOWED;
                }

                var browser = _profileManager.browserExtension;

                if(browser !=BrowserKind.None)
                {
                    // Either an established connection or install mode lets the browser through.
                    if (!(_profileManager.BrowserConnectionEstablished || _profileManager.IsInstallMode))
                    {
                        
                        _appblockerLogger?.Info($"ApplicationAndPortAllowed:: no browser established");
                        return BlockingReasons.BLOCK_REASON_BROWSER_CONNECTION_NOT_ETABLISHED;
                    }
                }
            }
            return BlockingReasons.BLOCK_NOT_NECESSARY;
        }


        /// <summary>
        /// Every content type passes.
        /// </summary>
        public BlockingReasons Filter_ContentAllowed(string sContentType)
        {
            return BlockingReasons.BLOCK_NOT_NECESSARY;
        }

        /// <summary>
        /// Only logs the request fields; every request passes.
        /// </summary>
        public BlockingReasons Filter_AgeXmlAllowed(IS_AGE_DE_ALLOWEDREQ request)
        {
            _ageDeLogger?.Info("Flags: content:" + request.bHasContentAttached +
                            " - Header:" + request.fAgeDeHasHeader +
                            " - Meta:" + request.fAgeDeHasMeta);
            _ageDeLogger?.Info("Age: " + request.iAge + " - Host:" + request.sHost + " - Path:" + request.sPath);
            return BlockingReasons.BLOCK_NOT_NECESSARY;
        }


    } /* class FilterEngine */
} /* namespace TeldaVik.Filtering */
