namespace TeldaVik.BrowserExtension.RemoteApi
{
    public class MsEdgeApi : BrowserApi
    {
        private static MsEdgeApi _instance;

        /// <summary>
        /// One shared instance, created on the first call without locking. The arguments are fixed
        /// for Edge.
        /// </summary>
        private MsEdgeApi() : base("msedge", @"\Microsoft\Edge\Application\msedge.exe", @"Microsoft\Edge\User Data\Default\Cache",
                                   "edge://extensions", "https://microsoftedge.microsoft.com/addons/")
        {
        }

        public static MsEdgeApi getInstance()
        {
            if (_instance == null)
            {
                _instance = new MsEdgeApi();
            }
            return _instance;
        }
    }
}
