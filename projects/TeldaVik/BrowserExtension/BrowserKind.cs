namespace TeldaVik.BrowserExtension
{
    /// <summary>
    /// The browser whose extension a profile requires; None means no browser extension. Stored by
    /// name in config.dat (browserExtension).
    /// </summary>
    public enum BrowserKind
    {
        None,
        Chrome,
        Firefox,
        EdgeChromeBased,
        KIOSK
    }

    /// <summary>
    /// State of a browser-extension installation, raised through OnBrowserInstallStatusChanged.
    /// </summary>
    public enum InstallationStatusType
    {
        ClearCancelUI,
        InstallationRequested,
        Timeout
    }

    /// <summary>
    /// What the installation UI has to do, raised through OnBrowserInstallActionNeeded.
    /// </summary>
    public enum InstallationActionType
    {
        Prepare,
        Cancel,
        Timeout,
        DONE,
        RECONFIGURED
    }
}
