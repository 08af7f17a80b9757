using TeldaVik.BrowserExtension;
using TeldaVik.BrowserExtension.InstallationChecker;
using TeldaVik.Configuration;
using TeldaVik.Profile;
using TeldaVik.UI;
using DorneVex.DataModel;
using DorneVex.Properties;
using ObviVio;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DorneVex.UI
{
    /// <summary>
    /// Quick setup at the first start: parent password, first child, security question, autostart
    /// and browser. OK = saved, Yes = saved and on to the settings, Abort = setup cancelled.
    /// </summary>
    public class frmSetupFast : Form
    {
        protected ConfigurationManager configManager;
        protected SetupModel setupModel;
        // In the order of the age combo box.
        private List<TAge> ages;

        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblPasswordConfirm;
        private TextBox txtPasswordConfirm;
        private Label lblChildName;
        private TextBox txtChildName;
        private Label lblAge;
        private ComboBox cmbAge;
        private Label lblSecurityQuestion;
        private ComboBox cmbSecurityQuestion;
        private Label lblOwnQuestion;
        private TextBox txtOwnQuestion;
        private Label lblAnswer;
        private TextBox txtAnswer;
        private Label lblBrowser;
        private RadioButton radExtNone;
        private RadioButton radExtChrome;
        private RadioButton radExtFirefox;
        private RadioButton radExtEdge;
        private CheckBox cbAutostart;
        private UIButton cmdDone;
        private UIButton cmdMoreSettings;
        /// <summary>
        /// Has no click handler. Its DialogResult Abort closes the modal dialog directly, without
        /// saving.
        /// </summary>
        private UIButton cmdCancel;

        public frmSetupFast(ConfigurationManager configManager)
        {
            this.configManager = configManager;
            // Created before InitializeComponent because the Load handler takes the preset age,
            // question index and autostart flag from it.
            setupModel = new SetupModel(ProfileManager.getInstance());
            InitializeComponent();
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.Wizard);
        }

        private void frmSetupFast_Load(object sender, EventArgs e)
        {
            ProfileManager pm = ProfileManager.getInstance();

            // Filled into cmbAge in the same order, so a combo index is also an index into this
            // list. saveSetup relies on this. With no preset match, the selection stays at -1.
            ages = new List<TAge>();
            ages.Add(new TAge(Profile.AgeDefinition.FromYear0));
            ages.Add(new TAge(Profile.AgeDefinition.FromYear6));
            ages.Add(new TAge(Profile.AgeDefinition.FromYear12));
            ages.Add(new TAge(Profile.AgeDefinition.FromYear16));
            foreach (TAge age in ages)
            {
                cmbAge.Items.Add(age.Name);
                if (age.Age == setupModel.age)
                {
                    cmbAge.SelectedIndex = cmbAge.Items.Count - 1;
                }
            }

            // The questions are added before the preset index is applied, so that index must lie
            // within this list. Applying it raises SelectedIndexChanged, which sets whether the
            // own-question fields are visible.
            foreach (string frage in pm.SecurityQuestions)
            {
                cmbSecurityQuestion.Items.Add(frage);
            }
            // Index 0 stands for the parent's own question, as on the parent settings page.
            cmbSecurityQuestion.SelectedIndex = setupModel.questionIndex;

            cbAutostart.Checked = setupModel.Autostart;

            // A browser's extension can only be chosen when that browser is installed.
            radExtNone.Text = pm.GetDisplayNameForBrowser(BrowserKind.None);
            radExtChrome.Text = pm.GetDisplayNameForBrowser(BrowserKind.Chrome);
            radExtFirefox.Text = pm.GetDisplayNameForBrowser(BrowserKind.Firefox);
            radExtEdge.Text = pm.GetDisplayNameForBrowser(BrowserKind.EdgeChromeBased);
            // Disabled buttons cannot be chosen. None is never disabled and is checked by default,
            // so the default choice can always be kept.
            radExtChrome.Enabled = BrowserInstallationChecker.getInstance().isChromeInstalled;
            radExtFirefox.Enabled = BrowserInstallationChecker.getInstance().isFirefoxInstalled;
            radExtEdge.Enabled = BrowserInstallationChecker.getInstance().isEdgeChromiumInstalled;
            radExtNone.Checked = true;

            AccessibilityHelper.getInstance().highContrastAdoption(this);
        }

        private void cmbSecurityQuestion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The free-text question is only asked for index 0.
            txtOwnQuestion.Visible = (cmbSecurityQuestion.SelectedIndex == 0);
            lblOwnQuestion.Visible = txtOwnQuestion.Visible;
        }

        /// <summary>
        /// Hands the answers to the SetupModel, which creates the admin password and the first
        /// child and saves the configuration. Returns false, and keeps the dialog open, when the
        /// password is not confirmed or shorter than four characters.
        /// </summary>
        private bool saveSetup()
        {
            setupModel.AdminPassword = txtPassword.Text;
            setupModel.AdminPasswordConfirm = txtPasswordConfirm.Text;
            // Confirmation is checked before length, so a mismatch is reported first. The
            // comparison is ordinal and case-sensitive. Two empty fields match and then fail the
            // length check.
            if (setupModel.AdminPassword != setupModel.AdminPasswordConfirm)
            {
                MessageBox.Show(
                    Resources.pass_needs_confirmation,
                    Resources.mb_dialog_title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }
            // Counts UTF-16 characters: "abc" is rejected and "abcd" passes.
            if (setupModel.AdminPassword.Length < 4)
            {
                MessageBox.Show(
                    Resources.pass_needs_four_letters,
                    Resources.mb_dialog_title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            // Only trimmed, so a name made of blanks becomes an empty string and is not rejected
            // here.
            setupModel.NameOfFirstChild = txtChildName.Text.Trim();
            setupModel.age = ages[cmbAge.SelectedIndex].Age;
            setupModel.questionIndex = cmbSecurityQuestion.SelectedIndex;
            // Passed on even while the field is hidden, that is, when the question index is not 0.
            setupModel.ownQuestion = txtOwnQuestion.Text;
            setupModel.answer = txtAnswer.Text;
            setupModel.Autostart = cbAutostart.Checked;

            // The codes BrowserExtensionService.parseBrowserExtensionString reads.
            if (radExtChrome.Checked)
            {
                setupModel.BrowserExtension = "chrome";
            }
            else if (radExtFirefox.Checked)
            {
                setupModel.BrowserExtension = "firefox";
            }
            else if (radExtEdge.Checked)
            {
                setupModel.BrowserExtension = "msedge";
            }
            else
            {
                setupModel.BrowserExtension = "none";
            }

            // Reached only after both password checks. A rejected attempt has set the model's
            // password fields but created nothing.
            setupModel.createInitialProfilFromSetup(configManager);
            return true;
        }

        private void cmdDone_Click(object sender, EventArgs e)
        {
            if (saveSetup())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void cmdMoreSettings_Click(object sender, EventArgs e)
        {
            // The caller reads Yes as: log in as parent and open the settings.
            if (saveSetup())
            {
                DialogResult = DialogResult.Yes;
                Close();
            }
        }

        /// <summary>
        /// Enter runs cmdDone with its checks. No CancelButton is set and the control box is
        /// hidden, so Escape does not close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPasswordConfirm = new System.Windows.Forms.Label();
            this.txtPasswordConfirm = new System.Windows.Forms.TextBox();
            this.lblChildName = new System.Windows.Forms.Label();
            this.txtChildName = new System.Windows.Forms.TextBox();
            this.lblAge = new System.Windows.Forms.Label();
            this.cmbAge = new System.Windows.Forms.ComboBox();
            this.lblSecurityQuestion = new System.Windows.Forms.Label();
            this.cmbSecurityQuestion = new System.Windows.Forms.ComboBox();
            this.lblOwnQuestion = new System.Windows.Forms.Label();
            this.txtOwnQuestion = new System.Windows.Forms.TextBox();
            this.lblAnswer = new System.Windows.Forms.Label();
            this.txtAnswer = new System.Windows.Forms.TextBox();
            this.lblBrowser = new System.Windows.Forms.Label();
            this.radExtNone = new System.Windows.Forms.RadioButton();
            this.radExtChrome = new System.Windows.Forms.RadioButton();
            this.radExtFirefox = new System.Windows.Forms.RadioButton();
            this.radExtEdge = new System.Windows.Forms.RadioButton();
            this.cbAutostart = new System.Windows.Forms.CheckBox();
            this.cmdDone = new TeldaVik.UI.UIButton();
            this.cmdMoreSettings = new TeldaVik.UI.UIButton();
            this.cmdCancel = new TeldaVik.UI.UIButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.BackgroundImage = Resources.tlogo;
            this.pbLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbLogo.BackColor = System.Drawing.Color.Transparent;
            this.pbLogo.Location = new System.Drawing.Point(20, 20);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(160, 50);
            this.pbLogo.TabStop = false;
            // 
            // lblHeadline
            // 
            this.lblHeadline.BackColor = System.Drawing.Color.Transparent;
            this.lblHeadline.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.lblHeadline.Location = new System.Drawing.Point(20, 85);
            this.lblHeadline.Name = "lblHeadline";
            this.lblHeadline.Size = new System.Drawing.Size(740, 30);
            this.lblHeadline.Text = Resources.setup_fast_headline;
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(20, 133);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(220, 24);
            this.lblPassword.Text = Resources.parent_password;
            // 
            // txtPassword
            // 
            this.txtPassword.AccessibleName = Resources.parent_password;
            this.txtPassword.Location = new System.Drawing.Point(250, 130);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(300, 24);
            this.txtPassword.TabIndex = 0;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblPasswordConfirm
            // 
            this.lblPasswordConfirm.Location = new System.Drawing.Point(20, 167);
            this.lblPasswordConfirm.Name = "lblPasswordConfirm";
            this.lblPasswordConfirm.Size = new System.Drawing.Size(220, 24);
            this.lblPasswordConfirm.Text = Resources.setup_password_confirm;
            // 
            // txtPasswordConfirm
            // 
            this.txtPasswordConfirm.AccessibleName = Resources.setup_password_confirm;
            this.txtPasswordConfirm.Location = new System.Drawing.Point(250, 164);
            this.txtPasswordConfirm.Name = "txtPasswordConfirm";
            this.txtPasswordConfirm.Size = new System.Drawing.Size(300, 24);
            this.txtPasswordConfirm.TabIndex = 1;
            this.txtPasswordConfirm.UseSystemPasswordChar = true;
            // 
            // lblChildName
            // 
            this.lblChildName.Location = new System.Drawing.Point(20, 215);
            this.lblChildName.Name = "lblChildName";
            this.lblChildName.Size = new System.Drawing.Size(220, 24);
            this.lblChildName.Text = Resources.setup_child_name;
            // 
            // txtChildName
            // 
            this.txtChildName.AccessibleName = Resources.setup_child_name;
            this.txtChildName.Location = new System.Drawing.Point(250, 212);
            this.txtChildName.Name = "txtChildName";
            this.txtChildName.Size = new System.Drawing.Size(300, 24);
            this.txtChildName.TabIndex = 2;
            // 
            // lblAge
            // 
            this.lblAge.Location = new System.Drawing.Point(20, 249);
            this.lblAge.Name = "lblAge";
            this.lblAge.Size = new System.Drawing.Size(220, 24);
            this.lblAge.Text = Resources.setup_child_age;
            // 
            // cmbAge
            // 
            this.cmbAge.AccessibleName = Resources.setup_child_age;
            this.cmbAge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAge.Location = new System.Drawing.Point(250, 246);
            this.cmbAge.Name = "cmbAge";
            this.cmbAge.Size = new System.Drawing.Size(300, 24);
            this.cmbAge.TabIndex = 3;
            // 
            // lblSecurityQuestion
            // 
            this.lblSecurityQuestion.Location = new System.Drawing.Point(20, 297);
            this.lblSecurityQuestion.Name = "lblSecurityQuestion";
            this.lblSecurityQuestion.Size = new System.Drawing.Size(220, 24);
            this.lblSecurityQuestion.Text = Resources.setup_security_question;
            // 
            // cmbSecurityQuestion
            // 
            this.cmbSecurityQuestion.AccessibleName = Resources.setup_security_question;
            this.cmbSecurityQuestion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSecurityQuestion.Location = new System.Drawing.Point(250, 294);
            this.cmbSecurityQuestion.Name = "cmbSecurityQuestion";
            this.cmbSecurityQuestion.Size = new System.Drawing.Size(510, 24);
            this.cmbSecurityQuestion.TabIndex = 4;
            this.cmbSecurityQuestion.SelectedIndexChanged += new System.EventHandler(this.cmbSecurityQuestion_SelectedIndexChanged);
            // 
            // lblOwnQuestion
            // 
            this.lblOwnQuestion.Location = new System.Drawing.Point(20, 331);
            this.lblOwnQuestion.Name = "lblOwnQuestion";
            this.lblOwnQuestion.Size = new System.Drawing.Size(220, 24);
            this.lblOwnQuestion.Text = Resources.setup_own_question;
            // 
            // txtOwnQuestion
            // 
            this.txtOwnQuestion.AccessibleName = Resources.setup_own_question;
            this.txtOwnQuestion.Location = new System.Drawing.Point(250, 328);
            this.txtOwnQuestion.Name = "txtOwnQuestion";
            this.txtOwnQuestion.Size = new System.Drawing.Size(510, 24);
            this.txtOwnQuestion.TabIndex = 5;
            // 
            // lblAnswer
            // 
            this.lblAnswer.Location = new System.Drawing.Point(20, 365);
            this.lblAnswer.Name = "lblAnswer";
            this.lblAnswer.Size = new System.Drawing.Size(220, 24);
            this.lblAnswer.Text = Resources.setup_answer;
            // 
            // txtAnswer
            // 
            this.txtAnswer.AccessibleName = Resources.setup_answer;
            this.txtAnswer.Location = new System.Drawing.Point(250, 362);
            this.txtAnswer.Name = "txtAnswer";
            this.txtAnswer.Size = new System.Drawing.Size(510, 24);
            this.txtAnswer.TabIndex = 6;
            // 
            // lblBrowser
            // 
            this.lblBrowser.Location = new System.Drawing.Point(20, 413);
            this.lblBrowser.Name = "lblBrowser";
            this.lblBrowser.Size = new System.Drawing.Size(220, 24);
            this.lblBrowser.Text = "Browser";
            // 
            // radExtNone
            // 
            this.radExtNone.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radExtNone.Location = new System.Drawing.Point(250, 410);
            this.radExtNone.Name = "radExtNone";
            this.radExtNone.Size = new System.Drawing.Size(130, 24);
            this.radExtNone.TabIndex = 7;
            // 
            // radExtChrome
            // 
            this.radExtChrome.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radExtChrome.Location = new System.Drawing.Point(385, 410);
            this.radExtChrome.Name = "radExtChrome";
            this.radExtChrome.Size = new System.Drawing.Size(120, 24);
            this.radExtChrome.TabIndex = 8;
            // 
            // radExtFirefox
            // 
            this.radExtFirefox.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radExtFirefox.Location = new System.Drawing.Point(510, 410);
            this.radExtFirefox.Name = "radExtFirefox";
            this.radExtFirefox.Size = new System.Drawing.Size(120, 24);
            this.radExtFirefox.TabIndex = 9;
            // 
            // radExtEdge
            // 
            this.radExtEdge.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radExtEdge.Location = new System.Drawing.Point(635, 410);
            this.radExtEdge.Name = "radExtEdge";
            this.radExtEdge.Size = new System.Drawing.Size(125, 24);
            this.radExtEdge.TabIndex = 10;
            // 
            // cbAutostart
            // 
            this.cbAutostart.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.cbAutostart.Location = new System.Drawing.Point(250, 450);
            this.cbAutostart.Name = "cbAutostart";
            this.cbAutostart.Size = new System.Drawing.Size(510, 24);
            this.cbAutostart.TabIndex = 11;
            this.cbAutostart.Text = Resources.setup_autostart;
            // 
            // cmdDone
            // 
            this.cmdDone.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdDone.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.cmdDone.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdDone.IsLightButton = false;
            this.cmdDone.Location = new System.Drawing.Point(610, 540);
            this.cmdDone.Name = "cmdDone";
            this.cmdDone.Size = new System.Drawing.Size(150, 40);
            this.cmdDone.TabIndex = 12;
            this.cmdDone.Text = Resources.setup_done;
            this.cmdDone.UseVisualStyleBackColor = false;
            this.cmdDone.Click += new System.EventHandler(this.cmdDone_Click);
            // 
            // cmdMoreSettings
            // 
            this.cmdMoreSettings.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdMoreSettings.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.cmdMoreSettings.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdMoreSettings.IsLightButton = false;
            this.cmdMoreSettings.Location = new System.Drawing.Point(390, 540);
            this.cmdMoreSettings.Name = "cmdMoreSettings";
            this.cmdMoreSettings.Size = new System.Drawing.Size(210, 40);
            this.cmdMoreSettings.TabIndex = 13;
            this.cmdMoreSettings.Text = Resources.setup_more_settings;
            this.cmdMoreSettings.UseVisualStyleBackColor = false;
            this.cmdMoreSettings.Click += new System.EventHandler(this.cmdMoreSettings_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdCancel.BackColor = System.Drawing.Color.DarkSlateGray;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.cmdCancel.ForeColor = System.Drawing.Color.Black;
            this.cmdCancel.IsLightButton = true;
            this.cmdCancel.Location = new System.Drawing.Point(20, 540);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(150, 40);
            this.cmdCancel.TabIndex = 14;
            this.cmdCancel.Text = Resources.cmd_cancel;
            this.cmdCancel.UseVisualStyleBackColor = false;
            // 
            // frmSetupFast
            // 
            this.AcceptButton = this.cmdDone;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ControlBox = false;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdMoreSettings);
            this.Controls.Add(this.cmdDone);
            this.Controls.Add(this.cbAutostart);
            this.Controls.Add(this.radExtEdge);
            this.Controls.Add(this.radExtFirefox);
            this.Controls.Add(this.radExtChrome);
            this.Controls.Add(this.radExtNone);
            this.Controls.Add(this.lblBrowser);
            this.Controls.Add(this.txtAnswer);
            this.Controls.Add(this.lblAnswer);
            this.Controls.Add(this.txtOwnQuestion);
            this.Controls.Add(this.lblOwnQuestion);
            this.Controls.Add(this.cmbSecurityQuestion);
            this.Controls.Add(this.lblSecurityQuestion);
            this.Controls.Add(this.cmbAge);
            this.Controls.Add(this.lblAge);
            this.Controls.Add(this.txtChildName);
            this.Controls.Add(this.lblChildName);
            this.Controls.Add(this.txtPasswordConfirm);
            this.Controls.Add(this.lblPasswordConfirm);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSetupFast";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DorneVex";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmSetupFast_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
