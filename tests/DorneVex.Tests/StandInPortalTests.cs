using System;
using System.Collections.Generic;
using System.Json;
using teldavik.jpm;
using TeldaVik.Profile;
using TeldaVik.Qualatia.Api.Model;
using TeldaVik.Qualatia.Services;
using Xunit;

namespace DorneVex.Tests
{
    /// <summary>
    /// The parent portal through JpmUIManager, as the program pairs and syncs, against the
    /// stand-in's portal.json.
    /// </summary>
    [Collection("StandIn")]
    public class StandInPortalTests
    {
        readonly JsonValue _portal;

        public StandInPortalTests(StandInServer standIn)
        {
            _portal = standIn.Data("portal.json");
            TestProgram.Start();
        }

        [Fact]
        public void SyncWithANewerVersionAddsThePortalsChildAndReplacesTheGlobalLists()
        {
            var pm = ProfileManager.getInstance();
            JsonValue child = _portal["configuration"]["profiles"][0];
            // Removing the portal's child and zeroing the data version makes the portal's
            // versionId count as newer, so the sync has to add the child back.
            pm.removeProfile((string)child["uuid"]);
            pm.JpmDataVersion = 0;
            var global = TeldaVik.Configuration.ConfigurationManager.getInstance().globalConfiguration;
            // A domain the portal never lists: its disappearance shows the lists were replaced,
            // not merged.
            global.WhiteList.addDomain("stale.example", true, true);

            var jpm = JpmUIManager.getInstance(pm);
            // Drops any token left by an earlier test, since JpmUIManager is shared across the
            // collection.
            jpm.ForgetToken();
            Assert.True(jpm.ConnectHeadless((string)_portal["pairingCodes"][0]));   // pairs, then syncs at once
            // Stopped before the asserts so a later background sync cannot change profiles or
            // lists under them.
            jpm.stopSyncThread();

            // The portal sends age as a string, so it is parsed before it is compared with
            // ageAsInt.
            Assert.Contains(pm.ProfilesList, p => p.UUID == (string)child["uuid"] && p.loginName == (string)child["loginName"] && p.ageAsInt == int.Parse((string)child["age"]));
            Assert.False(global.WhiteList.match("stale.example"));
            Assert.True(global.WhiteList.match((string)_portal["configuration"]["whitelist"][0]));
            Assert.True(global.BlackList.match((string)_portal["configuration"]["blacklist"][0]));
            Assert.Equal(long.Parse((string)_portal["configuration"]["versionId"]), pm.JpmDataVersion);
        }

        [Fact]
        public void ControlMessageRaisesOnControlMessageEventWithItsType()
        {
            var jpm = JpmUIManager.getInstance(ProfileManager.getInstance());
            var types = new List<MessageType>();
            EventHandler<ControlMessageEventArgs> handler = (s, e) => types.Add(e.Messeage.Type);
            jpm.OnControlMessageEvent += handler;
            jpm.ForgetToken();
            // A new device: the stand-in has not yet handed it the queued messages.
            jpm.ConnectHeadless((string)_portal["pairingCodes"][0]);
            jpm.stopSyncThread();
            jpm.OnControlMessageEvent -= handler;

            // Exactly one message, and it must be ConfirmWhitelist.
            Assert.Equal(MessageType.ConfirmWhitelist, Assert.Single(types));
        }

        /// <summary>A new device paired to the portal, with the child Lotta logged in.</summary>
        JpmUIManager PairedWithLottaLoggedIn()
        {
            ProfileManager pm = ProfileManager.getInstance();
            var jpm = JpmUIManager.getInstance(pm);
            jpm.ForgetToken();
            Assert.True(jpm.ConnectHeadless((string)_portal["pairingCodes"][1]));
            jpm.stopSyncThread();
            // Two tests call this on the shared ProfileManager, so an existing Lotta is reused
            // rather than added twice.
            Profile child = pm.getProfileByName("Lotta") ?? pm.addProfile("Lotta", "lotta", Profile.AgeDefinition.FromYear12);
            Assert.True(pm.login("Lotta", "lotta"));
            return jpm;
        }

        [Fact]
        public void ReservingRewardMinutesLowersWhatIsStillReservable()
        {
            JpmUIManager jpm = PairedWithLottaLoggedIn();

            jpm.assembleTimeLabel(out int before);
            jpm.reserveTimeIncentive(5);
            jpm.assembleTimeLabel(out int after);

            // Reserving 5 minutes must lower the reservable count by exactly 5.
            Assert.Equal(before - 5, after);
        }

        [Fact]
        public void RewardMinutesOfADeviceThePortalDroppedGiveNoLabelAndNothingToReserve()
        {
            JpmUIManager jpm = PairedWithLottaLoggedIn();
            ProfileManager pm = ProfileManager.getInstance();
            // After the device is removed at the portal, the time label is null and nothing is
            // left to reserve.
            Assert.True(JpmServiceSync.getInstance(pm).Disconnect(pm.JpmDeviceUuid));   // the portal answers no more

            Assert.Null(jpm.assembleTimeLabel(out int reservable));
            Assert.Equal(0, reservable);
        }
    }
}
