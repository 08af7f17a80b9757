using TeldaVik.Profile;
using TeldaVik.UI;
using DorneVex.Properties;
using ObviVio;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorneVex.UI
{
    /// <summary>
    /// Extra surf time for the logged-in child; the parents grant it with their password.
    /// </summary>
    public class frmAdditionalSurftime : Form
    {
        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblSubline;
        private Label lblMinutes;
        private NumericUpDown numMinutes;
        private Label lblPassword;
        private TextBox txtPassword;
        private UIButton cmdOk;
        private UIButton cmdCancel;

        public frmAdditionalSurftime()
        {
            InitializeComponent();
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.StandardBackground);
        }

        private void frmAdditionalSurftime_Load(object sender, EventArgs e)
        {
            Profile profile = ProfileManager.getInstance().CurrentProfile;
            // Only a logged-in child has a surf-time contingent to extend.
            if (profile != null && profile.isChild)
            {
                lblSubline.Text = String.Format(Resources.surftime_extra_for, profile.loginName);
            }
            else
            {
                lblSubline.Text = Resources.surftime_no_child;
                cmdOk.Enabled = false;
            }
            AccessibilityHelper.getInstance().highContrastAdoption(this);
        }

        /// <summary>
        /// A wrong password grants nothing: the field is cleared and the dialog stays open for
        /// another try.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            if (!ProfileManager.getInstance().isParentPassword(txtPassword.Text))
            {
                MessageBox.Show(
                    Resources.surftime_wrong_parent_password,
                    Resources.mb_dialog_title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                txtPassword.Text = "";
                return;
            }
            // CurrentProfile is read again here; it is a child only because Load disables OK
            // otherwise. numMinutes runs from 1 to 240, default 15, and the (int) cast drops any
            // fraction.
            ProfileManager.getInstance().CurrentProfile.surfTimeContingent.addExtraContingent((int)numMinutes.Value);
            // cmdOk has no DialogResult of its own, so OK is set only after the grant; Cancel and
            // Escape return Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblSubline = new System.Windows.Forms.Label();
            this.lblMinutes = new System.Windows.Forms.Label();
            this.numMinutes = new System.Windows.Forms.NumericUpDown();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.cmdOk = new TeldaVik.UI.UIButton();
            this.cmdCancel = new TeldaVik.UI.UIButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinutes)).BeginInit();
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
            this.lblHeadline.Location = new System.Drawing.Point(20, 90);
            this.lblHeadline.Name = "lblHeadline";
            this.lblHeadline.Size = new System.Drawing.Size(600, 30);
            this.lblHeadline.Text = Resources.surftime;
            // 
            // lblSubline
            // 
            this.lblSubline.BackColor = System.Drawing.Color.Transparent;
            this.lblSubline.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblSubline.Location = new System.Drawing.Point(20, 130);
            this.lblSubline.Name = "lblSubline";
            this.lblSubline.Size = new System.Drawing.Size(600, 40);
            // 
            // lblMinutes
            // 
            this.lblMinutes.BackColor = System.Drawing.Color.Transparent;
            this.lblMinutes.Location = new System.Drawing.Point(20, 193);
            this.lblMinutes.Name = "lblMinutes";
            this.lblMinutes.Size = new System.Drawing.Size(200, 24);
            this.lblMinutes.Text = Resources.minutes;
            // 
            // numMinutes
            // 
            this.numMinutes.AccessibleName = Resources.minutes;
            this.numMinutes.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.numMinutes.Location = new System.Drawing.Point(230, 190);
            this.numMinutes.Maximum = new decimal(new int[] { 240, 0, 0, 0 });
            this.numMinutes.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMinutes.Name = "numMinutes";
            this.numMinutes.Size = new System.Drawing.Size(100, 24);
            this.numMinutes.TabIndex = 0;
            this.numMinutes.Value = new decimal(new int[] { 15, 0, 0, 0 });
            // 
            // lblPassword
            // 
            this.lblPassword.BackColor = System.Drawing.Color.Transparent;
            this.lblPassword.Location = new System.Drawing.Point(20, 233);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(200, 24);
            this.lblPassword.Text = Resources.parent_password;
            // 
            // txtPassword
            // 
            this.txtPassword.AccessibleName = Resources.parent_password;
            this.txtPassword.Location = new System.Drawing.Point(230, 230);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(250, 24);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // cmdOk
            // 
            this.cmdOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdOk.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.cmdOk.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdOk.IsLightButton = false;
            this.cmdOk.Location = new System.Drawing.Point(470, 420);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(150, 40);
            this.cmdOk.TabIndex = 2;
            this.cmdOk.Text = Resources.surftime_grant;
            this.cmdOk.UseVisualStyleBackColor = false;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdCancel.BackColor = System.Drawing.Color.DarkSlateGray;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.ForeColor = System.Drawing.Color.Black;
            this.cmdCancel.IsLightButton = true;
            this.cmdCancel.Location = new System.Drawing.Point(20, 420);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(150, 40);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = Resources.cmd_cancel;
            this.cmdCancel.UseVisualStyleBackColor = false;
            // 
            // frmAdditionalSurftime
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = Resources.background;
            this.CancelButton = this.cmdCancel;
            this.ControlBox = false;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.numMinutes);
            this.Controls.Add(this.lblMinutes);
            this.Controls.Add(this.lblSubline);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAdditionalSurftime";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Resources.mnu_extend_surftime;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmAdditionalSurftime_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinutes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
