/*
 * Defines the connection states and event-argument types for browser integration, plus an abstract
 * base class. The base class's process helpers find, bring to the front, close or kill browser
 * processes by executable name. Most public operations are empty virtual methods for subclasses to
 * fill in, and restart is built from two of them.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace TeldaVik.BrowserExtension
{
    public enum BrowserConnectionStatus
    {
        Undefined = 0,
        Disconnected = 1,
        UnsupportedVersion = 2,
        Installing = 3,
        /// <summary>
        /// Members without explicit values continue counting from 3, so Update is 4,
        /// ConnectionEstablished 5 and STATUS_WAIT_FOR_TELDAVIK_ACTIVEID_ACK 14.
        /// </summary>
        Update,
        ConnectionEstablished,
        ConnectionEstablishedNoIncognito,
        ConnectionEstablishedPermissionTampered,
        ConnectionEstablishedNoIncognitoAndPermissionTampered,
        ConnectionBroken,
        ConnectionBrokenHeartbeatExpired,
        BrowserTerminated,
        CurrentlyNotAllowedToCommunicate,
        STATUS_EXTENTION_SERVICE_DIDNT_STARTED,
        STATUS_WAIT_FOR_TELDAVIK_ACTIVEID_ACK
    }

    public class BrowserConnectionBrokenEventArgs : EventArgs
    {
        public BrowserConnectionBrokenEventArgs(BrowserConnectionStatus argStatus)
        {
            Status = argStatus;
        }

        public BrowserConnectionStatus Status { get; private set; }
    }

    public class BrowserIntegrationEventArgs : EventArgs
    {
        public BrowserIntegrationEventArgs(BrowserKind kind)
        {
            browserKind = kind;
        }

        public BrowserKind browserKind { get; private set; }
    }

    public class BrowserAgeXmlAcknowlegmentEventArgs : EventArgs
    {
        /// <summary>
        /// Copies the domains into a new list, so later changes to the array do not show in
        /// ackDomains; a null array throws at AddRange.
        /// </summary>
        public BrowserAgeXmlAcknowlegmentEventArgs(string[] argListDomains)
        {
            ackDomains = new System.Collections.Generic.List<string>();
            ackDomains.AddRange(argListDomains);
        }

        public System.Collections.Generic.List<string> ackDomains { get; private set; }
    }

    public abstract class BrowserRemoteApi : IBrowserRemoteApi, IBrowserExtensionApi
    {
        public abstract bool hasRunningInstances();

        #region PROCESS_MANAGEMENT
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        protected BrowserRemoteApi()
        {
     
        }

        /// <summary>
        /// Runs the same close-or-kill pass twice, 100 ms apart, so processes that ignored the
        /// close request or started in the meantime get a second try. CloseMainWindow returns false
        /// when there is no main window to ask, and the process is then killed at once. Errors for
        /// a single process, such as one that has already exited, are swallowed so the loop goes
        /// on.
        /// </summary>
        protected void terminateProcessByName(string pname)
        {
            // kill cannot be done by name directly
            Process[] processes = Process.GetProcessesByName(pname);
            foreach (Process p in processes)
            {
                try
                {
                    // attempt to close the windows gracefully since process might be performing certain operations at the moment 
                    if (!p.CloseMainWindow()) p.Kill();
                }
                catch{}
            }

            // wait a moment for change to propagate 
            Thread.Sleep(100);

            // just to be sure now kill in case something survived closewindows
            processes = Process.GetProcessesByName(pname);
            foreach (Process p in processes)
            {
                try
                {
                    // attempt to close the windows gracefully since process might be performing certain operations at the moment 
                    if(!p.CloseMainWindow()) p.Kill();
                }
                catch { }
            }
        }

        protected Process[] getProcessesByName( string pname )
        {
            return Process.GetProcessesByName(pname);
        }

        public virtual void clearCache(bool restart = false)
        {
        }

        public virtual void navigateToPage(string url)
        {
        } 

        /// <summary>
        /// Only the first matching process is brought to the front; url is used only when no such
        /// process runs.
        /// </summary>
        protected void activateOrStart( string pname, string url = "")
        {
            Process[] processes = Process.GetProcessesByName(pname);
            if (processes.Length > 0)
                BringToFront( processes[0]) ;
            else start(url);
        }

        private void BringToFront(Process process)
        {
            // The return value of SetForegroundWindow is not checked, so a refused change, or a
            // process without a main window, passes silently.
            SetForegroundWindow(process.MainWindowHandle);
        }

        public virtual void restart(string url = "")
        {
            // Both hooks are empty in this class, so restart has an effect only through overrides.
            terminateRunning();
            start(url);
        }

        public virtual void runExtensionInstall(bool forceInstall = false)
        {
        }

        public virtual void showExtensionSettings()
        {
        }

        public virtual void start(string url)
        {
        }

        public virtual void terminateRunning()
        {
        }

        #endregion PROCESS_MANAGEMENT
        public virtual void activateOrOpen(string url = "")
        {
        }
    }
}
