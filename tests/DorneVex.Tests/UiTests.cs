using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorneVex.UI;
using TeldaVik.Profile;
using TeldaVik.UI;
using TeldaVik.Utils.Collections;
using Xunit;

namespace DorneVex.Tests
{
    /// <summary>
    /// The profile and service rows of the settings pages, the two logins and the list editor,
    /// driven through their own controls.
    /// </summary>
    public class UiTests
    {
        public UiTests()
        {
            TestProgram.Start();
        }

        /// <summary>
        /// Searches all descendants. [0] throws when no control has that name.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];

        [Fact]
        public void ChildProfileItemWritesEditsIntoItsProfileAndReportsThem()
        {
            Profile p = new Profile(ProfileManager.getInstance(), Profile.AgeDefinition.FromYear12, "Lena", "geheim");
            using (ChildProfileItem item = new ChildProfileItem(p))
            {
                int changes = 0;
                // Counts one event per edit, so two text changes must give 2.
                item.OnProfileChanged += (s, e) => changes++;

                Find<TextBox>(item, "txtName").Text = "Lea";
                Find<TextBox>(item, "txtPassword").Text = "neu";

                Assert.Equal("Lea", p.loginName);
                Assert.True(p.checkPassword("neu"));
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void FunctionalUrlListItemReportsOnlyTheUsersSwitch()
        {
            using (FunctionalUrlListItem item = new FunctionalUrlListItem())
            {
                SSItemChangedEventArgs changed = null;
                item.OnItemChanged += (s, a) => changed = a;
                // Setting the service info from code must raise no event, only the user's switch
                // does.
                item.setServiceInfo("youtube", null, "YouTube", "Videos", ClassificationType.Video, true, true, true);
                Assert.Null(changed);

                Find<CheckBox>(item, "chkActive").Checked = false;

                Assert.Equal("youtube", changed.Name);
                Assert.False(changed.Active);
                // Only Active changes. The safe-search flag keeps the true it was given.
                Assert.True(changed.ActiveSafeSearch);
            }
        }

        [Fact]
        public void ParentLoginRefusesAWrongPasswordAndAcceptsTheAdminPassword()
        {
            ProfileManager pm = ProfileManager.getInstance();
            // Both hashes are saved here and put back in finally, so the stored admin password
            // outlives the test.
            string hash = pm.adminPasswordHash, bcrypt = pm.adminPasswordHashBcrypt;
            pm.adminPasswordHashBcrypt = "";
            pm.adminPassword = "elternpw";
            // Logging out first means parent mode can only come from this login.
            pm.Logout();
            try
            {
                using (frmParentLogin frm = new frmParentLogin(false))
                {
                    frm.Show();
                    TextBox password = Find<TextBox>(frm, "txtPassword");
                    Button ok = Find<Button>(frm, "cmdOk");

                    password.Text = "falsch";
                    ok.PerformClick();
                    // A wrong password leaves the form open and parent mode off.
                    Assert.True(frm.Visible);
                    Assert.False(pm.CurrentProfile.isParentMode);

                    password.Text = "elternpw";
                    ok.PerformClick();
                    Assert.Equal(DialogResult.OK, frm.DialogResult);
                    Assert.True(pm.CurrentProfile.isParentMode);
                }
            }
            finally
            {
                pm.adminPasswordHash = hash;
                pm.adminPasswordHashBcrypt = bcrypt;
                pm.Logout();
            }
        }

        [Fact]
        public void ChildLoginSwitchesToTheChosenProfile()
        {
            ProfileManager pm = ProfileManager.getInstance();
            Profile tim = pm.addProfile("Tim", "timpw", Profile.AgeDefinition.FromYear12);
            pm.Logout();
            try
            {
                using (frmChildLogin frm = new frmChildLogin())
                {
                    frm.Show();
                    // The combo box lists profiles in ProfilesList order, so Tim's list index
                    // selects him.
                    Find<ComboBox>(frm, "cmbProfile").SelectedIndex = pm.ProfilesList.IndexOf(tim);
                    Find<TextBox>(frm, "txtPassword").Text = "timpw";
                    Find<Button>(frm, "cmdOk").PerformClick();

                    Assert.Equal(DialogResult.OK, frm.DialogResult);
                    Assert.Same(tim, pm.CurrentProfile);
                }
            }
            finally
            {
                pm.Logout();
                // Tim is removed so later tests see the profile list as before.
                pm.removeProfile(tim.UUID);
            }
        }

        [Fact]
        public void ListEditorHandsBackTheDomainsEntered()
        {
            using (frmWhiteBlackList frm = new frmWhiteBlackList())
            {
                // An entry added before Show must survive and stay ahead of the new one.
                frm.domainlist.addDomain("alt.example", true, true);
                frm.Show();

                Find<TextBox>(frm, "txtDomain").Text = "neu.example";
                Find<Button>(frm, "cmdAdd").PerformClick();
                Find<Button>(frm, "cmdOk").PerformClick();

                Assert.Equal(DialogResult.OK, frm.DialogResult);
                Assert.Equal(new[] { "alt.example", "neu.example" }, frm.domainlist.domainList.Select(d => d.url));
            }
        }

        // Minutes per row of a day bar (night end, usable, school, usable, blocker, usable, night
        // start), read back from the row weights of 1/36 per minute.
        static int[] Rows(ucRestrictionsForDay day) =>
            Find<TableLayoutPanel>(day, "tableLayout").RowStyles.Cast<RowStyle>().Select(r => (int)System.Math.Round(r.Height * 36)).ToArray();

        /// <summary>
        /// Default day: 420 + 60 + 300 + 480 + 180 = 1440 minutes. Night ends 07:00, school runs
        /// 08:00–13:00, the afternoon runs to 21:00, night lasts to 24:00.
        /// </summary>
        [Fact]
        public void DayBarSizesTheAfternoonAfterSchool()
        {
            using (var day = new ucRestrictionsForDay())
                Assert.Equal(new[] { 420, 60, 300, 480, 0, 0, 180 }, Rows(day));
        }

        [Fact]
        public void DayBarSizesAndShowsASecondBlockerBetweenSchoolAndNight()
        {
            using (var day = new ucRestrictionsForDay())
            {
                day.activateBlocker2("15:00", "16:00");
                // A 15:00–16:00 blocker splits the 480-minute afternoon into 120 + 60 + 300, so
                // the day still sums to 1440.
                Assert.Equal(new[] { 420, 60, 300, 120, 60, 300, 180 }, Rows(day));
                Assert.True(Find<Label>(day, "lblBlock2").Visible);
                Assert.True(Find<Label>(day, "lblAvail3").Visible);
            }
        }

        [Fact]
        public void DayBarGivesClearedSchoolAndBlockerTimeBack()
        {
            using (var day = new ucRestrictionsForDay())
            {
                day.activateBlocker2("15:00", "16:00");
                day.activateSchool("08:00", "13:00");
                day.activateBlocker2("", "");
                // Clearing the blocker merges its 60 minutes back into a 480-minute afternoon and
                // hides the third usable label.
                Assert.Equal(new[] { 420, 60, 300, 480, 0, 0, 180 }, Rows(day));
                Assert.False(Find<Label>(day, "lblAvail3").Visible);
                day.activateSchool("", "");
                // Clearing school merges 60 + 300 + 480 into one usable row of 840 minutes.
                Assert.Equal(new[] { 420, 840, 0, 0, 0, 0, 180 }, Rows(day));
            }
        }

        [Fact]
        public void WizardBackAndCancelOnTheSchedulePageActOnce()
        {
            using (frmDashboard dashboard = new frmDashboard(false))
            {
                // WizardController is internal: made, shown and listened to as frmDashboard does.
                Type type = typeof(frmDashboard).Assembly.GetType("DorneVex.UI.WizardController");
                object wizard = Activator.CreateInstance(type, dashboard);
                // The pages are private fields of the wizard, so they are read by reflection.
                Form Page(string name) => (Form)type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard);
                void Show(Form page) => type.GetMethod("Show").Invoke(wizard, new object[] { page });
                Form schedules = Page("_frmSchedules"), protection = Page("_frmProtectionLevel");
                int shown = 0, done = 0;
                // Counts only the changes to visible, so a hide does not count as a show.
                protection.VisibleChanged += (s, e) => shown += protection.Visible ? 1 : 0;
                type.GetEvent("OnWizardDone").AddEventHandler(wizard, new EventHandler<EventArgs>((s, e) => done++));
                dashboard.Show();
                Show(schedules);

                Find<Button>(schedules, "cmdWizBack").PerformClick();
                // Back must show the protection page exactly once, not twice.
                Assert.Equal(1, shown);

                Show(schedules);
                // With no unsaved changes flagged, Cancel must finish the wizard exactly once.
                ProfileManager.getInstance().isDirty = false;
                Find<Button>(schedules, "cmdWizCancel").PerformClick();
                Assert.Equal(1, done);
            }
        }

        [Fact]
        public void SchedulePageKeepsTheHoursOfTheProfileSwitchedTo()
        {
            ProfileManager pm = ProfileManager.getInstance();
            Profile tim = pm.addProfile("Tim", "timpw", Profile.AgeDefinition.FromYear12);
            try
            {
                // Full-week mode keeps the one schedule under Sunday; Tim's is the opposite of the first profile's.
                bool[] first = pm.ProfilesList[0].surfTimeContingent.Restrictions.List[DayOfWeek.Sunday].FreeBlockList;
                bool[] hours = tim.surfTimeContingent.Restrictions.List[DayOfWeek.Sunday].FreeBlockList;
                // One flag per hour of the day, set opposite to the first profile's so any copy
                // from it shows.
                for (int i = 0; i < 24; i++)
                    hours[i] = !first[i];
                // A copy, because hours is the profile's live array that the page could overwrite.
                bool[] expected = (bool[])hours.Clone();
                using (frmSchedules frm = new frmSchedules())
                {
                    frm.Show();
                    Find<ComboBox>(frm, "cmbProfileName").SelectedIndex = pm.ProfilesList.IndexOf(tim);

                    // Switching to Tim must leave his hours as set, not replace them with the
                    // first profile's.
                    Assert.Equal(expected, hours);
                }
            }
            finally
            {
                pm.removeProfile(tim.UUID);
            }
        }

        [Fact]
        public void ExtensionInstallerMadeWithoutTheProgramClosesOnCancelAndOk()
        {
            // Both buttons must close the form, each on a new instance.
            foreach (string button in new[] { "cmdCancel", "cmdOk" })
            {
                using (frmBrowserExtensionInstaller frm = new frmBrowserExtensionInstaller())
                {
                    frm.Show();
                    Find<Button>(frm, button).PerformClick();
                    Assert.NotEqual(DialogResult.None, frm.DialogResult);
                }
            }
        }
    }
}
