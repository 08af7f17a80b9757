namespace TeldaVik.BrowserExtension
{
    /// <summary>
    /// The browser's extension pages: where the extension is installed and where its settings
    /// (e.g. the permission for private windows) are shown.
    /// </summary>
    public interface IBrowserExtensionApi
    {
        void runExtensionInstall(bool forceInstall = false);
        void showExtensionSettings();
    }
}
