namespace TeldaVik.BrowserExtension
{
    /// <summary>
    /// Process control of one browser: find, start, activate, close and restart it, open a page,
    /// clear its cache.
    /// </summary>
    public interface IBrowserRemoteApi
    {
        bool hasRunningInstances();
        void clearCache(bool restart = false);
        void navigateToPage(string url);
        void restart(string url = "");
        void start(string url);
        void terminateRunning();
        void activateOrOpen(string url = "");
    }
}
