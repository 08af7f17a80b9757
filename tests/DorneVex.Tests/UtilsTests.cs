using System.IO;
using System.Json;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TeldaVik.Configuration;
using TeldaVik.Utils;
using TeldaVik.Utils.Http;
using Xunit;

namespace DorneVex.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void DomainListMatchesActiveParentDomainsAndSurvivesConfigJson()
        {
            var cfg = new GlobalConfiguration();
            // The mixed-case entry is matched by lower-case hosts below. off.org is added
            // inactive.
            cfg.BlackList.addDomain("Example.com", true, true);
            cfg.BlackList.addDomain("off.org", false, true);

            var loaded = new GlobalConfiguration();
            // Going through the JSON text shows that the lists survive serialisation.
            loaded.fromJson((JsonObject)JsonValue.Parse(cfg.toJson().ToString()));

            Assert.True(loaded.BlackList.match("www.example.com"));
            Assert.True(loaded.BlackList.match("example.com"));
            // A host that merely ends in the domain text is no subdomain and must not match.
            Assert.False(loaded.BlackList.match("myexample.com"));
            // An inactive entry stays in the list (the count is 2) but matches nothing.
            Assert.False(loaded.BlackList.match("off.org"));
            Assert.Equal(2, loaded.BlackList.domainList.Count);
        }

        [Fact]
        public void CryptoStreamsRoundTripAndHashIsLowerHex()
        {
            string file = Path.GetTempFileName();
            // Umlauts put multi-byte characters into the plaintext.
            byte[] plain = new UTF8Encoding(true).GetBytes("{\"data\":\"äöü\"}");
            using (var destination = File.Create(file))
            {
                var writer = Crypto.getStreamWriter(destination);
                writer.Write(plain, 0, plain.Length);
                writer.Close();
            }
            Assert.NotEqual(plain, File.ReadAllBytes(file));

            var read = new MemoryStream();
            using (var source = File.OpenRead(file))
            {
                var reader = Crypto.getStreamReader(source);
                // A 4-byte buffer forces many short reads, so reads across internal block ends are
                // covered.
                byte[] buffer = new byte[4];
                int n;
                while ((n = reader.Read(buffer, 0, buffer.Length)) > 0)
                    read.Write(buffer, 0, n);
                reader.Close();
            }
            File.Delete(file);
            Assert.Equal(plain, read.ToArray());

            // The two parts are hashed as the one string "abc", and the result is expected in
            // lower-case hex.
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad",
                Crypto.computeSha256Hash("ab", "c"));
        }

        [Fact]
        public void IniParserReadsKeysBySectionWithDefaults()
        {
            var ini = new IniParser("; groups\r\n[Info]\r\nversion = 2\r\n[set1]\r\nname=Search\r\nurls=a.de|b.de\r\n", false);

            Assert.Equal("2", ini.Read("version", "Info", "1"));
            Assert.Equal("a.de|b.de", ini.Read("urls", "set1", "_not_set_"));
            // name exists only in set1, so set2 gives the default: keys are looked up per section.
            Assert.Equal("_not_set_", ini.Read("name", "set2", "_not_set_"));
            Assert.Equal("0", ini.Read("safesearch", "set1", "0"));
        }

        [Fact]
        public async Task HttpGetReturnsRedirectUnfollowedAndDefaultOnError()
        {
            // Port 0 gets a free port from the system. The probe is stopped so HttpListener can
            // take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                // Serves exactly the two requests below, then the thread ends.
                for (int i = 0; i < 2; i++)
                {
                    var ctx = listener.GetContext();
                    if (ctx.Request.Url.AbsolutePath == "/age-de.xml")
                        ctx.Response.Redirect("/moved/age-de.xml");
                    else
                        ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
            string baseUrl = "http://127.0.0.1:" + port;

            // The redirect is not followed but returned as "redirect|" plus the absolute target.
            Assert.Equal("redirect|" + baseUrl + "/moved/age-de.xml", await JpHttpClient.HttpGet(baseUrl + "/age-de.xml", "", 10000));
            // The 404 yields the default passed in, here "{}".
            Assert.Equal("{}", await JpHttpClient.HttpGet(baseUrl + "/moved/age-de.xml", "{}", 10000));
            listener.Stop();
        }
    }
}
