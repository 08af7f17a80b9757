namespace TeldaVik.BrowserExtension.RemoteApi
{
    public class FirefoxApi : BrowserApi
    {
        private static FirefoxApi _instance;

        // The local Profiles folder holds only the caches; the profiles themselves are roaming.
        private FirefoxApi() : base("firefox", @"\Mozilla Firefox\firefox.exe", @"Mozilla\Firefox\Profiles",
                                    "about:addons", "https://addons.mozilla.org/")
        {
        }

        public static FirefoxApi getInstance()
        {
            if (_instance == null)
            {
                _instance = new FirefoxApi();
            }
            return _instance;
        }
    }
}
