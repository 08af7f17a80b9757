using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DorneVex.DataModel;
using ObviVio;
using TeldaVik.Configuration;
using TeldaVik.Filtering;
using TeldaVik.Filtering.AgeXml;
using TeldaVik.Profile;
using TeldaVik.Storage;
using TeldaVik.Utils;
using TeldaVik.Utils.UpdateClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorneVex.Tests
{
    /// <summary>
    /// The program as Program.Main starts it, once per test run, on a machine whose first-run setup
    /// is done: AppController with its tray menu, the filter on the filter-driver stand-in (fed
    /// through a traffic file) and the pipe server. Every test that touches the program's
    /// singletons starts it first, so they all see the same joined program.
    /// </summary>
    public static class TestProgram
    {
        static readonly string Traffic = Path.Combine(Path.GetTempPath(), "dornevex-traffic-" + Guid.NewGuid().ToString("N"));
        static readonly string Verdicts = Traffic + ".verdicts";
        static AppController _app;

        public static AppController Start()
        {
            if (_app == null)
            {
                File.WriteAllText(Traffic, "");
                Environment.SetEnvironmentVariable("DORNEVEX_WFP_TRAFFIC", Traffic);
                Environment.SetEnvironmentVariable("DORNEVEX_WFP_LOG", Verdicts);
                File.Delete(SpecialFolder.appDataFolder("net", "TeldaVik") + "config.dat");
                // Update notices are modal dialogs; the update tests lift the silence themselves.
                UpdateService.getInstance().updateSilentTillNextCheck(24 * 365);

                ProfileManager pm = ProfileManager.getInstance();
                pm.JpmDisconnect();   // a portal pairing left by an earlier run would sync at start
                var setup = new SetupModel(pm) { AdminPassword = "eltern", AdminPasswordConfirm = "eltern", NameOfFirstChild = "Mia", BrowserExtension = "none" };
                setup.createInitialProfilFromSetup(ConfigurationManager.getInstance());
                pm.ShowSplashScreen = false;
                pm.Locale = "de";   // as every start after the first finds it
                pm.isDirty = true;
                pm.saveToStorage();
                _app = new AppController();
                StartCulture = System.Globalization.CultureInfo.CurrentUICulture;
            }
            return _app;
        }

        /// <summary>The UI culture that the start left, the one the program's texts follow.</summary>
        public static System.Globalization.CultureInfo StartCulture { get; private set; }

        /// <summary>Ends the pipe server's thread, which logs into the data folder as it is aborted.</summary>
        public static void StopPipeServer()
        {
            if (_app != null)
            {
                var worker = (Thread)typeof(TeldaVik.BrowserExtension.BrowserExtBase).GetProperty("_worker_thread", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_app.BrowserExtensionServiceInstance.teldavikPeerSide);
                _app.BrowserExtensionServiceInstance.Stop();
                worker.Join();
            }
        }

        /// <summary>One line to the filter-driver stand-in; returns the verdict it got back.</summary>
        public static string Drive(string line)
        {
            File.AppendAllText(Traffic, line + "\n");
            for (int i = 0; i < 200; i++)
            {
                string answer = File.Exists(Verdicts) ? File.ReadAllLines(Verdicts).LastOrDefault(l => l.StartsWith(line + " => ")) : null;
                if (answer != null)
                {
                    return answer.Substring(line.Length + 4);
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException(line);
        }

        public static MenuItem Menu(string field)
        {
            return (MenuItem)typeof(AppController).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Start());
        }
    }

    public class ProgramTests
    {
        readonly AppController _app = TestProgram.Start();
        readonly ProfileManager _pm = ProfileManager.getInstance();

        [Fact]
        public void StartShowsTheTrayMenuWithFilterAndPipeServerRunning()
        {
            Assert.True(FilterManager.getInstance().Running);
            Assert.NotNull(_app.BrowserExtensionServiceInstance);
            Assert.NotEmpty(TestProgram.Menu("_settingsItem").Text);
            Assert.Equal("0", TestProgram.Drive("online 1"));
        }

        [Fact]
        public void LogoutFromTheTrayMenuLeavesNobodyLoggedIn()
        {
            _pm.login("Mia", "");
            TestProgram.Menu("_logoutItem").PerformClick();

            Assert.True(_pm.CurrentProfile.isLoggedOut);
            Assert.Equal("13 -", TestProgram.Drive("http www.lernportal.example / 4711 80"));
        }

        [Fact]
        public void LanguageSwitchRelabelsTheTrayMenu()
        {
            try
            {
                _app.Locale = "en";
                Assert.Equal("Quit", TestProgram.Menu("_quitItem").Text);
                _app.Locale = "de";
                Assert.Equal("Beenden", TestProgram.Menu("_quitItem").Text);
            }
            finally
            {
                _app.Locale = "de";
            }
        }

        [Fact]
        public void StartWithGermanConfiguredSetsTheGermanCulture()
        {
            Assert.Equal("de", TestProgram.StartCulture?.Name);
        }

        [Fact]
        public void LanguageSwitchGivesTheDialogsTheirEnglishTexts()
        {
            try
            {
                _app.Locale = "en";
                // frmProfiles reads its .resx, frmParentLogin Properties.Resources.
                using (var profiles = new DorneVex.UI.frmProfiles())
                using (var login = new DorneVex.UI.frmParentLogin(false))
                {
                    Assert.Equal("Add profile", profiles.Controls.Find("cmdAddProfile", true)[0].Text);
                    Assert.Equal("Parent login", login.Text);
                }
            }
            finally
            {
                _app.Locale = "de";
            }
        }

        [Fact]
        public void AboutShowsTheProgramsVersion()
        {
            using (var about = new DorneVex.UI.frmAbout())
            {
                Assert.Contains(about.Controls.Find("lblVersion", true), c => c.Text.EndsWith(typeof(AppController).Assembly.GetName().Version.ToString()));
            }
        }

        [Fact]
        public void StoredEnumNamesLoadBackFromConfigDat()
        {
            _pm.ShowNotifications = ProfileManager.NotificationType.System;
            _pm.BrowserCacheDestroyingStrategy = ProfileManager.BrowserCacheDestroyingStrategyType.Always;
            _pm.getProfileByName("Mia").age = Profile.AgeDefinition.FromYear16;
            _pm.isDirty = true;
            _pm.saveToStorage();
            _pm.ShowNotifications = ProfileManager.NotificationType.All;
            _pm.BrowserCacheDestroyingStrategy = ProfileManager.BrowserCacheDestroyingStrategyType.Never;

            Assert.True(_pm.loadFromStorage());
            Assert.Equal(ProfileManager.NotificationType.System, _pm.ShowNotifications);
            Assert.Equal(ProfileManager.BrowserCacheDestroyingStrategyType.Always, _pm.BrowserCacheDestroyingStrategy);
            Assert.Equal(Profile.AgeDefinition.FromYear16, _pm.getProfileByName("Mia").age);
        }

        static string ConfigFile => SpecialFolder.appDataFolder("net", "TeldaVik") + "config.dat";

        /// <summary>config.dat's JSON text, through the program's own decryption.</summary>
        static string ReadConfig()
        {
            using (var reader = new StreamReader(Crypto.getStreamReader(File.OpenRead(ConfigFile)).BaseStream))
                return reader.ReadToEnd();
        }

        static string WriteConfig(string json)
        {
            string file = Path.Combine(Path.GetTempPath(), "dornevex-test-config.dat");
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
            using (var writer = Crypto.getStreamWriter(File.Create(file)))
                writer.Write(bytes, 0, bytes.Length);
            return file;
        }

        [Fact]
        public void ConfigEditedPastItsDigestIsRefusedWithNothingApplied()
        {
            string deviceUuid = _pm.JpmDeviceUuid;
            _pm.isDirty = true;
            _pm.saveToStorage();
            var config = (System.Json.JsonObject)System.Json.JsonValue.Parse(ReadConfig());
            config["data"]["globalcfg"]["whitelist"] = new System.Json.JsonArray(new System.Json.JsonObject { { "url", "casino.example" }, { "active", "True" } });
            config["data"]["jpmConfig"]["device_uuid"] = "edited";

            Assert.False(_pm.loadFromStorage(WriteConfig(config.ToString())));
            Assert.DoesNotContain(ConfigurationManager.getInstance().globalConfiguration.WhiteList.domainList, e => e.url == "casino.example");
            Assert.Equal(deviceUuid, _pm.JpmDeviceUuid);
        }

        [Fact]
        public void UnparseableConfigStartsTheFirstRunSetupLikeAMissingOne()
        {
            try
            {
                _pm.loadFromStorage(WriteConfig("{\"data\": "));
                Assert.True(_pm.FirstRun);
            }
            finally
            {
                Assert.True(_pm.loadFromStorage());
            }
        }

        [Fact]
        public void NonAsciiTextAcrossTheReadBufferLoadsBack()
        {
            string answer = _pm.answer;
            try
            {
                _pm.answer = new string('€', 2000);
                _pm.isDirty = true;
                _pm.saveToStorage();
                _pm.answer = "";

                Assert.True(_pm.loadFromStorage());
                Assert.Equal(new string('€', 2000), _pm.answer);
            }
            finally
            {
                _pm.answer = answer;
                _pm.isDirty = true;
                _pm.saveToStorage();
            }
        }

        [Fact]
        public void WindowsAccountWithABackslashLoadsBackUnchanged()
        {
            try
            {
                _pm.getProfileByName("Mia").WindowsAccount = @"PC\mia";
                _pm.isDirty = true;
                _pm.saveToStorage();

                Assert.True(_pm.loadFromStorage());
                Assert.Equal(@"PC\mia", _pm.getProfileByName("Mia").WindowsAccount);
            }
            finally
            {
                _pm.getProfileByName("Mia").WindowsAccount = "";
                _pm.isDirty = true;
                _pm.saveToStorage();
            }
        }

        [Fact]
        public void PortalUploadSendsTheConfigInItsMessageEnvelope()
        {
            var message = (System.Json.JsonObject)System.Json.JsonValue.Parse(_pm.JpmSaveConfiguration());

            Assert.Equal("config", (string)message["PayloadType"]);
            Assert.True(message["Payload"].ContainsKey("data"));
        }

        [Fact]
        public void NewPasswordSetLocallyReplacesThePortalsBcryptPassword()
        {
            Profile mia = _pm.getProfileByName("Mia");
            string hash = _pm.adminPasswordHash, bcrypt = _pm.adminPasswordHashBcrypt, miaHash = mia.passwordHash, miaBcrypt = mia.passwordHashBc;
            try
            {
                // The stand-in portal's bcrypt hashes of "elternpass" and of Mia's "mia".
                _pm.adminPasswordHashBcrypt = "$2b$10$nA1R9PnAPEIhTZEDWu0xneLfsjCNhnod.U8oEECZxZDTIW4wezbje";
                mia.passwordHashBc = "$2b$10$SW2aY9cN.4Woaz5mZG8W1eNf0Bjn27wtAWECi1o6Hv80YsZgiIaCm";
                _pm.adminPassword = "neueltern";
                mia.password = "neumia";

                Assert.True(_pm.isParentPassword("neueltern"));
                Assert.False(_pm.isParentPassword("elternpass"));
                Assert.True(mia.checkPassword("neumia"));
                Assert.False(mia.checkPassword("mia"));
            }
            finally
            {
                _pm.adminPasswordHash = hash;
                _pm.adminPasswordHashBcrypt = bcrypt;
                mia.passwordHash = miaHash;
                mia.passwordHashBc = miaBcrypt;
            }
        }

        [Fact]
        public void NewProfileOfAgeZeroGetsTheAgeDefaults()
        {
            Profile ben = _pm.addProfile("Ben", "", Profile.AgeDefinition.FromYear0);
            try
            {
                Assert.True(ben.ifSafeSearchEngine);
                Assert.NotEmpty(ben.FunctionalUrlsGroupInfos);
            }
            finally
            {
                _pm.removeProfile(ben.UUID);
            }
        }

        [Fact]
        public void SurfTimePreCheckRefusesUsedUpMinutesUntilExtraMinutesCome()
        {
            Profile mia = _pm.getProfileByName("Mia");
            _pm.useSurftimeRestrictions = true;
            try
            {
                var today = mia.surfTimeContingent.getSurfTimeRestriction(DateTime.Now);
                today.contingentInMinutes = 0;
                today.FreeBlockList = new bool[24];   // no blocked hour (a portal sync may have set some), whatever the time
                mia.recalcSurftimeContingent = true;
                Assert.False(_pm.surfTimePreCheckByUUID(mia.UUID));

                mia.surfTimeContingent.addExtraContingent(5);
                Assert.True(_pm.surfTimePreCheckByUUID(mia.UUID));
            }
            finally
            {
                _pm.useSurftimeRestrictions = false;
            }
        }

        [Fact]
        public void ExtraMinutesGivenBeforeAnySurfTimeCheckAreKept()
        {
            Profile nele = _pm.addProfile("Nele", "", Profile.AgeDefinition.FromYear12);
            _pm.useSurftimeRestrictions = true;
            try
            {
                nele.surfTimeContingent.getSurfTimeRestriction(DateTime.Now).contingentInMinutes = 0;
                nele.recalcSurftimeContingent = true;
                Assert.False(_pm.surfTimePreCheckByUUID(nele.UUID));
                _pm.isDirty = true;
                _pm.saveToStorage();

                Assert.True(_pm.loadFromStorage());   // new profile objects, as after a restart
                _pm.getProfileByUUID(nele.UUID).surfTimeContingent.addExtraContingent(5);
                Assert.True(_pm.surfTimePreCheckByUUID(nele.UUID));
            }
            finally
            {
                _pm.useSurftimeRestrictions = false;
                _pm.removeProfile(nele.UUID);
                _pm.saveToStorage();
            }
        }

        [Fact]
        public void SurfTimeDayWithoutARestrictionIsNotBlocked()
        {
            Profile nele = _pm.addProfile("Nele", "", Profile.AgeDefinition.FromYear12);
            _pm.useSurftimeRestrictions = true;
            try
            {
                nele.surfTimeContingent.Restrictions.fullweekMode = false;
                nele.surfTimeContingent.Restrictions.List.Remove(DateTime.Now.DayOfWeek);
                nele.recalcSurftimeContingent = true;

                Assert.True(_pm.surfTimePreCheckByUUID(nele.UUID));
            }
            finally
            {
                _pm.useSurftimeRestrictions = false;
                _pm.removeProfile(nele.UUID);
            }
        }

        [Fact]
        public void AgeDeCacheSurvivesSaveAndLoad()
        {
            var ageXml = AgeXmlManager.getInstance();
            ageXml.RecreateFromCacheAgeDeXml("labelled.example",
                "<age-declaration><ageblock-labeltype><xmlfile>true</xmlfile></ageblock-labeltype><ageblock-labeltype-definition><labeltype-xmlfile><label class=\"a\"><age>12</age></label></labeltype-xmlfile></ageblock-labeltype-definition></age-declaration>",
                DateTime.Now.AddDays(3));

            StorageManager.getInstance().saveToStorage();
            ageXml.ClearCache();
            Assert.DoesNotContain("labelled.example", ageXml.getFullListOfDomains(AgeXmlManager.AgeXmlExistMode.All));
            StorageManager.getInstance().loadFromStorage();

            Assert.Contains("labelled.example", ageXml.getFullListOfDomains(AgeXmlManager.AgeXmlExistMode.OnlyWithAgeDeXml));
        }

        [Fact]
        public void AgeDeCacheLoadsPastADeclarationWithoutLabelDefinitions()
        {
            var ageXml = AgeXmlManager.getInstance();
            ageXml.RecreateFromCacheAgeDeXml("unlabelled.example", "<age-declaration><ageblock-basic><country>de</country></ageblock-basic></age-declaration>", DateTime.Now.AddDays(3));
            StorageManager.getInstance().saveToStorage();

            Assert.True(ageXml.loadFromStorage(SpecialFolder.appDataFolder("net", "TeldaVik")));
        }

        class ModuleThatFailsToSave : IStorable
        {
            public bool failing = true;
            public string ModuleName => "failing";
            public bool saveToStorage(string folder) => !failing;
            public bool loadFromStorage(string folder) => true;
        }

        [Fact]
        public void SavingReportsAModuleThatFailedToSave()
        {
            var module = new ModuleThatFailsToSave();
            StorageManager.getInstance().register(module, module.ModuleName);

            Assert.False(StorageManager.getInstance().saveToStorage());
            module.failing = false;   // the module stays registered for the rest of the run
            Assert.True(StorageManager.getInstance().saveToStorage());
        }
    }
}
