using System;
using System.Windows.Forms;
using TeldaVik.Profile;
using ObviVio;
using DorneVex.Properties;
using Microsoft.Win32;
using DorneVex.UI;

namespace DorneVex.UI
{
    /// <summary>
    /// Drives the four wizard pages in the order parent settings, profiles, protection level,
    /// schedules, showing one at a time over the dashboard.
    /// </summary>
    internal class WizardController : IWizardController
    {
        private frmParentSettings _frmParentSettings;
        private frmProfiles _frmProfiles;
        private frmProtectionLevel _frmProtectionLevel;
        private frmSchedules _frmSchedules;
        private ProfileManager _pm;

        public event EventHandler<EventArgs> OnWizardDone;

        /// <summary>
        /// Navigation matches on Form.Name, so a page must keep its designer name; Back on the
        /// first page, or an unknown name, leads to null and Show then returns to parent settings.
        /// </summary>
        public void OnBack(Form form)
        {
            Form formToTransit = null;
            if (form.Name == "frmParentSettings")
            {
            }
            else if (form.Name == "frmProfiles")
            {
                formToTransit = _frmParentSettings;
            }
            else if (form.Name == "frmProtectionLevel")
            {
                formToTransit = _frmProfiles;
            }
            else if (form.Name == "frmSchedules")
            {
                formToTransit = _frmProtectionLevel;
            }

            Show(formToTransit);
        }

        /// <summary>
        /// Next on the last page, or from an unknown form, also ends up on parent settings.
        /// </summary>
        public void OnNext(Form form)
        {
            Form formToTransit = null;
            if (form.Name == "frmParentSettings")
            {
                formToTransit = _frmProfiles;
            }
            else if (form.Name == "frmProfiles")
            {
                formToTransit = _frmProtectionLevel;
            }
            else if (form.Name == "frmProtectionLevel")
            {
                formToTransit = _frmSchedules;
            }
            else if (form.Name == "frmSchedules")
            {
            }

            Show(formToTransit);
        }

        public void OnCancel(Form form)
        {
            // With unsaved changes, Close runs only after the user confirms with OK; the dirty
            // flag is cleared so the discarded edits are not seen as pending afterwards.
            if (_pm.isDirty)
            {
                if (MessageBox.Show(Resources.changes_warning, Resources.mb_dialog_title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    _pm.isDirty = false;
                    Close();
                }
            }
            else
            {
                Close();
            }
        }

        public void OnDone(Form form)
        {
            if (_pm.isDirty)
            {
                // Saves under "_default_" only when something changed; the wizard closes either
                // way.
                _pm.saveToStorage("_default_");
            }
            Close();
        }

        private Form currentForm = null;

        private frmDashboard dashboard = null;
        public WizardController(frmDashboard dashboard)
        {
            this.dashboard = dashboard;
            Init();
        }

        protected void Init()
        {
            _pm = ProfileManager.getInstance();

            _frmParentSettings = new frmParentSettings();
            _frmParentSettings.WizardController = this;
            _frmProfiles = new frmProfiles();
            _frmProfiles.WizardController = this;
            _frmProtectionLevel = new frmProtectionLevel();
            _frmProtectionLevel.WizardController = this;
            _frmSchedules = new frmSchedules();
            _frmSchedules.WizardController = this;
            currentForm = null;
        }

        /// <summary>
        /// The first display of a page needs Show with the dashboard as owner; later visits only
        /// make the existing window visible again.
        /// </summary>
        public void Show(Form formToTransit = null)
        {
            if (formToTransit == null)
            {
                formToTransit = _frmParentSettings;
            }
            // The page being left is hidden and loses TopMost first, so two topmost pages never
            // stack.
            if (currentForm != null)
            {
                currentForm.Visible = false;
                currentForm.TopMost = false;
                currentForm.Hide();
            }

            if (formToTransit.IsHandleCreated)
            {
                formToTransit.Visible = true;
                formToTransit.Activate();
                formToTransit.TopMost = true;
            }
            else
            {
                formToTransit.TopMost = true;
                formToTransit.Show(dashboard);
            }

            currentForm = formToTransit;
        }

        /// <summary>
        /// Closes all four pages, then raises OnWizardDone once; the pages are closed, so this
        /// controller is not meant to be shown again.
        /// </summary>
        public void Close()
        {

            _frmParentSettings.Visible = false;
            _frmProfiles.Visible = false;
            _frmProtectionLevel.Visible = false;
            _frmSchedules.Visible = false;

            _frmParentSettings.Close();
            _frmProfiles.Close();
            _frmProtectionLevel.Close();
            _frmSchedules.Close();

            OnWizardDone?.Invoke(this, new EventArgs());
        }

    }

}
