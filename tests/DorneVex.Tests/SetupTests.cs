using DorneVex.DataModel;
using Microsoft.Win32;
using TeldaVik.Configuration;
using TeldaVik.Profile;
using Xunit;

namespace DorneVex.Tests
{
    /// <summary>
    /// The first-run fast setup as frmSetupFast runs it: SetupModel hands the answers to
    /// ProfileManager, which saves config.dat.
    /// </summary>
    public class SetupTests
    {
        const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        [Fact]
        public void FastSetupSavesAdminPasswordAndFirstChildThatLoadAgain()
        {
            TestProgram.Start();
            ProfileManager pm = ProfileManager.getInstance();
            var setup = new SetupModel(pm);
            setup.AdminPassword = "geheim1";
            setup.AdminPasswordConfirm = "geheim1";
            setup.NameOfFirstChild = "Jonas";
            setup.age = Profile.AgeDefinition.FromYear6;
            setup.Autostart = true;
            setup.BrowserExtension = "none";
            // Clears any earlier DorneVex Run value so the last assert shows that this setup wrote
            // it. The false argument makes a missing value no error.
            Registry.CurrentUser.CreateSubKey(RunKey).DeleteValue("DorneVex", false);
            setup.createInitialProfilFromSetup(ConfigurationManager.getInstance());
            Profile created = pm.getProfileByName("Jonas");

            // loadFromStorage rebuilds the profiles from config.dat.
            Assert.True(pm.loadFromStorage());
            Profile loaded = pm.getProfileByName("Jonas");
            // A different instance shows that the profile was rebuilt from config.dat and not
            // handed back from the list held in memory.
            Assert.NotSame(created, loaded);
            Assert.Equal(Profile.AgeDefinition.FromYear6, loaded.age);
            Assert.False(pm.FirstRun);
            // The wrong password is tried first, so the right one passing proves a real
            // comparison.
            Assert.False(pm.parentLogin("geheim2"));
            Assert.True(pm.parentLogin("geheim1"));
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(RunKey).GetValue("DorneVex"));
        }
    }
}
