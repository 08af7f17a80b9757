using System.Net;

namespace TeldaVik.Utils
{
    public static class IpAdress
    {
        /// <summary>
        /// True for IPv4 and IPv6 address literals.
        /// </summary>
        public static bool IsIpAdress(string address)
        {
            IPAddress ip;
            return IPAddress.TryParse(address, out ip);
        }
    }
}
