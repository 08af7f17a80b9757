using System;
using System.IO;
using TeldaVik.Utils.Browsers;

namespace TeldaVik.BrowserExtension.RemoteApi
{
    /// <summary>
    /// What ChromeApi, FirefoxApi and MsEdgeApi share: the browser is found by its process name,
    /// started from its program file under the program files folders and its cache lies under
    /// the user's local application data. Launching and deleting go through BrowserProcessGeneric.
    /// </summary>
    public abstract class BrowserApi : BrowserRemoteApi
    {
        private class ProcessHelper : BrowserProcessGeneric
        {
            public string programFilesFolder(bool x86) => getProgramFilesFolder(x86);
            public void launch(string path, string args) => launchProcess(path, args);
            public void deleteDirectory(string path) => DeleteDirectory(path);
        }

        private static readonly ProcessHelper helper = new ProcessHelper();

        private readonly string _processName;
        private readonly string _programSubPath;
        private readonly string _cacheSubPath;
        private readonly string _settingsUrl;
        private readonly string _installUrl;

        protected BrowserApi(string processName, string programSubPath, string cacheSubPath, string settingsUrl, string installUrl)
        {
            _processName = processName;
            _programSubPath = programSubPath;
            _cacheSubPath = cacheSubPath;
            _settingsUrl = settingsUrl;
            _installUrl = installUrl;
        }

        /// <summary>
        /// The program file in the 64-bit program files folder, else the one in the 32-bit folder.
        /// </summary>
        internal string programPath
        {
            get
            {
                string path = helper.programFilesFolder(false) + _programSubPath;
                return File.Exists(path) ? path : helper.programFilesFolder(true) + _programSubPath;
            }
        }

        internal bool isInstalled => File.Exists(programPath);

        public override bool hasRunningInstances() => getProcessesByName(_processName).Length > 0;

        public override void terminateRunning() => terminateProcessByName(_processName);

        public override void activateOrOpen(string url = "") => activateOrStart(_processName, url);

        /// <summary>
        /// A browser that already runs opens the page in a new tab.
        /// </summary>
        public override void navigateToPage(string url) => start(url);

        /// <summary>
        /// A browser whose program is missing is not started, and that is no error.
        /// </summary>
        public override void start(string url)
        {
            try
            {
                helper.launch(programPath, url);
            }
            catch (System.ComponentModel.Win32Exception) { }
        }

        /// <summary>
        /// The browser is closed first, since it keeps its cache files open.
        /// </summary>
        public override void clearCache(bool restart = false)
        {
            terminateRunning();
            string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), _cacheSubPath);
            if (Directory.Exists(cache))
            {
                helper.deleteDirectory(cache);
            }
            if (restart)
            {
                start("");
            }
        }

        /// <summary>
        /// Opens the browser's add-on store.
        /// </summary>
        public override void runExtensionInstall(bool forceInstall = false)
        {
            start(_installUrl);
        }

        public override void showExtensionSettings() => start(_settingsUrl);
    }
}
