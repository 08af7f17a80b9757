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
    /// The settings hub after the parent login: opens each settings page on its own or all four
    /// one after another (WizardController), and pairs the device with the parent portal or
    /// unpairs it. The pages save their own changes; OK hands back to the caller, which saves
    /// what is still dirty and logs in again.
    /// </summary>
    public class frmDashboard : Form
    {
        private ProfileManager _pm;
        /// <summary>
        /// This is non-null only while a wizard run is open; the done handler resets it.
        /// </summary>
        private WizardController _wizard = null;

        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblSubline;
        private UIButton cmdParentSettings;
        private UIButton cmdProfiles;
        private UIButton cmdProtectionLevel;
        private UIButton cmdSchedules;
        private UIButton cmdWizard;
        private UIButton cmdJpm;
        private UIButton cmdOk;
        private UIButton cmdCancel;

        public frmDashboard(bool startWizard)
        {
            _pm = ProfileManager.getInstance();
            InitializeComponent();
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.Dashboard);
        }

        private void frmDashboard_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);
            refreshJpmButton();
        }

        /// <summary>
        /// The pairing button is there only where the portal is enabled; its text says what a
        /// click will do.
        /// </summary>
        private void refreshJpmButton()
        {
            cmdJpm.Visible = _pm.JpmEnabled;
            cmdJpm.Text = _pm.hasJpmPairing ? Resources.jpm_disconnect : Resources.jpm_connect;
        }

        /// <summary>
        /// Each call gets a fresh page, shown modal and disposed when it closes, so nothing carries
        /// over between openings.
        /// </summary>
        private void showPage(Form page)
        {
            page.ShowDialog(this);
            page.Dispose();
        }

        private void cmdParentSettings_Click(object sender, EventArgs e) => showPage(new frmParentSettings());

        private void cmdProfiles_Click(object sender, EventArgs e) => showPage(new frmProfiles());

        private void cmdProtectionLevel_Click(object sender, EventArgs e) => showPage(new frmProtectionLevel());

        private void cmdSchedules_Click(object sender, EventArgs e) => showPage(new frmSchedules());

        private void cmdWizard_Click(object sender, EventArgs e) => startWizard();

        /// <summary>
        /// The pages run modeless over the dashboard, which stays disabled until the run ends.
        /// </summary>
        private void startWizard()
        {
            // The dashboard is disabled before the pages show, so no second run or dashboard
            // button can be used meanwhile; only OnWizardDone enables it again.
            Enabled = false;
            _wizard = new WizardController(this);
            // The handler is subscribed before Show so that a done event raised during Show still
            // re-enables the dashboard.
            _wizard.OnWizardDone += wizard_OnWizardDone;
            _wizard.Show();
        }

        private void wizard_OnWizardDone(object sender, EventArgs e)
        {
            _wizard = null;
            Enabled = true;
            // Activate hands focus back to the dashboard once the pages have closed.
            Activate();
        }

        private void cmdJpm_Click(object sender, EventArgs e)
        {
            teldavik.jpm.JpmUIManager jpmUiManager = teldavik.jpm.JpmUIManager.getInstance(_pm);
            if (_pm.hasJpmPairing)
            {
                jpmUiManager.Disconnect(this);
            }
            else
            {
                jpmUiManager.Connect(this);
            }
            // Text and visibility are read again from the manager, so the button follows whatever
            // pairing state Connect or Disconnect left.
            refreshJpmButton();
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// One of the four large page buttons.
        /// </summary>
        private UIButton pageButton(string name, string text, int left, int top, EventHandler click)
        {
            UIButton button = new UIButton();
            button.AccessibleRole = AccessibleRole.PushButton;
            button.ForeColor = Color.Black;
            button.IsLightButton = true;
            button.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
            button.Location = new Point(left, top);
            button.Size = new Size(340, 110);
            button.Name = name;
            button.Text = text;
            button.UseVisualStyleBackColor = false;
            button.Click += click;
            return button;
        }

        /// <summary>
        /// There is no AcceptButton, so Enter does not close the dashboard, while Escape runs
        /// Cancel. cmdJpm gets its text only in Load.
        /// </summary>
        private void InitializeComponent()
        {
            pbLogo = new PictureBox();
            lblHeadline = new Label();
            lblSubline = new Label();
            cmdParentSettings = pageButton("cmdParentSettings", Resources.dashboard_parent_settings, 50, 130, new EventHandler(cmdParentSettings_Click));
            cmdProfiles = pageButton("cmdProfiles", Resources.dashboard_profiles, 404, 130, new EventHandler(cmdProfiles_Click));
            cmdProtectionLevel = pageButton("cmdProtectionLevel", Resources.dashboard_protection, 50, 254, new EventHandler(cmdProtectionLevel_Click));
            cmdSchedules = pageButton("cmdSchedules", Resources.dashboard_schedules, 404, 254, new EventHandler(cmdSchedules_Click));
            cmdWizard = new UIButton();
            cmdJpm = new UIButton();
            cmdOk = new UIButton();
            cmdCancel = new UIButton();
            ((System.ComponentModel.ISupportInitialize)(pbLogo)).BeginInit();
            SuspendLayout();
            // 
            // pbLogo
            // 
            pbLogo.BackgroundImage = Resources.tlogo;
            pbLogo.BackgroundImageLayout = ImageLayout.Zoom;
            pbLogo.Location = new Point(30, 20);
            pbLogo.Size = new Size(80, 80);
            pbLogo.Name = "pbLogo";
            pbLogo.TabStop = false;
            // 
            // lblHeadline
            // 
            lblHeadline.Font = new Font(Font.FontFamily, 16F, FontStyle.Bold);
            lblHeadline.ForeColor = SystemColors.ControlDarkDark;
            lblHeadline.Location = new Point(130, 28);
            lblHeadline.Size = new Size(600, 30);
            lblHeadline.Name = "lblHeadline";
            lblHeadline.Text = Resources.mnu_settings;
            // 
            // lblSubline
            // 
            lblSubline.ForeColor = SystemColors.ControlDarkDark;
            lblSubline.Location = new Point(130, 64);
            lblSubline.Size = new Size(600, 36);
            lblSubline.Name = "lblSubline";
            lblSubline.Text = Resources.dashboard_subline;
            cmdParentSettings.TabIndex = 0;
            cmdProfiles.TabIndex = 1;
            cmdProtectionLevel.TabIndex = 2;
            cmdSchedules.TabIndex = 3;
            // 
            // cmdWizard
            // 
            cmdWizard.AccessibleRole = AccessibleRole.PushButton;
            cmdWizard.BackColor = Color.MediumSeaGreen;
            cmdWizard.ForeColor = Color.WhiteSmoke;
            cmdWizard.IsLightButton = false;
            cmdWizard.Location = new Point(50, 388);
            cmdWizard.Size = new Size(340, 40);
            cmdWizard.Name = "cmdWizard";
            cmdWizard.Text = Resources.dashboard_wizard;
            cmdWizard.TabIndex = 4;
            cmdWizard.UseVisualStyleBackColor = false;
            cmdWizard.Click += new EventHandler(cmdWizard_Click);
            // 
            // cmdJpm
            // 
            cmdJpm.AccessibleRole = AccessibleRole.PushButton;
            cmdJpm.ForeColor = Color.Black;
            cmdJpm.IsLightButton = true;
            cmdJpm.Location = new Point(404, 388);
            cmdJpm.Size = new Size(340, 40);
            cmdJpm.Name = "cmdJpm";
            cmdJpm.TabIndex = 5;
            cmdJpm.UseVisualStyleBackColor = false;
            cmdJpm.Click += new EventHandler(cmdJpm_Click);
            // 
            // cmdOk
            // 
            cmdOk.AccessibleRole = AccessibleRole.PushButton;
            cmdOk.BackColor = Color.MediumSeaGreen;
            cmdOk.ForeColor = Color.WhiteSmoke;
            cmdOk.IsLightButton = false;
            cmdOk.Location = new Point(510, 540);
            cmdOk.Size = new Size(110, 32);
            cmdOk.Name = "cmdOk";
            cmdOk.Text = "OK";
            cmdOk.TabIndex = 6;
            cmdOk.UseVisualStyleBackColor = false;
            cmdOk.Click += new EventHandler(cmdOk_Click);
            // 
            // cmdCancel
            // 
            cmdCancel.AccessibleRole = AccessibleRole.PushButton;
            cmdCancel.ForeColor = Color.Black;
            cmdCancel.IsLightButton = true;
            cmdCancel.Location = new Point(634, 540);
            cmdCancel.Size = new Size(110, 32);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Text = Resources.cmd_cancel;
            cmdCancel.TabIndex = 7;
            cmdCancel.UseVisualStyleBackColor = false;
            cmdCancel.Click += new EventHandler(cmdCancel_Click);
            // 
            // frmDashboard
            // 
            CancelButton = cmdCancel;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ControlBox = false;
            Controls.Add(pbLogo);
            Controls.Add(lblHeadline);
            Controls.Add(lblSubline);
            Controls.Add(cmdParentSettings);
            Controls.Add(cmdProfiles);
            Controls.Add(cmdProtectionLevel);
            Controls.Add(cmdSchedules);
            Controls.Add(cmdWizard);
            Controls.Add(cmdJpm);
            Controls.Add(cmdOk);
            Controls.Add(cmdCancel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmDashboard";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Resources.mnu_settings;
            TopMost = true;
            Load += new EventHandler(frmDashboard_Load);
            ((System.ComponentModel.ISupportInitialize)(pbLogo)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
