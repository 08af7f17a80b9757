using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TeldaVik.BrowserExtension;
using TeldaVik.Filtering;
using TeldaVik.Filtering.AgeXml;
using TeldaVik.Profile;
using Xunit;

namespace DorneVex.Tests
{
    /// <summary>
    /// Requests as the filter-driver stand-in reports them to FilterManager, with the rating
    /// stand-in answering, for a 12-year-old child.
    /// </summary>
    [Collection("StandIn")]
    public class FilterTests
    {
        readonly ProfileManager _pm;
        readonly Profile _ben;

        public FilterTests()
        {
            TestProgram.Start();
            _pm = ProfileManager.getInstance();
            _ben = _pm.getProfileByName("Ben") ?? _pm.addProfile("Ben", "ben", Profile.AgeDefinition.FromYear12);
        }

        [Fact]
        public void BlacklistedHostGetsVerdict4AndABlockingPage()
        {
            _ben.BlackList.addDomain("games.example", true, true);
            Assert.True(_pm.login("Ben", "ben"));

            string[] verdict = TestProgram.Drive("http www.games.example /spiele 4711 80").Split(' ');

            Assert.Equal("4", verdict[0]);
            Assert.StartsWith("HTTP/1.1 200 OK", File.ReadAllText(verdict[1]));
        }

        [Fact]
        public void BlockingPageLengthCountsTheBytesOfItsUmlauts()
        {
            // The folder is joined as the builder joins it.
            string folder = AppDomain.CurrentDomain.BaseDirectory + "blocks" + Path.DirectorySeparatorChar + "ch";
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "blacklist-block.html"), "<p>Für dich gesperrt.</p>");
            BlockingPageBuilder builder = BlockingPageBuilder.getInstance();
            string locale = builder.Locale;
            builder.Locale = "ch";
            try
            {
                string response = File.ReadAllText(builder.GetBlockingPagePath(BlockingReasons.BLOCK_REASON_BLACKLIST), Encoding.UTF8);
                Assert.Contains("Content-Length: " + Encoding.UTF8.GetByteCount("<p>Für dich gesperrt.</p>"), response);
            }
            finally
            {
                builder.Locale = locale;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void RatingAboveTheChildsAgeIsBlockedUnlessWhitelisted()
        {
            _ben.WhiteList.addDomain("arena.example", true, true);
            Assert.True(_pm.login("Ben", "ben"));

            Assert.StartsWith("15 ", TestProgram.Drive("http www.casino.example /a 4711 80"));
            Assert.Equal("0 -", TestProgram.Drive("http www.arena.example /a 4711 80"));
        }

        [Fact]
        public void WildcardAgeDeScopeWithAPathBlocksThatPathOnly()
        {
            AgeXmlManager.getInstance().RecreateFromCacheAgeDeXml("familie.example",
                "<age-declaration><ageblock-labeltype><xmlfile>true</xmlfile></ageblock-labeltype><ageblock-labeltype-definition><labeltype-xmlfile><label class=\"a\"><age>18</age><scope>*.familie.example/erwachsene</scope></label></labeltype-xmlfile></ageblock-labeltype-definition></age-declaration>",
                DateTime.Now.AddDays(3));
            Assert.True(_pm.login("Ben", "ben"));

            Assert.StartsWith("12 ", TestProgram.Drive("http www.familie.example /erwachsene 4711 80"));
            Assert.Equal("0 -", TestProgram.Drive("http www.familie.example /kinder 4711 80"));
        }

        [Fact]
        public void ChosenBrowserWaitsUntilItsExtensionHasConnected()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy("/bin/sleep", Path.Combine(dir, "chrome"));
            Assert.True(_pm.login("Ben", "ben"));
            BrowserKind chosen = _pm.browserExtension;
            bool connected = _pm.BrowserConnectionEstablished;
            using (Process chrome = Process.Start(Path.Combine(dir, "chrome"), "30"))
            {
                _pm.browserExtension = BrowserKind.Chrome;
                _pm.BrowserConnectionEstablished = false;
                try
                {
                    Assert.Equal("51 -", TestProgram.Drive($"http www.lernportal.example / {chrome.Id} 80"));
                }
                finally
                {
                    _pm.browserExtension = chosen;
                    _pm.BrowserConnectionEstablished = connected;
                    chrome.Kill();
                    Directory.Delete(dir, true);
                }
            }
        }

        [Fact]
        public void HttpsByIpPassesOnlyAfterTheDnsAnswerForItsHost()
        {
            Assert.True(_pm.login("Ben", "ben"));

            Assert.Equal("50 -", TestProgram.Drive("http 203.0.113.7 /b 4711 443"));
            TestProgram.Drive("dns 123481800001000100000000037777770a6c65726e706f7274616c076578616d706c650000010001c00c0001000100000e100004cb007107");
            Assert.Equal("0 -", TestProgram.Drive("http 203.0.113.7 /c 4711 443"));
        }

        [Fact]
        public void BlockedHttpsSiteRaisesTheBlockingNotice()
        {
            Assert.True(_pm.login("Ben", "ben"));
            FilterEngine engine = FilterManager.filterEngine;
            SynchronizationContext ui = engine.syncContext;
            var noticed = new TaskCompletionSource<string>();
            System.EventHandler<BlockingEventArgs> notice = (s, e) => noticed.TrySetResult(e.domain);
            // The program posts the notice to its UI thread; here it goes to the thread pool.
            engine.syncContext = new SynchronizationContext();
            engine.OnBlockingEvent += notice;
            try
            {
                TestProgram.Drive("dns 1234818000010001000000000377777706636173696e6f076578616d706c650000010001c00c0001000100000e100004cb007109");
                Assert.Equal("15 -", TestProgram.Drive("http 203.0.113.9 / 4711 443"));
                Assert.True(noticed.Task.Wait(5000));
                Assert.Equal("www.casino.example", noticed.Task.Result);
            }
            finally
            {
                engine.OnBlockingEvent -= notice;
                engine.syncContext = ui;
            }
        }
    }
}
