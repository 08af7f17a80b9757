/*
 * Localization types: event data carrying a locale string and its CultureInfo, both read-only
 * after construction, plus a static helper.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace TeldaVik.Utils.i18n
{
    public static class i18nHelper
    {
        public static void RefreshRessourceManager(CultureInfo ci, Assembly assembly)
        {
            ResourceManager resManager = new ResourceManager("test", assembly);
        }
    }
    public class LocaleChangedEventArgs : EventArgs
    {
        public LocaleChangedEventArgs(string locale, CultureInfo ci)
        {
            this.locale = locale;
            cultureInfo = ci;
        }

        public CultureInfo cultureInfo { get; private set; }

        public string locale { get; private set; }
    }
}
