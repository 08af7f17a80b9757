/*
 * Acts as the per-process hub for the browser-extension link. A single instance, fixed by the
 * first getInstance call, runs in one of two modes. TeldaVik mode owns a BrowserExtTeldaVikSide
 * pipe server, bridge mode owns a BrowserExtNativeBridgeSide, and both use a pipe name built from
 * the current user's full name. Messages from the peer are parsed and raised as
 * OnForwardMessageToBrowser. HELO, heartbeat and disconnect handling feed
 * OnBrowserConnectionStatusChanged, backed by a 370-second heartbeat timer.
 */
using TeldaVik.Utils.Logging;
using TeldaVik.Utils.ProcessId;
using TeldaVik.Utils.WMI;
using Microsoft.Win32;
using System;
using System.Threading;

namespace TeldaVik.BrowserExtension
{
    public class BrowserExtensionService
    {
        public enum Mode { TeldaVikMode, BridgeMode };
        private string _serviceName;

        private Mode _mode;

        /// <summary>
        /// Holds the single instance; Stop does not clear it, so later getInstance calls return the
        /// same object.
        /// </summary>
        static BrowserExtensionService _instance;

        // use externally to get info if there is any communication active
        public bool IsConnected { get; set; }

        private Utils.Logging.Logger _logger;
        /// <summary>
        /// Setting the logger also pushes it to whichever peer side exists, so set it after
        /// construction and before Start so that the peer's threads log too.
        /// </summary>
        public TeldaVik.Utils.Logging.Logger logger
        {
            get => _logger;
            set
            {
                _logger = value;
                if (bridgePeerSide != null)
                {
                    bridgePeerSide.logger = value;
                }
                if (teldavikPeerSide != null)
                {
                    teldavikPeerSide.logger = value;
                }
            }
        }
        /// <summary>
        /// In seconds; HeartbeatActive multiplies it by 1000, so the timer fires 370000 ms after
        /// the last refresh.
        /// </summary>
        public const int HeartbeatTimerInterval = 370;
        protected Timer _heartbeatTimer;
        protected bool _heartbeatActive;
        public BrowserConnectionStatus browserConnectionStatus { get; internal set; }

        public BrowserExtensionInstaller installer
        {
            get => BrowserExtensionInstaller.getInstance();
        }

        /// <summary>
        /// Setting true creates the periodic timer on first use or restarts its countdown, so each
        /// heartbeat received while established pushes the expiry another 370 s out. If it fires,
        /// HeartbeatTimerCallback reports ConnectionBrokenHeartbeatExpired, and it fires again
        /// every 370 s until refreshed.
        /// </summary>
        public bool HeartbeatActive
        {
            get { return _heartbeatActive; }
            set
            {
                _heartbeatActive = value;
                int dueTime = HeartbeatTimerInterval * 1000;
                if (value)
                {
                    if (_heartbeatTimer == null)
                    {
                        _heartbeatTimer = new System.Threading.Timer(this.HeartbeatTimerCallback, this, dueTime, dueTime);
                    }
                    else
                    {
                        _heartbeatTimer?.Change(dueTime, dueTime);
                    }
                }
                else
                {
                    _heartbeatTimer?.Change(dueTime, dueTime);
                }

            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; browserConnectionStatus is not changed here.
        /// </summary>
        protected void HeartbeatTimerCallback(object state)
        {
            OnBrowserConnectionStatusChanged?.Invoke(this, new BrowserConnectionBrokenEventArgs(BrowserConnectionStatus.ConnectionBrokenHeartbeatExpired));
        }

        public string userName
        {
            get => WindowsAccounts.getCurrentUserFullname();
        }

        /// <summary>
        /// For Edge, reads the InPrivateModeAvailability policy from both HKLM and HKCU. A value of
        /// 1 in either hive marks the browser as having no incognito mode, which makes HandleHelo
        /// ignore the incognito requirement. A missing key makes GetValue throw on null and a
        /// non-integer value fails the cast; both are caught and count as 0. Every other browser
        /// kind is treated as having incognito.
        /// </summary>
        public BrowserKind browserExtensionKind
        {
            get => _browserExtensionKind;
            set
            {
                _browserExtensionKind = value;
                if (value == BrowserKind.EdgeChromeBased)
                {
                    //                    HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Edge\InPrivateModeAvailability
                    //HKEY_CURRENT_USER\SOFTWARE\Policies\Microsoft\Edge\InPrivateModeAvailability
                    RegistryKey machinePolicyKey = Registry.LocalMachine.OpenSubKey(@"Software\Policies\Microsoft\Edge", false);
                    int controlMachine = 0;
                    try
                    {
                        controlMachine = (int)machinePolicyKey.GetValue("InPrivateModeAvailability", 0);
                    }
                    catch { controlMachine = 0; }
                    machinePolicyKey?.Close();

                    RegistryKey userPolicyKey = Registry.CurrentUser.OpenSubKey(@"Software\Policies\Microsoft\Edge", false);
                    int controlUser = 0;
                    try
                    {
                        controlUser = (int)userPolicyKey.GetValue("InPrivateModeAvailability", 0);
                    }
                    catch { controlUser = 0; }
                    userPolicyKey?.Close();

                    if (controlMachine == 1 || controlUser == 1)
                    {
                        // see ProvateModeAvailabilty 
                        // https://docs.microsoft.com/de-de/deployedge/microsoft-edge-policies#inprivatemodeavailability
                        // controlled by Group Policy

                        browserHasIncognitoMode = false;

                    }
                    else
                    {
                        browserHasIncognitoMode = true;
                    }
                }
                else
                {
                    browserHasIncognitoMode = true;
                }
            }
        }

        private BrowserKind _browserExtensionKind;

        public bool browserHasIncognitoMode { get; private set; }

        public BrowserExtTeldaVikSide teldavikPeerSide { get; private set; }
        public BrowserExtNativeBridgeSide bridgePeerSide { get; private set; }

        protected bool _reconnect = true;// just to make the compile warnings quiet


        #region public properties

        /// <summary>
        /// The pipe name is 'teldavik-' plus the current user's full name, prefixed with '/tmp/' on
        /// macOS or Unix. Only the side for the chosen mode is created and wired, and the other
        /// peer property stays null, which Start, Stop and the logger setter account for.
        /// </summary>
        private BrowserExtensionService(Mode argMode, BrowserKind browserKind)
        {
            string sname = "teldavik-" + userName;
            IsConnected = false;
            browserExtensionKind = browserKind;

            OperatingSystem os = System.Environment.OSVersion;

            if (os.Platform == PlatformID.MacOSX || os.Platform == PlatformID.Unix)
            {
                sname = "/tmp/" + sname;
            }

            _serviceName = sname;
            _mode = argMode;

            if (_mode == Mode.BridgeMode)
            {   // Bridge Mode
                logger?.Info("Creating bridgePeerSide");
                this.bridgePeerSide = new BrowserExtNativeBridgeSide(_serviceName);
                this.bridgePeerSide.OnReceivedData += BridgePeer_OnReceivedData;
                bridgePeerSide.OnPipeDisconnected += BridgePeer_OnPipeDisconnected;
            }
            else
            {
                logger?.Info("Creating teldavikPeerSide");
                this.teldavikPeerSide = new BrowserExtTeldaVikSide(this, _serviceName);
           
                this.teldavikPeerSide.OnReceivedData += TeldavikPeer_OnReceivedData;
                // Sets the awaited signature without raising OnBrowserIntegration, because no one
                // can be subscribed inside the constructor.
                this.setBrowserSignatureActive(browserKind, false);
            }
            // Suspend and resume both arm the one-message skip in ignoreNextReadWrite.
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;

        }

        /// <summary>
        /// After a power change, drops one message and resets the counter; otherwise it parses the
        /// raw bytes and forwards the result. Parse exceptions are not caught here and propagate to
        /// the raising peer.
        /// </summary>
        private void TeldavikPeer_OnReceivedData(object sender, PipeDataEventArgs e)
        {
            if (ignoreNextReadWrite > 0)
            {
                ignoreNextReadWrite = 0;
                logger?.Info("OnReadCompleted_client ignored after PowerResume");
            }
            else
            {
                Message msgParsed = MessageFactory.ParseWithLengthPrefix(e.RawData);

                OnForwardMessageToBrowser?.Invoke(this, new MessageEventArgs(msgParsed));
            }
        }

        /// <summary>
        /// Runs on the thread that raised the disconnect and blocks it for 1 to about 6 seconds. A
        /// HELO that sets disconnectionCancelledByReconnect in that time cancels the report and
        /// clears the flag. Otherwise the awaited signature is used as a process name: with no such
        /// process BrowserTerminated is reported, and if one survives five more checks
        /// ConnectionBroken is reported. Example: disconnect at 0 s and browser exit at 3.5 s; the
        /// check at about 4 s finds no process and sends BrowserTerminated.
        /// </summary>
        private void BridgePeer_OnPipeDisconnected(object sender, EventArgs e)
        {
            /* test if chrome/firefox-proc exits =>
                --> check Process-List if browser - Process still exists
                   then Send loss of connection
                   else: Send that browser terminated
            */
            IsConnected = false;
            // Cleared before the wait, so only a reconnect that happens after this disconnect can
            // cancel the report.
            this.disconnectionCancelledByReconnect = false;
            Thread.Sleep(1000);
            if (disconnectionCancelledByReconnect == true)
            {
                disconnectionCancelledByReconnect = false;
                return;
            }
            string browserInspectedName = this._browserSignatureAwaiting;
            if (ProcessIdCache.getInstance().AnyProcessByName(browserInspectedName, true))
            {
                // Five one-second polls; each poll that still finds the process counts down, so
                // ConnectionBroken arrives about 6 s after the disconnect.
                int maxSecsWaitTillConnectionLossAssumed = 5;

                int secondsLeft = maxSecsWaitTillConnectionLossAssumed;
                //      (supervise more seconds, read later report browser-terminated browser => if no occurrence 
                //          browser get's forcefully killed, if there is only a bridge problem , browser awaits reconnect)
                while (secondsLeft > 0)
                {
                    Thread.Sleep(1000);
                    if (disconnectionCancelledByReconnect == true)
                    {
                        disconnectionCancelledByReconnect = false;
                        return;
                    }

                    if (ProcessIdCache.getInstance().AnyProcessByName(browserInspectedName, true))
                    {
                        --secondsLeft;
                    }
                    else
                    {
                        if (disconnectionCancelledByReconnect == true)
                        {
                            disconnectionCancelledByReconnect = false;
                            return;
                        }
                        browserConnectionStatus = BrowserConnectionStatus.BrowserTerminated;
                        OnBrowserConnectionStatusChanged?.Invoke(this, new BrowserConnectionBrokenEventArgs(BrowserConnectionStatus.BrowserTerminated));

                        return;
                    }
                }

                if (disconnectionCancelledByReconnect == true)
                {
                    disconnectionCancelledByReconnect = false;
                    return;
                }

                browserConnectionStatus = BrowserConnectionStatus.ConnectionBroken;
                OnBrowserConnectionStatusChanged?.Invoke(this, new BrowserConnectionBrokenEventArgs(BrowserConnectionStatus.ConnectionBroken));
            }
            else
            {
                if (disconnectionCancelledByReconnect == true)
                {
                    disconnectionCancelledByReconnect = false;
                    return;
                }


                browserConnectionStatus = BrowserConnectionStatus.BrowserTerminated;
                OnBrowserConnectionStatusChanged?.Invoke(this, new BrowserConnectionBrokenEventArgs(BrowserConnectionStatus.BrowserTerminated));

            }
        }

        /// <summary>
        /// Only raises the event; browserConnectionStatus is not updated on this path.
        /// </summary>
        internal void invokeBrowserConnectionStatusChanged(BrowserConnectionStatus status)
        {
            OnBrowserConnectionStatusChanged?.Invoke(this, new BrowserConnectionBrokenEventArgs(status));
        }

        private void BridgePeer_OnReceivedData(object sender, PipeDataEventArgs e)
        {
            Message msgParsed = MessageFactory.ParseWithLengthPrefix(e.RawData);
            OnForwardMessageToBrowser?.Invoke(this, new MessageEventArgs(msgParsed));
        }

        public event EventHandler<MessageEventArgs> OnForwardMessageToBrowser;
        public event EventHandler<BrowserConnectionBrokenEventArgs>
            OnBrowserConnectionStatusChanged;

        public event EventHandler<BrowserAgeXmlAcknowlegmentEventArgs> OnBrowserAgeXmlAck;
        /// <summary>
        /// Case-insensitive through ToLower; 'msedge' maps to EdgeChromeBased and any unknown code
        /// to None, while a null code throws.
        /// </summary>
        public static BrowserKind parseBrowserExtensionString(String code)
        {

            code = code.ToLower();
            if (code == "none")
            {
                return BrowserKind.None;
            }
            else if (code == "chrome")
            {
                return BrowserKind.Chrome;
            }
            else if (code == "firefox")
            {
                return BrowserKind.Firefox;
            }
            else if (code == "msedge")
            {
                return BrowserKind.EdgeChromeBased;
            }

            return BrowserKind.None;
        }
        /// <summary>
        /// Suspend and resume both set the skip counter to 1. This is the service's own private
        /// field, not the peers' property of the same name, and only TeldavikPeer_OnReceivedData
        /// reads it.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume)
            {

                this.ignoreNextReadWrite = 1;
                logger?.Info("SystemEvents_PowerModeChanged resume");

            }
            else if (e.Mode == PowerModes.Suspend)
            {
                this.ignoreNextReadWrite = 1;
                logger?.Info("SystemEvents_PowerModeChanged suspend");

            }

        }
        /// <summary>
        /// Inverse of setBrowserSignatureActive; 'not_existing' and an unset signature both map to
        /// None.
        /// </summary>
        public BrowserKind getBrowserSignatureActive()
        {
            if (_browserSignatureAwaiting == "chrome")
            {
                return BrowserKind.Chrome;
            }
            if (_browserSignatureAwaiting == "firefox")
            {
                return BrowserKind.Firefox;
            }
            if (_browserSignatureAwaiting == "msedge")
            {
                return BrowserKind.EdgeChromeBased;
            }
            return BrowserKind.None;
        }

        /// <summary>
        /// Nothing happens when the signature is unchanged, so OnBrowserIntegration fires only on a
        /// real change, and only if changeEvent is true. The field starts null, so the first call
        /// always counts as a change. Kinds other than the three browsers map to 'not_existing'.
        /// </summary>
        public void setBrowserSignatureActive(BrowserKind value, bool changeEvent = true)
        {

            string signature = "";

            switch (value)
            {
                case BrowserKind.Chrome:
                    signature = "chrome";
                    break;
                case BrowserKind.Firefox:
                    signature = "firefox";
                    break;
                case BrowserKind.EdgeChromeBased:
                    signature = "msedge";
                    break;
                default:
                    signature = "not_existing";
                    break;
            }

            if (_browserSignatureAwaiting != signature)
            {
                _browserSignatureAwaiting = signature;
                // BridgeMode has no teldavikPeerSide; its disconnect supervision reads the field above.
                if (teldavikPeerSide != null) teldavikPeerSide._browserSignatureAwaiting = _browserSignatureAwaiting;
                if (changeEvent)
                {
                    OnBrowserIntegration?.Invoke(this, new BrowserIntegrationEventArgs(value));
                }
            }

        }

        public event EventHandler<BrowserIntegrationEventArgs> OnBrowserIntegration;

        #endregion public properties

        #region public methods

        internal void HandleAgeDeAck(msgAgeDeAck msg)
        {
            // ToArray gives subscribers an array of the acknowledged domains.
            OnBrowserAgeXmlAck?.Invoke(this, new BrowserAgeXmlAcknowlegmentEventArgs(msg.DomainsToAck.ToArray()));

        }

        /// <summary>
        /// Arguments count only on the first call; later calls return the existing instance
        /// whatever mode or browser they pass.
        /// </summary>
        public static BrowserExtensionService getInstance(Mode argMode, BrowserKind browserKind)
        {
            if (_instance == null)
            {
                _instance = new BrowserExtensionService(argMode, browserKind);
            }
            return _instance;
        }

        System.Threading.EventWaitHandle _installatinEventWaitHandle;

        /// <summary>
        /// Each call replaces the stored handle with a new auto-reset one, and CancelInstallation
        /// closes only the latest.
        /// </summary>
        public System.Threading.EventWaitHandle CreateInstallationEventHandle()
        {
            _installatinEventWaitHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset);
            return _installatinEventWaitHandle;
        }
        public void CancelInstallation()
        {

            _installatinEventWaitHandle?.Close();

        }

        public void Start()
        {
            logger?.Info("Start BrowserExtService with mode " + _mode.ToString());
            // Starts only the peer of the configured mode; the other peer property is null.
            if (_mode == Mode.TeldaVikMode)
            {
                teldavikPeerSide?.Start();
            }
            else
            {
                logger?.Info("FireUp BridgeSide");

                bridgePeerSide?.Start();
            }
        }

        public void Stop()
        {
            // Closes the installation handle before stopping the peers.
            CancelInstallation();
            teldavikPeerSide?.Stop();
            bridgePeerSide?.Stop();
        }

        #endregion public methods

        #region private methods
        /// <summary>
        /// Process name and HELO signature of the awaited browser, set by
        /// setBrowserSignatureActive.
        /// </summary>
        protected string _browserSignatureAwaiting;
        /// <summary>
        /// Set true by an accepted HELO, then polled and cleared by BridgePeer_OnPipeDisconnected.
        /// </summary>
        internal bool disconnectionCancelledByReconnect { get; set; }

        private int ignoreNextReadWrite;


        #endregion private methods
    }
}
