/*
 * Drives one browser-extension installation attempt and reports it through two events, one for
 * status changes and one for actions the UI should take. runInstallation raises
 * InstallationRequested and Prepare and arms a one-second countdown timer. Depending on its flags,
 * it then either terminates the browser and starts the extension install or just activates or
 * opens the browser. Each tick checks waitEvent: a signal ends the attempt as
 * Cancel/ClearCancelUI, and reaching zero ends it as Timeout. Browser-specific work is delegated
 * to the ChromeApi, FirefoxApi and MsEdgeApi singletons.
 */
using System;
using System.Threading;
using TeldaVik.Utils.Logging;
using Microsoft.Win32;
using TeldaVik.BrowserExtension.RemoteApi;

namespace TeldaVik.BrowserExtension
{
    public class BrowserInstallStatusEventArgs : System.EventArgs
    {
        public InstallationStatusType Status { get; private set; }
        public BrowserInstallStatusEventArgs(InstallationStatusType status)
        {
            this.Status = status;
        }
    }

    public class BrowserInstallActionEventArgs : System.EventArgs
    {
        public InstallationActionType Action { get; private set; }
        public BrowserInstallActionEventArgs(InstallationActionType action)
        {
            this.Action = action;
        }
    }


    public class BrowserExtensionInstaller
    {
        protected Utils.Logging.Logger logger;
        public event EventHandler<BrowserInstallStatusEventArgs> OnBrowserInstallStatusChanged;
        public event EventHandler<BrowserInstallActionEventArgs> OnBrowserInstallActionNeeded;
        public void RaiseStatusEvent(InstallationStatusType status)
        {
            OnBrowserInstallStatusChanged?.Invoke(this, new BrowserInstallStatusEventArgs(status));
        }

        public void RaiseActionEvent(InstallationActionType action)
        {
            OnBrowserInstallActionNeeded?.Invoke(this, new BrowserInstallActionEventArgs(action));
        }
        /// <summary>
        /// Created on first use by getInstance, which also attaches the installer's own log-file
        /// logger; the protected constructor routes other code through getInstance.
        /// </summary>
        protected static BrowserExtensionInstaller _instance;

        /// <summary>
        /// Manual-reset, so once set it stays signalled until runInstallation resets it; timerTick
        /// polls it to detect a cancel.
        /// </summary>
        public System.Threading.ManualResetEvent waitEvent { get; private set; }
        public InstallationStatusType currentState => Status;

        protected BrowserExtensionInstaller()
        {
            this.waitEvent = new System.Threading.ManualResetEvent(false);
        }

        internal static BrowserExtensionInstaller getInstance()
        {
            if (_instance == null)
            {
                _instance = new BrowserExtensionInstaller();
                _instance.logger = TeldaVik.Utils.Logging.Logger.getInstance("BrowserExtensionInstaller", "browser-ext-installer.log");
            }
            return _instance;
        }

        protected System.Threading.Timer _timer;
        protected int timeoutSecsTogo { get; set; }

        private InstallationActionType _action;
        /// <summary>
        /// Every assignment raises OnBrowserInstallActionNeeded, even when the value is unchanged.
        /// </summary>
        public InstallationActionType Action
        {
            get => _action;
            set
            {
                _action = value;
                RaiseActionEvent(_action);
            }
        }

        private InstallationStatusType _status;
        /// <summary>
        /// Every assignment raises OnBrowserInstallStatusChanged, even when the value is unchanged.
        /// </summary>
        public InstallationStatusType Status
        {
            get => _status;
            set
            {
                _status = value;
                RaiseStatusEvent(_status);
            }
        }

        /// <summary>
        /// False from runInstallation until timerStop runs after a cancel or a timeout.
        /// </summary>
        public bool Idle { get; set; } = true;
        /// <summary>
        /// Runs once per second on a thread-pool thread. The counter is decremented first, and the
        /// cancel check wins, so a waitEvent set on the tick that reaches zero yields Cancel, not
        /// Timeout. In both outcomes Action is raised before Status.
        /// </summary>
        protected void timerTick(Object stateInfo)
        {
            this.timeoutSecsTogo--;
            if (this.waitEvent.WaitOne(1))
            {
                this.timerStop();
                this.Action = InstallationActionType.Cancel;
                this.Status = InstallationStatusType.ClearCancelUI;
            }
            else if (this.timeoutSecsTogo <= 0)
            {
                this.timerStop();
                this.Action = InstallationActionType.Timeout;
                this.Status = InstallationStatusType.Timeout;
            }
        }

        public void timerStop()
        {
            // Change(-1, -1) disables both due time and period without disposing the timer;
            // runInstallation later disposes and replaces it.
            _timer?.Change(-1, -1);
            this.Idle = true;
        }

        /// <summary>
        /// Kinds other than the three listed browsers do nothing.
        /// </summary>
        virtual public void navigateIncognitoInfoPage(BrowserKind browser)
        {
            switch (browser)
            {
                case BrowserKind.Chrome:
                    TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().showExtensionSettings();

                    break;
                case BrowserKind.Firefox:

                    TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().showExtensionSettings();

                    break;
                case BrowserKind.EdgeChromeBased:
                    TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().showExtensionSettings();
                    break;
            }
        }
        public void log(string message)
        {
            logger?.Info(message);
        }
        /// <summary>
        /// Each call disposes the previous timer and creates a new one. With the default 420 seconds
        /// the countdown reaches zero after about 7 minutes of 1-second ticks.
        /// </summary>
        virtual public void runInstallation(BrowserKind browser, int timeoutSeconds = 420, bool startRepoPage = false, bool forceInstall = false)
        {
            logger?.Info("runInstallation triggered for " + browser.ToString());
            Idle = false;
            this.Status = InstallationStatusType.InstallationRequested;
            this.Action = InstallationActionType.Prepare;
            // Resetting clears a cancel left over from an earlier attempt, which would otherwise
            // end this one on the first tick.
            this.waitEvent.Reset();
            this.timeoutSecsTogo = timeoutSeconds;
            _timer?.Dispose();
            // First tick after 1000 ms, then every 1000 ms; the countdown counts ticks, so
            // timeoutSeconds 60 gives a Timeout about 60 s later.
            _timer = new System.Threading.Timer(timerTick, this, 1000, 1000); //default 420000 = 7 minutes

            if (forceInstall)
            {
                // forceInstall implies the direct-install path.
                startRepoPage = true;
            }
            if (startRepoPage)
            {
                this.terminateRunningBrowser(browser);

                // no preload Web-Page in browser; install directly
                switch (browser)
                {
                    case BrowserKind.Chrome:
                        TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().runExtensionInstall();

                        break;
                    case BrowserKind.Firefox:
                        TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().runExtensionInstall();

                        break;
                    case BrowserKind.EdgeChromeBased:
                        TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().runExtensionInstall();
                        break;
                }
            }
            else
            {
                // Without a direct install, the browser is only activated or opened; for None no
                // browser action happens, but the countdown still runs.
                switch (browser)
                {
                    case BrowserKind.Chrome:
                        TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().activateOrOpen();
                        break;
                    case BrowserKind.Firefox:
                        TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().activateOrOpen();
                        break;
                    case BrowserKind.EdgeChromeBased:
                        TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().activateOrOpen();
                        break;
                }

            }
        }
        virtual public void terminateRunningBrowser(BrowserKind browser)
        {
            switch (browser)
            {
                case BrowserKind.Chrome:
                    TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().terminateRunning();
                    break;
                case BrowserKind.Firefox:
                    TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().terminateRunning();
                    break;
                case BrowserKind.EdgeChromeBased:
                    TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().terminateRunning();
                    break;
            }

        }

        /// <summary>
        /// Returns false for any kind other than the three supported browsers.
        /// </summary>
        public bool hasRunningInstances(BrowserKind browserKind)
        {
            bool rVal = false;

            switch (browserKind)
            {
                case BrowserKind.Chrome:
                    rVal = TeldaVik.BrowserExtension.RemoteApi.ChromeApi.getInstance().hasRunningInstances();
                    break;
                case BrowserKind.Firefox:
                    rVal = TeldaVik.BrowserExtension.RemoteApi.FirefoxApi.getInstance().hasRunningInstances();
                    break;
                case BrowserKind.EdgeChromeBased:
                    rVal = TeldaVik.BrowserExtension.RemoteApi.MsEdgeApi.getInstance().hasRunningInstances();
                    break;

            }
            return rVal;
        }
    }
}
