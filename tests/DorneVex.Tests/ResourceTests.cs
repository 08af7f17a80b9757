using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TeldaVik.Profile;
using TeldaVik.Utils.Collections;
using Xunit;

namespace DorneVex.Tests
{
    /// <summary>
    /// The three resource sets: 008's texts and URL groups as ProfileManager reads them, and the
    /// tray texts and icon of 007 in German and English.
    /// </summary>
    public class ResourceTests
    {
        [Fact]
        public void ProfileManagerStartsAndSwitchesItsTextsWithTheCulture()
        {
            ProfileManager pm = ProfileManager.getInstance();
            try
            {
                pm.Culture = new CultureInfo("de");
                string[] de = pm.SecurityQuestions.ToArray();
                pm.Culture = new CultureInfo("en");
                string[] en = pm.SecurityQuestions.ToArray();

                Assert.Equal(6, de.Length);
                Assert.DoesNotContain(de, string.IsNullOrEmpty);
                Assert.Equal(6, en.Length);
                Assert.NotEqual(de[0], en[0]);
            }
            finally
            {
                pm.Culture = new CultureInfo("de");
            }
        }

        [Fact]
        public void UrlGroupsFromTheIniReachAChildsListsByAge()
        {
            ProfileManager pm = ProfileManager.getInstance();
            Profile child = new Profile(pm, Profile.AgeDefinition.FromYear12, "restest", "geheim");
            DomainList white = new DomainList();
            DomainList black = new DomainList();

            child.syncFunctionalURLs(white, black);

            // YouTube is open from 6, Facebook from 16.
            Assert.True(white.match("www.youtube.com"));
            Assert.True(black.match("www.facebook.com"));
            Assert.Equal(6, pm.FunctionUrls.Groups.Select(g => g.classification).Distinct().Count());
        }

        [Fact]
        public void TrayMenuTextsFollowTheCulture()
        {
            Type res = typeof(ObviVio.AppController).Assembly.GetType("DorneVex.Properties.Resources", true);
            PropertyInfo culture = res.GetProperty("Culture", BindingFlags.Static | BindingFlags.NonPublic);
            Func<string, object> get = name => res.GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            string[] menu = { "mnu_settings", "mnu_parent_login", "mnu_child_login", "mnu_logout", "mnu_quit", "mnu_about" };
            try
            {
                culture.SetValue(null, new CultureInfo("de"));
                string[] de = menu.Select(m => (string)get(m)).ToArray();
                culture.SetValue(null, new CultureInfo("en"));
                string[] en = menu.Select(m => (string)get(m)).ToArray();

                Assert.Equal("Beenden", de[4]);
                Assert.Equal("Quit", en[4]);
                Assert.All(menu.Select((m, i) => i), i => Assert.NotEqual(de[i], en[i]));
                Assert.IsType<Icon>(get("teldaVik"));
            }
            finally
            {
                culture.SetValue(null, null);
            }
        }
    }
}
