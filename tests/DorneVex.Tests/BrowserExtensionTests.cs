using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Json;
using TeldaVik.BrowserExtension;
using Xunit;

namespace DorneVex.Tests
{
    /// <summary>
    /// The tray program's pipe server (one per process) and DorneVexNativeHost started as the
    /// browser starts it; the test writes and reads the host's stdin/stdout as the extension.
    /// </summary>
    public class BrowserExtensionTests
    {
        static readonly List<BrowserConnectionStatus> statuses = new List<BrowserConnectionStatus>();
        static readonly BrowserExtensionService service = startService();

        static BrowserExtensionService startService()
        {
            // The program's pipe server, as AppController started it; Chrome is the browser.
            var s = TestProgram.Start().BrowserExtensionServiceInstance;
            s.setBrowserSignatureActive(BrowserKind.Chrome, false);
            s.OnBrowserConnectionStatusChanged += (sender, e) => { lock (statuses) statuses.Add(e.Status); };
            return s;
        }

        static Process startHost()
        {
            var info = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorneVexNativeHost.exe"))
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            };
            return Process.Start(info);
        }

        static void sendHelo(Process host, string browser)
        {
            string helo = "{\"cmd\":\"HELO\",\"data\":{\"version\":\"2\",\"incognito\":\"true\",\"permissions_broken\":\"false\",\"age_de_xml\":\"true\",\"browser\":\"" + browser + "\"}}";
            new LenPrefixedString(host.StandardInput.BaseStream).WriteString(helo, false);
            host.StandardInput.BaseStream.Flush();
        }

        static string readFrame(Process host)
        {
            var read = Task.Run(() => new LenPrefixedString(host.StandardOutput.BaseStream).ReadString(out byte[] raw));
            Assert.True(read.Wait(15000), "no frame from the host");
            return read.Result;
        }

        // The program's pipe server also sends what it queued for the browser before the host
        // connected, and its own profile on a new connection; those frames are skipped.
        static bool receives(Process host, string frame)
        {
            for (int i = 0; i < 200; i++)
            {
                if (readFrame(host) == frame)
                    return true;
            }
            return false;
        }

        [Fact]
        public void HeloOfTheConfiguredBrowserGetsTokenAndConnects()
        {
            lock (statuses) statuses.Clear();
            Process host = startHost();
            try
            {
                sendHelo(host, "firefox");
                sendHelo(host, "chrome");

                Assert.Equal(MessageType.Token, MessageFactory.Parse(System.Text.Encoding.UTF8.GetBytes(readFrame(host))).messageType);
                SpinWait.SpinUntil(() => { lock (statuses) return statuses.Count > 0; }, 5000);
                lock (statuses) Assert.Single(statuses, s => s == BrowserConnectionStatus.ConnectionEstablished);
                // AppController's branch for an established connection marks it for the filter.
                Assert.True(TeldaVik.Profile.ProfileManager.getInstance().BrowserConnectionEstablished);
            }
            finally { host.Kill(); }
        }

        // A browser ends its host whenever it closes; the pipe server takes the next one.
        [Fact]
        public void NextHostConnectsAfterAHostWasKilled()
        {
            for (int i = 0; i < 2; i++)
            {
                Process host = startHost();
                try
                {
                    sendHelo(host, "chrome");
                    // The profile queued for the browser may come first; readFrame fails when no token does.
                    while (MessageFactory.Parse(System.Text.Encoding.UTF8.GetBytes(readFrame(host))).messageType != MessageType.Token) { }
                }
                finally { host.Kill(); host.WaitForExit(); }
            }
        }

        // A host killed with frames from the program still unread resets the connection.
        [Fact]
        public void NextHostConnectsAfterAHostWasKilledWithFramesUnread()
        {
            Process host = startHost();
            try
            {
                sendHelo(host, "chrome");
                readFrame(host);
                // The host is stopped, so what the program sends now stays unread.
                Process.Start("kill", "-STOP " + host.Id).WaitForExit();
                service.teldavikPeerSide.postMessage(new msgProfile { Age = 12, Locale = "de" });
                Thread.Sleep(1500);
            }
            finally { host.Kill(); host.WaitForExit(); }
            NextHostConnectsAfterAHostWasKilled();
        }

        // What the program posts while no host is connected waits for the next host.
        [Fact]
        public void MessagePostedBetweenTwoHostsReachesTheNextHost()
        {
            Process host = startHost();
            try
            {
                sendHelo(host, "chrome");
                readFrame(host);
            }
            finally { host.Kill(); host.WaitForExit(); }
            Thread.Sleep(1000);
            var profile = new msgProfile { Age = 16, Locale = "en" };
            service.teldavikPeerSide.postMessage(profile);
            Thread.Sleep(1000);
            host = startHost();
            try
            {
                sendHelo(host, "chrome");
                Assert.True(receives(host, profile.asJsonString()));
            }
            finally { host.Kill(); }
        }

        // The age-de list grows with each labelled site; a long one reaches the host in several reads.
        [Fact]
        public void HostWritesALongAgeDeListWhole()
        {
            Process host = startHost();
            try
            {
                sendHelo(host, "chrome");
                readFrame(host);

                var ageDe = new msgAgeDe();
                for (int i = 0; i < 20000; i++)
                    ageDe.AgeDefs.Add(new JsonObject { { "host", "site" + i + ".example.org" }, { "default_age", "16" } });
                service.teldavikPeerSide.postMessage(ageDe);

                Assert.True(receives(host, ageDe.asJsonString()));
            }
            finally { host.Kill(); }
        }

        // The installer dialog starts an installation on each click of its browser button.
        [Fact]
        public void InstallationStartedTwiceTimesOutOnce()
        {
            int timeouts = 0;
            EventHandler<BrowserInstallStatusEventArgs> count = (sender, e) => { if (e.Status == InstallationStatusType.Timeout) Interlocked.Increment(ref timeouts); };
            service.installer.OnBrowserInstallStatusChanged += count;
            try
            {
                service.installer.runInstallation(BrowserKind.None, 2);
                service.installer.runInstallation(BrowserKind.None, 2);
                Thread.Sleep(4500);
                Assert.Equal(1, timeouts);
            }
            finally { service.installer.OnBrowserInstallStatusChanged -= count; }
        }

        [Fact]
        public void HostWritesTheForwardedMessagesAsSent()
        {
            Process host = startHost();
            try
            {
                sendHelo(host, "chrome");
                readFrame(host);

                var profile = new msgProfile { Age = 12, SafeSearchEngine = true, Locale = "de" };
                var ageDe = new msgAgeDe();
                ageDe.AgeDefs.Add(new JsonObject { { "host", "example.org" }, { "default_age", "16" } });
                service.teldavikPeerSide.postMessage(profile);
                service.teldavikPeerSide.postMessage(ageDe);

                Assert.True(receives(host, profile.asJsonString()));
                Assert.True(receives(host, ageDe.asJsonString()));
            }
            finally { host.Kill(); }
        }
    }
}
