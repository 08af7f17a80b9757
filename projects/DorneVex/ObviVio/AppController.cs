/*
 * Runs the tray application's controller. It parses command-line arguments, wires the profile,
 * filter, update and browser-extension singletons to its handlers, and creates a hidden
 * message-pump form so a UI synchronization context exists, then runs first-start dialogs and
 * builds the tray menu. Events from the extension service, filter engine, surf-time watcher, named
 * OS events and Windows session and power notifications arrive on several threads. They are
 * brought to the UI thread through the SyncContext property, which is null when the caller is
 * already on the UI thread. A current menu mode with a one-level undo enables and disables tray
 * items around modal dialogs. Connection-status changes from the browser extension drive a polling
 * countdown that repeatedly kills browsers and asks for the installer dialog while the connection
 * stays broken, and shutdown goes through ExitThreadCore, which stops services, saves storage and
 * exits the process.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using TeldaVik.Filtering.AgeXml;
using TeldaVik.Filtering;
using TeldaVik.Profile;
using TeldaVik.Profile.SurfTime;
using TeldaVik.BrowserExtension;
using TeldaVik.BrowserExtension.InstallationChecker;
using DorneVex.UI;
using TeldaVik.Utils.UpdateClient;
using System.DirectoryServices.ActiveDirectory;
using System.Diagnostics;
using TeldaVik.Utils.WMI;
using teldavik.jpm;
using TeldaVik.Utils.Logging;
using System.Globalization;
using TeldaVik.Utils;
using System.Timers;
using TeldaVikDNS_Win;
using System.Reflection;

namespace ObviVio
{
    /// <summary>
    /// Serves as the WinForms application context and as a process-wide singleton. The constructor
    /// stores itself in _appController, and static helpers such as CallHelpTopic and CallOutJpm
    /// reach the instance only through getInstance(), so they depend on the constructor having run.
    /// </summary>
    public class AppController : ApplicationContext
    {
        /// <summary>
        /// Null until startBrowserService first runs. Its null-ness is the test
        /// prepareBrowserExtensionInstall and the profile-change handler use to decide whether the
        /// service exists; once set it is never replaced, only reconfigured by later
        /// startBrowserService calls.
        /// </summary>
        public TeldaVik.BrowserExtension.BrowserExtensionService BrowserExtensionServiceInstance = null;

        protected TeldaVik.Profile.ProfileManager _profileManager = null;
        /// <summary>
        /// Created in the constructor only when JpmEnabled is true at that moment, otherwise it
        /// stays null for the whole run. JpmIsActive and the menu handlers check JpmEnabled and the
        /// pairing before dereferencing it.
        /// </summary>
        protected teldavik.jpm.JpmUIManager? _jpmUiManager = null;

        protected TeldaVik.Utils.UpdateClient.UpdateService _updateService = null;
        protected TeldaVik.Configuration.ConfigurationManager _configManager = null;
        /// <summary>
        /// Set to true on a Ctrl key-down and back to false on the next Ctrl event that is not a
        /// key-down. Only left and right Ctrl events change it, so a J press reads the state left
        /// by the last Ctrl event.
        /// </summary>
        private bool ctrlDown = false;

        protected static TeldaVik.Filtering.FilterManager? _filterManager = null;
        protected System.Globalization.CultureInfo _culture = null;
        /// <summary>
        /// Two-letter language code used for resources and the blocking page. It starts as "de" and
        /// is replaced during construction by LoadLocale. Only values accepted by isSupportedLocale
        /// are ever stored; anything else becomes "de".
        /// </summary>
        protected string _locale = "de";
        /// <summary>
        /// Set by LoadLocale when the locale came from the setup registry value or the OS language
        /// rather than from configuration. The constructor then writes the chosen locale back into
        /// the profile manager and saves it.
        /// </summary>
        protected bool locale_initally_set = false;
        protected static AppController _appController = null;
        /// <summary>
        /// The open extension-installer dialog, or null. A non-null value makes
        /// SyncedShowBrowserExtensionInstaller return without a second dialog and makes the login,
        /// surf-time and settings menu handlers refuse to open their dialogs.
        /// </summary>
        protected DorneVex.UI.frmBrowserExtensionInstaller ?_frmBrowserExtInstall = null;

        /// <summary>
        /// Chooses the countdown length on the next arm of browserConnectionTimer. The field starts
        /// at minute4 and is switched to minute3 on the first arm.
        /// </summary>
        private enum BrowserInstallGrantPeriodType
        {
            minute4,
            minute3
        }

        /// <summary>
        /// Passed to tearDownAllRunningBrowsers. Every call shown here uses the default noRestart,
        /// so the browsers are only terminated.
        /// </summary>
        private enum RestartMode
        {
            noRestart,
            restartToExtensionInstallation,
            restartOnly
        }

        /// <summary>
        /// Polling timer for the broken-connection countdown. browserConnectionTimer keeps at most
        /// one instance, disposing the previous one when it arms again and disposing and nulling it
        /// when it disarms.
        /// </summary>
        private System.Timers.Timer? _browserBrokenTimer = null;
        /// <summary>
        /// True while the countdown is armed. The Elapsed handler checks it first, so ticks that
        /// still arrive after a disarm do nothing.
        /// </summary>
        private bool _browserBroken = false;
        /// <summary>
        /// Deadline of the broken-connection countdown. It is set to now plus the grant on arm, and
        /// to about 100 years ahead on disarm.
        /// </summary>
        private System.DateTime _browserAutoLogoff;
        /// <summary>
        /// Latest status received from the extension service. It is stored only when a current
        /// profile exists and is replayed by the timer callback and by the profile-change handler.
        /// </summary>
        private TeldaVik.BrowserExtension.BrowserConnectionStatus _browserConnectionStatus = BrowserConnectionStatus.Undefined;
        /// <summary>
        /// Status passed to the most recent browserConnectionTimer call, armed or disarmed. The
        /// Elapsed handler passes it to the teardown and to the re-arm.
        /// </summary>
        private TeldaVik.BrowserExtension.BrowserConnectionStatus _timer_status = BrowserConnectionStatus.Undefined;
        /// <summary>
        /// True until the first arm after a disarm. It decides whether arming kills the running
        /// browsers, so kills happen once per broken period plus once after each expiry.
        /// </summary>
        private bool _browserBrokenInitialEnter = true;
        private BrowserInstallGrantPeriodType _browserInstallGrantPeriod = BrowserInstallGrantPeriodType.minute4;
        /// <summary>
        /// Holds the name=value pairs from the command line, with the leading dashes stripped from
        /// each name. It is filled in the constructor before anything reads it through getArgument.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> cmdArgs;

        /// <summary>
        /// UI synchronization context captured in the constructor. Code that must post even from
        /// the UI thread reads this field directly; everything else goes through the SyncContext
        /// property.
        /// </summary>
        private SynchronizationContext? _SyncContext = null;


        /// <summary>
        /// Domains already announced as blocked, oldest first. It is used by the blocking handler
        /// to skip repeated notices and is cleared on every profile change.
        /// </summary>
        protected List<string> _blockedSites = null;
        /// <summary>
        /// Size limit used by the blocking handler's trimming of _blockedSites.
        /// </summary>
        protected const int _blockedSitesRingBufferSize = 30;

        /// <summary>
        /// Remaining surf time text for the tray tooltip. It is written by the surf-time watcher
        /// and profile change, trimmed and read by the status and profile handlers, and always
        /// accessed under formatedAvailLock.
        /// </summary>
        private string formatedAvailString = "";
        /// <summary>
        /// Browser integration state text appended to the tooltip browser info. It starts as the
        /// OFF text and is switched by the connection-status handler under formatedBrowserLock.
        /// </summary>
        private string formatedBrowserString = DorneVex.Properties.Resources.tt_msg_browser_integration_OFF;
        /// <summary>
        /// When both locks are needed, formatedAvailLock is always taken first and
        /// formatedBrowserLock inside it, in the status handler, the profile-change handler and the
        /// mouse-move handler alike, which keeps the nesting order consistent.
        /// </summary>
        private readonly object formatedAvailLock = new object();
        private readonly object formatedBrowserLock = new object();

        /// <summary>
        /// Once set by the browser-not-allowed handler, later not-allowed events for the configured
        /// browser show neither tooltip nor dialog. This class only ever sets it to true.
        /// </summary>
        public bool isBrowserDenyMessageAvailiable = false;

        /// <summary>
        /// Until this time, Filter_OnNotLogged raises no login prompt. The default
        /// DateTime.MinValue means the first not-logged event may prompt at once.
        /// </summary>
        private System.DateTime postPonedLoginTill;

        /// <summary>
        /// Manual-reset event that ends loginWatcherThread when set. It is index 0 of the watcher's
        /// wait array.
        /// </summary>
        protected ManualResetEvent _stopLoginWatcherEvent = null;
        /// <summary>
        /// Named per-user event that another process or Filter_OnNotLogged sets to request a login
        /// prompt in this instance.
        /// </summary>
        protected EventWaitHandle _fireLoginEvent;
        /// <summary>
        /// Named event through which the uninstaller asks this instance to run the uninstall
        /// confirmation flow.
        /// </summary>
        protected EventWaitHandle _fireUninstallEvent;
        /// <summary>
        /// Background thread running loginWatcherThread, started by createLoginWatcher.
        /// </summary>
        protected Thread threadLogin;

        /// <summary>
        /// Shared Windows event log writer, created lazily by getLogger.
        /// </summary>
        protected static EventLog? _log = null;

        /// <summary>
        /// Tray menu items, all null until setupTrayIcon runs inside onReady. adoptToMenuMode
        /// dereferences them without checks, so menu modes must not be applied before the tray
        /// exists.
        /// </summary>
        protected MenuItem _logAdminItem;
        protected MenuItem _logChildItem;
        protected MenuItem _addSurfTimeItem;
        protected MenuItem _quitItem;
        protected MenuItem _settingsItem;
        protected MenuItem _debugDashboardItem;
        protected ContextMenu _contextMenu;
        /// <summary>
        /// Set only by the quit paths, just before the application exits, and exposed read-only
        /// through canClose.
        /// </summary>
        bool _canClose = false;
        MenuItem _browserExtInstallStart;
        MenuItem _browserExtInstallCancel;
        MenuItem _aboutItem;
        MenuItem _accessItem;
        MenuItem _mnuDivider;
        MenuItem _logoutItem;

        /// <summary>
        /// Singleton that reports whether a screen reader is active. The tooltip methods speak text
        /// through it instead of showing a balloon.
        /// </summary>
        private AccessibilityHelper _accessibilityHelper = null;

        /// <summary>
        /// Menu items for the paired manager features. They start hidden and disabled and are shown
        /// and enabled by adoptJPM_MenuMode.
        /// </summary>
        MenuItem _mnuJpmMenu;
        MenuItem _mnuJpmDivider;
        MenuItem _mnuJpmMessenger;
        MenuItem _mnuJpmSyncDownload;
        MenuItem _mnuJpmTimeExpire;

        /// <summary>
        /// Global low-level keyboard hook created in the constructor. Its only use here is the
        /// Ctrl+J shortcut that opens the tray menu.
        /// </summary>
        TeldaVikDNS_Win.UI.GlobalKeyboardHook _globalKeyboardHook;

        /// <summary>
        /// Win32 call that moves the mouse pointer to absolute screen coordinates. It is used after
        /// Ctrl+J to place the pointer on the tray icon.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetCursorPos")]
        private static extern bool SetCursorPos(int X, int Y);

        /// <summary>
        /// Read-only access to the paired manager UI, which is null when JPM was disabled at
        /// construction. onReady passes it to the paired setup wizard.
        /// </summary>
        public teldavik.jpm.JpmUIManager jpmUiManager
        {
            get
            {
                return _jpmUiManager;
            }
        }

        /// <summary>
        /// Ctrl+J opens the tray menu through the non-public NotifyIcon.ShowContextMenu via
        /// reflection and moves the cursor onto the icon for keyboard users. ctrlDown tracks either
        /// Ctrl key between events.
        /// </summary>
        private void GlobalKeyboardHook_KeyboardPressed(object sender, TeldaVikDNS_Win.UI.GlobalKeyboardHookEventArgs e)
        {
            // Keys values for letters and for the left and right Ctrl keys equal the Windows
            // virtual-key codes the hook reports, so a plain integer comparison is enough.
            int checkKeyJ = (int)System.Windows.Forms.Keys.J;
            int checkCtrl = (int)System.Windows.Forms.Keys.LControlKey;
            int checkCtrlRight = (int)System.Windows.Forms.Keys.RControlKey;


            int vcode = e.KeyboardData.VirtualCode;
            // Any other key returns without touching ctrlDown, so for example Ctrl, then Shift,
            // then J still opens the menu.
            if (vcode == checkKeyJ || vcode == checkCtrl || vcode == checkCtrlRight)
            {
                if (vcode == checkCtrlRight || vcode == checkCtrl)
                {
                    // A key-up, or any state other than key-down, clears the flag. Releasing
                    // either Ctrl key therefore ends the combination even if the other one is
                    // still held.
                    if (e.KeyboardState == TeldaVikDNS_Win.UI.GlobalKeyboardHook.KeyboardState.KeyDown)
                        ctrlDown = true;
                    else
                        ctrlDown = false;
                }
                else if (vcode == checkKeyJ)
                {
                    // J without Ctrl held does nothing.
                    if (ctrlDown)
                    {
                        // ShowContextMenu is an instance method that NotifyIcon does not expose
                        // publicly, so it is looked up with the Instance and NonPublic binding
                        // flags and invoked on the tray icon.
                        System.Reflection.MethodInfo mi = typeof(System.Windows.Forms.NotifyIcon)
                               .GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic);
                        mi.Invoke(_trayIcon, null);

                        // The pointer is placed on the top-left corner of the icon rectangle
                        // reported by TrayHelper, so the opened menu is next to the pointer for
                        // keyboard and magnifier users.
                        TrayHelper.RECT rect = TrayHelper.GetIconRect(_trayIcon);
                        AppController.SetCursorPos(rect.Left, rect.Top);
                    }
                }
            }

        }

        /// <summary>
        /// Created in setupTrayIcon during onReady. Several notification methods test it for null
        /// because events can arrive before the tray exists.
        /// </summary>
        private NotifyIcon _trayIcon { get; set; }
        /// <summary>
        /// Set while the corresponding dialog is open and cleared after ShowDialog returns. Menu
        /// handlers, the not-logged handler and the uninstall flow use these fields as guards
        /// against opening a second login or dashboard.
        /// </summary>
        protected DorneVex.UI.frmChildLogin ?childLoginObj = null;
        protected DorneVex.UI.frmParentLogin ?parentLoginObj = null;
        protected DorneVex.UI.frmDashboard ?dashboardObj = null;
        private MenuItem _mnuJpmRequestUrlWhitelisting;

        /// <summary>
        /// The first five values describe the session state. Values from ParentLoginDlg on stand
        /// for an open dialog, and adoptToMenuMode treats all of them alike by disabling logins,
        /// settings, quit, logout, about and accessibility.
        /// </summary>
        protected enum MenuModeType {
            UndefinedMode,
            LogoutMode,
            ParentMode,
            ChildMode,
            InstallMode,
            ParentLoginDlg,
            ChildLoginDlg,
            DashboardModalDlg,
            OtherModalDlg
        };

        /// <summary>
        /// True only when JPM is enabled, the UI manager was created at construction, and a pairing
        /// exists. The surf-time warning handler uses it before asking the manager for more time.
        /// </summary>
        private bool JpmIsActive()
        {
            if (_profileManager.JpmEnabled && (_jpmUiManager != null) && _profileManager.hasJpmPairing)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// The setter pushes the culture to the thread, resources, profile manager and blocking
        /// page and relabels the menu; it dereferences _profileManager, so it must not run before
        /// the profile manager exists.
        /// </summary>
        protected CultureInfo Culture
        {
            get
            {
                return _culture;
            }
            set
            {
                _culture = value;
                // Only the calling thread's UI culture changes. Other threads keep theirs, and
                // resource lookups made there rely on Resources.Culture set next.
                Thread.CurrentThread.CurrentUICulture = _culture;
                // Sets the culture for all lookups through the generated resource class, whatever
                // the calling thread.
                DorneVex.Properties.Resources.Culture = _culture;
                _profileManager.Culture = _culture;
                // The blocking page receives the two-letter code from _locale, not the culture, so
                // _locale must be assigned before Culture, as the Locale setter does.
                TeldaVik.Filtering.BlockingPageBuilder.getInstance().Locale = _locale;
                // Relabels existing menu items in the new language. Before setupTrayIcon this
                // returns at once, which is the case while the constructor selects the locale.
                refreshMenuTitle();

            }
        }

        /// <summary>
        /// Priority order: the config value (unless empty or "inital"), then the setup registry
        /// value, then the OS UI language. Only the last two mark the locale as initially set.
        /// </summary>
        protected string LoadLocale(string configLanguage = "")
        {

            // setupLocale stays empty when the registry key or value is missing, and tmpLocale
            // always gets the OS language.
            string setupLocale = "";
            string tmpLocale = "";

            // Opens the 32-bit registry view path under HKLM read-only. A missing key gives null
            // and is simply skipped.
            var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\TeldaVik\DorneVex", false);

            if (key != null)
            {
                object? loc = key.GetValue("SetupLocale");
                if (loc != null)
                {
                    setupLocale = loc.ToString();
                }
            }

            // InstalledUICulture is the language of the Windows installation, not of the current
            // user; for example a German installation yields "de" here.
            var ci = System.Globalization.CultureInfo.InstalledUICulture;
            tmpLocale = ci.TwoLetterISOLanguageName.ToLower();


            // Assigning Locale runs its setter, which replaces unsupported codes with "de". For
            // example config "fr" ends as "de", and a setup value "en" with no usable config ends
            // as "en".
            if ((configLanguage != "") && (configLanguage != "inital"))
            {
                Locale = configLanguage;
            }
            else
            {
                if (setupLocale != "")
                {
                    Locale = setupLocale;
                }
                else
                {
                    Locale = tmpLocale;
                }
                locale_initally_set = true;
            }

            // Returns the effective value after the setter's fallback, not the raw candidate that
            // was assigned.
            return Locale;

        }


        public string Locale
        {
            get
            {
                return _locale;
            }
            // Assigning the current value does nothing once a culture is set. An unsupported
            // value resets to "de" with the German culture.
            set
            {
                // The _culture == null test forces the first assignment through even when the
                // value equals the "de" default from the constructor, so the culture, resources
                // and menu are always initialized once.
                if (_locale != value || _culture == null)
                {
                    if (isSupportedLocale(value))
                    {
                        _locale = value;
                        Culture = new System.Globalization.CultureInfo(_locale);
                    }
                    else
                    {
                        // Unsupported codes, such as "fr" or an upper-case "DE", are replaced by
                        // German without any error.
                        _locale = "de";
                        Culture = new System.Globalization.CultureInfo(_locale);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value of a name=value argument parsed by the constructor, or the default
        /// when the name was not given. For example "--ai=ON" makes getArgument("ai", "OFF") return
        /// "ON". Lookup is case-sensitive on the name.
        /// </summary>
        public string getArgument(string name, string defaultValue = "")
        {
            string result = defaultValue;

            if (cmdArgs.ContainsKey(name))
            {
                result = cmdArgs[name];
            }

            return result;

        }


        /// <summary>
        /// The first call creates, starts and wires the service and kills browsers so they
        /// reconnect to it; later calls (e.g. after each profile load or save) only activate the
        /// given browser's signature.
        /// </summary>
        public void startBrowserService(TeldaVik.BrowserExtension.BrowserKind extension)
        {
            if (BrowserExtensionServiceInstance == null)
            {
                // The kind passed on the first call goes to getInstance. Later calls pass their
                // kind to setBrowserSignatureActive instead.
                BrowserExtensionServiceInstance = BrowserExtensionService.getInstance(BrowserExtensionService.Mode.TeldaVikMode, extension);

                // Handlers are attached only on first creation, so repeated calls after each
                // profile load or save never subscribe them twice.
                BrowserExtensionServiceInstance.OnBrowserConnectionStatusChanged += BrowserExtensionService_OnBrowserConnectionStatusChanged;
                BrowserExtensionServiceInstance.OnBrowserAgeXmlAck += BrowserExtensionService_OnBrowserAgeXmlAck;
                BrowserExtensionServiceInstance.OnBrowserIntegration += BrowserExtensionService_OnBrowserIntegration;
                BrowserExtensionServiceInstance.logger = TeldaVik.Utils.Logging.Logger.getInstance("BrowserExtServer", "browser-ext-server.log");

                // Start runs before the browsers are killed, so browsers reopened afterwards find
                // the service already started. The status passed to the teardown is one of those
                // that trigger a kill.
                BrowserExtensionServiceInstance.Start();

                // FORCE REFRESH AFTER RESTART
                tearDownAllRunningBrowsers(BrowserConnectionStatus.STATUS_EXTENTION_SERVICE_DIDNT_STARTED);
            }
            else
            {
                // Profile load and save events reach this branch every time, so the configured
                // browser kind is re-activated after each storage operation.
                BrowserExtensionServiceInstance.setBrowserSignatureActive(extension, true);
            }
        }

        private void BrowserExtensionService_OnBrowserIntegration(object sender, BrowserIntegrationEventArgs e)
        {
            // Marks every profile as needing the extension for the reported browser. The
            // profile-change handler acts on the flag at the next login.
            _profileManager.setNeedBrowserExtInstallationFlagForAllProfiles(e.browserKind, true);
        }

        /// <summary>
        /// The "unique" entry is filtered out of the user-visible list only; all domains, including
        /// it, are still saved as acknowledged.
        /// </summary>
        private void BrowserExtensionService_OnBrowserAgeXmlAck(object sender, BrowserAgeXmlAcknowlegmentEventArgs e)
        {
            TeldaVik.Filtering.AgeXml.AgeXmlManager mgr = TeldaVik.Filtering.AgeXml.AgeXmlManager.getInstance();
            // The acknowledgement is persisted before the message is built, so it is saved even if
            // no tooltip can be shown.
            mgr.SaveAckFlag(e.ackDomains);

            string strDomains = "";
            foreach (string domain in e.ackDomains)
            {
                if (domain.Equals("unique"))
                    continue;        // Do not message to the User the "control domain"
                strDomains += domain + "\n";
            }
            // When only "unique" was acknowledged, the tooltip still appears, with the header line
            // followed by an empty domain list.
            string message = DorneVex.Properties.Resources.browser_agede_msg + "\n" + strDomains;
            string title = DorneVex.Properties.Resources.browser_agede_title;
            ShowTooltip(title, message);
        }


        /// <summary>
        /// Taken from the service's installer by prepareBrowserExtensionInstall. It is null until
        /// that method first succeeds and is not replaced afterwards.
        /// </summary>
        public BrowserExtensionInstaller ?browserExtensionInstaller { get; private set; } = null;


        /// <summary>
        /// Subscribes to the installer's events only once, on the first call; later calls just set
        /// install mode again. Returns false when the browser service was never started.
        /// </summary>
        public bool prepareBrowserExtensionInstall()
        {
            // Returns false without side effects when the browser service was never started.
            if (BrowserExtensionServiceInstance != null)
            {
                if (browserExtensionInstaller == null)
                {
                    browserExtensionInstaller = BrowserExtensionServiceInstance?.installer;
                    browserExtensionInstaller.OnBrowserInstallActionNeeded += BrowserExtensionInstaller_OnBrowserInstallActionNeeded;
                    browserExtensionInstaller.OnBrowserInstallStatusChanged += BrowserExtensionInstaller_OnBrowserInstallStatusChanged;
                }
                // Install mode is set on every successful call, including calls after which no
                // dialog is shown because one is already open. It is cleared only by a teardown
                // with resetInstallMode or by a cancel with ConnectionEstablished.
                _profileManager.IsInstallMode = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        private void BrowserExtensionInstaller_OnBrowserInstallStatusChanged(object sender, BrowserInstallStatusEventArgs e)
        {
        }

        /// <summary>
        /// DONE, Cancel and RECONFIGURED close the dialog. Any other action leaves it open and is
        /// handled by the dialog and installer themselves.
        /// </summary>
        private void BrowserExtensionInstaller_OnBrowserInstallActionNeeded(object sender, BrowserInstallActionEventArgs e)
        {
            if (e.Action == TeldaVik.BrowserExtension.InstallationActionType.DONE ||
                e.Action == TeldaVik.BrowserExtension.InstallationActionType.Cancel ||
                e.Action == TeldaVik.BrowserExtension.InstallationActionType.RECONFIGURED
                )
            {
                // Closing goes through a Post rather than a direct call, because this event can
                // fire while the UI thread is blocked in ShowDialog.
                TearDownBrowserInstallDlg();     // prevent deadlocks ...
            }
        }

        /// <summary>
        /// resetInstallMode defaults to false, so most callers here leave IsInstallMode unchanged.
        /// When posted from a worker thread, the dialog is closed later on the UI thread, after
        /// this method has already returned.
        /// </summary>
        public void TearDownBrowserInstallDlg(bool resetInstallMode = false)
        {
            if (SyncContext != null)
            {
                SyncContext.Post(state => SyncedTearDownBrowserInstallDlg(resetInstallMode), null);
            }
            else
            {
                SyncedTearDownBrowserInstallDlg(resetInstallMode);
            }
        }

        /// <summary>
        /// Clears _frmBrowserExtInstall in finally even if Invoke throws (e.g. the handle is
        /// already gone), so a later show is not blocked by a stale reference.
        /// </summary>
        private void SyncedTearDownBrowserInstallDlg(bool resetInstallMode = false)
        {
            // With no open dialog, only the optional install-mode reset below runs.
            if (_frmBrowserExtInstall != null)
            {
                try
                {
                    // Control.Invoke runs the delegate on the form's thread and blocks until it
                    // finishes. When already on that thread it runs inline.
                    _frmBrowserExtInstall.Invoke((MethodInvoker)delegate // close the form on the forms thread
                    {
                        _frmBrowserExtInstall.Visible = false;
                        _frmBrowserExtInstall.Close();
                        _frmBrowserExtInstall.Dispose();
                        _frmBrowserExtInstall = null;
                    });
                }
                catch
                {

                }
                finally
                {
                    _frmBrowserExtInstall = null;
                }
            }

            if (resetInstallMode)
            {
                // Only an explicit request clears install mode here; closing the dialog alone
                // keeps it.
                _profileManager.IsInstallMode = false;
            }
        }



        /// <summary>
        /// With cancel, it stops the installer (closes the dialog if the installer is idle,
        /// otherwise releases its waiter) and, only for ConnectionEstablished, clears the pending profile's
        /// install flag and persists it. Without cancel, it records the profile UUID and shows the
        /// dialog on the UI thread.
        /// </summary>
        public void ShowBrowserExtensionInstaller(bool cancel = false, bool forceInstall = false, TeldaVik.BrowserExtension.BrowserConnectionStatus connStatus = BrowserConnectionStatus.Undefined, string UUID_profile = null)
        {
            if (cancel)
            {
                if (browserExtensionInstaller != null)
                {
                    browserExtensionInstaller?.log("Cancel-request from ShowBrowserExtensionInstaller ");
                    // Idle means no installation step is running, so closing the dialog is enough.
                    // Otherwise setting waitEvent releases the installer's foreground wait so it
                    // can stop.
                    if (browserExtensionInstaller.Idle == true)
                    {
                        TearDownBrowserInstallDlg();
                    }
                    else
                    {
                        browserExtensionInstaller.waitEvent.Set();              // Cancel waiter in Foreground
                    }
                }
                // Only a ConnectionEstablished cancel finalizes an installation. Cancels with
                // other statuses, such as from the tray's cancel item, leave the pending profile
                // and install mode as they are.
                if (connStatus == BrowserConnectionStatus.ConnectionEstablished)
                {
                    TeldaVik.Profile.ProfileManager profileManager = _profileManager;
                    string? profileUuid = profileManager.uuidOfCurrentExtensionInstallingProfile;

                    // An empty string means no installation is pending.
                    if (profileUuid != null && profileUuid != "")
                    {
                        TeldaVik.Profile.Profile ?prof = profileManager.getProfileByUUID(profileUuid);
                        if (prof != null)
                        {
                            prof.needExtensionInstallation = false;
                            profileManager.uuidOfCurrentExtensionInstallingProfile = "";
                            profileManager.isDirty = true;
                            profileManager.saveToStorage();
                            browserExtensionInstaller?.log($"Finalize Installation for profile {prof.loginName} ({prof.UUID})");
                        }
                    }

                    // Install mode is cleared even when no profile was pending or the stored UUID
                    // no longer matches a profile.
                    profileManager.IsInstallMode = false;
                }
            }
            else
            {
                // A null, empty or unknown UUID is not recorded, but the dialog request still goes
                // ahead below.
                if (UUID_profile != null && UUID_profile != "")
                {
                    TeldaVik.Profile.Profile prof = _profileManager.getProfileByUUID(UUID_profile);
                    if (prof != null)
                    {
                        browserExtensionInstaller?.log($"Dropped UUID for Installation for profile {prof.loginName} ({prof.UUID})");
                        _profileManager.uuidOfCurrentExtensionInstallingProfile = UUID_profile;
                    }
                }

                // Posting lets service and timer threads call this method. The dialog is modal and
                // has to run on the UI thread.
                if (SyncContext != null)
                {
                    SyncContext.Post(state => SyncedShowBrowserExtensionInstaller(forceInstall, connStatus, UUID_profile), null);
                }
                else
                {
                    SyncedShowBrowserExtensionInstaller(forceInstall, connStatus, UUID_profile);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. It returns at once if the dialog already exists, so repeated
        /// status events do not stack dialogs. Every path that pushes InstallMode rolls it back,
        /// except forceInstall.
        /// </summary>
        public void SyncedShowBrowserExtensionInstaller(bool forceInstall = false, TeldaVik.BrowserExtension.BrowserConnectionStatus connStatus = BrowserConnectionStatus.Undefined, string UUID_profile = null)
        {
            // A false result means the browser service was never started. Then nothing is shown
            // and the menu mode stays untouched.
            if (prepareBrowserExtensionInstall() == true)
            {
                if (_frmBrowserExtInstall != null)
                {
                    // already displayed
                    return;
                }

                // InstallMode is pushed before any dialog, so the tray shows the install items
                // while the dialog is open or the forced installation runs.
                pushMenuMode(MenuModeType.InstallMode);

                if (forceInstall)
                {
                    browserExtensionInstaller?.log("forceInstall triggered");
                    TearDownBrowserInstallDlg();
                    // The forced path closes any dialog and runs the installer directly, without
                    // rolling back the menu mode pushed above.
                    browserExtensionInstaller.runInstallation(_profileManager.browserExtension, 420, false, true);
                }
                else
                {
                    // Counts running processes of the configured browser kind. Only the
                    // CurrentlyNotAllowedToCommunicate branch below uses the result.
                    bool hasRunningInstances = browserExtensionInstaller.hasRunningInstances(_profileManager.browserExtension);

                    // A CurrentlyNotAllowedToCommunicate status shows the dialog only while a browser of the
                    // configured kind is running; otherwise the pushed menu mode is undone.
                    if (connStatus == BrowserConnectionStatus.CurrentlyNotAllowedToCommunicate)
                    {
                        // For example, a not-allowed status while no browser of that kind runs
                        // shows nothing and restores the previous menu mode.
                        if (hasRunningInstances == false)
                        {
                            rollbackMenuMode();
                            return;
                        }
                    }

                    // The reference is assigned before ShowDialog, so events arriving during the
                    // modal loop see a dialog as open and neither stack a new one nor open login
                    // dialogs.
                    _frmBrowserExtInstall = new DorneVex.UI.frmBrowserExtensionInstaller(this, browserExtensionInstaller, connStatus);

                    // used as  stop waiter ...
                    DialogResult result = _frmBrowserExtInstall.ShowDialog();
                    // ShowDialog has returned by now. On Cancel the installer's wait is released
                    // and the teardown also clears the form reference.
                    if (result == DialogResult.Cancel)
                    {
                        browserExtensionInstaller.waitEvent.Set();              // Cancel waiter in Foreground
                        TearDownBrowserInstallDlg();
                    }
                    // Runs after every dialog result, so InstallMode is undone once the dialog is
                    // gone.
                    rollbackMenuMode();

                }
            }
        }

        /// <summary>
        /// Arms or disarms the broken-browser countdown. A ConnectionEstablished status always disarms,
        /// whatever mode is passed. Arming replaces any earlier timer, so only one timer is alive
        /// at a time.
        /// </summary>
        private void browserConnectionTimer(bool mode, TeldaVik.BrowserExtension.BrowserConnectionStatus status)
        {
            if (status == BrowserConnectionStatus.ConnectionEstablished)
                mode = false;

            if (mode)
            {
                // The arming status is kept so the Elapsed handler can pass it to the teardown and
                // re-arm with it after expiry.
                _timer_status = status;
                _appCtrlLogger?.Info("browserConnectionTimer: enter with true");
                _browserBroken = true;
                // Detaching and disposing the previous timer before creating a new one keeps a
                // single timer firing into the handler.
                if (_browserBrokenTimer != null)
                {
                    _browserBrokenTimer.Elapsed -= _browserBrokenTimer_Elapsed;
                    _browserBrokenTimer.Dispose();
                }

                // Simple time in minutes ...
                int minutes = 4;
                // The first arm grants 4 minutes and switches the grant to 3; every later arm
                // grants 3 minutes. Nothing shown resets it back to 4, so e.g. arm at 10:00 gives
                // 10:04, the next arm at 10:05 gives 10:08.
                switch (this._browserInstallGrantPeriod)
                {
                    case BrowserInstallGrantPeriodType.minute4:
                        {
                            minutes = 4;
                            this._browserInstallGrantPeriod = BrowserInstallGrantPeriodType.minute3;
                            break;
                        }
                    case BrowserInstallGrantPeriodType.minute3:
                        {
                            minutes = 3;
                            break;
                        }
                }

                // The deadline uses local time, so for example at 23:58 with a 4-minute grant the
                // countdown ends at 00:02 on the next day.
                _browserAutoLogoff = DateTime.Now.AddMinutes(minutes);
                _appCtrlLogger?.Info("browserConnectionTimer: timeout is " + _browserAutoLogoff.ToString());

                // Polls every 2000 ms; the deadline itself is _browserAutoLogoff, so the effective
                // timeout can overshoot by up to about 2 seconds.
                _browserBrokenTimer = new System.Timers.Timer(2000);
                if (_browserBrokenTimer != null)
                {
                    _browserBrokenTimer.Elapsed += _browserBrokenTimer_Elapsed;

                    // Browsers are torn down only on the first arm after a disarm; re-arming while
                    // already broken does not kill them again until a disarm resets
                    // _browserBrokenInitialEnter.
                    if (_browserBrokenInitialEnter == true)
                    {
                        //  FORCE REFRESH AFTER BROWSER BROKEN
                        tearDownAllRunningBrowsers(status);
                        _browserBrokenInitialEnter = false;
                    }

                    // AutoReset keeps the timer firing every 2 seconds until it is disarmed. Each
                    // tick only compares the clock with the deadline.
                    _browserBrokenTimer.AutoReset = true;
                    _browserBrokenTimer.Enabled = true;
                }
            }
            else
            {
                // Disarming records its status as well, so _timer_status always holds the status
                // of the latest call.
                _timer_status = status;
                _appCtrlLogger?.Info("browserConnectionTimer: enter with false");
                _browserBrokenInitialEnter = true;
                _browserBroken = false;
                if (_browserBrokenTimer != null)
                {
                    // Disabling before Dispose stops further ticks from this timer; the field is
                    // nulled so the next arm starts fresh.
                    _browserBrokenTimer.Enabled = false;
                    _browserBrokenTimer.Dispose();
                    _browserBrokenTimer = null;
                }
                // Pushes the deadline 100 years out so a late Elapsed callback that still sees the
                // old state cannot trigger a logoff.
                _browserAutoLogoff = DateTime.Now.AddYears(100);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread (System.Timers.Timer). When the deadline passes it disarms,
        /// optionally kills browsers, forces install mode, shows the installer, and then re-arms,
        /// so the cycle repeats every 3 minutes while the connection stays broken.
        /// </summary>
        private void _browserBrokenTimer_Elapsed(object? sender, ElapsedEventArgs e)
        {
            // Ticks that arrive after a disarm see false and do nothing.
            if (_browserBroken)
            {
                // The logged remaining time turns negative on the tick that passes the deadline,
                // for example about -00:00:01.5 when the tick comes 1.5 seconds late.
                _appCtrlLogger?.Info("_browserBrokenTimer_Elapsed: timeout is in " + (_browserAutoLogoff - DateTime.Now).ToString());

                // Armed at 10:00 with 4 minutes, the ticks at 10:00:02, 10:00:04 and so on only
                // log. The first tick at or after 10:04:00 runs this block.
                if (_browserAutoLogoff <= System.DateTime.Now)
                {
                    // Disarming first disposes this timer and resets _browserBrokenInitialEnter,
                    // so the re-arm at the end of this block creates a fresh timer and tears
                    // browsers down again.
                    browserConnectionTimer(false, _timer_status);
                    // FORCE REFRESH AFTER AUTO LOGOFF
                    if (_browserConnectionStatus == BrowserConnectionStatus.ConnectionEstablishedPermissionTampered ||
                        _browserConnectionStatus == BrowserConnectionStatus.ConnectionEstablishedNoIncognito ||
                        _browserConnectionStatus == BrowserConnectionStatus.ConnectionBroken ||
                        _browserConnectionStatus == BrowserConnectionStatus.ConnectionEstablishedNoIncognitoAndPermissionTampered)
                    {
                        // Whether this runs depends on the latest event status, but the teardown
                        // itself filters on _timer_status. For example a latest ConnectionBroken
                        // with a timer armed by ConnectionBroken passes here, yet kills nothing,
                        // because ConnectionBroken is not in the teardown's list.
                        tearDownAllRunningBrowsers(_timer_status);
                    }

                    // Install mode is forced before the installer request. The dialog code pushes
                    // its own menu mode, while this flag lives in the profile manager.
                    _profileManager.IsInstallMode = true;

                    // Called from the timer thread; ShowBrowserExtensionInstaller posts the dialog
                    // to the UI thread through SyncContext.
                    ShowBrowserExtensionInstaller(false, false, _browserConnectionStatus);

                    // Shown as a System notice, so it appears unless notifications are set to
                    // None.
                    ShowBlockingTooltip(DorneVex.Properties.Resources.tt_title_browser_integration, DorneVex.Properties.Resources.tt_msg_browser_integration, ProfileManager.NotificationType.System);

                    browserConnectionTimer(true, _timer_status);
                }
            }
        }
        private bool persistentInstallFired = false;

        /// <summary>
        /// Kills running Chrome, Edge and Firefox processes for the listed statuses, but never
        /// while an extension installation is RUNNING, so an install in progress is not
        /// interrupted.
        /// </summary>
        private void tearDownAllRunningBrowsers(TeldaVik.BrowserExtension.BrowserConnectionStatus status, RestartMode restart = RestartMode.noRestart)
        {

            TeldaVik.BrowserExtension.BrowserExtensionInstaller? inst = browserExtensionInstaller;
            if ((inst != null) && (inst.currentState == TeldaVik.BrowserExtension.InstallationStatusType.InstallationRequested))
            {
                // No reset
            }
            else if (status == BrowserConnectionStatus.ConnectionBrokenHeartbeatExpired ||
                     status == BrowserConnectionStatus.ConnectionEstablishedPermissionTampered ||
                     status == BrowserConnectionStatus.ConnectionEstablishedNoIncognitoAndPermissionTampered ||
                     status == BrowserConnectionStatus.STATUS_EXTENTION_SERVICE_DIDNT_STARTED)
            {
                if (BrowserInstallationChecker.getInstance().isChromeInstalled)
                {
                    TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().terminateRunning();
                }
                if (BrowserInstallationChecker.getInstance().isEdgeChromiumInstalled)
                {
                    TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().terminateRunning();
                }
                if (BrowserInstallationChecker.getInstance().isFirefoxInstalled)
                {
                    TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().terminateRunning();
                }

                // Both branches test RestartMode.restartOnly, so with
                // restartToExtensionInstallation neither the restart nor the install call runs.
                if (_profileManager.browserExtension == TeldaVik.BrowserExtension.BrowserKind.Chrome)
                {
                    if (restart == RestartMode.restartOnly)
                    {
                        TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().restart();
                    }
                    else if (restart == RestartMode.restartOnly)
                    {
                        TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().runExtensionInstall(false);
                    }
                }
                else if (_profileManager.browserExtension == TeldaVik.BrowserExtension.BrowserKind.Firefox)
                {
                    if (restart == RestartMode.restartOnly)
                    {
                        TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().restart();
                    }
                    else if (restart == RestartMode.restartOnly)
                    {
                        TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().runExtensionInstall(false);
                    }
                }
                else if (_profileManager.browserExtension == TeldaVik.BrowserExtension.BrowserKind.EdgeChromeBased)
                {
                    if (restart == RestartMode.restartOnly)
                    {
                        TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().restart();
                    }
                    else if (restart == RestartMode.restartOnly)
                    {
                        TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().runExtensionInstall(false);
                    }
                }

            }


        }

        /// <summary>
        /// Handles status changes from the extension service and may arrive off the UI thread. It
        /// returns early with no current profile, so no state, not even _browserConnectionStatus,
        /// is updated in that case.
        /// </summary>
        private void BrowserExtensionService_OnBrowserConnectionStatusChanged(object sender, BrowserConnectionBrokenEventArgs e)
        {
            // Copied to a local so the same value is stored and used for the later comparisons.
            TeldaVik.BrowserExtension.BrowserConnectionStatus browserConnectionStatus = e.Status;

            TeldaVik.Profile.Profile? profile = _profileManager.CurrentProfile;
            if (profile == null)
            {
                return;
            }
            // Stored before the switch so the timer callback and profile-change handler can replay
            // the latest status.
            _browserConnectionStatus = browserConnectionStatus;

            // True only for ConnectionEstablished. Every other status, including the waiting and
            // not-allowed ones, sets the flag to false.
            this._profileManager.BrowserConnectionEstablished = e.Status == BrowserConnectionStatus.ConnectionEstablished;


            switch (e.Status)
            {
                case BrowserConnectionStatus.ConnectionEstablished:
                    {
                        // Persisted so a later profile change sees a healthy connection and does
                        // not replay an installation.
                        _profileManager.persistentBrowserConnectionStatus = e.Status;
                        // Both sends are posted to the UI thread when this runs elsewhere, so the
                        // extension receives the profile before the age list in posting order.
                        SendCurrentProfile(profile);
                        SendAgeDeXmlList();

                        lock (formatedBrowserLock)
                        {
                            formatedBrowserString = DorneVex.Properties.Resources.tt_msg_browser_integration_ON;
                        }

                        // Allways check status ...
                        ShowBrowserExtensionInstaller(true, false, e.Status);

                        // Disarms the auto-logoff countdown on every successful connection.
                        browserConnectionTimer(false, e.Status);

                        // For a non-functional profile the black and white lists are refreshed
                        // with the force flag, once the browser is connected.
                        if (_profileManager.CurrentProfile.isFunctional == false)
                        {
                            _filterManager.RefreshBlackWhiteLists(true);
                        }
                        // A System notice, so it appears unless notifications are set to None.
                        ShowBlockingTooltip(DorneVex.Properties.Resources.tt_title_browser_integration, DorneVex.Properties.Resources.tt_msg_browser_integration_ready, ProfileManager.NotificationType.System);
                        break;
                    }

                // The wait for the extension's acknowledgement changes nothing beyond the stored
                // status and the connection flag set above.
                case BrowserConnectionStatus.STATUS_WAIT_FOR_TELDAVIK_ACTIVEID_ACK:
                    {
                        break;
                    }

                case BrowserConnectionStatus.ConnectionBrokenHeartbeatExpired:
                    {
                        // Heartbeat loss marks the integration as OFF rather than BROKEN.
                        _profileManager.persistentBrowserConnectionStatus = e.Status;
                        lock (formatedBrowserLock)
                        {
                            formatedBrowserString = DorneVex.Properties.Resources.tt_msg_browser_integration_OFF;
                        }
                        ShowBlockingTooltip(DorneVex.Properties.Resources.tt_title_browser_integration, DorneVex.Properties.Resources.tt_msg_browser_integration_disconected, ProfileManager.NotificationType.System);
                        // The countdown is armed before the installer request. On the first arm
                        // this already kills the browsers, because heartbeat expiry is in
                        // tearDownAllRunningBrowsers' list.
                        browserConnectionTimer(true, e.Status);
                        ShowBrowserExtensionInstaller(false, false, e.Status);
                        break;
                    }

                // These four statuses get the BROKEN text and the countdown. Of them, only the two
                // tampered ones are in the teardown list, so only they kill browsers when arming.
                case BrowserConnectionStatus.ConnectionEstablishedPermissionTampered:
                case BrowserConnectionStatus.ConnectionEstablishedNoIncognitoAndPermissionTampered:
                case BrowserConnectionStatus.ConnectionBroken:
                case BrowserConnectionStatus.ConnectionEstablishedNoIncognito:
                    {
                        _profileManager.persistentBrowserConnectionStatus = e.Status;
                        lock (formatedBrowserLock)
                        {
                            formatedBrowserString = DorneVex.Properties.Resources.tt_msg_browser_integration_BROKEN;
                        }
                        browserConnectionTimer(true, e.Status);
                        // The title here is the resource tt_msg_browser_integration, the same text
                        // the heartbeat case uses as its message.
                        ShowBlockingTooltip(DorneVex.Properties.Resources.tt_msg_browser_integration, DorneVex.Properties.Resources.tt_msg_browser_integration_checkinstall, ProfileManager.NotificationType.System);
                        ShowBrowserExtensionInstaller(false, false, e.Status);
                        break;
                    }

                // A browser that may not talk to the service right now only gets the OFF text and
                // the persisted status. No timer is armed and no installer is requested.
                case BrowserConnectionStatus.CurrentlyNotAllowedToCommunicate:
                    {
                        lock (formatedBrowserLock)
                        {
                            formatedBrowserString = DorneVex.Properties.Resources.tt_msg_browser_integration_OFF;
                        }
                        _profileManager.persistentBrowserConnectionStatus = e.Status;
                        break;
                    }

            }

            // Builds the tray tooltip text: with a remaining surf time it uses the format that
            // includes it, otherwise the login format without it.
            lock (formatedAvailLock)
            {
                string browserInfo = "";
                // With no extension browser configured, browserInfo stays empty and the surf-time
                // text is not trimmed.
                if (_profileManager.browserExtension != TeldaVik.BrowserExtension.BrowserKind.None)
                {
                    lock (formatedBrowserLock)
                    {
                        browserInfo = _profileManager.GetDisplayNameForBrowser(_profileManager.browserExtension) + formatedBrowserString;
                    }
                    // Trimmed so a whitespace-only surf-time string counts as empty in the check
                    // below.
                    formatedAvailString = formatedAvailString.Trim();
                }

                if (formatedAvailString != "")
                {
                    if (_profileManager.CurrentProfile.isParentMode)
                    {
                        _trayIcon.Text = string.Format(DorneVex.Properties.Resources.tt_msg_parent_profile);
                    }
                    else
                    {
                        if (_profileManager.CurrentProfile.isParentMode)
                        {
                            _trayIcon.Text = string.Format(DorneVex.Properties.Resources.tt_msg_parent_profile);
                        }
                        else
                        {
                            // The format gets login name, age, remaining surf time and browser
                            // info in that order. Literal backslash-n sequences in the resource
                            // text become real line breaks.
                            SetLoginTooltip(profile, ProfileManager.NotificationType.System,
                                            string.Format(
                                                DorneVex.Properties.Resources.tt_msg_child_profile_format
                                              , _profileManager.CurrentProfile?.loginName
                                              , _profileManager.CurrentProfile.ageAsInt
                                              , formatedAvailString
                                              , browserInfo
                                              ).Replace("\\n", Environment.NewLine), true);
                        }
                    }
                }
                else
                {
                    // Without surf time, a parent profile gets the parent text and no balloon.
                    if (_profileManager.CurrentProfile.isParentMode)
                    {
                        _trayIcon.Text = String.Format(DorneVex.Properties.Resources.tt_msg_parent_profile);
                    }
                    else
                    {
                        // The login format gets only name, age and browser info. The final true
                        // suppresses the balloon and only updates the tray text.
                        SetLoginTooltip(profile, ProfileManager.NotificationType.System,
                                            string.Format(DorneVex.Properties.Resources.tt_msg_child_profile_login_format
                                                              , _profileManager.CurrentProfile?.loginName
                                                              , _profileManager.CurrentProfile.ageAsInt
                                                              , browserInfo
                                                          ).Replace("\\n", Environment.NewLine), true);
                    }
                }
            }
        }

        /// <summary>
        /// An empty filter sends the full domain list; a non-empty filter sends only that domain.
        /// Nothing is posted when the list ends up empty.
        /// </summary>
        private void SyncSendAgeDeXmlList(string domainFilter = "")
        {
            // Refresh X18 List in Browser Extension Service
            TeldaVik.Filtering.AgeXml.AgeXmlManager mgr = TeldaVik.Filtering.AgeXml.AgeXmlManager.getInstance();

            // The message collects age definitions as JSON objects; an empty message is never
            // posted.
            msgAgeDe msgList = new msgAgeDe();

            if (domainFilter == "")
            {
                // Every domain returned in this mode is converted, so the message grows with the
                // number of stored definitions.
                string[] domains = mgr.getFullListOfDomains(TeldaVik.Filtering.AgeXml.AgeXmlManager.AgeXmlExistMode.OnlyWithAgeDeXml);
                foreach (string domain in domains)
                {
                    msgList.AgeDefs.Add(mgr.GetAgeDeXmlAsJsonObject(domain));
                }
            }
            else
            {
                // A single-domain update, as from the age-XML event, sends just that domain's
                // definition.
                msgList.AgeDefs.Add(mgr.GetAgeDeXmlAsJsonObject(domainFilter));
            }

            if (msgList.AgeDefs.Count > 0)
            {
                // Both the service and its peer side may be null. In that case the message is
                // dropped without error.
                BrowserExtensionServiceInstance?.teldavikPeerSide?.postMessage(msgList);
            }
        }

        /// <summary>
        /// Moves the list build and send to the UI thread when called from elsewhere. The age-XML
        /// event handler passes a single domain, while the connection handler passes none.
        /// </summary>
        private void SendAgeDeXmlList(string domainFilter = "")
        {
            if (SyncContext != null)
            {
                try
                {
                    // Post queues the work and returns at once. The list is read later on the UI
                    // thread, so domain changes made before that run are included.
                    SyncContext.Post(state => SyncSendAgeDeXmlList(domainFilter), null);
                }
                catch
                {
                    // Fallback when posting through the property throws: retries on the raw
                    // captured context field directly.
                    if (_SyncContext != null)
                    {
                        _SyncContext.Post(state => SyncSendAgeDeXmlList(domainFilter), null);
                    }
                }
            }
            else
            {
                SyncSendAgeDeXmlList(domainFilter);
            }
        }

        /// <summary>
        /// The profile object is captured by reference in the posted lambda, so its values are read
        /// when the post runs, not at this call.
        /// </summary>
        private void SendCurrentProfile(TeldaVik.Profile.Profile profile)
        {
            if (SyncContext != null)
            {
                try
                {
                    SyncContext.Post(state => SyncedSendCurrentProfile(profile), null);
                }
                catch
                {
                    if (_SyncContext != null)
                    {
                        _SyncContext.Post(state => SyncedSendCurrentProfile(profile), null);
                    }
                }
            }
            else
            {
                SyncedSendCurrentProfile(profile);
            }
        }

        private void SyncedSendCurrentProfile(TeldaVik.Profile.Profile profile)
        {
            // A fresh message is built for each send from the profile's current values.
            msgProfile msgProf = new msgProfile();
            // Negative ages (uninitialized profiles use -1) are sent as 0.
            msgProf.Age = profile.ageAsInt >= 0 ? profile.ageAsInt : 0;
            // Header checking is requested on every profile send, whatever the profile says.
            msgProf.AgeDeHeaderCheck = true;
            msgProf.SafeSearchEngine = profile.ifSafeSearchEngine;
            msgProf.SafeSearchSocial = profile.ifSafeModeSocial;
            msgProf.SafeSearchVideo = profile.ifSafeModeVideo;
            // Read at send time, so a language change reaches the extension with the next profile
            // send.
            msgProf.Locale = this.Locale;

            BrowserExtensionServiceInstance?.teldavikPeerSide?.postMessage(msgProf);

        }

        /// <summary>
        /// Opens a URL through the configured browser's remote API. It is used for the update link
        /// that a parent confirms after login.
        /// </summary>
        public void CallDownloadUrl(string url)
        {
            switch (_profileManager.browserExtension)
            {
                case BrowserKind.Chrome:
                    TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().navigateToPage(url);
                    break;

                case BrowserKind.Firefox:
                    {
                        TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().navigateToPage(url);
                        break;
                    }
                case BrowserKind.EdgeChromeBased:
                    {
                        TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().navigateToPage(url);
                        break;
                    }
                default:
                    {
                        // Fallback for an unknown browser kind: opens the URL with the shell
                        // default and blocks the calling thread until the process responds, then
                        // another 2 s. Process.Start returns null when an existing process
                        // handles the URL; then only the 2 s are waited.
                        Process p = Process.Start(url);
                        // Polls every 50 ms while the started process does not respond; a process
                        // started by the shell counts once it responds.
                        while (p != null && !p.Responding)
                        {
                            Thread.Sleep(50);
                        }
                        Thread.Sleep(2000);
                        break;
                    }
            }
        }

        /// <summary>
        /// Any exception is swallowed, which also skips restoring the cursors below, so a failure
        /// can leave the wait cursor on.
        /// </summary>
        public static void CallHelpTopic(Form parent, string topic = "general")
        {
            try
            {
                // The singleton is used unchecked; a null instance throws inside the try and the
                // exception is swallowed.
                if (getInstance().GlobalSettings != null)
                { 
                    // Dialog must be hidden, otherwise browser will never deliver top-level window ...
                    getInstance().GlobalSettings.TopMost = false;
                }

                // The wait cursor is set both application-wide and on the parent form while the
                // navigation call runs.
                System.Windows.Forms.Application.UseWaitCursor = true;
                parent.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                string url = "https://www.vendor.example/faq/windows/";


                // Same browser dispatch as CallDownloadUrl, including the blocking shell fallback
                // for other browser kinds.
                switch (getInstance()._profileManager.browserExtension)
                {
                    case BrowserKind.Chrome:
                        TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().navigateToPage(url);
                        break;

                    case BrowserKind.Firefox:
                        {
                            TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().navigateToPage(url);
                            break;
                        }
                    case BrowserKind.EdgeChromeBased:
                        {
                            TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().navigateToPage(url);
                            break;
                        }
                    default:
                        {
                            Process p = Process.Start(url);
                            while (p != null && !p.Responding)
                            {
                                Thread.Sleep(50);
                            }
                            Thread.Sleep(2000);
                            break;
                        }
                }
                // Cursors are restored only when the navigation returned normally.
                parent.Cursor = System.Windows.Forms.Cursors.Default;
                System.Windows.Forms.Application.UseWaitCursor = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the manager portal the same way CallHelpTopic opens help, with the same TopMost
        /// change, cursor handling and swallowed exceptions.
        /// </summary>
        public static void CallOutJpm(Form parent)
        {
            try
            {
                if (getInstance().GlobalSettings != null)
                {
                    // Dialog must be hidden, otherwise browser will never deliver top-level window ...
                    getInstance().GlobalSettings.TopMost = false;
                }

                System.Windows.Forms.Application.UseWaitCursor = true;
                parent.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                string strUrl = "https://portal.vendor.example";


                switch (getInstance()._profileManager.browserExtension)
                {
                    case BrowserKind.Chrome:
                        TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().navigateToPage(strUrl);
                        break;

                    case BrowserKind.Firefox:
                        {
                            TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().navigateToPage(strUrl);
                            break;
                        }
                    case BrowserKind.EdgeChromeBased:
                        {
                            TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().navigateToPage(strUrl);
                            break;
                        }
                    default:
                        {
                            Process p = Process.Start(strUrl);
                            while (p != null && !p.Responding)
                            {
                                Thread.Sleep(50);
                            }
                            Thread.Sleep(2000);
                            break;
                        }
                }
                parent.Cursor = System.Windows.Forms.Cursors.Default;
                System.Windows.Forms.Application.UseWaitCursor = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// SyncContext is null when called on the UI thread, so every "if (SyncContext != null)
        /// Post else call directly" pattern runs inline on the UI thread and marshals from any
        /// other thread; UIThreadId must be set before this is first read from a worker.
        /// </summary>
        internal SynchronizationContext? SyncContext { get => Thread.CurrentThread.ManagedThreadId == UIThreadId ? null : _SyncContext; set => _SyncContext = value; }

        /// <summary>
        /// The only two codes the Locale setter accepts; a new language has to be added here and to
        /// the combobox list.
        /// </summary>
        public string[] SupportedLocalesAsArray()
        {
            return new string[] { "de", "en" };
        }

        /// <summary>
        /// An exact, case-sensitive match, so for example "EN" is rejected and the Locale setter
        /// falls back to "de".
        /// </summary>
        public bool isSupportedLocale(string locale)
        {
            List<string> locales = new List<string>();
            locales.AddRange(SupportedLocalesAsArray());

            return locales.Contains(locale);
        }

        /// <summary>
        /// Binds anonymous Text/Value pairs, so callers read the code from SelectedValue.
        /// Items.Clear runs first to remove any manually added entries.
        /// </summary>
        public void SupportedLocalesToCombobox(ComboBox comboBox)
        {
            comboBox.Items.Clear();

            comboBox.DisplayMember = "Text";
            comboBox.ValueMember = "Value";
            var items = new[] { new { Text = "Deutsch", Value = "de" }, new { Text = "English", Value = "en" }, };
            comboBox.DataSource = items;
        }

        /// <summary>
        /// Thin wrapper over LoadLocale whose return value is ignored; the result is read through
        /// Locale afterwards.
        /// </summary>
        private void SelectCurrentLocale(string localeFromConfig)
        {
            LoadLocale(localeFromConfig);
        }

        /// <summary>
        /// The order matters: the locale is loaded before managers that read Culture, the
        /// message-pump form exists before the sync context is captured, and run() at the end shows
        /// first-run and login dialogs before the constructor returns.
        /// </summary>
        public AppController()
        {
            // Set before LoadLocale, yet the Locale setter still builds the culture because
            // _culture is still null.
            _locale = "de";     // initial default;
            _blockedSites = new List<string>();

            // Parsed first so getArgument works when run() shows the first-start dialogs at the
            // end of the constructor.
            cmdArgs = new Dictionary<string, string>();
            // Element 0 is the program path and is skipped through the first flag.
            string[] CmdLnAry = Environment.GetCommandLineArgs();
            // With only the program path present, the dictionary stays empty and every getArgument
            // call returns its default.
            if (CmdLnAry.Length > 1)
            {
                bool first = true;

                foreach (string s in CmdLnAry)
                {
                    if (first == true)
                    {
                        first = false;
                        continue;
                    }

                    // Only "name=value" arguments are kept, with leading dashes stripped from the
                    // name (e.g. "--ai=ON" gives key "ai", value "ON"). Arguments with no '=' or
                    // more than one '=' are ignored, and a repeated name throws from
                    // Dictionary.Add.
                    string[] parts = s.Split(new Char[] { '=' });
                    // For example "a=b=c" splits into three parts and is ignored, and "-x" with no
                    // "=" is ignored too.
                    if (parts.Length == 2)
                    {
                        cmdArgs.Add(parts[0].TrimStart(new char[] { '-' }), parts[1]);
                    }
                }
            }

            // Init Controller/Singleton
            _canClose = false;
            // Published before the managers are wired and before run(), so forms and static
            // helpers that call getInstance during startup find this instance.
            _appController = this;


            // Logger behind _appCtrlLogger and writeLog; the timer and system-event handlers write
            // to it.
            _appCtrlLogger = TeldaVik.Utils.Logging.Logger.getInstance("AppController", "appctrl.log");

            _accessibilityHelper = AccessibilityHelper.getInstance();

            _globalKeyboardHook = new TeldaVikDNS_Win.UI.GlobalKeyboardHook();
            // The hook delivers key events to GlobalKeyboardHook_KeyboardPressed for the lifetime
            // of this controller.
            _globalKeyboardHook.KeyboardPressed += GlobalKeyboardHook_KeyboardPressed;


            // Start Manager
            _profileManager = TeldaVik.Profile.ProfileManager.getInstance();
            // All profile and surf-time handlers are attached before start() loads storage, so
            // events raised during loading reach them.
            _profileManager.OnProfileChangedEvent += _profileManager_OnProfileChangedEvent;
            _profileManager.OnSilentModeChangedEvent += _profileManager_OnSilentModeChangedEvent;
            // Both load and save lead to startBrowserService with the configured browser, which
            // either starts the service or re-activates that browser.
            _profileManager.OnProfileManagerLoaded += _profileManager_OnProfileManagerStorageOperation;
            _profileManager.OnProfileManagerSaved += _profileManager_OnProfileManagerStorageOperation;
            _profileManager.surfTimeWatcher.OnSurfTimeExhaused += SurfTimeWatcher_OnSurfTimeExhaused;
            _profileManager.surfTimeWatcher.OnSurfTimeChanged += SurfTimeWatcher_OnSurfTimeChanged;


            // The Culture setter uses _profileManager, so the locale can only be selected after
            // the profile manager was obtained above.
            SelectCurrentLocale(_profileManager.Locale);

            // When the locale came from setup or the OS instead of the profile config, it is
            // written back so later starts use the stored value.
            if (locale_initally_set == true)
            {
                // Only a locale taken from setup or the OS is written back; a locale from
                // configuration is not saved again.
                _profileManager.Locale = Locale;
                _profileManager.isDirty = true;
                _profileManager.saveToStorage();
            }


            if (_profileManager.JpmEnabled)
            {
                // The JPM UI manager and its handlers exist only if JPM is enabled at startup;
                // enabling it later does not create them here.
                _jpmUiManager = teldavik.jpm.JpmUIManager.getInstance(_profileManager);
                _jpmUiManager.OnNewDataEvent += OnJpmNewDataEvent;
                _jpmUiManager.OnControlMessageEvent += OnJpmControlMessageEvent;
            }


            _updateService = TeldaVik.Utils.UpdateClient.UpdateService.getInstance();

            _configManager = TeldaVik.Configuration.ConfigurationManager.getInstance();

            // Stored in the static field shared by all code in this class.
            _filterManager = TeldaVik.Filtering.FilterManager.getInstance();

            // An invalid filter installation aborts construction with an exception after telling
            // the user.
            if (_filterManager.HasErrors)
            {
                System.Windows.Forms.MessageBox.Show(
                    DorneVex.Properties.Resources.att_install_nonfunctional,
                    DorneVex.Properties.Resources.nonfunctional_installation_title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                throw new Exception(DorneVex.Properties.Resources.nonfunctional_installation_title);
            }

            // Filter events are subscribed only after the error check, so a failed installation
            // never wires them.
            _filterManager.OnBrowserNotAllowed += _filterManager_OnBrowserNotAllowed;
            _filterManager.OnBrowserAwaitingExtension += _filterManager_OnBrowserAwaitingExtension;

            // Age-definition changes are forwarded to the extension one domain at a time.
            TeldaVik.Filtering.FilterManager.filterEngine.ageXmlManager.OnAgeDeXmlEvent += AgeXmlManager_OnAgeDeXmlEvent;

            // Must run before the first control is constructed so that
            // SynchronizationContext.Current holds a Windows Forms context afterwards.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = true;

            MainForm = new DorneVex.UI.MessagePump();
            // UIThreadId and SyncContext are captured right after MainForm is created, because
            // WindowsFormsSynchronizationContext.AutoInstall installs the UI context when the
            // first control is created on this thread; reading SynchronizationContext.Current
            // earlier could yield null.
            UIThreadId = Thread.CurrentThread.ManagedThreadId;
            SyncContext = SynchronizationContext.Current;
            // The message-pump form serves as the application context's main form; closing it ends
            // the message loop.
            MainForm.Visible = false;
            MainForm.Show();




            if (_filterManager != null)
            {
                // The filter engine gets the raw captured context (_SyncContext), not the
                // SyncContext property, so it can always post to the UI thread regardless of which
                // thread reads it.
                TeldaVik.Filtering.FilterManager.filterEngine.syncContext = _SyncContext;
                // The engine raises blocking events to the tooltip handler, using the context
                // assigned just above.
                TeldaVik.Filtering.FilterManager.filterEngine.OnBlockingEvent += _filterManager_OnBlockingEvent;
                // Not-logged events from the filter lead to the login-prompt throttle in
                // Filter_OnNotLogged.
                TeldaVik.Filtering.FilterManager.getInstance().OnNotLogged += this.Filter_OnNotLogged;
            }


            if (_profileManager != null)
            {
                // Starts the extension service with the configured browser before run() shows any
                // dialog; the first call also kills running browsers of the listed kinds.
                startBrowserService(_profileManager.browserExtension);

            }

            // The sync thread runs only with a pairing, so an enabled but unpaired setup gets the
            // UI manager without syncing.
            if (_profileManager.JpmEnabled && _profileManager.hasJpmPairing)
            {
                if (_jpmUiManager != null)
                {
                    _jpmUiManager.startSyncThread();
                }
            }
            // If first-start setup is cancelled inside run(), Application.Exit is called while the
            // constructor is still running.
            run();
        }

        /// <summary>
        /// Maps four message types to fixed German-language tooltips; any other type shows nothing.
        /// </summary>
        private void OnJpmControlMessageEvent(object sender, teldavik.jpm.ControlMessageEventArgs e)
        {
            if (e.Messeage.Type == TeldaVik.Qualatia.Api.Model.MessageType.ConfirmTime)
            {
                ShowTooltip("TeldaVik Manager", "Neues Zeitkontingent", ProfileManager.NotificationType.Warning);
            }
            else if (e.Messeage.Type == TeldaVik.Qualatia.Api.Model.MessageType.ConfirmWhitelist)
            {
                ShowTooltip("TeldaVik Manager", "Whitelisting erfolgt", ProfileManager.NotificationType.Warning);
            }
            else if (e.Messeage.Type == TeldaVik.Qualatia.Api.Model.MessageType.OfferReward)
            {
                ShowTooltip("TeldaVik Manager", "Es wurde eine Belohnung ausgeschrieben", ProfileManager.NotificationType.Warning);
            }
            else if (e.Messeage.Type == TeldaVik.Qualatia.Api.Model.MessageType.TextMessage)
            {
                ShowTooltip("TeldaVik Manager", "Es gibt neue Nachrichten", ProfileManager.NotificationType.Warning);
            }
        }

        /// <summary>
        /// Every completed sync with new data shows the same localized tooltip.
        /// </summary>
        private void OnJpmNewDataEvent(object sender, teldavik.jpm.NewDataSyncCompletedEventArgs e)
        {
            ShowTooltip("TeldaVik Manager", DorneVex.Properties.Resources.tt_new_data, ProfileManager.NotificationType.Warning);
        }

        /// <summary>
        /// Expects text like "15 &lt;minutes word&gt;"; the localized minutes word is stripped
        /// before parsing, and any other text throws FormatException.
        /// </summary>
        public void DoNotShowAutoLoginFor(string durationString)
        {
            // For example, if the minutes word in the resource is "minuten", input "15 minuten" is
            // lowered, the word removed and trimmed, and parses to 15.
            int minutes = int.Parse(durationString.ToLower().Replace(DorneVex.Properties.Resources.format_text_minutes, "").Trim());
            // Suppresses not-logged login prompts until now plus the parsed minutes.
            postPonedLoginTill = DateTime.Now.AddMinutes(minutes);
        }

        /// <summary>
        /// Not cached; every read asks the accounts helper for the current user's full name.
        /// </summary>
        public string userName
        {
            get
            {
                return TeldaVik.Utils.WMI.WindowsAccounts.getCurrentUserFullname();
            }
        }

        /// <summary>
        /// Throttles login prompts to one per 10 s window, or suppresses them until a postponed
        /// time. It does nothing in Windows-account or start-as-child mode, or while a login dialog
        /// is open.
        /// </summary>
        private void Filter_OnNotLogged(object sender, NotLoggedEventArgs e)
        {
            // In Windows-account or start-as-child mode login is automatic, so no prompt is
            // raised.
            if (_profileManager.IsWindowsAccountMode || _profileManager.StartAsChild)
                return;

            // For example, events at 0 s, 3 s and 11 s: the first prompts and blocks until 10 s,
            // the second is dropped, and the third prompts again.
            if (postPonedLoginTill <= DateTime.Now)
            {
                postPonedLoginTill = DateTime.Now.AddSeconds(10);
            }
            else
            {
                return;
            }

            // The dialog check comes after the window was reset, so an event blocked by an open
            // dialog still starts a new 10-second window.
            if (childLoginObj != null || parentLoginObj != null)
                return;

            // Sets the named per-user event that createLoginWatcher waits on, so the prompt is
            // opened by the watcher thread rather than on this filter thread.
            EventWaitHandle fireLoginEvent = new EventWaitHandle(false, EventResetMode.ManualReset, TeldaVik.Utils.WMI.WindowsAccounts.getCurrentUserFullname() + "##teldavik.net.ui.firelogin");
            fireLoginEvent.Set();
        }

        /// <summary>
        /// After every profile storage load or save the browser service is started or re-activated
        /// with the configured browser.
        /// </summary>
        private void _profileManager_OnProfileManagerStorageOperation(object? sender, ProfileManagerStorageOperationEventArgs e)
        {
            startBrowserService(_profileManager.browserExtension);
        }


        private void SurfTimeWatcher_OnSurfTimeChanged(object? sender, SurfTimeChangedEventArgs e)
        {
            lock (formatedAvailLock)
            {
                // With restrictions on, the TimeSpan text is stored; for example 1 h 5 min gives
                // "01:05:00".
                if (_profileManager.useSurftimeRestrictions)
                {
                    formatedAvailString = e.timespan.ToString();
                }
                else
                {
                    // Empty text makes the tooltip builders use the format without surf time.
                    formatedAvailString = "";
                }
            }
        }

        private void SurfTimeWatcher_OnSurfTimeExhaused(object? sender, SurfTimeExhausedEventArgs e)
        {
            // On expiry the profile is logged out before the message box; ServiceNotification
            // shows the box even with no owner window.
            if (e.type == ExpirationWarnType.ExhausedMessage)
            {
                ShowSurftimeTooltip(true);
                _profileManager.Logout();
                MessageBox.Show((IWin32Window?)null,
                                      DorneVex.Properties.Resources.surftime_contingent_exhaused,
                                      DorneVex.Properties.Resources.surftime,
                                      MessageBoxButtons.OK,
                                      MessageBoxIcon.Error,
                                      MessageBoxDefaultButton.Button1,
                                      MessageBoxOptions.ServiceNotification);
            }
            else
            {
                // A warning, as opposed to exhaustion, first asks the paired manager to extend the
                // time and then shows the will-expire notice.
                if (JpmIsActive())
                {
                    _jpmUiManager.JpmTryToExtendSurfTime();
                }

                ShowSurftimeTooltip(false);
            }
        }

        /// <summary>
        /// Sends only the changed domain's definition to the extension, not the full list.
        /// </summary>
        private void AgeXmlManager_OnAgeDeXmlEvent(object? sender, AgeDeXmlEventArgs e)
        {
            SendAgeDeXmlList(e.domain);
        }




        private void _filterManager_OnBrowserNotAllowed(object? sender, BrowserNotAllowedEventArgs e)
        {
            // When the filter asks for an extension check, the installer is requested with default
            // status instead of the deny dialog.
            if (e.CheckExtensionInstallation)
            {
                ShowBrowserExtensionInstaller(false, false);
            }
            else if (BrowserNameHelper.isBrowerName(e.ProcessName, _profileManager.browserExtension))
                if (isBrowserDenyMessageAvailiable == false)
                {
                    // The deny tooltip and wizard appear only for the configured browser's process
                    // name and only while the flag is still false.
                    ShowBlockingTooltip(DorneVex.Properties.Resources.tt_title_browser_not_allowed, DorneVex.Properties.Resources.tt_msg_browser_not_allowed, ProfileManager.NotificationType.System);
                    isBrowserDenyMessageAvailiable = true;
                    DorneVex.UI.frmBrowserNotAllowed wizard = new DorneVex.UI.frmBrowserNotAllowed(this, e.ProcessName);
                    // ShowDialog blocks the thread that raised the event until the wizard is
                    // closed.
                    wizard.ShowDialog();
                }
        }

        private void _filterManager_OnBrowserAwaitingExtension(object? sender, BrowserAwaitingExtensionEventArgs e)
        {
        }
        /// <summary>
        /// Bare and www-prefixed domains get de-duplicated System notices. IPs and deeper subdomains
        /// always get a Warning notice, which is hidden when notifications are set to System.
        /// </summary>
        private void _filterManager_OnBlockingEvent(object? sender, BlockingEventArgs e)
        {
            string[] subDomains = e.domain.Split('.');


            // The IP test runs first, so a dotted IPv4 address never reaches the part-count test.
            if (TeldaVik.Utils.IpAdress.IsIpAdress(e.domain))
            {
                ShowBlockingTooltip(DorneVex.Properties.Resources.tt_title_page_blocked, e.domain, ProfileManager.NotificationType.Warning);
            }
            else if (subDomains.Length == 2 || (subDomains.Length == 3 && subDomains[0] == "www"))
            {
                // Both browser checks read BrowserExtensionServiceInstance directly, so they rely
                // on the service having been started in the constructor.
                if (_profileManager.browserExtension == BrowserKind.Chrome)
                {
                    // Until the extension has connected, Google (Chrome) and Google/Microsoft
                    // (Edge) hits on bare domains are silently dropped.
                    if (BrowserExtensionServiceInstance.browserConnectionStatus == BrowserConnectionStatus.Undefined)
                    {
                        // Google Autocomplete
                        if (e.domain.ToLower().Contains("google"))
                        {
                            return;
                        }
                    }
                }

                if (_profileManager.browserExtension == BrowserKind.EdgeChromeBased)
                {
                    if (BrowserExtensionServiceInstance.browserConnectionStatus == BrowserConnectionStatus.Undefined)
                    {
                        // Google Autocomplete
                        if (e.domain.ToLower().Contains("google") || e.domain.ToLower().Contains("microsoft"))
                        {
                            return;
                        }
                    }
                }

                // A domain already in the list is announced only once until the next profile
                // change clears it.
                if (_blockedSites.Contains(e.domain))
                {
                    return;
                }

                // Keeps about 30 of the most recent domains; with ">" the list reaches 32 before
                // trimming starts. It is cleared on each profile change, so notices repeat after a
                // re-login.
                if (_blockedSites.Count > _blockedSitesRingBufferSize)
                {
                    _blockedSites.RemoveAt(0);
                }
                _blockedSites.Add(e.domain);
                ShowBlockingTooltip(DorneVex.Properties.Resources.tt_title_page_blocked, e.domain, ProfileManager.NotificationType.System);
            }
            else
            {
                ShowBlockingTooltip(DorneVex.Properties.Resources.tt_title_page_blocked, e.domain, ProfileManager.NotificationType.Warning);
            }
        }

        /// <summary>
        /// Returns the Active Directory domain name. It returns an empty string when the machine is
        /// not joined to a domain or the lookup throws for any other reason.
        /// </summary>
        protected string findDomainForLoggedUser()
        {
            string domain = "";
            try
            {
                Domain loginInfo = Domain.GetCurrentDomain();
                if (loginInfo != null)
                {
                    domain = loginInfo.Name;
                }

            }
            catch (System.Exception) { }
            return domain;
        }

        /// <summary>
        /// Creates the "TeldaVik" event source once; creating a source needs administrative rights.
        /// </summary>
        protected EventLog getLogger()
        {
            // The EventLog object is created once, while Source and Log are assigned again on
            // every call.
            if (_log == null)
            {
                _log = new EventLog();

                // The source is created only when missing; after that the check finds it and
                // creation is skipped.
                if (!EventLog.SourceExists("TeldaVik"))
                {
                    EventLog.CreateEventSource("TeldaVik", "TeldaVik");
                }

            }
            _log.Source = "TeldaVik";
            _log.Log = "TeldaVik";
            return _log;
        }

        private void _profileManager_OnSilentModeChangedEvent(object? sender, TeldaVik.Profile.SilentModeChangedEventArgs e)
        {
            // Silent mode hides the tray icon and leaves the menu and handlers as they are.
            _trayIcon.Visible = !e.Mode;
        }


        /// <summary>
        /// After onReady, only a confirmed first-run setup (true) continues: it forces parent
        /// login, opens the dashboard, and saves and auto-logs in on OK.
        /// </summary>
        public void run()
        {
            // onReady also builds the tray icon and starts the managers, except when setup is
            // cancelled.
            bool init = onReady();


            if (init)
            {
                TeldaVik.Profile.ProfileManager profileManager = TeldaVik.Profile.ProfileManager.getInstance();
                // "80e1f830-45c0-4a69-8ac8-94824ed10e47" is possible default
                profileManager.parentLoginForce("80e1f830-45c0-4a69-8ac8-94824ed10e47" );

                // When the forced login did not reach parent mode, the parent login dialog is
                // shown; a second failure ends run without showing the dashboard.
                if (profileManager.CurrentProfile.isParentMode == false)
                {
                    DorneVex.UI.frmParentLogin wizard = new DorneVex.UI.frmParentLogin(false);
                    wizard.ShowDialog();
                    if (profileManager.CurrentProfile.isParentMode == false)
                    {
                        return;
                    }
                }
                // Stored in GlobalSettings so the help and portal helpers can clear its TopMost
                // flag while it is open.
                GlobalSettings = new DorneVex.UI.frmDashboard(false);
                DialogResult result = GlobalSettings.ShowDialog();

                // Only OK saves pending changes and performs the automatic login; any other result
                // leaves the session as it is.
                if (result == DialogResult.OK)
                {
                    if (profileManager.isDirty)
                    {
                        profileManager.saveToStorage();
                    }
                    _profileManager.AutoLogin(true);
                }

            }
        }
        public DorneVex.UI.frmDashboard? GlobalSettings { get; set; }

        protected void start()
        {
            // Deletes the current user's StartupApproved values for this app in both the Run and
            // Run32 keys, removing any autostart state recorded there.
            deleteAutostartProtection();

            // The login watcher starts before the managers, so named login requests can already be
            // received while storage loads.
            createLoginWatcher();

            _profileManager?.start();
            TeldaVik.Storage.StorageManager.getInstance().loadFromStorage();
            // The filter is initialized last, after profiles and storage have been loaded.
            _filterManager?.init();
        }

        /// <summary>
        /// Named events let other processes trigger a login prompt for this user, or an uninstall,
        /// in this running instance.
        /// </summary>
        protected void createLoginWatcher()
        {
            string userName;

            // The full user name makes the login event per user; the same name is used by
            // Filter_OnNotLogged when setting the event.
            userName = TeldaVik.Utils.WMI.WindowsAccounts.getCurrentUserFullname();

            _stopLoginWatcherEvent = new ManualResetEvent(false);
            _fireLoginEvent = new EventWaitHandle(false, EventResetMode.ManualReset, userName + "##teldavik.net.ui.firelogin");
            // The uninstall event name is fixed and not per user, so any process using that name
            // reaches this instance.
            _fireUninstallEvent = new EventWaitHandle(false, EventResetMode.ManualReset, "teldavik.net.ui.fireuninstall.9152649102123");

            threadLogin = new Thread(loginWatcherThread); // kick off a thread
            // A background thread does not keep the process alive at exit.
            threadLogin.IsBackground = true;
            threadLogin.Start();

        }

        /// <summary>
        /// Runs on a background thread and exits on the stop event or any exception. Login handlers
        /// are called directly on this thread, not marshalled, so the dialogs they open run here.
        /// </summary>
        private void loginWatcherThread()
        {
            // WaitAny returns the lowest signalled index, so a stop request wins over pending
            // login or uninstall signals.
            WaitHandle[] handles = new WaitHandle[3] { _stopLoginWatcherEvent, _fireLoginEvent, _fireUninstallEvent };
            // The loop ends only on the stop event or on an exception.
            bool keepActive = true;

            while (keepActive)
            {
                try
                {
                    int idx = WaitHandle.WaitAny(handles);

                    if (idx == 0)
                    {
                        keepActive = false;
                    }
                    else if (idx == 1)
                    {
                        // Manual-reset events must be reset by hand, otherwise WaitAny would
                        // return the same index again at once.
                        _fireLoginEvent.Reset();
                        // In Windows-account mode a parent sees a hint to use the tray icon and a
                        // child gets the parent login. Otherwise a logged-in profile sees the hint
                        // and the child login runs next.
                        if (_profileManager.IsWindowsAccountMode)
                        {
                            if (_profileManager.CurrentProfile.isParentMode)
                            {
                                System.Windows.Forms.MessageBox.Show(DorneVex.Properties.Resources.DBLCLK_MessageHintToTrayIcon, DorneVex.Properties.Resources.mb_dialog_title, System.Windows.Forms.MessageBoxButtons.OK);
                            }
                            else
                            {
                                mnuLoginAdmin(this, new EventArgs());
                            }
                        }
                        else
                        {
                            if (!_profileManager.CurrentProfile.isLoggedOut)
                            {
                                System.Windows.Forms.MessageBox.Show(DorneVex.Properties.Resources.DBLCLK_MessageHintToTrayIcon, DorneVex.Properties.Resources.mb_dialog_title, System.Windows.Forms.MessageBoxButtons.OK);
                            }
                            // mnuLoginChild resets the login event itself when a dialog is already
                            // open and returns.
                            mnuLoginChild(this, new EventArgs());
                        }
                    }
                    else if (idx == 2)
                    {
                        // Reset first, so a new uninstall signal set while the flow runs is seen
                        // on the next wait.
                        _fireUninstallEvent.Reset();
                        ProcessUninstall();
                    }

                }
                catch
                {
                    // Any exception, including one thrown by a dialog handler, ends the thread;
                    // named login and uninstall signals are not handled after that.
                    keepActive = false;
                }
            }
        }

        /// <summary>
        /// Called from the watcher thread, where SyncContext is non-null, so the uninstall flow is
        /// posted to the UI thread.
        /// </summary>
        protected void ProcessUninstall()
        {
            if (SyncContext != null)
            {
                SyncContext.Post(state => ProcessUninstallLoginInternal(), null);
            }
            else
            {
                ProcessUninstallLoginInternal();
            }
        }

        /// <summary>
        /// Blocks for 2 s first to let processes settle. More than one process with this name means
        /// another session's instance is running, and uninstall is refused. Native hosts still
        /// running force a retry/cancel loop until they are gone or the user cancels.
        /// </summary>
        public static bool PreCheckProcessDependenciesForUninstall()
        {
            Thread.Sleep(2000);
            // Native host processes are listed once here and again on each Retry.
            Process[] processesByName = Process.GetProcessesByName(@"DorneVexNativeHost");
            // The count includes this process itself, so exactly one means no other instance is
            // running.
            Process?[] processesByNameLogin = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);


            if (processesByNameLogin.Length > 1)
            {
                System.Windows.Forms.MessageBox.Show(DorneVex.Properties.Resources.dialog_deinstall_msg, DorneVex.Properties.Resources.mb_dialog_title_deinstallation, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                // The cancel event tells the waiting uninstaller to stop.
                EventWaitHandle ewh = new EventWaitHandle(false, EventResetMode.ManualReset, "teldavik.net.ui.uninstall.cancel");
                ewh.Set();
                return false;
            }

            if (processesByName.Length != 0)
            {

                // Loops until no native host remains or the user chooses Cancel.
                while (processesByName.Length != 0)
                {
                    DialogResult result = MessageBox.Show(DorneVex.Properties.Resources.dialog_deinstall_msg_browser, DorneVex.Properties.Resources.mb_dialog_title_deinstallation, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);

                    if (result == DialogResult.Cancel)
                    {
                        EventWaitHandle ewh = new EventWaitHandle(false, EventResetMode.ManualReset, "teldavik.net.ui.uninstall.cancel");
                        ewh.Set();
                        return false;
                    }
                    else if (result == DialogResult.Retry)
                    {
                        processesByName = Process.GetProcessesByName(@"DorneVexNativeHost");
                    }
                }
            }

            // Reached only with a single instance and no native host left.
            return true;
        }

        /// <summary>
        /// Uninstall needs a parent: a parent session confirms at once, otherwise a parent login
        /// must succeed. The result is signalled to the uninstaller through named events.
        /// </summary>
        protected void ProcessUninstallLoginInternal()
        {
            if (PreCheckProcessDependenciesForUninstall() == false)
            {
                return;
            }

            // A parent session confirms at once and then runs the quit path.
            if (_profileManager.CurrentProfile.isParentMode)
            {
                EventWaitHandle ewh = new EventWaitHandle(false, EventResetMode.ManualReset, "teldavik.net.ui.uninstall.confirm");
                ewh.Set();
                mnuQuit(this, new EventArgs());
            }
            else
            {
                // With a parent login already open, nothing is signalled, so the uninstaller gets
                // no answer from this request.
                if (parentLoginObj != null)
                    return;

                parentLoginObj = new DorneVex.UI.frmParentLogin(true);
                DialogResult result = parentLoginObj.ShowDialog();
                parentLoginObj = null;
                // Only Cancel and OK signal anything; other dialog results send neither event.
                if (result == DialogResult.Cancel)
                {
                    EventWaitHandle ewh = new EventWaitHandle(false, EventResetMode.ManualReset, "teldavik.net.ui.uninstall.cancel");
                    ewh.Set();
                }
                if (result == DialogResult.OK)
                {
                    EventWaitHandle ewh = new EventWaitHandle(false, EventResetMode.ManualReset, "teldavik.net.ui.uninstall.confirm");
                    ewh.Set();
                    mnuQuit(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Program.restartOrExit(forceExit: true) runs last, after the services and the filter have
        /// been stopped.
        /// </summary>
        protected override void ExitThreadCore()
        {
            // The extension service stops first, before the main form is closed and the filter is
            // deinitialized.
            BrowserExtensionServiceInstance?.Stop();
            if (MainForm != null)
            {
                // Mono's ApplicationContext, unlike .NET's, keeps its HandleDestroyed handler when
                // it calls ExitThreadCore, so closing the form as MainForm would come back here
                // without end.
                Form mainForm = MainForm;
                MainForm = null;
                mainForm.Close();
            }
            // Storage is saved after the filter has been deinitialized.
            _filterManager?.deinit();
            TeldaVik.Storage.StorageManager.getInstance().saveToStorage();

            // The JPM sync thread is stopped only if the UI manager was created at startup.
            if (_jpmUiManager != null)
            {
                _jpmUiManager.stopSyncThread();
            }

            Program.restartOrExit(forceExit: true);
        }



        private void deleteRegKeysCurrentUser(string path, string valueName)
        {
            try
            {
                // Opened writable so the value can be deleted; the key is disposed by the using
                // block.
                using (RegistryKey ?startupApprovedKey = Registry.CurrentUser.OpenSubKey(path, true))
                {
                    // A missing key returns quietly. A missing value makes DeleteValue throw, and
                    // that exception is swallowed below.
                    if (startupApprovedKey == null)
                    {
                        return;
                    }

                    startupApprovedKey.DeleteValue(valueName);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Removes the app's entry from both StartupApproved subkeys of the current user.
        /// </summary>
        private void deleteAutostartProtection()
        {
            deleteRegKeysCurrentUser(@"Software\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\Run", "DorneVex");
            deleteRegKeysCurrentUser(@"Software\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\Run32", "DorneVex");
        }

        public void ShowNoAutostartWarning()
        {
        }



        /// <summary>
        /// Returns null before the constructor has stored the instance.
        /// </summary>
        public static AppController? getInstance()
        {
            return _appController;
        }

        /// <summary>
        /// True only after a quit path has started.
        /// </summary>
        public bool canClose
        {
            get { return _canClose;  }
        }

        /// <summary>
        /// _currentMenuMode is what adoptToMenuMode applies, and _lastMenuMode is the single saved
        /// mode used by rollbackMenuMode.
        /// </summary>
        MenuModeType _currentMenuMode = MenuModeType.UndefinedMode;
        MenuModeType _lastMenuMode = MenuModeType.UndefinedMode;


        /// <summary>
        /// A single-level stack: only one previous mode is remembered, so nested pushes lose the
        /// outer one, and UndefinedMode is never saved as the previous mode.
        /// </summary>
        private void pushMenuMode(MenuModeType newMode) {
            // For example, from ChildMode a push of OtherModalDlg saves ChildMode. A second push
            // of ParentLoginDlg saves OtherModalDlg, so one rollback returns to OtherModalDlg.
            if (_currentMenuMode != MenuModeType.UndefinedMode)
                 _lastMenuMode = _currentMenuMode;

            _currentMenuMode = newMode;

            // Item states are applied at once, so the menu matches the new mode before any dialog
            // opens.
            adoptToMenuMode();
        }

        /// <summary>
        /// After one rollback the saved mode is cleared, so a second rollback keeps the current
        /// mode.
        /// </summary>
        private void rollbackMenuMode()
        {
            // For example, with ChildMode saved, the rollback makes ChildMode current and clears
            // the saved value.
            if (_lastMenuMode != MenuModeType.UndefinedMode)
            { 
                _currentMenuMode = _lastMenuMode;
                _lastMenuMode = MenuModeType.UndefinedMode;
            }

            // Item states are reapplied even when nothing was saved.
            adoptToMenuMode();
        }

        /// <summary>
        /// mode controls whether all manager items are visible and whether sync is enabled.
        /// Messenger, time and whitelisting are enabled only for a child profile.
        /// </summary>
        private void adoptJPM_MenuMode(bool mode, bool isChild)
        {
            _mnuJpmSyncDownload.Enabled = mode;
            _mnuJpmSyncDownload.Visible = mode;
            _mnuJpmMessenger.Enabled = isChild;
            _mnuJpmMessenger.Visible = mode;
            _mnuJpmTimeExpire.Enabled = isChild;
            _mnuJpmTimeExpire.Visible = mode;
            _mnuJpmRequestUrlWhitelisting.Enabled = isChild;
            _mnuJpmRequestUrlWhitelisting.Visible = mode;

            _mnuJpmMenu.Visible = mode;
            _mnuJpmDivider.Visible = mode;

        }
        /// <summary>
        /// All manager items are disabled first, then re-enabled per pairing and child state.
        /// Surf-time extension is always hidden.
        /// </summary>
        private void adoptToMenuMode()
        {
            // Manager items start disabled in every mode; adoptJPM_MenuMode re-enables them at the
            // end.
            _mnuJpmMessenger.Enabled = false;
            _mnuJpmSyncDownload.Enabled = false;
            _mnuJpmTimeExpire.Enabled = false;
            _mnuJpmRequestUrlWhitelisting.Enabled = false;

            switch ( _currentMenuMode )
            {
                // UndefinedMode leaves the standard items as they are; only the manager and
                // surf-time items are updated.
                case MenuModeType.UndefinedMode:
                    break;
                case MenuModeType.LogoutMode: 
                    {
                        // Logged out: both logins, settings, about and accessibility are
                        // available, while quit and logout are disabled.
                        _logAdminItem.Enabled = true;
                        _logChildItem.Enabled = true;
                        _quitItem.Enabled = false;
                        _settingsItem.Enabled = true;
                        _aboutItem.Enabled = true;
                        _accessItem.Enabled = true;

                        _logoutItem.Enabled = false;

                        _browserExtInstallStart.Visible = false;
                        _browserExtInstallCancel.Visible = false;
                    }
                    break;
                case MenuModeType.ParentMode: 
                    { 
                        // Parent: the only mode in which quit is enabled; parent login is disabled
                        // because it is already active.
                        _logAdminItem.Enabled = false;
                        _logChildItem.Enabled = true;
                        _quitItem.Enabled = true;
                        _settingsItem.Enabled = true;
                        _logoutItem.Enabled = true;
                        _aboutItem.Enabled = true;
                        _accessItem.Enabled = true;
                      
                        _browserExtInstallStart.Visible = false;
                        _browserExtInstallCancel.Visible = false;

                    }
                    break;
                case MenuModeType.ChildMode: 
                    {
                        // Child: the install item is visible and enabled when a browser extension
                        // is configured; the cancel item is hidden.
                        _logAdminItem.Enabled = true;
                        _logChildItem.Enabled = true;
                        _quitItem.Enabled = false;
                        _settingsItem.Enabled = true;
                        _logoutItem.Enabled = true;
                        _aboutItem.Enabled = true;
                        _accessItem.Enabled = true;

                        if (_profileManager.browserExtension != BrowserKind.None)
                        {
                            _browserExtInstallStart.Visible = true;
                            _browserExtInstallCancel.Visible = false;
                            _browserExtInstallStart.Enabled = true;
                            _browserExtInstallCancel.Enabled = false;
                        }
                        else
                        {
                            _browserExtInstallStart.Visible = false;
                            _browserExtInstallCancel.Visible = false;
                        }
                     }
                    break;
                case MenuModeType.InstallMode: 
                    {
                        // Install mode shows both install items but leaves cancel disabled, and it
                        // disables logout, about and accessibility.
                        _logAdminItem.Enabled = true;
                        _logChildItem.Enabled = true;
                        _quitItem.Enabled = false;
                        _settingsItem.Enabled = true;
                        _logoutItem.Enabled = false;
                        _aboutItem.Enabled = false;
                        _accessItem.Enabled = false;
                        
                        if (_profileManager.browserExtension != BrowserKind.None)
                        {
                            _browserExtInstallStart.Visible = true;
                            _browserExtInstallCancel.Visible = true;
                            _browserExtInstallStart.Enabled = true;
                            _browserExtInstallCancel.Enabled = false;
                        }
                        else
                        {
                            _browserExtInstallStart.Visible = false;
                            _browserExtInstallCancel.Visible = false;
                        }

                         break;
                    }
                default: // ParentLoginDlg|ChildLoginDlg|DashboardModalDlg|OtherModalDlg
                    {
                        // Any dialog mode disables every standard item and hides the install
                        // items.
                        _logAdminItem.Enabled = false;
                        _logChildItem.Enabled = false;
                        _quitItem.Enabled = false;
                        _settingsItem.Enabled = false;
                        _logoutItem.Enabled = false;
                        _aboutItem.Enabled = false;
                        _accessItem.Enabled = false;
                        _browserExtInstallStart.Visible = false;
                        _browserExtInstallCancel.Visible = false;
                      break;
                    }
            }

            // CurrentProfile is dereferenced here, so a profile must exist whenever a mode is
            // applied.
            adoptJPM_MenuMode(_profileManager.hasJpmPairing, _profileManager.CurrentProfile.isChild);

            _addSurfTimeItem.Visible = false;
            _addSurfTimeItem.Enabled = false;
        }

        /// <summary>
        /// A persisted non-connected status triggers one replay per process run
        /// (persistentInstallFired), then returns without the normal login handling for that
        /// change.
        /// </summary>
        protected void _profileManager_OnProfileChangedEvent(object? sender, TeldaVik.Profile.ProfileChangedEventArgs e)
        {
            bool bIsInstallMode = false;

            // Cleared on every profile change, so blocked-site notices repeat for the new profile.
            _blockedSites?.Clear();

            // Decides from the persisted status whether an interrupted installation has to be
            // resumed.
            switch (this._profileManager.persistentBrowserConnectionStatus)
            {
                case TeldaVik.BrowserExtension.BrowserConnectionStatus.ConnectionEstablished:
                    {
                        bIsInstallMode = false;
                        break;
                    }
                case TeldaVik.BrowserExtension.BrowserConnectionStatus.CurrentlyNotAllowedToCommunicate:
                    {
                        bIsInstallMode = false;
                        break;
                    }
                default:
                    {
                        // Any persisted status other than ConnectionEstablished, CurrentlyNotAllowedToCommunicate or Undefined counts
                        // as an interrupted install.
                        bIsInstallMode = this._profileManager.persistentBrowserConnectionStatus != BrowserConnectionStatus.Undefined;
                        break;
                    }
            }


            if (bIsInstallMode)
            {
                if (persistentInstallFired == false)
                {
                    persistentInstallFired = true;

                    // A persisted Installing status restarts the installation through the menu
                    // action; any other broken status is replayed into the status handler.
                    if (this._profileManager.persistentBrowserConnectionStatus == BrowserConnectionStatus.Installing)
                    {
                        mnuExtInstallStart(this, new EventArgs());
                    }
                    else
                    {
                        BrowserExtensionService_OnBrowserConnectionStatusChanged(this, new BrowserConnectionBrokenEventArgs(this._profileManager.persistentBrowserConnectionStatus));
                    }
                    return;
                }
            }

            // A profile that needs the extension: with a live connection the flag is cleared and
            // saved and any installer is cancelled; otherwise the installer is forced for this
            // profile and handling stops.
            if (e.Profile.needExtensionInstallation || e.Profile.needExtensionInstallationInitial)
            {
                bool doInstall = true;
                if (BrowserExtensionServiceInstance != null)
                {
                    if (BrowserExtensionServiceInstance.browserConnectionStatus == BrowserConnectionStatus.ConnectionEstablished)
                    {
                        doInstall = false;
                        e.Profile.needExtensionInstallation = false;
                        this._profileManager.isDirty = true;
                        this._profileManager.saveToStorage();
                        ShowBrowserExtensionInstaller(true, false);
                    }
                }
                if (doInstall)
                {
                    // forceInstall with the profile UUID runs the installer directly and records
                    // which profile to finalize when the connection arrives.
                    ShowBrowserExtensionInstaller(false, true, _browserConnectionStatus, e.Profile.UUID);
                    return;
                }
            }

            // Queried on each profile change; the result chooses between the update prompts and
            // the install-mode path below.
            bool updateAvailable = _updateService.hasUpdates(typeof(AppController).Assembly);


            if (e.ParentMode)
            {
                // Entering parent mode first cancels any installer dialog, using the cancel path
                // without a status.
                ShowBrowserExtensionInstaller(true, false);
                pushMenuMode(MenuModeType.ParentMode);
                SendCurrentProfile(e.Profile);
                SetLoginTooltip(e.Profile, ProfileManager.NotificationType.System, DorneVex.Properties.Resources.tt_login_parent);
                if (updateAvailable)
                {
                    if (_updateService.Info.hasUpdate)
                    {
                        // OK opens the update link in the browser; Cancel silences the update
                        // notice until the next check.
                        if (MessageBox.Show(_updateService.Info.messageParent, DorneVex.Properties.Resources.mb_title_update_availiable, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK)
                        {
                            CallDownloadUrl(_updateService.Info.updateLink);
                        }
                        else
                        {
                            _updateService.updateSilentTillNextCheck();
                        }
                    }
                }
            }
            else if ( e.Profile.isLoggedOut)
            {
                // Logging out puts the menu in logout mode before the caches are cleared and the
                // profile is sent.
                pushMenuMode(MenuModeType.LogoutMode);
                // The Always strategy clears caches on every logout, whereas ChildToChildOnly
                // clears them below on a child login.
                if (_profileManager.BrowserCacheDestroyingStrategy == ProfileManager.BrowserCacheDestroyingStrategyType.Always)
                {
                    ClearCacheAllBrowsers();
                }
                SendCurrentProfile(e.Profile);
                SetLoginTooltip(e.Profile, ProfileManager.NotificationType.System, DorneVex.Properties.Resources.tt_login_logout_symbol);
            }
            else
            {
                // The install-mode branch is taken only when no update is available; with an
                // update the child path runs instead.
                if (e.Profile.profileManager.IsInstallMode == true && updateAvailable == false)
                {
                    pushMenuMode(MenuModeType.InstallMode);

                    SetLoginTooltip(e.Profile, ProfileManager.NotificationType.System, DorneVex.Properties.Resources.tt_login_installation);
                }
                else
                {
                    if (updateAvailable)
                    {
                        if (_updateService.Info.hasUpdate)
                        {
                            // The child's update notice is modal and is shown before the child
                            // menu mode is set.
                            DorneVex.UI.frmUpdateMessageChild? updateMessage = new DorneVex.UI.frmUpdateMessageChild();

                            updateMessage.ShowDialog();
                        }
                    }

                    pushMenuMode(MenuModeType.ChildMode);

                    // Without restrictions any stale surf-time text is dropped, so the tooltip
                    // uses the format without it.
                    if (_profileManager.useSurftimeRestrictions == false)
                    {
                        lock (formatedAvailLock)
                        {
                            formatedAvailString = "";
                        }
                    }

                    // An age of -1 marks an uninitialized profile (login aborted); only the
                    // tooltip is updated and the cache is not cleared.
                    if (e.Profile.age == TeldaVik.Profile.Profile.AgeDefinition.FromYearNone)    // Not initialized i.e. error case, login to profile was aborted or is aborting currently
                    {
                        // The profile is still sent, so the extension receives age 0 instead of
                        // -1.
                        SendCurrentProfile(e.Profile);

                        SetLoginTooltip(e.Profile, ProfileManager.NotificationType.System, DorneVex.Properties.Resources.tt_login_logout_symbol);
                    }
                    else
                    {
                        // ChildToChildOnly clears browser caches on each initialized child login.
                        if (_profileManager.BrowserCacheDestroyingStrategy == ProfileManager.BrowserCacheDestroyingStrategyType.ChildToChildOnly)
                        {
                            ClearCacheAllBrowsers();
                        }

                        // Resets the postponement so that a later not-logged event can prompt
                        // right away.
                        postPonedLoginTill = DateTime.Now;

                        SendCurrentProfile(e.Profile);

                        lock (formatedAvailLock)
                        {
                            string browserInfo = "";
                            if (_profileManager.browserExtension != TeldaVik.BrowserExtension.BrowserKind.None)
                            {
                                lock (formatedBrowserLock)
                                {
                                    // Here browserInfo uses the enum name, whereas the connection
                                    // handler uses the profile manager's display name.
                                    browserInfo = _profileManager.browserExtension.ToString() + formatedBrowserString;
                                }
                                formatedAvailString = formatedAvailString.Trim();
                                // Event may be lost ...
                                if (_browserConnectionStatus != BrowserConnectionStatus.ConnectionEstablished && _browserConnectionStatus != BrowserConnectionStatus.Undefined)
                                {
                                    // Replays a status that is neither established nor undefined,
                                    // so the new profile gets the broken-connection handling. This
                                    // re-enters the status handler while formatedAvailLock is
                                    // held, which works because C# locks are re-entrant on the
                                    // same thread.
                                    BrowserExtensionService_OnBrowserConnectionStatusChanged(this, new BrowserConnectionBrokenEventArgs(_browserConnectionStatus));
                                }

                            }

                            // With surf time, the format gets name, age, time and browser info;
                            // the balloon is suppressed through the final true.
                            if (formatedAvailString != "")
                            {
                                SetLoginTooltip(e.Profile, ProfileManager.NotificationType.System,
                                                string.Format(DorneVex.Properties.Resources.tt_login_child
                                                                  , _profileManager.CurrentProfile?.loginName
                                                                  , _profileManager.CurrentProfile.ageAsInt
                                                                  , formatedAvailString
                                                                  , browserInfo
                                                  ).Replace("\\n", Environment.NewLine), true);
                            }
                            else
                            {
                                // Without surf time, the format gets only name, age and browser
                                // info.
                                SetLoginTooltip(e.Profile, ProfileManager.NotificationType.System,
                                                string.Format( DorneVex.Properties.Resources.tt_login_child1, _profileManager.CurrentProfile?.loginName
                                                                  , _profileManager.CurrentProfile.ageAsInt
                                                                  , browserInfo
                                                  ).Replace("\\n", Environment.NewLine), true);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the cache of every installed browser among the three, regardless of which one is
        /// configured.
        /// </summary>
        private void ClearCacheAllBrowsers()
        {

            BrowserInstallationChecker installChecker = BrowserInstallationChecker.getInstance();

            if (installChecker.isChromeInstalled)
            {
                TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().clearCache();
            }
            if (installChecker.isFirefoxInstalled)
            {
                TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().clearCache();
            }
            if (installChecker.isEdgeChromiumInstalled)
            {
                TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().clearCache();
            }
        }

        #region NOTIFY ICON

        protected void refreshMenuTitle()
        {
            // Before setupTrayIcon the items are null; the debug item serves as the marker that
            // all of them exist.
            if (_debugDashboardItem == null)
                return;


            // Each item takes its text from the resource class, which follows the culture just
            // set.
            _debugDashboardItem.Text = DorneVex.Properties.Resources.mnu_deb_dashboard;
            _settingsItem.Text = DorneVex.Properties.Resources.mnu_settings;
            _logAdminItem.Text = DorneVex.Properties.Resources.mnu_parent_login;
            _logChildItem.Text = DorneVex.Properties.Resources.mnu_child_login;
            _logoutItem.Text = DorneVex.Properties.Resources.mnu_logout;
            _addSurfTimeItem.Text = DorneVex.Properties.Resources.mnu_extend_surftime;
            _quitItem.Text = DorneVex.Properties.Resources.mnu_quit;
            _aboutItem.Text = DorneVex.Properties.Resources.mnu_about;
            _accessItem.Text = DorneVex.Properties.Resources.mnu_access;
            _browserExtInstallStart.Text = DorneVex.Properties.Resources.mnu_install_browserextention;
            _browserExtInstallCancel.Text = DorneVex.Properties.Resources.mnu_cancel_browserext_installation;
        }
        protected void setupTrayIcon()
        {
            // The debug item calls the same settings handler as the settings item.
            _debugDashboardItem = new MenuItem(DorneVex.Properties.Resources.mnu_deb_dashboard, mnuSettings);
            _settingsItem = new MenuItem(DorneVex.Properties.Resources.mnu_settings, mnuSettings);
            _logAdminItem = new MenuItem(DorneVex.Properties.Resources.mnu_parent_login, mnuLoginAdmin);
            _logChildItem = new MenuItem(DorneVex.Properties.Resources.mnu_child_login, mnuLoginChild);
            _logoutItem = new MenuItem(DorneVex.Properties.Resources.mnu_logout, mnuLogout);
            _addSurfTimeItem = new MenuItem(DorneVex.Properties.Resources.mnu_extend_surftime, mnuAdditionalSurfTime);
            _quitItem = new MenuItem(DorneVex.Properties.Resources.mnu_quit, mnuQuit);
            _aboutItem = new MenuItem(DorneVex.Properties.Resources.mnu_about, mnuAbout);
            _accessItem = new MenuItem(DorneVex.Properties.Resources.mnu_access, mnuAccess);

            // Manager items start hidden and disabled; adoptJPM_MenuMode shows them once a pairing
            // exists.
            _mnuJpmDivider = new MenuItem("-");
            _mnuJpmDivider.Visible = false;
            _mnuJpmMenu = new MenuItem("TeldaVikManager");
            _mnuJpmMenu.Visible = false;
            _mnuJpmMessenger = new MenuItem("Messenger", mnuJpmMessenger);
            _mnuJpmMessenger.Enabled = false;
            _mnuJpmMessenger.Visible = false;
            _mnuJpmSyncDownload = new MenuItem("Sync", mnuJpmSyncDownload);
            _mnuJpmSyncDownload.Enabled = false;
            _mnuJpmSyncDownload.Visible = false;
            _mnuJpmTimeExpire = new MenuItem("Zeitvorrat einlösen", mnuJpmTimeexpirationDlg);
            _mnuJpmTimeExpire.Enabled = false;
            _mnuJpmTimeExpire.Visible = false;

            _mnuJpmRequestUrlWhitelisting = new MenuItem("URL Freischaltung anfragen", mnuJpmRequestUrlWhitelisting);
            _mnuJpmRequestUrlWhitelisting.Enabled = false;
            _mnuJpmRequestUrlWhitelisting.Visible = false;



            // The four manager actions form a submenu under the JPM menu item.
            _mnuJpmMenu.MenuItems.Add(_mnuJpmMessenger);
            _mnuJpmMenu.MenuItems.Add(_mnuJpmTimeExpire);
            _mnuJpmMenu.MenuItems.Add(_mnuJpmRequestUrlWhitelisting);
            _mnuJpmMenu.MenuItems.Add(_mnuJpmSyncDownload);


            _browserExtInstallStart = new MenuItem(DorneVex.Properties.Resources.mnu_install_browserextention, mnuExtInstallStart);
            _browserExtInstallCancel = new MenuItem(DorneVex.Properties.Resources.mnu_cancel_browserext_installation, mnuExtInstallCancel);

            // The install items stay hidden until a child or install mode shows them.
            _browserExtInstallStart.Visible = false;
            _browserExtInstallCancel.Visible = false;


            _mnuDivider = new MenuItem("-");

            // Items appear top to bottom in this order.
            _contextMenu = new ContextMenu(new MenuItem[] {
                _settingsItem,
                _logAdminItem,
                _logChildItem,
                _browserExtInstallStart,
                _logoutItem,
                _mnuJpmDivider,
                _mnuJpmMenu,
                _mnuDivider,
                _quitItem,
                _aboutItem
            });

            // Name for screen readers
            _contextMenu.Name = DorneVex.Properties.Resources.teldavik_mainmenu_access_name;

            // Visible is set at creation, so the icon appears as soon as onReady builds it.
            _trayIcon = new NotifyIcon()
            {
                Text = DorneVex.Properties.Resources.tt_login_notyet,
                ContextMenu = _contextMenu,
                Visible = true,
                Icon = DorneVex.Properties.Resources.teldaVik
            };

            // The tooltip text is refreshed on mouse movement over the icon.
            _trayIcon.MouseMove += _trayIcon_MouseMove;

            // Allways display the Tray Icon
            TeldaVik.Utils.Utils.SystrayIconStreamAlwaysVisible.MarkAssemblyAlwaysVisible(System.Reflection.Assembly.GetExecutingAssembly());
        }

        private void _contextMenu_Popup(object? sender, EventArgs e)
        {
            if (_accessibilityHelper != null)
            {
                _accessibilityHelper.ClearScreenReaderCache();
            }
        }

        /// <summary>
        /// Updates the tooltip only for non-functional profiles; inside that block the
        /// isFunctional==true installation branch can never match.
        /// </summary>
        private void _trayIcon_MouseMove(object? sender, MouseEventArgs e)
        {
            lock (formatedAvailLock)
                lock (formatedBrowserLock)
                    if (_profileManager.CurrentProfile != null)
                        if ((_profileManager.CurrentProfile.isFunctional == false))
                        {
                            string browserInfo = _profileManager.browserExtension.ToString() + formatedBrowserString;

                            if (_profileManager.CurrentProfile.isParentMode)
                            {
                                _trayIcon.Text = string.Format( DorneVex.Properties.Resources.tt_login_parent );
                            }
                            else if ((_profileManager.CurrentProfile.isFunctional == true) && (_profileManager.CurrentProfile.loginName == "___install") )
                            {
                                _trayIcon.Text = string.Format(DorneVex.Properties.Resources.tt_login_installation);
                            }
                            else
                            {
                                _trayIcon.Text = string.Format(DorneVex.Properties.Resources.tt_login_child2
                                    , _profileManager.CurrentProfile?.loginName
                                    , _profileManager.CurrentProfile.ageAsInt
                                    , browserInfo
                                    , formatedAvailString)
                                    .Replace("\\n", Environment.NewLine);
                            }
                        }
        }

        protected void mnuLogout(object? sender, EventArgs e)
        {
            // Logs out through the profile manager; the resulting profile change updates the menu.
            _profileManager.Logout();
        }

        protected void mnuJpmMessenger(object? sender, EventArgs e)
        {
            // Requires JPM on, a pairing, and a logged-in profile; the messenger gets the current
            // profile's UUID.
            if (_profileManager.JpmEnabled && _profileManager.hasJpmPairing)
            {
                if (_profileManager.isLoggedOut)
                {
                    return;
                }
                _jpmUiManager.ShowMessenger(_profileManager.CurrentProfile.UUID, this);
            }
        }

        private void mnuJpmRequestUrlWhitelisting(object sender, EventArgs e)
        {
            if (_profileManager.JpmEnabled && _profileManager.hasJpmPairing)
            {
                if (_profileManager.isLoggedOut)
                {
                    return;
                }

                frmRequestWhitelisting frm = new frmRequestWhitelisting();
                DialogResult resultDialog = frm.ShowDialog();

                // Only an OK result with a non-empty URL is sent as a whitelisting request.
                if (resultDialog == DialogResult.OK && frm.Url.Length > 0)
                {
                    this._jpmUiManager.RequestUrlWhitelisting(frm.Url);
                }
            }
        }

        protected void mnuJpmTimeexpirationDlg(object? sender, EventArgs e)
        {
            if (_profileManager.JpmEnabled && _profileManager.hasJpmPairing)
            {
                // Opens the manager's time-contingent dialog, with this controller passed along.
                _jpmUiManager.ShowTimeContingentExpiredDlg(this);
            }
        }

        protected void mnuJpmSyncDownload(object? sender, EventArgs e)
        {
            if (_profileManager.JpmEnabled && _profileManager.hasJpmPairing)
            {
                // Starts a manual download sync through the manager.
                _jpmUiManager.SyncDownload();
            }
        }

        protected void mnuAccess(object? sender, EventArgs e)
        {
            // The dialog is wrapped in OtherModalDlg, so tray items stay disabled while it is
            // open; the previous mode is restored afterwards.
            pushMenuMode(MenuModeType.OtherModalDlg);
            DorneVex.UI.frmAccessibility frm = new DorneVex.UI.frmAccessibility();
            frm.ShowDialog();
            frm.Dispose();
            frm = null;
            rollbackMenuMode();

        }

        protected void mnuAbout(object? sender, EventArgs e)
        {
            // Same pattern as mnuAccess: push the modal mode, show, dispose, and roll back.
            pushMenuMode(MenuModeType.OtherModalDlg);
            DorneVex.UI.frmAbout frm = new DorneVex.UI.frmAbout();
            frm.ShowDialog();
            frm.Dispose();
            frm = null;
            rollbackMenuMode();
        }
        protected void mnuExtInstallCancel(object? sender, EventArgs e)
        {
            // Cancels without a status, so install mode and the pending profile stay as they are.
            ShowBrowserExtensionInstaller(true, false);
        }

        protected void mnuExtInstallStart(object? sender, EventArgs e)
        {
            // Forces the installation, which runs the installer directly instead of showing the
            // dialog.
            ShowBrowserExtensionInstaller(false, true);
        }

        /// <summary>
        /// An empty name or the logout symbol shows the logged-out text. The name "___install" on a
        /// functional profile is replaced by the installation text.
        /// </summary>
        protected void SetLoginTooltip(TeldaVik.Profile.Profile? profile, ProfileManager.NotificationType notificationType = ProfileManager.NotificationType.System, string name = "", bool hideTooltip = false)
        {
            // A None setting also skips the tray text update, not just the balloon.
            if (_profileManager.ShowNotifications == ProfileManager.NotificationType.None)
            {
                return;
            }

            if (_trayIcon != null)
            {
                if (name == "" || name == DorneVex.Properties.Resources.tt_login_logout_symbol)
                {
                    _trayIcon.Text = DorneVex.Properties.Resources.tt_login_logout;
                    if (!hideTooltip)
                        ShowTooltip(DorneVex.Properties.Resources.tt_title_logged_off, DorneVex.Properties.Resources.tt_msg_logged_off, ProfileManager.NotificationType.Warning);
                }
                else
                {
                    // profile is dereferenced only for names that are neither empty nor the logout
                    // symbol.
                    if ((profile.isFunctional == true) && (profile.loginName == "___install"))
                    {
                        name = DorneVex.Properties.Resources.tt_login_installation;
                    }
                    _trayIcon.Text = name;
                    // With hideTooltip true only the tray text changes and no balloon is shown.
                    if (!hideTooltip)
                        ShowTooltip(DorneVex.Properties.Resources.tt_title_logged_in, _trayIcon.Text, ProfileManager.NotificationType.System);
                }
            }

        }

        /// <summary>
        /// The balloon is a window of the tray icon, so it is shown on the UI thread; notices
        /// raised on the pipe or filter threads are posted there.
        /// </summary>
        private void showBalloon(int timeout, string tipTitle, string tipText, ToolTipIcon tipIcon)
        {
            if (SyncContext != null)
            {
                // The lambda captures the arguments, so the balloon shows the values passed to
                // this call.
                SyncContext.Post(state => _trayIcon.ShowBalloonTip(timeout, tipTitle, tipText, tipIcon), null);
            }
            else
            {
                _trayIcon.ShowBalloonTip(timeout, tipTitle, tipText, tipIcon);
            }
        }

        public void ShowTooltip(String tipTitle, String tipText, ProfileManager.NotificationType notificationType = ProfileManager.NotificationType.System)
        {
            if (_profileManager.ShowNotifications == ProfileManager.NotificationType.None)
            {
                return;
            }

            // Empty text shows nothing.
            if (tipText.Length > 0)
            {
                if (_trayIcon != null)
                {
                    // With a screen reader active the text is spoken instead of shown, with line
                    // breaks turned into spaces.
                    if (_accessibilityHelper.IsScreenreaderActive)
                    {
                        string strSpeech = "TeldaVik Benachrichtigung! ";
                        strSpeech += " " + tipTitle + " " + tipText.Replace( "\n", " " );
                        _accessibilityHelper.readTextToSpeech(strSpeech);
                    }
                    else
                    {
                        // The title is prefixed with a resource string and shown for 2000 ms with
                        // the Info icon.
                        showBalloon(2000, DorneVex.Properties.Resources.tt_show_balloon_tip + tipTitle, tipText, ToolTipIcon.Info);
                    }
                }
            }
        }


        /// <summary>
        /// Text is cut to 63 characters, the limit of NotifyIcon.Text, before being shown. A Warning
        /// notice is hidden when notifications are System.
        /// </summary>
        public void ShowBlockingTooltip(String tipTitle, String tipText, ProfileManager.NotificationType notificationType = ProfileManager.NotificationType.Warning)
        {
            // For example, a setting of System drops Warning notices, while a setting of Warning
            // shows both kinds.
            if ((_profileManager.ShowNotifications == ProfileManager.NotificationType.None) || ((_profileManager.ShowNotifications == ProfileManager.NotificationType.System) && (notificationType == ProfileManager.NotificationType.Warning)))
            {
                return;
            }

            if (tipText.Length > 0)
            {
                if (_trayIcon != null)
                {
                    if (tipText.Length > 63)
                    {
                        tipText = tipText.Substring(0, 63);
                    }
                    if (_accessibilityHelper.IsScreenreaderActive)
                    {
                        string strSpeech = "TeldaVik Benachrichtigung! ";
                        strSpeech += " " + tipTitle + " " + tipText.Replace("\n", " ");
                        _accessibilityHelper.readTextToSpeech(strSpeech);
                    }
                    else
                    {
                        // Blocking notices use the Warning icon and 1500 ms.
                        showBalloon(1500, tipTitle, tipText, ToolTipIcon.Warning);
                    }
                }
            }
        }

        public void ShowSurftimeTooltip(bool isWarningOrExpiration, ProfileManager.NotificationType notificationType = ProfileManager.NotificationType.System)
        {
            if (_profileManager.ShowNotifications == ProfileManager.NotificationType.None)
            {
                return;
            }

            string tipTitle = DorneVex.Properties.Resources.tt_tile_surftime;
            // true selects the expired text and false the will-expire text.
            string tipText = isWarningOrExpiration ? DorneVex.Properties.Resources.tt_msg_surftime_expired : DorneVex.Properties.Resources.tt_msg_surftime_will_expire ;

            if (tipText.Length > 0)
            {
                if (_trayIcon != null)
                {
                    // Cut to 63 characters, like the blocking notice.
                    if (tipText.Length > 63)
                    {
                        tipText = tipText.Substring(0, 63);
                    }

                    if (_accessibilityHelper.IsScreenreaderActive)
                    {
                        string strSpeech = "TeldaVik Benachrichtigung! ";
                        strSpeech += " " + tipTitle + " " + tipText.Replace("\n", " ");
                        _accessibilityHelper.readTextToSpeech(strSpeech);
                    }
                    else
                    {
                        showBalloon(1500, tipTitle, tipText, ToolTipIcon.Warning);
                    }
                }
            }
        }

        public void doChildLogin()
        {
            // Public entry to the child login flow; the sender is null.
            mnuLoginChild(null, new EventArgs());
        }

        /// <summary>
        /// Returns if any login or installer dialog is open, and resets the event that may have
        /// triggered it. With a single profile the login is automatic and no dialog is shown.
        /// </summary>
        protected void mnuLoginChild(object? sender, EventArgs e)
        {
            if ((parentLoginObj != null) || (_frmBrowserExtInstall != null) || (childLoginObj != null))
            {
                _fireLoginEvent.Reset();
                return;
            }

            if (_profileManager.IsWindowsAccountMode)
            {
                // Windows-account mode logs in automatically by account, and a failure shows an
                // error box instead of a dialog.
                if (!_profileManager.AutoLogin(null, null, null, true))
                {
                    System.Windows.Forms.MessageBox.Show(DorneVex.Properties.Resources.warn_winaccount_mode, DorneVex.Properties.Resources.mb_title_login_not_open, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                if (_profileManager.ProfileCount == 1)
                {
                    _profileManager.AutoLogin(true);
                }
                else
                {
                    pushMenuMode(MenuModeType.ChildLoginDlg);
                    // The current profile is logged out before the dialog opens, so a cancelled
                    // dialog leaves the session logged out.
                    _profileManager.Logout();
                    childLoginObj = new DorneVex.UI.frmChildLogin();

                    DialogResult result = childLoginObj.ShowDialog();
                    // Suppresses Filter_OnNotLogged prompts for 10 s after the dialog closes.
                    postPonedLoginTill = DateTime.Now.AddSeconds(10);

                    childLoginObj = null;
                    // Cancel restores the previous menu mode; Retry restores it and opens the
                    // parent login; Abort opens the messenger.
                    if (result == DialogResult.Cancel)
                    {
                        rollbackMenuMode();
                    }
                    else if (result == DialogResult.Retry)
                    {
                        rollbackMenuMode();
                        mnuLoginAdmin(this, new EventArgs());
                    }
                    else if (result == DialogResult.Abort)
                    {
                        mnuJpmMessenger(this, new EventArgs());
                    }
                }
            }
        }

        protected void mnuAdditionalSurfTime(object? sender, EventArgs e)
        {
            // Refuses while a parent login or installer dialog is open.
            if ((parentLoginObj != null) || (_frmBrowserExtInstall != null))
                return;

            DorneVex.UI.frmAdditionalSurftime wizard = new DorneVex.UI.frmAdditionalSurftime();
            wizard.ShowDialog();
        }

        protected void mnuLoginAdmin(object? sender, EventArgs e)
        {
            if ((parentLoginObj != null) || (_frmBrowserExtInstall != null))
                return;

            if (_profileManager.IsWindowsAccountMode)
            {
                // An administrator Windows account in Windows-account mode is logged in directly,
                // and the dialog is skipped only if that reaches parent mode.
                if (_profileManager.IsAdminWindowsUser())
                {
                    _profileManager.AutoLogin();
                    if (_profileManager.CurrentProfile.isParentMode)
                        return;
                }
            }

            pushMenuMode(MenuModeType.ParentLoginDlg);
            parentLoginObj = new DorneVex.UI.frmParentLogin(false);

            DialogResult result = parentLoginObj.ShowDialog();
            // Like the child login, this suppresses not-logged prompts for 10 s after the dialog.
            postPonedLoginTill = DateTime.Now.AddSeconds(10);
            parentLoginObj = null;
            if (result == DialogResult.Cancel)
            {
                rollbackMenuMode();
            }
        }
        /// <summary>
        /// Goes through parent login first; the ParentLoginDlg mode, while still current, is rolled back
        /// before the dashboard mode is pushed, so the single saved mode stays the original one.
        /// </summary>
        protected void mnuSettings(object? sender, EventArgs e)
        {
            // Refuses while any login, installer or dashboard dialog is open.
            if ((parentLoginObj != null) || (_frmBrowserExtInstall != null) || (childLoginObj != null) || (dashboardObj != null))
                return;

            TeldaVik.Profile.ProfileManager profileManager = TeldaVik.Profile.ProfileManager.getInstance();

            // Avoid User Profile = AdminUser (execption scenario)
            if (profileManager.IsWindowsAccountMode)
            {
                if (!profileManager.CurrentProfile.isParentMode)
                {
                    if (profileManager.IsAdminWindowsUser())
                    {
                        profileManager.AutoLogin();
                        if (!profileManager.CurrentProfile.isParentMode)
                            return;
                    }
                }
            }

            pushMenuMode(MenuModeType.ParentLoginDlg);

            if (profileManager.CurrentProfile.isParentMode == false)
            {
                // A paired setup warns by tooltip before the parent login dialog.
                if (profileManager.JpmEnabled && profileManager.hasJpmPairing)
                {
                    ShowTooltip(DorneVex.Properties.Resources.jpm_title, DorneVex.Properties.Resources.jpm_warn_data);
                }   
                parentLoginObj = new DorneVex.UI.frmParentLogin(false);
                DialogResult resultLogin = parentLoginObj.ShowDialog();
                parentLoginObj = null;

                if (resultLogin == DialogResult.Cancel)
                {
                    rollbackMenuMode();
                    return;
                }
                // A dialog that closed without parent mode, other than by Cancel, also aborts
                // settings.
                if (profileManager.CurrentProfile.isParentMode == false)
                {
                    rollbackMenuMode();
                    return;
                }
            }

            // A login above has already set the parent mode through the profile change.
            if (_currentMenuMode == MenuModeType.ParentLoginDlg)
            {
                rollbackMenuMode();
            }
            pushMenuMode(MenuModeType.DashboardModalDlg);

            dashboardObj = new DorneVex.UI.frmDashboard(false);

            DialogResult result = dashboardObj.ShowDialog();
            dashboardObj = null;

            // OK saves pending changes, restores the menu mode and logs in automatically; Cancel
            // only restores the mode.
            if (result == DialogResult.OK)
            {
                if (profileManager.isDirty)
                {
                    profileManager.saveToStorage();
                }
                rollbackMenuMode();
                profileManager.AutoLogin();
            }
            else if (result == DialogResult.Cancel)
            {
                rollbackMenuMode();
            }
        }

        /// <summary>
        /// Only a parent may quit; with no current profile, the null comparison is false and
        /// quitting is allowed.
        /// </summary>
        protected void mnuQuit(object? sender, EventArgs e)
        {
            if (TeldaVik.Profile.ProfileManager.getInstance().CurrentProfile?.isParentMode == false)
                return;

            // The flag is set and the icon hidden before the exit sequence starts.
            _canClose = true;
            _trayIcon.Visible = false;
            Application.Exit();
            // .NET's Application.Exit calls ExitThread of the application context, whose
            // ExitThreadCore ends the process; Mono's only closes the open forms and ends the loop.
            ExitThread();
            Environment.Exit(0);
        }
        public void quitApplicationForUninstall()
        {
            // Same exit sequence as mnuQuit but without the parent check, for the uninstall flow.
            _canClose = true;
            _trayIcon.Visible = false;
            Application.Exit();
            ExitThread();
            Environment.Exit(0);
        }

        /// <summary>
        /// Deletes this app's subtree under the current user's 32-bit node if it exists; first-run
        /// setup calls it before its dialogs, and errors are ignored.
        /// </summary>
        private static void CleanupRegistry()
        {
            try
            {
                var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\WOW6432Node\\TeldaVik\\DorneVex", false);
                if (key != null)
                {
                    key.Close();
                    RegistryKey win64Key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\WOW6432Node", true);

                    win64Key.DeleteSubKeyTree(@"TeldaVik\DorneVex", false);
                    win64Key.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public enum TReadyMode
        {
            NormalStartup,
            SetupCancelled,
            SetupDataConfirmed
        }

        /// <summary>
        /// Returns true only when first-run fast setup ends with Yes. System events are subscribed
        /// and the tray icon is built after the dialogs on every path that does not return early; a
        /// cancelled setup returns before this.
        /// </summary>
        public bool onReady( TReadyMode startMode = TReadyMode.NormalStartup )
        {
            bool result = false;

            if (_profileManager != null)
            {
                // First run shows the splash, info and setup dialogs unless the "ai" argument is
                // given with a value other than OFF.
                if (_profileManager.FirstRun)
                {
                    if (getArgument("ai", "OFF") == "OFF")
                    {
                        DorneVex.UI.frmSplash splashScreen = new DorneVex.UI.frmSplash(true);
                        splashScreen.ShowDialog();
                        splashScreen.Dispose();
                        splashScreen = null;

                        string suffix = "";
                        // A non-German locale selects the localized resource, e.g. "en" gives
                        // "rtf_infostart_en".
                        if (Locale != "" && Locale != "de")
                        {
                            suffix += "_" + Locale;
                        }

                        // The info text resource name gets the locale suffix, for example
                        // "rtf_infostart" for German.
                        DorneVex.UI.frmLargeMessage largeMessage = new DorneVex.UI.frmLargeMessage("rtf_infostart"+suffix, "schirm_blitz", "el-infostart");
                        largeMessage.ShowDialog();




                        TeldaVik.Configuration.ConfigurationManager configMgr = TeldaVik.Configuration.ConfigurationManager.getInstance();
                        CleanupRegistry();

                        DorneVex.UI.frmSetupWithJpmFork wizardFork = new DorneVex.UI.frmSetupWithJpmFork();
                        // OK on the fork leads to paired setup; Abort there, or Abort on the fork,
                        // falls through to fast setup; Cancel in paired setup exits.
                        DialogResult resultFork = wizardFork.ShowDialog();
                        if (resultFork == DialogResult.OK)
                        {
                            DorneVex.UI.frmSetupWithJpm wizardJpm = new DorneVex.UI.frmSetupWithJpm(jpmUiManager);
                            DialogResult resultJpm = wizardJpm.ShowDialog();
                            if (resultJpm == DialogResult.Abort)
                            {
                                resultFork = DialogResult.Abort;
                            }
                            else if (resultJpm == DialogResult.Cancel)
                            {
                                // Cancel Action
                                if (_trayIcon != null)
                                {
                                    _trayIcon.Visible = false;
                                }
                                // Application.Exit is called but this method returns false,
                                // skipping system events, the tray and start().
                                Application.Exit();
                                return result;
                            }
                        }
                        if (resultFork == DialogResult.Abort)
                        {
                            DorneVex.UI.frmSetupFast wizardFast = new DorneVex.UI.frmSetupFast(configMgr);
                            DialogResult resultFast = wizardFast.ShowDialog();
                            if (resultFast == DialogResult.Abort)
                            {
                                // Cancel Action
                                if (_trayIcon != null)
                                {
                                    _trayIcon.Visible = false;
                                }
                                Application.Exit();
                                return result;
                            }
                            else if (resultFast == DialogResult.OK)
                            {
                                // OK from fast setup shows the welcome text and continues normal
                                // startup.
                                DorneVex.UI.frmLargeMessage largeMessageWelcome = new DorneVex.UI.frmLargeMessage("rtf_welcome"+suffix, "ok_im_kreis", "el-welcome");
                                largeMessageWelcome.ShowDialog();
                            }
                            else if (resultFast == DialogResult.Yes)
                            {
                                result = true;
                            }
                        }
                    }
                }
                else
                {
                    // Later starts show the splash only while the profile manager's setting allows
                    // it.
                    bool showSplashScreen = _profileManager.ShowSplashScreen;

                    if (showSplashScreen)
                    {
                        DorneVex.UI.frmSplash splashScreen = new DorneVex.UI.frmSplash(false);
                        splashScreen.ShowDialog();

                        // Checking the do-not-show box is saved at once.
                        if (splashScreen.cbDoNotShow.Checked)
                        {
                            _profileManager.ShowSplashScreen = false;
                            _profileManager.isDirty = true;
                            _profileManager.saveToStorage();
                        }

                        splashScreen.Dispose();
                        splashScreen = null;
                    }
                }

            }


            // Static SystemEvents handlers are added here, after the dialogs, on every path that
            // does not return early.
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
            Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
            Microsoft.Win32.SystemEvents.SessionEnded += new Microsoft.Win32.SessionEndedEventHandler(SystemEvents_SessionEnded);
            Microsoft.Win32.SystemEvents.SessionSwitch += new Microsoft.Win32.SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
            Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);

            // setupTrayIcon runs before start(), so any handler raised while the managers start
            // finds the menu items created.
            setupTrayIcon();
            start();

            return result;
        }

        public void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            // Only accessibility preference changes are passed on, so the screen-reader state can
            // be refreshed.
            if (e.Category == Microsoft.Win32.UserPreferenceCategory.Accessibility)
            {
                _accessibilityHelper.informUserPreferenceChanged(e.Category);
            }
        }

        /// <summary>
        /// On Suspend the current profile UUID is stored and the engine is paused; on Resume that
        /// profile is logged in again. A resume with no earlier suspend passes null.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object? sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            // Every power mode change is logged, including StatusChange, which needs no further
            // action.
            writeLog("PowerModeChanged - " + e.Mode.ToString());

            switch (e.Mode)
            {
                case Microsoft.Win32.PowerModes.Resume:
                    {
                        _filterManager.EngineResume();
                        _profileManager.AdminForceLoginByUuid(UUIDSessionSuspend);
                        break;
                    }
                case Microsoft.Win32.PowerModes.Suspend:
                    {
                        // The UUID is kept until the matching resume.
                        UUIDSessionSuspend = _profileManager.CurrentProfile.UUID;
                        _filterManager.EnginePause();
                        break;
                    }
            }
        }

        /// <summary>
        /// Profile UUID saved on suspend or console disconnect and used to log that profile in
        /// again on resume or reconnect.
        /// </summary>
        private String? UUIDSessionSuspend = null;


        /// <summary>
        /// Zero until the constructor sets it; no managed thread has id 0, so before then
        /// SyncContext returns _SyncContext on every thread.
        /// </summary>
        public int UIThreadId { get; private set; }

        private void SystemEvents_SessionSwitch(object? sender, Microsoft.Win32.SessionSwitchEventArgs e)
        {
            writeLog("SessionSwitch - " + e.Reason.ToString());
            // Console disconnect and reconnect pause and resume like suspend and resume and share
            // UUIDSessionSuspend; other reasons, such as locking, only log.
            switch (e.Reason)
            {
                case Microsoft.Win32.SessionSwitchReason.ConsoleConnect:
                    {
                        _filterManager.EngineResume();
                        _profileManager.AdminForceLoginByUuid(UUIDSessionSuspend);
                        break;
                    }
                case Microsoft.Win32.SessionSwitchReason.ConsoleDisconnect:
                    {
                        UUIDSessionSuspend = _profileManager.CurrentProfile.UUID;
                        _filterManager.EnginePause();

                        break;
                    }

            }
        }

        private void SystemEvents_SessionEnded(object? sender, Microsoft.Win32.SessionEndedEventArgs e)
        {

            // Logs whether a shutdown is in progress together with the session end reason.
            if (System.Environment.HasShutdownStarted)
            {
                writeLog("SessionENDED ShutdownStarted - " + e.Reason.ToString());
            }
            else
            {
                writeLog("SessionENDED NOT ShutdownStarted - " + e.Reason.ToString());
            }

        }

        private void SystemEvents_SessionEnding(object? sender, Microsoft.Win32.SessionEndingEventArgs e)
        {
            // Only logoff and system shutdown are logged; nothing is cancelled.
            if (e.Reason == Microsoft.Win32.SessionEndReasons.Logoff)
            {
                writeLog("SessionEnding Logoff");
            }
            else if (e.Reason == Microsoft.Win32.SessionEndReasons.SystemShutdown)
            {
                writeLog("SessionEnding SystemShutdown");
            }
        }

        private void Application_ApplicationExit(object? sender, EventArgs e)
        {
            // Logs the application exit event, which the onReady subscription delivers.
            writeLog("ApplicationExit");
        }

        /// <summary>
        /// Set in the constructor; the null-conditional calls make logging a no-op before that.
        /// </summary>
        public TeldaVik.Utils.Logging.Logger? _appCtrlLogger { get; private set; } = null;
        public void writeLog(string message)
        {
            _appCtrlLogger?.Info(message);
        }

        #endregion


    }


}
