/*
 * A settings dialog that edits the shared ProfileManager singleton in place rather than working on
 * a copy. On Load it copies stored values into the controls while ScreenLoading is true, so the
 * guarded change handlers skip recording them. After that, each handler writes the user's edit
 * straight into the profile manager and sets isDirty. The OK button (cmdClose) checks a changed
 * password, warns when the browser extension choice changed, saves the profile manager and closes.
 * Cancel asks for confirmation only when isDirty is set. Assigning WizardController swaps the two
 * normal buttons for Back/Next/Cancel buttons that hand control to the wizard controller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DorneVex.UI
{
	public partial class frmParentSettings : Form
	{
        // references
        private TeldaVik.Profile.ProfileManager _pm;
        private TeldaVik.Configuration.ConfigurationManager _configManager;
        private Dictionary<int, TeldaVik.Profile.Profile> _dict;

        /// <summary>
        /// Set by typing in either password box and reset at the end of Load; cmdOk_Click checks
        /// the two boxes against each other only when this is true, so leaving both untouched keeps
        /// the stored password.
        /// </summary>
        bool passwordNeedsValidation = false;
        /// <summary>
        /// True only after the user picks another browser extension radio button; it makes
        /// cmdOk_Click show the close-the-browsers warning before saving.
        /// </summary>
        bool changesOnBrowserExtension;

        // Wizard reference
        private DorneVex.UI.IWizardController _wizardController;

        // Wiz modal might be set only once, while creation
        internal DorneVex.UI.IWizardController WizardController
        {
            get
            {
                return _wizardController;
            }
            // Switches the form into wizard mode: it shows and enables the three wizard buttons
            // and hides and disables cmdCancel and cmdClose, so the dialog can then only be left
            // through the controller's callbacks.
            set
            {
                _wizardController = value;
                this.WizardMode = true;

                lblWizard.Visible = true;

                cmdWizBack.Visible = true;
                cmdWizNext.Visible = true;
                cmdWizCancel.Visible = true;
                cmdWizBack.Enabled = true;
                cmdWizNext.Enabled = true;
                cmdWizCancel.Enabled = true;

                // adjust height
                int nTop = 597;
                // All three wizard buttons share one vertical position, 597 pixels from the top of
                // the client area.
                cmdWizBack.Top = nTop;
                cmdWizNext.Top = nTop;
                cmdWizCancel.Top = nTop;

                // event handler
                cmdWizBack.Click += CmdWizBack_Click;

                // Every assignment to this property adds these Click subscriptions again, so after
                // a second assignment one click would call the controller twice.
                cmdWizNext.Click += CmdWizNext_Click;
                cmdWizCancel.Click += CmdWizCancel_Click;


                cmdCancel.Visible = false;
                cmdClose.Visible = false;

                cmdCancel.Enabled = false;
                cmdClose.Enabled = false;
            }
        }


        /// <summary>
        /// The three wizard handlers pass this form to the controller, which decides how to
        /// navigate; they do not save or close the form themselves.
        /// </summary>
        private void CmdWizCancel_Click(object sender, EventArgs e)
        {
            this._wizardController.OnCancel(this);
        }

        private void CmdWizNext_Click(object sender, EventArgs e)
        {
            this._wizardController.OnNext(this);
        }

        private void CmdWizBack_Click(object sender, EventArgs e)
        {
            this._wizardController.OnBack(this);
        }


        // Wiz Mode value
        public bool WizardMode { get; set; } = false;


        // Fuer das Setzen des Screens genutzt. Der screen wird danach 
        // nicht mehr als Geändert angesehen. 
        private bool initial_load = true;

        /// <summary>
        /// The singletons must be fetched before InitializeComponent and before Load, because every
        /// event handler and frmParentSettings_Load read _pm.
        /// </summary>
        public frmParentSettings()
		{
            _pm = TeldaVik.Profile.ProfileManager.getInstance();
            _configManager = TeldaVik.Configuration.ConfigurationManager.getInstance();
            _dict = new Dictionary<int, TeldaVik.Profile.Profile>();

            InitializeComponent();
            
            // Was einstellen, um hier im Bedarfsfall eine Wizardvariante zu verwenden
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.Wizard, 0,0);
        }

        /// <summary>
        /// Fills lvAccounts with one checkable item per Windows account, checked when
        /// ProfileManager already lists that account as an admin; initial_load keeps
        /// LvAccounts_ItemChecked from writing back during the fill.
        /// </summary>
        private void loadWindowsAccounts()
        {
            initial_load = true;
            List<string> windowsAccounts = TeldaVik.Utils.WMI.WindowsAccounts.getAccountsFullname();
            lvAccounts.Items.Clear();


            // Achtung: Das hier ist die Liste der berechtigten Admins, von der wir zunächst alle
            // gefundenen Accounts löschen.
            List<string> WinAccToRemove = new List<string>();
            WinAccToRemove.AddRange(_pm.AdminUserWindowsAccounts);

            foreach (string windowsAccount in windowsAccounts)
            {
                WinAccToRemove.Remove(windowsAccount);

               // Image index 0 is the single profile icon in imageList1; the Tag keeps the account
               // name that LvAccounts_ItemChecked reads back.
               ListViewItem item = new ListViewItem(windowsAccount, 0);
                item.Checked = _pm.IsAdminWindowsUser(windowsAccount);
                item.Tag = windowsAccount;

                lvAccounts.Items.Add(item);
            }

            // The subscription is added each time this method runs, so calling it more than once
            // would make one check toggle run the handler several times.
            lvAccounts.ItemChecked += LvAccounts_ItemChecked;

            initial_load = false;
        }


        /// <summary>
        /// Each check or uncheck is written straight to ProfileManager; for example, unchecking an
        /// account calls setAdminWindowsUser(name, false) at once, not when OK is pressed.
        /// </summary>
        private void LvAccounts_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (!initial_load)
            {
                string accountName = e.Item.Tag.ToString();
                bool bWinAdmin = e.Item.Checked;

                _pm.setAdminWindowsUser(accountName, bWinAdmin);
                _pm.isDirty = true;
            }
        }


        #region Events For Main Screen Controls

        /// <summary>
        /// Order matters: the browser warning comes first, so it also appears when password
        /// validation then fails and the dialog stays open.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            if (changesOnBrowserExtension)
            {
                MessageBox.Show(
                        DorneVex.Properties.Resources.mb_msg_close_browsers.Replace("\\n", Environment.NewLine),
                        DorneVex.Properties.Resources.mb_dialog_title,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
            }

            // Example: "abc"/"abc" fails the length check; "abcd"/"abce" fails the match;
            // "abcd"/"abcd" is stored. Both failures return before saveToStorage, so nothing is
            // saved and the form stays open.
            if (passwordNeedsValidation)
            {
                if (this.txtPassword.Text == this.txtPasswordConfirm.Text)
                {
                    // The length check runs only after the two entries match, so an empty pair
                    // (length 0) is rejected here and not accepted as "no password".
                    if(this.txtPassword.Text.Length < 4)
                    {
                        MessageBox.Show(
                            DorneVex.Properties.Resources.pass_needs_four_letters,
                            DorneVex.Properties.Resources.mb_dialog_title, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Error);
                        return;
                    }
                    _pm.adminPassword = this.txtPasswordConfirm.Text;
                }
                else
                {
                    MessageBox.Show(
                        DorneVex.Properties.Resources.pass_needs_confirmation, 
                        DorneVex.Properties.Resources.mb_dialog_title, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Warning);
                    return;
                }
            }

            // Everything the handlers wrote into _pm since Load is saved under the "_default_" key
            // before the form closes.
            _pm.saveToStorage("_default_");
            this.Close();
		}


        /// <summary>
        /// Confirming only clears isDirty and closes; the values the handlers already wrote into
        /// the shared ProfileManager are not rolled back here.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Falls Änderungen an den Einstellungen vorliegen, Warnung ausgeben
            if (_pm.isDirty)
            {
                if (MessageBox.Show(
                    DorneVex.Properties.Resources.changes_warning, 
                    DorneVex.Properties.Resources.mb_dialog_title, 
                    MessageBoxButtons.OKCancel, 
                    MessageBoxIcon.Question) == DialogResult.OK)
                {
                    _pm.isDirty = false;

                    this.Close();
                }
            }
            else
            {
                this.Close();
            }
        }

        #endregion

        #region Events For Parent Credential Managment

        private void frmParentSettings_Load(object sender, EventArgs e)
        {
            ObviVio.AccessibilityHelper.getInstance().highContrastAdoption(this);

            // ScreenLoading = true: Events prüfen den Wert und erfassen dann keine Änderungen.
            _pm.ScreenLoading = true;
            // Reset before the controls are filled, so the setting of the extension radio buttons
            // during load cannot start with a stale true.
            changesOnBrowserExtension = false;
            cbShowSplash.Checked = _pm.ShowSplashScreen;

            // Any notification value not listed falls back to showing the All option, in the same
            // way as an explicit All.
            switch (_pm.ShowNotifications)
            {
                case TeldaVik.Profile.ProfileManager.NotificationType.Warning:
                    radNotWarn.Checked = true;
                    break;
                case TeldaVik.Profile.ProfileManager.NotificationType.All:
                    radNotAll.Checked = true;
                    break;
                case TeldaVik.Profile.ProfileManager.NotificationType.System:
                    radNotSystem.Checked = true;
                    break;

                default:
                    radNotAll.Checked = true;
                    break;
            }

            // An unknown strategy value selects ChildToChildOnly, the same option the designer
            // checks by default.
            switch (_pm.BrowserCacheDestroyingStrategy)
            {
                case TeldaVik.Profile.ProfileManager.BrowserCacheDestroyingStrategyType.Always:
                    radBcAlways.Checked = true;
                    break;
                case TeldaVik.Profile.ProfileManager.BrowserCacheDestroyingStrategyType.ChildToChildOnly:
                    radBcChild2Child.Checked = true;
                    break;

                case TeldaVik.Profile.ProfileManager.BrowserCacheDestroyingStrategyType.Never:
                    radBcNever.Checked = true;
                    break;

                default:
                    radBcChild2Child.Checked = true;
                    break;
            }

            // This runs while ScreenLoading is still true, so radExtChanged updates
            // browserExtension but neither marks the change nor resets the install flags.
            InitializeBrowserExtensionBlock();

            // The setter of WizardController shows lblWizard, so a controller assigned before the
            // form loads keeps the label visible, and with no controller the label is hidden here.
            if(this.WizardController == null)
            {
                this.lblWizard.Visible = false;

                // Achtung: Für Screenreader, der eine "0,0"-Grösse sieht, statt "unsichtbar"
                lblWizard.AccessibleRole = AccessibleRole.None;
             }
             else
            {
                lblWizard.AccessibleRole = AccessibleRole.Text;
            }

                // The stored password is never shown; the boxes start empty, and
                // passwordNeedsValidation is reset below so this clearing does not count as an
                // edit.
                txtPassword.Text = "";
            txtPasswordConfirm.Text = "";

            txtAnswer.Text = _pm.answer;

            cmbSecurityQuestion.Items.Clear();
            foreach (string frage in _pm.SecurityQuestions)
            {
                cmbSecurityQuestion.Items.Add(frage);
            }

            // _pm.questionIndex must be within the range of items just added, otherwise the
            // ComboBox setter throws ArgumentOutOfRangeException; setting it also runs
            // cmbSecurityQuestion_SelectedIndexChanged, which shows or hides txtOwnQuestion.
            cmbSecurityQuestion.SelectedIndex = _pm.questionIndex;

            // Index 0 stands for the user's own question, the only case where the free-text field
            // holds a value.
            if (cmbSecurityQuestion.SelectedIndex == 0)
            {
                txtOwnQuestion.Text = _pm.ownQuestion;
            }

            loadWindowsAccounts();
            // The handlers of the text boxes do not consult ScreenLoading, so this reset undoes
            // what the assignments above triggered.
            this.passwordNeedsValidation = false;


            // #118 Multilingual Application
            // Fill language select box
            ObviVio.AppController.getInstance().SupportedLocalesToCombobox(cmbLanguageSelection);

            // set language select box selection by locale - hardcoded value of languages
            switch (_pm.Locale)
            {
                // Only "de" and "en" map to fixed positions, which assume the combo box lists
                // German first and English second; any other locale leaves whatever selection
                // SupportedLocalesToCombobox set.
                case "de":
                    cmbLanguageSelection.SelectedIndex = 0;
                    break;
                case "en":
                    cmbLanguageSelection.SelectedIndex = 1;
                    break;
            }
            
            
            // ScreenLoading = false: Events erfassen ab jetzt Änderungen.
            _pm.ScreenLoading = false;
            // Cleared again after all radio buttons are set, so only choices the user makes after
            // loading trigger the close-browsers warning.
            changesOnBrowserExtension = false;


            // Adjust EasyLanguage to selected tabpage
            ucEasyLanguage1.easyLanguageIndex = 1;

        }

        /// <summary>
        /// Enables the Chrome, Firefox and Edge buttons only when that browser is detected as
        /// installed, then selects the stored extension; the Opera button is not changed here.
        /// </summary>
        private void InitializeBrowserExtensionBlock()
        {
            radExtChrome.Enabled = TeldaVik.BrowserExtension.InstallationChecker.BrowserInstallationChecker.getInstance().isChromeInstalled;
            radExtFirefox.Enabled = TeldaVik.BrowserExtension.InstallationChecker.BrowserInstallationChecker.getInstance().isFirefoxInstalled;
            radExtEdge.Enabled = TeldaVik.BrowserExtension.InstallationChecker.BrowserInstallationChecker.getInstance().isEdgeChromiumInstalled;

            // Set when the stored browser is no longer installed; for example, a stored Chrome
            // with Chrome missing selects None and shows a message.
            bool mustShowMessage = false;
            // get setting of current user
            switch (_pm.browserExtension)
            {
                case TeldaVik.BrowserExtension.BrowserKind.None:
                    radExtNone.Checked = true;
                    break;
                case TeldaVik.BrowserExtension.BrowserKind.Chrome:
                    // A disabled (not installed) browser cannot stay selected, so the choice falls
                    // back to None.
                    if (!radExtChrome.Enabled)
                    {
                        radExtChrome.Checked = false;
                        radExtNone.Checked = true;
                        mustShowMessage = true;
                    }
                    else { radExtChrome.Checked = true; }
                    break;
                case TeldaVik.BrowserExtension.BrowserKind.Firefox:
                    if (!radExtFirefox.Enabled)
                    {
                        radExtFirefox.Checked = false;
                        radExtNone.Checked = true;
                        mustShowMessage = true;
                    }
                    else { radExtFirefox.Checked = true; }
                    break;
                case TeldaVik.BrowserExtension.BrowserKind.EdgeChromeBased:
                    if (!radExtEdge.Enabled)
                    {
                        radExtEdge.Checked = false;
                        radExtNone.Checked = true;
                        mustShowMessage = true;
                    }
                    else { radExtEdge.Checked = true; }
                    break;
                default:
                    radExtNone.Checked = true;
                    break;
            }

            // #118: Outsourced Message Box Texts
            if (mustShowMessage)
            {
                // The fallback is written into the profile and marked dirty, so a later OK saves
                // None in place of the missing browser.
                _pm.browserExtension = TeldaVik.BrowserExtension.BrowserKind.None;
                _pm.isDirty = true;
                MessageBox.Show(
                        DorneVex.Properties.Resources.mb_msg_browserext_changed.Replace("\\n", Environment.NewLine),
                        DorneVex.Properties.Resources.mb_title_browserext_changed,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
            }
        }

        #endregion



        private void cmdContextHelp_Click(object sender, EventArgs e)
        {
            ObviVio.AppController.CallHelpTopic(this, "parent-settings");
        }

        

        /// <summary>
        /// Choosing index 0 enables and shows the own-question box; any other index hides it,
        /// though the stored ownQuestion text is kept.
        /// </summary>
        private void cmbSecurityQuestion_SelectedIndexChanged(object sender, EventArgs e)
        {
            _pm.isDirty = true;

            _pm.questionIndex = cmbSecurityQuestion.SelectedIndex;
            this.txtOwnQuestion.Enabled = (cmbSecurityQuestion.SelectedIndex == 0);
            this.txtOwnQuestion.Visible = this.txtOwnQuestion.Enabled;
        }

        private void txtOwnQuestion_TextChanged(object sender, EventArgs e)
        {
            _pm.isDirty = true;

            _pm.ownQuestion =  this.txtOwnQuestion.Text;
        }

        private void txtAnswer_TextChanged(object sender, EventArgs e)
        {
            _pm.isDirty = true;
            _pm.answer = this.txtAnswer.Text;
        }

        /// <summary>
        /// Typing only marks the password for checking; the value is copied to adminPassword only
        /// in cmdOk_Click, after it matches the confirmation.
        /// </summary>
        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            _pm.isDirty = true;
            passwordNeedsValidation = true;
        }

        private void txtPasswordConfirm_TextChanged(object sender, EventArgs e)
        {
            _pm.isDirty = true;
            passwordNeedsValidation = true;
        }

        private void cbShowNotification_CheckedChanged(object sender, EventArgs e)
        {
            _pm.isDirty = true;

            if (radNotAll.Checked)
            {
                _pm.ShowNotifications = TeldaVik.Profile.ProfileManager.NotificationType.All;
            }
            else if (radNotSystem.Checked)
            {
                _pm.ShowNotifications = TeldaVik.Profile.ProfileManager.NotificationType.System;
            }
            else if (radNotWarn.Checked)
            {
                _pm.ShowNotifications = TeldaVik.Profile.ProfileManager.NotificationType.Warning;
            }
        }

        /// <summary>
        /// Shared by all five extension buttons. It reads the Checked state of every button rather
        /// than the sender, so whichever button's event fires, the stored kind matches the current
        /// selection.
        /// </summary>
        private void radExtChanged(object sender, EventArgs e)
        {
            if (!_pm.ScreenLoading)
            {
                changesOnBrowserExtension = true;
                _pm.isDirty = true;
            }

            // If no button is checked, none of these branches runs and browserExtension keeps its
            // previous value.
            if (radExtNone.Checked)
            {
                _pm.browserExtension = TeldaVik.BrowserExtension.BrowserKind.None;
            }
            else if (radExtChrome.Checked)
            {
                _pm.browserExtension = TeldaVik.BrowserExtension.BrowserKind.Chrome;
            }
            else if (radExtFirefox.Checked)
            {
                _pm.browserExtension = TeldaVik.BrowserExtension.BrowserKind.Firefox;
            }
            else if (radExtEdge.Checked)
            {
                _pm.browserExtension = TeldaVik.BrowserExtension.BrowserKind.EdgeChromeBased;
            }


            // Only a choice the user makes updates the install flag of every profile; the loading
            // pass in InitializeBrowserExtensionBlock skips this.
            if (!_pm.ScreenLoading)
            {
                _pm.setNeedBrowserExtInstallationFlagForAllProfiles(_pm.browserExtension, false);
            }
        }

        /// <summary>
        /// The load-time assignment of cbShowSplash.Checked lands in the empty branch, so only user
        /// clicks change ShowSplashScreen.
        /// </summary>
        private void cbShowSplash_CheckedChanged(object sender, EventArgs e)
        {
            if (_pm.ScreenLoading)
            {
                // nothing
            }
            else
            {
                _pm.ShowSplashScreen = cbShowSplash.Checked;
                _pm.isDirty = true;
            }
        }

        private void faqInfo_Click(object sender, EventArgs e)
        {
            ObviVio.AppController.CallHelpTopic(this, "general");
        }

        // Password Showing Handling
        #region CommandButtons

        private void cmdShowPasswort_MouseDown(object sender, MouseEventArgs e)
        {
            // A PasswordChar of '\0' turns masking off, so the password stays readable only while
            // the mouse button is held down over the eye icon; MouseUp sets '*' again, and only
            // txtPassword is affected.
            this.txtPassword.PasswordChar = '\0';
        }

        private void cmdShowPasswort_MouseUp(object sender, MouseEventArgs e)
        {
            this.txtPassword.PasswordChar = '*';
        }
        #endregion

        /// <summary>
        /// The three notification handlers each return while loading and otherwise store their own
        /// fixed value and mark the profile dirty.
        /// </summary>
        private void radNotAll_CheckedChanged(object sender, EventArgs e)
        {
            if (_pm.ScreenLoading)
            {
                return;
            }
            _pm.ShowNotifications = TeldaVik.Profile.ProfileManager.NotificationType.All;
            _pm.isDirty = true;
        }

        private void radNotWarn_CheckedChanged(object sender, EventArgs e)
        {
            if (_pm.ScreenLoading)
            {
                return;
            }
            _pm.ShowNotifications = TeldaVik.Profile.ProfileManager.NotificationType.Warning;
            _pm.isDirty = true;
        }

        private void radNotSystem_CheckedChanged(object sender, EventArgs e)
        {
            if (_pm.ScreenLoading)
            {
                return;
            }

            _pm.ShowNotifications = TeldaVik.Profile.ProfileManager.NotificationType.System;
            _pm.isDirty = true;
        }

        /// <summary>
        /// The cache strategy handlers follow the same pattern: return while loading, otherwise
        /// store the strategy and mark the profile dirty.
        /// </summary>
        private void radBcChild2Child_CheckedChanged(object sender, EventArgs e)
        {
            if (_pm.ScreenLoading)
            {
                return;
            }

            _pm.BrowserCacheDestroyingStrategy = TeldaVik.Profile.ProfileManager.BrowserCacheDestroyingStrategyType.ChildToChildOnly;
            _pm.isDirty = true;
        }

        private void radBcAlways_CheckedChanged(object sender, EventArgs e)
        {
            if (_pm.ScreenLoading)
            {
                return;
            }
            
            _pm.BrowserCacheDestroyingStrategy = TeldaVik.Profile.ProfileManager.BrowserCacheDestroyingStrategyType.Always;
            _pm.isDirty = true;
        }

        private void radBcNever_CheckedChanged(object sender, EventArgs e)
        {
            if (_pm.ScreenLoading)
            {
                return;
            }

            _pm.BrowserCacheDestroyingStrategy = TeldaVik.Profile.ProfileManager.BrowserCacheDestroyingStrategyType.Never;
            _pm.isDirty = true;
        }

        private void cmbLanguageSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(_pm.ScreenLoading)
            {
                // nothing
            }
            else
            {
                // SelectedValue must be non-null here, or ToString throws; the application locale
                // is switched at once, before the settings are saved.
                string newLocale = cmbLanguageSelection.SelectedValue.ToString();

                ObviVio.AppController.getInstance().Locale = newLocale;
                _pm.Locale = newLocale;

                _pm.isDirty = true;
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {

            // The description slots start at 1 while tab indexes start at 0, so the first tab (0)
            // selects slot 1, "el-parent-settings-password", and the fifth tab (4) selects slot 5,
            // "el-parent-settings-cache".
            ucEasyLanguage1.easyLanguageIndex = this.tabControl1.SelectedIndex +1;
        
        }

        private void lblWizard_Click(object sender, EventArgs e)
        {

        }
    }


}
