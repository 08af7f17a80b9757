using System;
using System.Globalization;
using System.Linq;
using TeldaVik.Profile;
using TeldaVik.Utils.Collections;
using Xunit;

namespace DorneVex.Tests
{
    /// <summary>
    /// The three resource sets: 008's texts and URL groups as ProfileManager reads them, and the
    /// tray menu of 007 in German and English (ProgramTests).
    /// </summary>
    public class ResourceTests
    {
        public ResourceTests()
        {
            TestProgram.Start();
        }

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
    }
}
