using System;
using System.Diagnostics;
using System.IO;
using System.Json;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Win32;
using TeldaVik.Profile;
using TeldaVik.Qualatia.Services;
using TeldaVik.TeldaVikAPI;
using TeldaVik.Utils.UpdateClient;
using Xunit;

namespace DorneVex.Tests
{
    /// <summary>
    /// Runs stubs/standin_server.py on the port that the tests' App.config names, for the tests of
    /// the "StandIn" collection, with a fresh log and state folder.
    /// </summary>
    public class StandInServer : IDisposable
    {
        public readonly string DataDir;
        readonly Process _server;

        public StandInServer()
        {
            var url = new Uri(System.Configuration.ConfigurationManager.AppSettings["ParentPortalServer"]);
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the build output folder to the first folder that holds
            // stubs/standin_server.py.
            while (!File.Exists(Path.Combine(root.FullName, "stubs", "standin_server.py")))
            {
                root = root.Parent;
            }
            DataDir = Path.Combine(root.FullName, "stubs", "standin-data");
            // A new GUID folder per run keeps logs and state from earlier runs out.
            var logDir = Path.Combine(Path.GetTempPath(), "dornevex-standin-" + Guid.NewGuid().ToString("N"));
            _server = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(root.FullName, "stubs", "standin_server.py") + "\" " + url.Port + " --log \"" + logDir + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // The first line comes once the port is bound; null means the server ended.
            if (_server.StandardOutput.ReadLine() == null)
            {
                throw new InvalidOperationException("stand-in did not start on port " + url.Port);
            }
        }

        public JsonValue Data(string file)
        {
            return JsonValue.Parse(File.ReadAllText(Path.Combine(DataDir, file)));
        }

        public void Dispose()
        {
            // Waiting after Kill makes sure the process has ended before the fixture counts as
            // gone.
            _server.Kill();
            _server.WaitForExit();
        }
    }

    /// <summary>
    /// xUnit builds one StandInServer for this collection, shares it among its classes and does not
    /// run them in parallel.
    /// </summary>
    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInServer>
    {
    }

    [Collection("StandIn")]
    public class StandInTests
    {
        const string UpdateKey = @"SOFTWARE\Wow6432Node\TeldaVik\DorneVex\update";
        readonly StandInServer _standIn;

        public StandInTests(StandInServer standIn)
        {
            _standIn = standIn;
            TestProgram.Start();
        }

        [Fact]
        public void RatingServiceBlocksAHostRatedAboveTheChildsAgeOnly()
        {
            var api = JpApiClient.getInstance();
            var ageXml = JpApiClient.AgeXmlStatus.Undefined;
            var ageDe = JpApiClient.AgeXmlStatus.Undefined;

            // Both calls ask about the same host, so the cache is cleared each time to make the
            // service answer again.
            api.clearCache();
            // The same host is blocked for age 12 but passes at 16.
            Assert.Equal(BlockReasonType.BLOCK_REASON_TELDAVIKAPI_16, api.TestURL(ref ageXml, ref ageDe, "www.shooter.example", false, 12));
            api.clearCache();
            Assert.Equal(BlockReasonType.BLOCK_NOT_NECESSARY, api.TestURL(ref ageXml, ref ageDe, "www.shooter.example", false, 16));
            Assert.Equal(JpApiClient.AgeXmlStatus.ConfirmedNotMarked, ageDe);
        }

        /// <summary>
        /// Clears the 72-hour throttle that UpdateService keeps in the registry, then checks as a
        /// program of the given version.
        /// </summary>
        static bool CheckUpdatesAs(string programVersion)
        {
            UpdateService.getInstance().Dispose();   // closes the key it holds open
            Registry.CurrentUser.DeleteSubKeyTree(UpdateKey, false);
            try
            {
                // A run-only assembly named DorneVex with the given version stands for the program
                // whose version hasUpdates compares.
                var program = AssemblyBuilder.DefineDynamicAssembly(
                    new AssemblyName("DorneVex") { Version = new Version(programVersion) }, AssemblyBuilderAccess.Run);
                return UpdateService.getInstance().hasUpdates(program);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(UpdateKey, false);
                // 24 * 365 = 8760 hours, so no other test triggers a real check.
                UpdateService.getInstance().updateSilentTillNextCheck(24 * 365);
            }
        }

        [Fact]
        public void UpdateCheckReportsANewerListedVersionWithItsMessages()
        {
            JsonValue listed = _standIn.Data("updates.json")["updates"][0];

            // 9.0.5 must lie below the first listed version, and 9.2 below must not.
            Assert.True(CheckUpdatesAs("9.0.5"));
            UpdateInfo info = UpdateService.getInstance().Info;
            Assert.Equal((string)listed["version"], info.availiableVersion);
            Assert.Equal((string)listed["message_parent"], info.messageParent);
            Assert.Equal((string)listed["message_child"], info.messageChild);
            Assert.Equal((string)listed["update_link"], info.updateLink);
        }

        [Fact]
        public void UpdateCheckIgnoresAnOlderListedVersion()
        {
            Assert.False(CheckUpdatesAs("9.2"));
        }

        [Fact]
        public void PairingStoresTheDeviceIdAndSecretThePortalIssued()
        {
            var pm = ProfileManager.getInstance();
            var registration = JpmServiceRegistration.getInstance(pm);
            // A code the portal never issued must be refused.
            Assert.False(registration.Connect("000000").ack);

            // the steps of JpmUIManager.ConnectHeadless
            PairingResult paired = registration.Connect((string)_standIn.Data("portal.json")["pairingCodes"][0]);
            Assert.True(paired.ack);
            pm.JpmConnect(paired.dev_uuid, paired.secret);
            Assert.Equal(paired.dev_uuid, pm.JpmDeviceUuid);
            Assert.Equal(paired.secret, pm.JpmSecret);

            // The portal gives a token for the stored pair and takes calls with it.
            var sync = JpmServiceSync.getInstance(pm);
            sync.refreshSyncClientConfig(pm.JpmDeviceUuid, pm.JpmSecret);
            // Dropping the token after the refresh makes StartTrackingChild fetch a new one with
            // the stored device id and secret.
            sync.ForgetToken();
            Assert.True(sync.StartTrackingChild("child-uuid", pm.JpmDeviceUuid, "0"));
        }
    }
}
