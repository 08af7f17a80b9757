using TeldaVik.BrowserExtension.RemoteApi;

namespace TeldaVik.BrowserExtension.InstallationChecker
{
    /// <summary>
    /// Tells which browsers have their program installed; asked on every read.
    /// </summary>
    public class BrowserInstallationChecker
    {
        /// <summary>
        /// One shared checker, created on the first call without locking.
        /// </summary>
        private static BrowserInstallationChecker _instance;

        public static BrowserInstallationChecker getInstance()
        {
            if (_instance == null)
            {
                _instance = new BrowserInstallationChecker();
            }
            return _instance;
        }

        /// <summary>
        /// Each property asks the browser's API object on every read; nothing is cached here.
        /// </summary>
        public bool isChromeInstalled => ChromeApi.getInstance().isInstalled;

        public bool isFirefoxInstalled => FirefoxApi.getInstance().isInstalled;

        public bool isEdgeChromiumInstalled => MsEdgeApi.getInstance().isInstalled;
    }
}
