using System;
using System.IO;
using System.Text;
using TeldaVik.BrowserExtension;

namespace DorneVexNativeHost
{
    /// <summary>
    /// The browser starts this program for the extension and talks to it over stdin/stdout in
    /// native-messaging frames (4-byte length, UTF-8 JSON). It runs the browser extension service
    /// as the bridge: each frame from the browser goes to the tray program's pipe unchanged, each
    /// message from the pipe goes to the browser. It ends when the browser closes stdin.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            Stream stdout = Console.OpenStandardOutput();
            var toBrowser = new LenPrefixedString(stdout);

            BrowserExtensionService service = BrowserExtensionService.getInstance(BrowserExtensionService.Mode.BridgeMode, BrowserKind.None);
            service.OnForwardMessageToBrowser += (sender, e) =>
            {
                lock (toBrowser)
                {
                    toBrowser.WriteString(Encoding.UTF8.GetString(e.Msg.rawData), false);
                    stdout.Flush();
                }
            };
            service.Start();

            var fromBrowser = new LenPrefixedString(Console.OpenStandardInput());
            string data;
            while ((data = fromBrowser.ReadString(out byte[] raw)) != "")
            {
                service.bridgePeerSide.postMessage(new rawMessage(Encoding.UTF8.GetBytes(data)));
            }
            service.Stop();
        }
    }
}
