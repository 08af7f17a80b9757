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
    /// Asks for the parent password and logs the parent in. A wrong password is refused and the
    /// dialog stays open for another try. OK means logged in, Cancel that the user gave up. With
    /// uninstall set, the same login confirms the removal of the program.
    /// </summary>
    public class frmParentLogin : Form
    {
        private ProfileManager _pm;

        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblSubline;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblWrongPassword;
        private UIButton cmdOk;
        private UIButton cmdCancel;

        public frmParentLogin(bool uninstall)
        {
            _pm = ProfileManager.getInstance();
            InitializeComponent();
            // Comes after InitializeComponent, which sets the normal login texts that these
            // replace.
            if (uninstall)
            {
                Text = Resources.mb_dialog_title_deinstallation;
                lblHeadline.Text = Resources.parentlogin_uninstall_headline;
                lblSubline.Text = Resources.parentlogin_uninstall_subline;
            }
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.FreeSized, 300, 520);
        }

        private void frmParentLogin_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);
            // The texts are read after the constructor, so the uninstall texts are spoken when
            // set.
            AccessibilityHelper.getInstance().readTextToSpeech(lblHeadline.Text + " " + lblSubline.Text);
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // On failure no DialogResult is set, so the dialog stays open for another try.
            if (_pm.parentLogin(txtPassword.Text))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                lblWrongPassword.Visible = true;
                // The refusal is spoken as well as shown.
                AccessibilityHelper.getInstance().readTextToSpeech(lblWrongPassword.Text);
                // The field is cleared and refocused so the next try starts empty.
                txtPassword.Clear();
                txtPassword.Focus();
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            pbLogo = new PictureBox();
            lblHeadline = new Label();
            lblSubline = new Label();
            lblPassword = new Label();
            txtPassword = new TextBox();
            lblWrongPassword = new Label();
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
            lblHeadline.Text = Resources.parentlogin_headline;
            // 
            // lblSubline
            // 
            lblSubline.ForeColor = SystemColors.ControlDarkDark;
            lblSubline.Location = new Point(100, 52);
            lblSubline.Size = new Size(390, 36);
            lblSubline.Name = "lblSubline";
            lblSubline.Text = Resources.parentlogin_subline;
            // 
            // lblPassword
            // 
            lblPassword.Location = new Point(100, 104);
            lblPassword.Size = new Size(390, 18);
            lblPassword.Name = "lblPassword";
            lblPassword.Text = Resources.login_password;
            // 
            // txtPassword
            // 
            txtPassword.AccessibleName = Resources.parentlogin_password_name;
            txtPassword.Location = new Point(100, 124);
            txtPassword.Size = new Size(260, 22);
            txtPassword.Name = "txtPassword";
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.TabIndex = 0;
            // 
            // lblWrongPassword
            // 
            lblWrongPassword.ForeColor = Color.Firebrick;
            lblWrongPassword.Location = new Point(100, 154);
            lblWrongPassword.Size = new Size(390, 36);
            lblWrongPassword.Name = "lblWrongPassword";
            lblWrongPassword.Text = Resources.login_wrong_password;
            lblWrongPassword.Visible = false;
            // 
            // cmdOk
            // 
            cmdOk.AccessibleRole = AccessibleRole.PushButton;
            cmdOk.BackColor = Color.MediumSeaGreen;
            cmdOk.ForeColor = Color.WhiteSmoke;
            cmdOk.IsLightButton = false;
            cmdOk.Location = new Point(250, 206);
            cmdOk.Size = new Size(110, 32);
            cmdOk.Name = "cmdOk";
            cmdOk.Text = Resources.login_cmd;
            cmdOk.TabIndex = 1;
            cmdOk.UseVisualStyleBackColor = false;
            cmdOk.Click += new EventHandler(cmdOk_Click);
            // 
            // cmdCancel
            // 
            cmdCancel.AccessibleRole = AccessibleRole.PushButton;
            cmdCancel.ForeColor = Color.Black;
            cmdCancel.IsLightButton = true;
            cmdCancel.Location = new Point(374, 206);
            cmdCancel.Size = new Size(110, 32);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Text = Resources.cmd_cancel;
            cmdCancel.TabIndex = 2;
            cmdCancel.UseVisualStyleBackColor = false;
            cmdCancel.Click += new EventHandler(cmdCancel_Click);
            // 
            // frmParentLogin
            // 
            AcceptButton = cmdOk;
            CancelButton = cmdCancel;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ControlBox = false;
            Controls.Add(pbLogo);
            Controls.Add(lblHeadline);
            Controls.Add(lblSubline);
            Controls.Add(lblPassword);
            Controls.Add(txtPassword);
            Controls.Add(lblWrongPassword);
            Controls.Add(cmdOk);
            Controls.Add(cmdCancel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmParentLogin";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Resources.parentlogin_headline;
            TopMost = true;
            Load += new EventHandler(frmParentLogin_Load);
            ((System.ComponentModel.ISupportInitialize)(pbLogo)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
