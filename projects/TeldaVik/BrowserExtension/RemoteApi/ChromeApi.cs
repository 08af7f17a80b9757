namespace TeldaVik.BrowserExtension.RemoteApi
{
    public class ChromeApi : BrowserApi
    {
        private static ChromeApi _instance;

        /// <summary>
        /// One shared instance, created on the first call without locking. The arguments are fixed
        /// for Chrome.
        /// </summary>
        private ChromeApi() : base("chrome", @"\Google\Chrome\Application\chrome.exe", @"Google\Chrome\User Data\Default\Cache",
                                   "chrome://extensions", "https://chromewebstore.google.com/")
        {
        }

        public static ChromeApi getInstance()
        {
            if (_instance == null)
            {
                _instance = new ChromeApi();
            }
            return _instance;
        }
    }
}
