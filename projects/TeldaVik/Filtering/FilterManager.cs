/*
 * Runs the filtering side as one shared instance: it keeps global white and black domain lists,
 * adds process names to the configuration's whitelist, and registers static callbacks with the
 * native packet engine. Native code calls onHttp for each request. onHttp asks the filter engine
 * whether the process and port may connect, raises the matching event, and, for an allowed
 * process, checks host and path and writes a blocking page for plain HTTP. DNS packets arrive
 * through onDnsInfo and go to the DNS cache, which onHttp later uses to map an HTTPS target back
 * to a name. Construction must come before init, which opens the device, connects and starts the
 * native thread.
 */
namespace TeldaVik.Filtering
{
  using System;
  using System.Collections.Generic;
  using System.Linq;



  using TeldaVik;
  using TeldaVik.Utils;
  using TeldaVik.Utils.Collections;
  using TeldaVik.Caching;
  using TeldaVik.Profile;
  using TeldaVik.Filtering;
  using TeldaVik.Configuration;



  using System.Runtime.InteropServices;


  /// <summary>
  /// manages lock disccionary and other static values
  /// </summary>
  public class FilterManager
  {
    protected ProfileManager _profileManager;
    /// <summary>
    /// Static so the static callbacks can reach it; the constructor sets it before registering any
    /// callback.
    /// </summary>
    protected static DnsCacheManager _dnsCacheManager;

    protected WfpEngine _wfpEngine;
    /// <summary>
    /// Also set by the constructor before the callbacks are registered; onHttp makes every decision
    /// through it.
    /// </summary>
    public static FilterEngine filterEngine { get; private set; }
    /// <summary>
    /// Holds the one instance that getInstance creates and then returns on every call.
    /// </summary>
    protected static FilterManager _filterManager = null;
    public event EventHandler<BrowserNotAllowedEventArgs> OnBrowserNotAllowed;
    public event EventHandler<BrowserAwaitingExtensionEventArgs> OnBrowserAwaitingExtension;
    public event EventHandler<NotLoggedEventArgs> OnNotLogged;

    public DomainList globalBlackList { get; set; }
    public DomainList globalWhiteList { get; set; }

    /// <summary>
    /// Each Raise method does nothing when no handler is subscribed; subscribers receive this
    /// manager as sender.
    /// </summary>
    public void RaiseBrowserNotAllowed(string processName, Boolean checkInstall)
    {
        OnBrowserNotAllowed?.Invoke(this, new BrowserNotAllowedEventArgs(processName, checkInstall));
    }

    public void RaiseNotLogged()
    {
        OnNotLogged?.Invoke(this, new NotLoggedEventArgs());
    }

    public void RaiseBrowserAwaitingExtension(string processName, Boolean checkInstall)
    {
            OnBrowserAwaitingExtension?.Invoke(this, new BrowserAwaitingExtensionEventArgs(processName, checkInstall));
    }

    /// <summary>
    /// Set true only after init or EngineResume has opened the device, connected and started;
    /// deinit, EnginePause or a failed start clear it.
    /// </summary>
    public bool Running { get; private set; }

    /// <summary>
    /// True after a failed open or connect, including a failed reconnect on a profile change; a
    /// successful start clears it.
    /// </summary>
    public bool HasErrors { get; private set; }
    /// <summary>
    /// Fills the global whitelist with a fixed set of domains, each added with both flags set to
    /// true.
    /// </summary>
    protected void populateLists()
    {
      globalWhiteList.addDomain("www.fragfinn.de", true, true);
      globalWhiteList.addDomain("update.provider-service.example", true, true);
      globalWhiteList.addDomain("win.provider.example", true, true);
      globalWhiteList.addDomain("config.provider-service.example", true, true);
      globalWhiteList.addDomain("uju-zertifizierungsdienst.de", true, true);
      globalWhiteList.addDomain("info.provider-service.example", true, true);
      globalWhiteList.addDomain("sslprovider.jugendschutzprogramm.de", true, true);
      globalWhiteList.addDomain("www.youthfilter.example", true, true);
      globalWhiteList.addDomain("youthfilter.example", true, true);
      globalWhiteList.addDomain("api.provider-manager.example", true, true);
      globalWhiteList.addDomain("provider-manager.example", true, true);
  }

    /// <summary>
    /// Appends fixed process names to the whitelist held by the global configuration; the names
    /// carry no .exe suffix.
    /// </summary>
    protected void populateWhitelistProcesses()
    {
        List<string> whitelist = ConfigurationManager.getInstance().globalConfiguration.WhiteListedProcessNames;
        whitelist.Add("Zoom");  // Meeting  client (pcms.zoomus.exe)
        whitelist.Add("Teams");  // Meeting & Chat client (teams.exe)
        // Server process in Win10: for Win10 AD login (you need jump host)
        whitelist.Add("backgroundTaskHost");  

        // Server process in Win10: for Win10 AD login or Office 365 login
        // http://superuser.com/questions/1038424/what-exactly-is-the-microsoft-aad-brokerplugin-exe-thats-taking-up-all-my-cpu
        // (backgroundtaskhost.exe). Needed to login to Azure AD.
        // Can be disabled, but may break Office integration
        whitelist.Add("Microsoft.AAD.BrokerPlugin");  

        // Server process in Win10: for Win10 AD login
        // http://www.sevenforums.com/tutorials/95620-runtimebroker-exe-purpose.html
        whitelist.Add("RuntimeBroker");  

    // Win10: general system process,
    // https://support.microsoft.com/en-us/help/4028910/windows-10-about-svchost-exe
    whitelist.Add("svchost");  

    // Win10: universal app launcher
    // http://windows.microsoft.com/en-hk/windows-8/hostappserviceupdater
    whitelist.Add("HostAppServiceUpdater");  

    // Win10: synched with device settings
    // http://windows.microsoft.com/en-hk/windows-10/systemsettings-app
    whitelist.Add("SystemSettings");  

        // Win10: synched with which folders to keep synched
        // http://windows.microsoft.com/en-hk/windows-10/fileconauth
        whitelist.Add("FileCoAuth");  // Win10: syched with which folders to keep synched

        whitelist.Add("Update"); // Win10: Update
        whitelist.Add("SearchUI"); // Win10: Search
        whitelist.Add("GoogleUpdate"); // General Google Update
        whitelist.Add("BackgroundDownload"); //Win 10 Background Download process. this process was never blocked, but never helpend auto-update either
        whitelist.Add("smartscreen"); //"give another chance"-Button to smartscreen
        whitelist.Add("SpeechRuntime"); // Win10: windowsstore speechruntime - https://support.microsoft.com/de-de/help/4468016/what-is-the-windows-app.exe-or-speechruntime.exe
        whitelist.Add("HxOutlook"); // Hub for Outlook (Win 10)
        whitelist.Add("HxTsr"); // Hub for Outlook (Win 10)
        whitelist.Add("BackgroundTransferHost"); // spotify - for retrieving Update-Information
        whitelist.Add("AuthHost"); // Microsoft Office Authentication
    }

    /// <summary>
    /// The lists and static fields are set before the callbacks are handed to the native engine,
    /// and the engine is not started here; getInstance calls init afterwards.
    /// </summary>
    protected FilterManager()
    {
      globalBlackList = new DomainList();
      globalWhiteList = new DomainList();

      populateLists();
      populateWhitelistProcesses();

      _dnsCacheManager = DnsCacheManager.getInstance();
      _profileManager = ProfileManager.getInstance();
      filterEngine = FilterEngine.getInstance(this, _profileManager);

      // A profile change re-sends the status to the engine with the new parent mode.
      _profileManager.OnProfileChangedEvent += OnProfileChangedEvent;

      _wfpEngine = WfpEngine.getInstance(this);
      // Each delegate is kept in a field as well as passed to the engine, so it stays reachable
      // for the manager's lifetime; a delegate referenced only from native code can be
      // garbage-collected.
      cbDnsInfo = new WfpWrapper.delDnsInfo(onDnsInfo);
      _wfpEngine.setDnsInfoDelegate(cbDnsInfo);
      cbAgeXml = new WfpWrapper.delAgeXml(onAgeXml);
      _wfpEngine.setAgeXmlDelegate(cbAgeXml);
      cbContentType = new WfpWrapper.delContentType(onContent);
      _wfpEngine.setContentTypeDelegate(cbContentType);
      cbExtra = new WfpWrapper.delExtra(onExtra);
      _wfpEngine.setExtraDelegate(cbExtra);
      cbOnline = new WfpWrapper.delOnlineInfo(onOnline);
      _wfpEngine.setOnlineInfoDelegate(cbOnline);
      cbHttp = new WfpWrapper.delHttp(onHttp);
      _wfpEngine.setHttpDelegate(cbHttp);
    }

    /// <summary>
    /// Passes straight to the filter engine; clearEvalCache defaults to true.
    /// </summary>
    public void RefreshBlackWhiteLists(bool clearEvalCache = true)
    {
      filterEngine.RefreshBlackWhiteLists(clearEvalCache);
    }

    private void OnProfileChangedEvent(object sender, ProfileChangedEventArgs e)
    {
      if (this._wfpEngine != null)
      {
        // Only HasErrors changes here; Running keeps its value even when the reconnect fails.
        HasErrors = !this._wfpEngine.ConnectEngine(e.ParentMode);
      }
    }


    #region Callbcaks from wrapper - EngineWrapper
    /// <summary>
    /// Decides one request from the native engine and returns the reason as a number; only a
    /// plain-HTTP block also sets blockingPage to a file path. Example: an HTTP request on port 80
    /// from an allowed process, whose host the filter engine rejects, gets the blocking file for
    /// that reason and returns that reason.
    /// </summary>
    private static ushort onHttp(string host, string path, ref string blockingPage, uint processId, ushort uiPort, bool isIpV4, uint calloutId, ushort layerId, ref ushort iAgeDeXmlDefaultAge, ref ushort iAgeDeXmlReason, ref bool bNeedAgeDeXmlMeta)
    {

      // Only port 443 counts as HTTPS; every other port is treated as plain traffic.
      bool httpsRequest = uiPort == 443;
      bool resolveDns = true;

      string processName = "";
      // Checks the process and port first; the filter engine fills processName for the events
      // raised below.
      BlockingReasons reason = filterEngine.Filter_ApplicationAndPortAllowed((Int16)uiPort, processId, ref processName);
      // The three process-level outcomes raise an event and are returned as they are, with no host
      // check and no blocking page.
      if (reason == BlockingReasons.BLOCK_REASON_BROWSER_NOT_ALLOWED)
      {
        filterEngine.RaiseBrowserNotAllowed(processName, false);
      }
      else if (reason == BlockingReasons.BLOCK_REASON_BROWSER_CONNECTION_NOT_ETABLISHED)
      {
        filterEngine.RaiseBrowserAwaitingExtension(processName, true);
      }
      else if (reason == BlockingReasons.BLOCK_REASON_NOT_LOGGED_IN)
      {
        filterEngine.RaiseNotLogged();
      }
      else if (reason == BlockingReasons.BLOCK_NOT_NECESSARY)
      {
        string name;
        if (httpsRequest)
        {
          // For HTTPS the host is looked up in the DNS cache as an IP; when the result is still an
          // IP address, the check below blocks the request as unresolved.
          name = _dnsCacheManager.getNameForIp(host);
          if (host != name)
          {
            resolveDns = true;
          }
        }
        else if (uiPort == 80)
        {
          name = host;
          resolveDns = true;
        }
        else
        {
          name = host;
        }

        if (resolveDns)
        {
          // A target still in IP form is blocked as unresolved without asking the filter engine.
          if (IpAdress.IsIpAdress(name))
            reason = BlockingReasons.BLOCK_REASON_HOSTNAME_UNRESOLVED;
          else
            reason = filterEngine.Filter_RequestAllowed(name, path, httpsRequest);

          // BLOCK_NOT_NECESSARY (allow) and the header-override age result both let the request through.
          if (reason != BlockingReasons.BLOCK_NOT_NECESSARY && reason != BlockingReasons.BLOCK_REASON_AGEDEXML_ALLOW_HEADER_OVERW)
          {
            // Writing the page file is skipped for HTTPS, so blockingPage keeps its incoming value
            // there.
            if (!httpsRequest)
            { // die Page für HTTPS wird einfach ignoriert
              blockingPage = BlockingPageBuilder.getInstance().GetBlockingPagePath(reason);
            }
            return (UInt16)reason;
          }
        }
      }
      // Reached for the process-level outcomes and for allowed requests, so it returns either
      // BLOCK_NOT_NECESSARY, the header-override result or a process-level reason.
      return (UInt16)reason;
    }
    private static ushort onOnline(bool onlineStatus)
    {

      return 0;
    }
    private static ushort onExtra(IntPtr info, ushort infoLength, ref string blockingPage, uint processId, uint calloutId, ushort layerId)
    {

      return 0;
    }
    private static ushort onContent(string host, string path, string contentType, ref string blockingPage, uint processId, uint calloutId, ushort layerId)
    {

      return 0;
    }
    private static ushort onAgeXml(string host, string path, ref string blockingPage, uint processId, uint calloutId, ushort layerId)
    {

      return 0;
    }
    /// <summary>
    /// Copies dataLength bytes into a managed array, so the queued packet no longer depends on the
    /// native buffer after the callback returns.
    /// </summary>
    private static ushort onDnsInfo(IntPtr data, ushort dataLength)
    {
      byte[] packet = new byte[dataLength];
      Marshal.Copy(data, packet, 0, dataLength);
      _dnsCacheManager.QueueProcessResponse(packet);
      // Does not make sense to return anything here
      return 0;
    }
    #endregion



    WfpWrapper.delDnsInfo cbDnsInfo;
    WfpWrapper.delAgeXml cbAgeXml;
    WfpWrapper.delContentType cbContentType;
    WfpWrapper.delExtra cbExtra;
    WfpWrapper.delOnlineInfo cbOnline;
    WfpWrapper.delHttp cbHttp;

    #region static FilterManager
    /// <summary>
    /// The first call constructs the manager and runs init, but init's result is dropped, so
    /// callers check Running or HasErrors. Later calls return the same instance without retrying
    /// init.
    /// </summary>
    public static FilterManager getInstance()
    {
      if (_filterManager == null)
      {
        _filterManager = new FilterManager();
        _filterManager.init();
      }
      return _filterManager;
    }
    #endregion

    /// <summary>
    /// Does nothing when the manager is already running or no engine exists, and returns Running
    /// either way. Otherwise it opens the device, connects without parent mode, then starts the
    /// native thread; a failure at either step leaves Running false and HasErrors true.
    /// </summary>
    public bool init()
    {
      if (_wfpEngine != null)
      {
        if (!Running)
        {

            bool run = _wfpEngine.OpenDevice();
          if (run)
          {
            if (_wfpEngine.ConnectEngine(false))
            {
              _wfpEngine.Start();
              Running = true;
              HasErrors = false;
            }
            else
            {
              Running = false;
              HasErrors = true;
            }
          }
          else
          {
             Running = false;
              HasErrors = true;
          }
        }
      }
      return Running;
    }

    /// <summary>
    /// Stops and closes unconditionally, even when not running; HasErrors keeps its value.
    /// </summary>
    public void deinit()
    {
      if (_wfpEngine != null)
      {
        _wfpEngine.Stop();
        _wfpEngine.CloseDevice();

        Running = false;

      }
    }


    /// <summary>
    /// Like deinit, but only when running, so a second pause does nothing.
    /// </summary>
    public void EnginePause()
    {
      if (_wfpEngine != null)
      {
        if (Running)
        {
          _wfpEngine.Stop();
          _wfpEngine.CloseDevice();
          Running = false;
        }
      }
    }


    /// <summary>
    /// Same steps as init, except that parentMode is passed to the engine connect; does nothing if
    /// already running.
    /// </summary>
    public bool EngineResume(bool parentMode = false)
    {
      if (_wfpEngine != null)
      {
        if (!Running)
        {
          _wfpEngine.OpenDevice();
          bool run = _wfpEngine.OpenDevice();
          if (run)
          {
            if (_wfpEngine.ConnectEngine(parentMode))
            {
              _wfpEngine.Start();
              Running = true;
              HasErrors = false;
            }
            else
            {
              Running = false;
              HasErrors = true;
            }
          }
          else
          {
              Running = false;
              HasErrors = true;
          }
        }
      }
      return Running;
    }
  }
}
