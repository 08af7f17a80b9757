/*
 * Recognises browser process names and maps them to display names.
 */
using System;

namespace TeldaVik.BrowserExtension
{
    public static class BrowserNameHelper
    {
        /// <summary>
        /// Case-insensitive, because the input is lowercased first; the first letter only screens
        /// out names that cannot match. For Chrome, Firefox and EdgeChromeBased the name "edge" is
        /// refused, while every other kind accepts it, so "Edge" gives false for Chrome and true
        /// otherwise. An empty string throws at check[0].
        /// </summary>
        public static bool isBrowerName(string data, BrowserKind browserExtension)
        {
            string check = data.ToLower();
            switch (check[0])
            {
                case 'f':
                case 'c':
                case 'm':
                case 'o':
                case 'e':
                    if(browserExtension == BrowserKind.Chrome || browserExtension == BrowserKind.Firefox || browserExtension == BrowserKind.EdgeChromeBased)
                       return check == "chrome" || check == "firefox" || check == "msedge" || check == "opera";
                    else  // any Edge Browser
                       return check == "chrome" || check == "firefox" || check == "msedge" || check == "edge" || check == "opera";
                default:
                    return false;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match; any other name, such as "Chrome", comes back unchanged.
        /// </summary>
        public static string processNameToBrowerName(string data)
        {
            switch (data)
            {
                case "chrome":
                    return "Google Chrome";
                case "firefox":
                    return "Mozilla Firefox";
                case "msedge":
                    return "Microsoft Edge";
                case "edge":
                    return "Microsoft Edge (Chromium)";
                case "opera":
                    return "Opera Browser";
                default:
                    return data;
            }
        }
    }
}
