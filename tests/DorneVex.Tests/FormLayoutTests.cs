using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorneVex.UI;
using TeldaVik.BrowserExtension;
using TeldaVik.Profile;
using Xunit;

namespace DorneVex.Tests
{
    /// <summary>
    /// The seven forms that take their layout from their .resx, opened as the program opens them.
    /// </summary>
    public class FormLayoutTests
    {
        [Fact]
        public void EveryVisibleControlOfEachFormLiesInsideTheForm()
        {
            ObviVio.AppController app = TestProgram.Start();
            ProfileManager pm = ProfileManager.getInstance();
            if (app.BrowserExtensionServiceInstance == null)
                app.BrowserExtensionServiceInstance = BrowserExtensionService.getInstance(BrowserExtensionService.Mode.TeldaVikMode, BrowserKind.None);
            // The protection and schedule pages select the first profile on Load.
            Profile added = pm.ProfilesList.Count == 0 ? pm.addProfile("Lena", "geheim", Profile.AgeDefinition.FromYear12) : null;
            // In password mode frmProfiles warns about profiles without a password in a message box.
            bool windowsMode = pm.IsWindowsAccountMode;
            // The time dialog asks the portal for a logged-in child's reward minutes on Load.
            pm.Logout();
            pm.IsWindowsAccountMode = true;
            try
            {
                var forms = new Func<Form>[]
                {
                    () => Wizard(new frmParentSettings()),
                    () => Wizard(new frmProfiles()),
                    () => Wizard(new frmProtectionLevel()),
                    () => Wizard(new frmSchedules()),
                    () => new frmBrowserExtensionInstaller(app, app.BrowserExtensionServiceInstance.installer, BrowserConnectionStatus.ConnectionBroken),
                    () => new frmBrowserNotAllowed(app, "iexplore"),
                    () => new DorneVex.UI.JPM.frmChildExpandTimelimit(teldavik.jpm.JpmUIManager.getInstance(pm)),
                };
                foreach (Func<Form> open in forms)
                {
                    using (Form form = open())
                    {
                        form.Show();
                        Application.DoEvents();
                        List<Control> controls = VisibleControls(form).ToList();
                        Assert.True(controls.Count > 0, form.Name);
                        foreach (Control c in controls)
                        {
                            Rectangle r = form.RectangleToClient(c.Parent.RectangleToScreen(c.Bounds));
                            Assert.True(r.Width > 0 && r.Height > 0 && form.ClientRectangle.Contains(r), $"{form.Name}: {c.Name} {r} not inside {form.ClientSize}");
                        }
                        form.Close();
                    }
                }
            }
            finally
            {
                pm.IsWindowsAccountMode = windowsMode;
                if (added != null)
                    pm.removeProfile(added.UUID);
            }
        }

        // WizardController opens the four wizard pages; its setter moves their wizard buttons to a
        // fixed row. The controller itself is internal, so null stands in for it.
        static Form Wizard(Form page)
        {
            page.GetType().GetProperty("WizardController", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, null);
            return page;
        }

        // The content of a scrolling panel may lie beyond it.
        static IEnumerable<Control> VisibleControls(Control parent) =>
            parent.Controls.Cast<Control>().Where(c => c.Visible)
                .SelectMany(c => new[] { c }.Concat(c is ScrollableControl s && s.AutoScroll ? Enumerable.Empty<Control>() : VisibleControls(c)));
    }
}
