/*
 * Flushes the Windows DNS resolver cache through dnsapi and ignores the returned status; the
 * cached-name query returns a new empty list.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace TeldaVik.Utils.Network
{
    public static class Win32DnsCache
    {
        [DllImport("dnsapi.dll", EntryPoint = "DnsFlushResolverCache")]
        static extern uint DnsFlushResolverCache();

        public static void ClearCache()
        {
            DnsFlushResolverCache();
        }

        public static List<string> GetCachedDnsNames()
        {
            return new List<string>();
        }
    }
}
