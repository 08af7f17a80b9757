/*
 * Edits the child profiles held by ProfileManager and the sign-in mode (Windows accounts or
 * passwords), showing one ChildProfileItem row per profile. Load copies the manager's state into
 * the controls while initial_loading is set. RefreshProfileList rebuilds the rows while inInitLoop
 * is set. As a result, only later user actions set isDirty and needsWindowsAccountValidation.
 * Close runs the optional account check and then calls saveToStorage, while Cancel asks before
 * dropping the dirty flag. Assigning WizardController swaps those two buttons for Back, Next and
 * Cancel, which hand control to the controller, and Next runs the same account check.
 */
using TeldaVik.Profile;
using TeldaVik.Utils.WMI;
using DorneVex.Properties;
using ObviVio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TeldaVik.Configuration;
using TeldaVik.UI;
using TeldaVik.Utils;
using static TeldaVik.Profile.ProfileManager;

namespace DorneVex.UI
{
    /// <summary>
    /// Dialog for editing child profiles and the sign-in mode. Every edit goes straight to the
    /// shared ProfileManager and sets its isDirty flag; nothing is written to storage until Close
    /// is clicked.
    /// </summary>
    public class frmProfiles : Form
    {
        /**
      * Ist unser Eingang in den Wizardmodus. Einmal hier reingesetzt leiten wir
      * den Wizardmodus ein
      */
        internal IWizardController WizardController
        {
            // Stays null until a controller is assigned, and frmProfiles_Load tests for null to
            // decide whether lblWizard stays visible and accessible.
            get => _wizardController;
            // Assigning a controller switches the form into wizard mode for good. Assign it only
            // once, because each assignment attaches the three click handlers again.
            set
            {
                _wizardController = value;
                WizardMode = true;
                lblWizard.Visible = true;
                cmdWizBack.Visible = true;
                cmdWizNext.Visible = true;
                cmdWizCancel.Visible = true;

                cmdWizBack.Enabled = true;
                cmdWizNext.Enabled = true;
                cmdWizCancel.Enabled = true;

                // All three wizard buttons get the same Top so they sit in one row.
                int top = 589;
                cmdWizBack.Top = top;
                cmdWizNext.Top = top;
                cmdWizCancel.Top = top;

                // InitializeComponent wires no Click handlers to the wizard buttons, so these
                // subscriptions are their only behaviour.
                cmdWizBack.Click += CmdWizBack_Click;
                cmdWizNext.Click += CmdWizNext_Click;
                cmdWizCancel.Click += CmdWizCancel_Click;

                // ausserhalb des Wizards abgestellte Komponenten
                cmdCancel.Visible = false;
                // With cmdClose hidden and disabled, cmdClose_Click cannot run, so this form never
                // calls saveToStorage itself in wizard mode.
                cmdClose.Visible = false;

                // cmdCancel is disabled too, so the discard prompt in cmdCancel_Click is not
                // reachable in wizard mode.
                cmdCancel.Enabled = false;
                cmdClose.Enabled = false;
            }
        }

        /// <summary>
        /// Unlike cmdCancel_Click, this does not check isDirty or ask the user before handing over
        /// to the controller.
        /// </summary>
        private void CmdWizCancel_Click(object sender, EventArgs e) => _wizardController.OnCancel(this);
        /// <summary>
        /// Windows accounts are checked only in Windows-account mode and only after a change since
        /// load. If the user cancels the report, the wizard stays on this page.
        /// </summary>
        private void CmdWizNext_Click(object sender, EventArgs e)
        {
            if (_pm.IsWindowsAccountMode)
            {
                if (needsWindowsAccountValidation)
                {
                    if (!WinAccountValidation()) return;
                }
            }

            // Unlike cmdClose_Click, this path does not test isDirty first and does not save; it
            // only validates and then advances.
            _wizardController.OnNext(this);
        }

        private void CmdWizBack_Click(object sender, EventArgs e) => _wizardController.OnBack(this);
        #region Variablen

        public bool WizardMode { get; set; } = false;

        private IWizardController _wizardController;
        private ProfileManager _pm;
        private ConfigurationManager _configManager;
        /// <summary>
        /// Cleared and refilled together with the panel rows, so each key matches the row's
        /// position in lstPanel.Controls.
        /// </summary>
        private Dictionary<int, TeldaVik.Profile.Profile> _dict;
        /// <summary>
        /// Starts true so that check events raised before frmProfiles_Load finishes never reach the
        /// manager; cleared at the end of Load.
        /// </summary>
        private bool initial_loading = true;
        /// <summary>
        /// Set by RefreshProfileList and consumed by EmptyPasswordMessage, which clears it before
        /// showing anything.
        /// </summary>
        private bool anyProfileWithEmptyPasswort = false;
        /// <summary>
        /// True only for the duration of the row-building loop in RefreshProfileList.
        /// </summary>
        private bool inInitLoop = false;
        /// <summary>
        /// Set by row edits and by switching to Windows accounts, and never set back to false here.
        /// Once set, every later Close or Next runs the check while in Windows-account mode.
        /// </summary>
        private bool needsWindowsAccountValidation = false;

        #endregion
        #region Steuerelemente

        private PictureBox pbLogo;
        private Label subline;
        private Label Headline;
        private UIButton cmdClose;
        private FlowLayoutPanel lstPanel;
        private RadioButton radNoAccounts;
        private RadioButton radWithWindows;
        private Label label1;
        private Label label2;
        private UIButton cmdAddProfile;
        private Label lblFirstnameChild;
        private TableLayoutPanel tableLayoutListHeadline;
        private Label lblAccountOrPassword;
        private Label lblAge;
        private Label label10;
        private UIButton cmdCancel;
        private UIButton cmdWizNext;
        private UIButton cmdWizCancel;
        private UIButton cmdWizBack;
        private Label lblWizard;
        private CheckBox cbStartAsChild;
        private IContainer components = null;
        private ToolTip toolTip1;
        private Button button1;
        private Button infoPassword;
        private Button button2;
        private Button faqInfo;
        private ucEasyLanguage ucEasyLanguage1;

        #endregion

        public frmProfiles()
        {
            _pm = ProfileManager.getInstance();
            _configManager = TeldaVik.Configuration.ConfigurationManager.getInstance();
            _dict = new Dictionary<int, TeldaVik.Profile.Profile>();
            InitializeComponent();
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.Wizard, 0, 0);
        }

        /// <summary>
        /// The profiles are saved even when nothing changed. The account check runs only when
        /// something is dirty, and cancelling it leaves the form open without saving.
        /// </summary>
        private void cmdClose_Click(object sender, EventArgs e)
        {
            // A clean manager skips validation entirely even in Windows-account mode, but still
            // falls through to the save below.
            if (_pm.isDirty)
            {
                if (_pm.IsWindowsAccountMode)
                {
                    if (needsWindowsAccountValidation)
                    {
                        if (!WinAccountValidation()) return;
                    }
                }
            }

            // deshalb sind wir da...
            _pm.saveToStorage("_default_");
            this.Close();
        }

        /// <summary>
        /// Returns false only when problems were found and the user chose Cancel. With no problems,
        /// or with OK, it returns true. The report is the header line, one "- item" line per
        /// problem, two blank lines, then the cancel-or-save prompt.
        /// </summary>
        private bool WinAccountValidation()
        {
            // An empty result means no problems, so the method returns true without showing any
            // message.
            List<ValidateWindowsAccountsResults> validate_report = _pm.ValidateWindowsAccounts();
            if (validate_report.Count > 0)
            {
                // wir haben einige schwerwiegende Probleme
                List<string> stringifiedValidations = _pm.StringifyValidation(validate_report);
                string stringReport = Resources.profilevalidation_problems + System.Environment.NewLine;
                foreach (string item in stringifiedValidations.ToArray())
                {
                    stringReport += "- " + item + System.Environment.NewLine;
                }
                stringReport += System.Environment.NewLine;
                stringReport += System.Environment.NewLine;
                stringReport += Resources.profilevalidation_cancel_or_save;

                // Closing the box with Esc or the title bar also yields Cancel, so only an
                // explicit OK lets the caller go on.
                if (MessageBox.Show(stringReport, Resources.mb_title_save_profile, MessageBoxButtons.OKCancel) == DialogResult.Cancel) return false;
            }

            return true;
        }

        private void frmProfiles_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);

            // In wizard mode the setter has already made lblWizard visible, so only its accessible
            // role is set here.
            if (this.WizardController == null)
            {
                this.lblWizard.Visible = false;
                this.lblWizard.AccessibleRole = AccessibleRole.None;
            }
            else
            {
                this.lblWizard.AccessibleRole = AccessibleRole.Text;
            }

            // While this flag is set, the radio and checkbox handlers only update the display.
            // Loading the stored state into the controls must not mark the profiles dirty or
            // change the mode.
            initial_loading = true;

            // Both radios are set explicitly. radWithWindows_CheckedChanged may fire here, but
            // under initial_loading it only updates the label and rows.
            if (_pm.IsWindowsAccountMode)
            {
                radWithWindows.Checked = true;
                radNoAccounts.Checked = false;
            }
            else
            {
                radWithWindows.Checked = false;
                radNoAccounts.Checked = true;
            }

            // Set here as well because radWithWindows starts unchecked. In password mode no
            // CheckedChanged fires, so the handler never sets the label.
            if (radWithWindows.Checked)
            {
                lblAccountOrPassword.Text = Resources.profilemode_win;
            }
            else
            {
                lblAccountOrPassword.Text = Resources.profilemode_pass;
            }

            // Must run after the radios are set, because each new row takes its display mode from
            // radWithWindows.Checked.
            this.RefreshProfileList();

            // This must stay before initial_loading is cleared, or loading the stored value would
            // count as a user edit.
            cbStartAsChild.Checked = _pm.StartAsChild;

            initial_loading = false;

            // Moves Close up to Cancel's vertical position so both buttons line up.
            this.cmdClose.Top = this.cmdCancel.Top;
        }

        /// <summary>
        /// Rebuilds the whole list from the manager. _dict keys are list positions starting at 0,
        /// and the empty-password flag is worked out again on each rebuild.
        /// </summary>
        private void RefreshProfileList()
        {
            // Disposing a row also takes it out of the panel, with its window handles.
            for (int i = lstPanel.Controls.Count - 1; i >= 0; i--)
            {
                // Counting down keeps each index valid while disposed rows leave the collection.
                lstPanel.Controls[i].Dispose();
            }
            lstPanel.Controls.Clear();
            _dict.Clear();

            // Fetched once per rebuild, and the same list fills every row's combo box.
            List<string> accounts = WindowsAccounts.getAccountsFullname();

            lstPanel.SuspendLayout();
            int counter = 0;
            // Suppresses OnProfileChanged while each row is filled, so only user edits mark the
            // profiles dirty.
            this.inInitLoop = true;

            anyProfileWithEmptyPasswort = false;
            foreach (TeldaVik.Profile.Profile item in _pm.ProfilesList)
            {
                // counter rises by one per profile, so keys run 0, 1, 2 in ProfilesList order.
                _dict.Add(counter, item);

                if (item.hasEmptyPassword)
                {
                    anyProfileWithEmptyPasswort = true;
                }

                ChildProfileItem lst = new ChildProfileItem(item);
                lst.cmbAccounts.SuspendLayout();
                lst.cmbAccounts.Items.Clear();
                // Any OnProfileChanged a row raises while its combo is filled below is ignored,
                // because inInitLoop is set.
                lst.OnProfileDeleted += OnDeleteProfile;
                lst.OnProfileChanged += OnProfileChanged;

                // fill in accounts
                foreach (string account in accounts)
                {
                    lst.cmbAccounts.Items.Add(account);
                }

                // set to profile do stored windows account
                string winAccount = item.WindowsAccount;
                // With no stored account, the combo is left without a selection. If the stored
                // account is not in the current list, IndexOf returns -1, and that also clears the
                // selection.
                if (winAccount != "")
                {
                    // For example, with accounts "Anna" and "Ben", a stored "Ben" selects index 1,
                    // while a stored "Carl" gives -1 and no selection.
                    lst.cmbAccounts.SelectedIndex = lst.cmbAccounts.Items.IndexOf(winAccount);
                }

                lst.cmbAccounts.ResumeLayout();

                lst.Width = lstPanel.Width - 30;
                // Uses the same rule as radWithWindows_CheckedChanged, so new rows match rows
                // updated by a later mode switch.
                lst.DisplayMode = radWithWindows.Checked ? ProfileDisplayMode.Windows : ProfileDisplayMode.Password;
                lstPanel.Controls.Add(lst);
                counter++;
            }
            this.inInitLoop = false;
            lstPanel.ResumeLayout();
        }

        /// <summary>
        /// Activated fires on first show and each time the form regains focus, which is why
        /// EmptyPasswordMessage clears its flag before showing the warning.
        /// </summary>
        private void frmProfiles_Activated(object sender, EventArgs e)
        {
            EmptyPasswordMessage();
        }

        private void EmptyPasswordMessage()
        {
            if (anyProfileWithEmptyPasswort)
            {
                // The flag is cleared before the message box is shown. The box reactivates the
                // form when it closes, so leaving the flag set would show the warning again each
                // time. In Windows-account mode the flag is cleared with no warning.
                anyProfileWithEmptyPasswort = false;

                if (!_pm.IsWindowsAccountMode)
                {
                    System.Windows.Forms.MessageBox.Show(Resources.mb_msg_empty_password, Resources.mb_title_empty_password, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        private void OnProfileChanged(object sender, EventArgs e)
        {
            if (_pm != null)
            {
                if (!this.inInitLoop)
                {
                    // Any user edit in a row both dirties the profiles and arms the
                    // Windows-account check for Close and Next.
                    _pm.isDirty = true;
                    needsWindowsAccountValidation = true;
                }
            }
        }

        /// <summary>
        /// The last remaining profile can never be deleted. Only Yes deletes; No and Cancel keep
        /// the profile.
        /// </summary>
        private void OnDeleteProfile(object sender, EventArgs e)
        {
            // With one profile left, the click is ignored silently, with no message.
            if (_pm.ProfilesList.Count > 1)
            {
                // The cast holds because only the rows built in RefreshProfileList subscribe to
                // this handler.
                ChildProfileItem profileItem = (ChildProfileItem)sender;

                DialogResult res = MessageBox.Show(string.Format(Resources.mb_msg_profile_delete_question, profileItem.profile.loginName), Resources.mb_dialog_title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                if (res == DialogResult.Yes)
                {
                    // Removal goes by UUID, and the rebuild then renumbers _dict from 0.
                    _pm.removeProfile(profileItem.profile.UUID);
                    this.RefreshProfileList();
                }
            }
        }

        /// <summary>
        /// The new profile starts with empty names and password and age Twelve. The following
        /// refresh therefore sets the empty-password flag, and the warning shows in password mode.
        /// </summary>
        private void cmdAddProfile_Click(object sender, EventArgs e)
        {
            // add profile can be canceled -> remains clean
            TeldaVik.Profile.Profile profil = _pm.addProfile("", "", TeldaVik.Profile.Profile.AgeDefinition.FromYear12, "");

            // if we have a browserextension installed, make shure we set the configuration
            // Note: this flag is first initialized, if there is a change -> when we don't have this the user would need to click ok (in windows.accounts-mode)
            if (_pm.browserExtension != TeldaVik.BrowserExtension.BrowserKind.None)
            {
                profil.needExtensionInstallation = true;
                profil.needExtensionInstallationInitial = true;
            }

            // Marking dirty makes cmdCancel_Click ask before discarding, and makes cmdClose_Click
            // run the account check.
            _pm.isDirty = true;
            this.RefreshProfileList();
            // Called directly because clicking a button on an already active form raises no
            // Activated event, so the warning would otherwise wait until focus returns.
            EmptyPasswordMessage();
        }


        /// <summary>
        /// Setting Checked moves the radio group, which raises radWithWindows_CheckedChanged with
        /// Checked false and so switches to password mode.
        /// </summary>
        private void label2_Click(object sender, EventArgs e) => radNoAccounts.Checked = true;

        /// <summary>
        /// Clicking this label acts like clicking radWithWindows and runs the full mode switch
        /// through its handler.
        /// </summary>
        private void label1_Click(object sender, EventArgs e) => radWithWindows.Checked = true;

        /// <summary>
        /// This one handler covers both directions, since unchecking it means radNoAccounts was
        /// chosen. Switching back to passwords does not clear needsWindowsAccountValidation.
        /// </summary>
        private void radWithWindows_CheckedChanged(object sender, EventArgs e)
        {
            if (radWithWindows.Checked)
            {
                lblAccountOrPassword.Text = Resources.profilemode_win;
                if (!this.initial_loading)
                {
                    // wenn auf Windows Konten gewechselt wird, sollen die Profile wegen jpm und Browser Ext. validiert werden
                    _pm.setNeedBrowserExtInstallationFlagForAllProfiles(_pm.browserExtension, false);
                    _pm.IsWindowsAccountMode = true;
                    _pm.isDirty = true;
                    needsWindowsAccountValidation = true;
                }
            }
            else
            {
                lblAccountOrPassword.Text = Resources.profilemode_pass;
                if (!this.initial_loading)
                {
                    _pm.IsWindowsAccountMode = false;
                    _pm.isDirty = true;
                }
            }
            // Every control in lstPanel is cast to ChildProfileItem, so the panel must hold
            // nothing else.
            foreach (ChildProfileItem item in this.lstPanel.Controls)
            {
                item.DisplayMode = radWithWindows.Checked ? ProfileDisplayMode.Windows : ProfileDisplayMode.Password;
            }
        }

        private void radNoAccounts_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // A clean manager closes at once without a prompt; Cancel in the prompt keeps the form
            // open.
            if (_pm.isDirty)
            {
                DialogResult result = MessageBox.Show(Resources.changes_warning, Resources.mb_dialog_title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    // Only the dirty flag is reset here. Edits already made in the manager are not
                    // undone by this method.
                    _pm.isDirty = false;
                    this.Close();
                }
            }
            else
            {
                this.Close();
            }
        }

        private void cmdContextHelp_Click(object sender, EventArgs e)
        {
            // Opens the "profiles" help topic for this form, while faqInfo_Click opens the
            // "general" topic.
            AppController.CallHelpTopic(this, "profiles");
        }

        private void cbStartAsChild_CheckedChanged(object sender, EventArgs e)
        {
            // Guarded so that Load copying _pm.StartAsChild into the checkbox does not write it
            // back or mark the profiles dirty.
            if (!this.initial_loading)
            {
                _pm.StartAsChild = this.cbStartAsChild.Checked;
                _pm.isDirty = true;
            }
        }

        private void faqInfo_Click(object sender, EventArgs e)
        {
            AppController.CallHelpTopic(this, "general");
        }

        /// <summary>
        /// components holds toolTip1, which was created with that container. The child controls are
        /// disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and takes their texts and positions from the form's resources.
        /// radNoAccounts and cbStartAsChild are checked before their CheckedChanged handlers are
        /// attached, so building the form raises no handler calls. Load and Activated are wired at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProfiles));
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.subline = new System.Windows.Forms.Label();
            this.Headline = new System.Windows.Forms.Label();
            this.cmdClose = new TeldaVik.UI.UIButton();
            this.lstPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.radNoAccounts = new System.Windows.Forms.RadioButton();
            this.radWithWindows = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdAddProfile = new TeldaVik.UI.UIButton();
            this.lblFirstnameChild = new System.Windows.Forms.Label();
            this.tableLayoutListHeadline = new System.Windows.Forms.TableLayoutPanel();
            this.lblAccountOrPassword = new System.Windows.Forms.Label();
            this.lblAge = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cmdCancel = new TeldaVik.UI.UIButton();
            this.cmdWizNext = new TeldaVik.UI.UIButton();
            this.cmdWizCancel = new TeldaVik.UI.UIButton();
            this.cmdWizBack = new TeldaVik.UI.UIButton();
            this.lblWizard = new System.Windows.Forms.Label();
            this.cbStartAsChild = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.infoPassword = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.faqInfo = new System.Windows.Forms.Button();
            this.ucEasyLanguage1 = new ObviVio.ucEasyLanguage();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.tableLayoutListHeadline.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.BackgroundImage = global::DorneVex.Properties.Resources.tlogo;
            resources.ApplyResources(this.pbLogo, "pbLogo");
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.TabStop = false;
            // 
            // subline
            // 
            resources.ApplyResources(this.subline, "subline");
            this.subline.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.subline.Name = "subline";
            // 
            // Headline
            // 
            resources.ApplyResources(this.Headline, "Headline");
            this.Headline.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Headline.Name = "Headline";
            // 
            // cmdClose
            // 
            resources.ApplyResources(this.cmdClose, "cmdClose");
            this.cmdClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdClose.BackColor = System.Drawing.Color.Green;
            this.cmdClose.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdClose.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdClose.FlatAppearance.BorderSize = 0;
            this.cmdClose.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdClose.IsLightButton = false;
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.UseVisualStyleBackColor = false;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // lstPanel
            // 
            resources.ApplyResources(this.lstPanel, "lstPanel");
            this.lstPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.List;
            this.lstPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstPanel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lstPanel.Name = "lstPanel";
            // 
            // radNoAccounts
            // 
            resources.ApplyResources(this.radNoAccounts, "radNoAccounts");
            this.radNoAccounts.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radNoAccounts.Checked = true;
            this.radNoAccounts.Name = "radNoAccounts";
            this.radNoAccounts.TabStop = true;
            this.radNoAccounts.UseVisualStyleBackColor = true;
            this.radNoAccounts.CheckedChanged += new System.EventHandler(this.radNoAccounts_CheckedChanged);
            // 
            // radWithWindows
            // 
            resources.ApplyResources(this.radWithWindows, "radWithWindows");
            this.radWithWindows.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radWithWindows.Name = "radWithWindows";
            this.radWithWindows.UseVisualStyleBackColor = true;
            this.radWithWindows.CheckedChanged += new System.EventHandler(this.radWithWindows_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Name = "label1";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.label2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label2.Name = "label2";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // cmdAddProfile
            // 
            resources.ApplyResources(this.cmdAddProfile, "cmdAddProfile");
            this.cmdAddProfile.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdAddProfile.BackColor = System.Drawing.Color.DarkGray;
            this.cmdAddProfile.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdAddProfile.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdAddProfile.FlatAppearance.BorderSize = 0;
            this.cmdAddProfile.ForeColor = System.Drawing.Color.Black;
            this.cmdAddProfile.IsLightButton = true;
            this.cmdAddProfile.Name = "cmdAddProfile";
            this.cmdAddProfile.UseVisualStyleBackColor = false;
            this.cmdAddProfile.Click += new System.EventHandler(this.cmdAddProfile_Click);
            // 
            // lblFirstnameChild
            // 
            resources.ApplyResources(this.lblFirstnameChild, "lblFirstnameChild");
            this.lblFirstnameChild.Name = "lblFirstnameChild";
            // 
            // tableLayoutListHeadline
            // 
            this.tableLayoutListHeadline.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.tableLayoutListHeadline, "tableLayoutListHeadline");
            this.tableLayoutListHeadline.Controls.Add(this.lblAge, 1, 0);
            this.tableLayoutListHeadline.Controls.Add(this.lblFirstnameChild, 0, 0);
            this.tableLayoutListHeadline.Controls.Add(this.lblAccountOrPassword, 2, 0);
            this.tableLayoutListHeadline.Name = "tableLayoutListHeadline";
            this.tableLayoutListHeadline.TabStop = true;
            // 
            // lblAccountOrPassword
            // 
            resources.ApplyResources(this.lblAccountOrPassword, "lblAccountOrPassword");
            this.lblAccountOrPassword.Name = "lblAccountOrPassword";
            // 
            // lblAge
            // 
            resources.ApplyResources(this.lblAge, "lblAge");
            this.lblAge.Name = "lblAge";
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.Silver;
            this.label10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label10.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdCancel.BackColor = System.Drawing.Color.DarkCyan;
            this.cmdCancel.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdCancel.ForeColor = System.Drawing.Color.Black;
            this.cmdCancel.IsLightButton = true;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdWizNext
            // 
            resources.ApplyResources(this.cmdWizNext, "cmdWizNext");
            this.cmdWizNext.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdWizNext.BackColor = System.Drawing.Color.Green;
            this.cmdWizNext.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdWizNext.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdWizNext.FlatAppearance.BorderSize = 0;
            this.cmdWizNext.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdWizNext.IsLightButton = false;
            this.cmdWizNext.Name = "cmdWizNext";
            this.cmdWizNext.Tag = "wiz";
            this.cmdWizNext.UseVisualStyleBackColor = false;
            // 
            // cmdWizCancel
            // 
            resources.ApplyResources(this.cmdWizCancel, "cmdWizCancel");
            this.cmdWizCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdWizCancel.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.cmdWizCancel.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdWizCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdWizCancel.FlatAppearance.BorderSize = 0;
            this.cmdWizCancel.ForeColor = System.Drawing.Color.Black;
            this.cmdWizCancel.IsLightButton = true;
            this.cmdWizCancel.Name = "cmdWizCancel";
            this.cmdWizCancel.Tag = "wiz";
            this.cmdWizCancel.UseVisualStyleBackColor = false;
            // 
            // cmdWizBack
            // 
            resources.ApplyResources(this.cmdWizBack, "cmdWizBack");
            this.cmdWizBack.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdWizBack.BackColor = System.Drawing.Color.Green;
            this.cmdWizBack.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdWizBack.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdWizBack.FlatAppearance.BorderSize = 0;
            this.cmdWizBack.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdWizBack.IsLightButton = false;
            this.cmdWizBack.Name = "cmdWizBack";
            this.cmdWizBack.Tag = "wiz";
            this.cmdWizBack.UseVisualStyleBackColor = false;
            // 
            // lblWizard
            // 
            this.lblWizard.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.lblWizard, "lblWizard");
            this.lblWizard.Name = "lblWizard";
            this.lblWizard.Tag = "wiz";
            // 
            // cbStartAsChild
            // 
            resources.ApplyResources(this.cbStartAsChild, "cbStartAsChild");
            this.cbStartAsChild.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.cbStartAsChild.Checked = true;
            this.cbStartAsChild.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbStartAsChild.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.cbStartAsChild.Name = "cbStartAsChild";
            this.cbStartAsChild.UseVisualStyleBackColor = true;
            this.cbStartAsChild.CheckedChanged += new System.EventHandler(this.cbStartAsChild_CheckedChanged);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackColor = System.Drawing.Color.Transparent;
            this.button1.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.button1.CausesValidation = false;
            this.button1.Cursor = System.Windows.Forms.Cursors.Default;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button1.Name = "button1";
            this.button1.TabStop = false;
            this.toolTip1.SetToolTip(this.button1, resources.GetString("button1.ToolTip"));
            this.button1.UseVisualStyleBackColor = false;
            // 
            // infoPassword
            // 
            resources.ApplyResources(this.infoPassword, "infoPassword");
            this.infoPassword.BackColor = System.Drawing.Color.Transparent;
            this.infoPassword.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.infoPassword.CausesValidation = false;
            this.infoPassword.Cursor = System.Windows.Forms.Cursors.Default;
            this.infoPassword.FlatAppearance.BorderSize = 0;
            this.infoPassword.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.infoPassword.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.infoPassword.Name = "infoPassword";
            this.infoPassword.TabStop = false;
            this.toolTip1.SetToolTip(this.infoPassword, resources.GetString("infoPassword.ToolTip"));
            this.infoPassword.UseVisualStyleBackColor = false;
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.BackColor = System.Drawing.Color.Transparent;
            this.button2.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.button2.CausesValidation = false;
            this.button2.Cursor = System.Windows.Forms.Cursors.Default;
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button2.Name = "button2";
            this.button2.TabStop = false;
            this.toolTip1.SetToolTip(this.button2, resources.GetString("button2.ToolTip"));
            this.button2.UseVisualStyleBackColor = false;
            // 
            // faqInfo
            // 
            resources.ApplyResources(this.faqInfo, "faqInfo");
            this.faqInfo.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            this.faqInfo.BackColor = System.Drawing.Color.Transparent;
            this.faqInfo.BackgroundImage = global::DorneVex.Properties.Resources.manage_help_32x32;
            this.faqInfo.CausesValidation = false;
            this.faqInfo.Cursor = System.Windows.Forms.Cursors.Help;
            this.faqInfo.FlatAppearance.BorderSize = 0;
            this.faqInfo.Name = "faqInfo";
            this.faqInfo.UseVisualStyleBackColor = false;
            this.faqInfo.Click += new System.EventHandler(this.faqInfo_Click);
            // 
            // ucEasyLanguage1
            // 
            resources.ApplyResources(this.ucEasyLanguage1, "ucEasyLanguage1");
            this.ucEasyLanguage1.easyLanguageDescription = "el-child-profiles";
            this.ucEasyLanguage1.easyLanguageDescription_1 = "";
            this.ucEasyLanguage1.easyLanguageDescription_2 = "";
            this.ucEasyLanguage1.easyLanguageDescription_3 = "";
            this.ucEasyLanguage1.easyLanguageDescription_4 = "";
            this.ucEasyLanguage1.easyLanguageDescription_5 = "";
            this.ucEasyLanguage1.easyLanguageDescription_6 = "";
            this.ucEasyLanguage1.easyLanguageDescription_7 = "";
            this.ucEasyLanguage1.easyLanguageDescription_8 = "";
            this.ucEasyLanguage1.easyLanguageIndex = 0;
            this.ucEasyLanguage1.Name = "ucEasyLanguage1";
            // 
            // frmProfiles
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.ucEasyLanguage1);
            this.Controls.Add(this.faqInfo);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.infoPassword);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cbStartAsChild);
            this.Controls.Add(this.lblWizard);
            this.Controls.Add(this.cmdWizNext);
            this.Controls.Add(this.cmdWizCancel);
            this.Controls.Add(this.cmdWizBack);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tableLayoutListHeadline);
            this.Controls.Add(this.cmdAddProfile);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radWithWindows);
            this.Controls.Add(this.radNoAccounts);
            this.Controls.Add(this.lstPanel);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.Headline);
            this.Controls.Add(this.subline);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProfiles";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.frmProfiles_Activated);
            this.Load += new System.EventHandler(this.frmProfiles_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.tableLayoutListHeadline.ResumeLayout(false);
            this.tableLayoutListHeadline.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
