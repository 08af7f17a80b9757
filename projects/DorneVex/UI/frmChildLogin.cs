using System;
using System.Drawing;
using System.Windows.Forms;
using TeldaVik.Profile;
using TeldaVik.UI;
using DorneVex.Properties;
using ObviVio;

namespace DorneVex.UI
{
    /// <summary>
    /// Child login: choose a profile and enter its password. OK means the child is logged in;
    /// Retry asks for the parent login instead, Abort for the message to the parents (paired
    /// devices only), Cancel that the user gave up. A wrong password or a used-up surf time is
    /// refused and the dialog stays open.
    /// </summary>
    public class frmChildLogin : Form
    {
        private ProfileManager _pm;

        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblSubline;
        private Label lblProfile;
        private ComboBox cmbProfile;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblMessage;
        private LinkLabel linkParentLogin;
        private LinkLabel linkMessenger;
        private UIButton cmdOk;
        private UIButton cmdCancel;

        public frmChildLogin()
        {
            _pm = ProfileManager.getInstance();
            InitializeComponent();
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.FreeSized, 340, 520);
        }

        private void frmChildLogin_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);
            // The combo index is the index in ProfilesList.
            cmbProfile.Items.Clear();
            foreach (TeldaVik.Profile.Profile p in _pm.ProfilesList)
            {
                cmbProfile.Items.Add(p.loginName);
            }
            // With no profiles nothing is selected, and OK then does nothing and shows no message.
            if (cmbProfile.Items.Count > 0)
            {
                cmbProfile.SelectedIndex = 0;
            }
            linkMessenger.Visible = _pm.JpmEnabled && _pm.hasJpmPairing;
            // Screen reader users hear the headline and subline once, when the dialog loads.
            AccessibilityHelper.getInstance().readTextToSpeech(lblHeadline.Text + " " + lblSubline.Text);
        }

        /// <summary>
        /// The message stays visible until the next one replaces it; nothing here hides it again.
        /// </summary>
        private void showMessage(string text)
        {
            lblMessage.Text = text;
            lblMessage.Visible = true;
            AccessibilityHelper.getInstance().readTextToSpeech(text);
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            if (cmbProfile.SelectedIndex < 0)
            {
                return;
            }
            // This relies on the combo order from Load matching ProfilesList, so the list must not
            // change while the dialog is open.
            string login = _pm.ProfilesList[cmbProfile.SelectedIndex].loginName;
            // Without surf time left for today the child is not logged in at all.
            if (!_pm.surfTimePreCheckByName(login))
            {
                // Surf time is checked before the password. A used-up profile is refused without
                // its password being checked, and the typed password is kept.
                showMessage(Resources.surftime_contingent_exhaused);
                return;
            }
            if (_pm.login(login, txtPassword.Text))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                showMessage(Resources.login_wrong_password);
                txtPassword.Clear();
                txtPassword.Focus();
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void linkParentLogin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DialogResult = DialogResult.Retry;
            Close();
        }

        private void linkMessenger_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DialogResult = DialogResult.Abort;
            Close();
        }

        /// <summary>
        /// There is no control box and Cancel is the cancel button. Escape or Cancel returns
        /// Cancel, and the two links return Retry and Abort.
        /// </summary>
        private void InitializeComponent()
        {
            pbLogo = new PictureBox();
            lblHeadline = new Label();
            lblSubline = new Label();
            lblProfile = new Label();
            cmbProfile = new ComboBox();
            lblPassword = new Label();
            txtPassword = new TextBox();
            lblMessage = new Label();
            linkParentLogin = new LinkLabel();
            linkMessenger = new LinkLabel();
            cmdOk = new UIButton();
            cmdCancel = new UIButton();
            ((System.ComponentModel.ISupportInitialize)(pbLogo)).BeginInit();
            SuspendLayout();
            // 
            // pbLogo
            // 
            pbLogo.BackgroundImage = Resources.tlogo;
            pbLogo.BackgroundImageLayout = ImageLayout.Zoom;
            pbLogo.Location = new Point(20, 20);
            pbLogo.Size = new Size(64, 64);
            pbLogo.Name = "pbLogo";
            pbLogo.TabStop = false;
            // 
            // lblHeadline
            // 
            lblHeadline.Font = new Font(Font.FontFamily, 14F, FontStyle.Bold);
            lblHeadline.ForeColor = SystemColors.ControlDarkDark;
            lblHeadline.Location = new Point(100, 20);
            lblHeadline.Size = new Size(390, 28);
            lblHeadline.Name = "lblHeadline";
            lblHeadline.Text = Resources.childlogin_headline;
            // 
            // lblSubline
            // 
            lblSubline.ForeColor = SystemColors.ControlDarkDark;
            lblSubline.Location = new Point(100, 52);
            lblSubline.Size = new Size(390, 36);
            lblSubline.Name = "lblSubline";
            lblSubline.Text = Resources.childlogin_subline;
            // 
            // lblProfile
            // 
            lblProfile.Location = new Point(100, 96);
            lblProfile.Size = new Size(120, 22);
            lblProfile.Name = "lblProfile";
            lblProfile.Text = Resources.childlogin_profile;
            lblProfile.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cmbProfile
            // 
            cmbProfile.AccessibleName = Resources.childlogin_profile_name;
            cmbProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbProfile.Location = new Point(220, 96);
            cmbProfile.Size = new Size(260, 22);
            cmbProfile.Name = "cmbProfile";
            cmbProfile.TabIndex = 0;
            // 
            // lblPassword
            // 
            lblPassword.Location = new Point(100, 130);
            lblPassword.Size = new Size(120, 22);
            lblPassword.Name = "lblPassword";
            lblPassword.Text = Resources.login_password;
            lblPassword.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtPassword
            // 
            txtPassword.AccessibleName = Resources.profilemode_pass;
            txtPassword.Location = new Point(220, 130);
            txtPassword.Size = new Size(260, 22);
            txtPassword.Name = "txtPassword";
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.TabIndex = 1;
            // 
            // lblMessage
            // 
            lblMessage.ForeColor = Color.Firebrick;
            lblMessage.Location = new Point(100, 162);
            lblMessage.Size = new Size(390, 36);
            lblMessage.Name = "lblMessage";
            lblMessage.Visible = false;
            // 
            // linkParentLogin
            // 
            linkParentLogin.AccessibleRole = AccessibleRole.Link;
            linkParentLogin.LinkBehavior = LinkBehavior.HoverUnderline;
            linkParentLogin.Location = new Point(100, 204);
            linkParentLogin.Size = new Size(180, 20);
            linkParentLogin.Name = "linkParentLogin";
            linkParentLogin.Text = Resources.parentlogin_headline;
            linkParentLogin.TabIndex = 4;
            linkParentLogin.LinkClicked += new LinkLabelLinkClickedEventHandler(linkParentLogin_LinkClicked);
            // 
            // linkMessenger
            // 
            linkMessenger.AccessibleRole = AccessibleRole.Link;
            linkMessenger.LinkBehavior = LinkBehavior.HoverUnderline;
            linkMessenger.Location = new Point(290, 204);
            linkMessenger.Size = new Size(200, 20);
            linkMessenger.Name = "linkMessenger";
            linkMessenger.Text = Resources.childlogin_messenger;
            linkMessenger.TabIndex = 5;
            linkMessenger.LinkClicked += new LinkLabelLinkClickedEventHandler(linkMessenger_LinkClicked);
            // 
            // cmdOk
            // 
            cmdOk.AccessibleRole = AccessibleRole.PushButton;
            cmdOk.BackColor = Color.MediumSeaGreen;
            cmdOk.ForeColor = Color.WhiteSmoke;
            cmdOk.IsLightButton = false;
            cmdOk.Location = new Point(250, 246);
            cmdOk.Size = new Size(110, 32);
            cmdOk.Name = "cmdOk";
            cmdOk.Text = Resources.login_cmd;
            cmdOk.TabIndex = 2;
            cmdOk.UseVisualStyleBackColor = false;
            cmdOk.Click += new EventHandler(cmdOk_Click);
            // 
            // cmdCancel
            // 
            cmdCancel.AccessibleRole = AccessibleRole.PushButton;
            cmdCancel.ForeColor = Color.Black;
            cmdCancel.IsLightButton = true;
            cmdCancel.Location = new Point(374, 246);
            cmdCancel.Size = new Size(110, 32);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Text = Resources.cmd_cancel;
            cmdCancel.TabIndex = 3;
            cmdCancel.UseVisualStyleBackColor = false;
            cmdCancel.Click += new EventHandler(cmdCancel_Click);
            // 
            // frmChildLogin
            // 
            AcceptButton = cmdOk;
            CancelButton = cmdCancel;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ControlBox = false;
            Controls.Add(pbLogo);
            Controls.Add(lblHeadline);
            Controls.Add(lblSubline);
            Controls.Add(lblProfile);
            Controls.Add(cmbProfile);
            Controls.Add(lblPassword);
            Controls.Add(txtPassword);
            Controls.Add(lblMessage);
            Controls.Add(linkParentLogin);
            Controls.Add(linkMessenger);
            Controls.Add(cmdOk);
            Controls.Add(cmdCancel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmChildLogin";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Resources.childlogin_headline;
            TopMost = true;
            Load += new EventHandler(frmChildLogin_Load);
            ((System.ComponentModel.ISupportInitialize)(pbLogo)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
