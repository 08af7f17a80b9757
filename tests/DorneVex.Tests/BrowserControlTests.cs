using System.Diagnostics;
using System.IO;
using TeldaVik.BrowserExtension.RemoteApi;
using Xunit;

namespace DorneVex.Tests
{
    public class BrowserControlTests
    {
        [Fact]
        public void ChromeApiSeesARunningChromeAndClosesIt()
        {
            // A program named chrome stands in for the browser's process.
            string dir = Path.Combine(Path.GetTempPath(), "dornevex-browser-" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(dir);
            string chrome = Path.Combine(dir, "chrome");
            File.Copy("/bin/sleep", chrome, true);
            using (Process browser = Process.Start(new ProcessStartInfo(chrome, "60") { UseShellExecute = false }))
            {
                ChromeApi api = ChromeApi.getInstance();
                Assert.True(api.hasRunningInstances());

                api.terminateRunning();

                Assert.True(browser.WaitForExit(5000));
                Assert.False(api.hasRunningInstances());
            }
        }
    }
}
