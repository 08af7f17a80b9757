using System;
using System.Linq;
using TeldaVik.Profile;
using TeldaVik.Utils.Collections;
using Xunit;

namespace DorneVex.Tests
{
    /// <summary>
    /// The URL groups as ProfileManager reads them; the tray program's texts in German and English are
    /// checked in ProgramTests.
    /// </summary>
    public class ResourceTests
    {
        public ResourceTests()
        {
            TestProgram.Start();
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
