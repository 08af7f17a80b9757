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
    /// First-run setup with the parent portal: pairing by code. OK = paired, Abort = on to the
    /// quick setup, Cancel = quit the program.
    /// </summary>
    public class frmSetupWithJpm : Form
    {
        protected teldavik.jpm.JpmUIManager jpmUIManager = null;

        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblSubline;
        private Label lblPairingCode;
        private TextBox txtPairingCode;
        private UIButton cmdConnect;
        private UIButton cmdWithoutPortal;
        private UIButton cmdCancel;

        public frmSetupWithJpm(teldavik.jpm.JpmUIManager jpmUIManager)
        {
            this.jpmUIManager = jpmUIManager;
            InitializeComponent();
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.StandardBackground);
        }

        private void frmSetupWithJpm_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);
        }

        private void cmdConnect_Click(object sender, EventArgs e)
        {
            // The pairing runs the first sync at once, which brings the portal's admin password,
            // profiles and lists; the first run is then done.
            if (jpmUIManager.ConnectHeadless(txtPairingCode.Text.Trim()))
            {
                // Only after a successful pairing is the first run marked finished and written to
                // storage.
                ProfileManager pm = ProfileManager.getInstance();
                pm.FirstRun = false;
                pm.isDirty = true;
                pm.saveToStorage();
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // On failure nothing is saved and the dialog stays open for another code.
                MessageBox.Show(
                    Resources.setup_jpm_failed,
                    Resources.jpm_title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Enter runs cmdConnect and Escape triggers cmdCancel, giving Cancel. cmdWithoutPortal has
        /// no handler and closes with Abort through its DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblSubline = new System.Windows.Forms.Label();
            this.lblPairingCode = new System.Windows.Forms.Label();
            this.txtPairingCode = new System.Windows.Forms.TextBox();
            this.cmdConnect = new TeldaVik.UI.UIButton();
            this.cmdWithoutPortal = new TeldaVik.UI.UIButton();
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
            this.lblHeadline.Location = new System.Drawing.Point(20, 90);
            this.lblHeadline.Name = "lblHeadline";
            this.lblHeadline.Size = new System.Drawing.Size(600, 30);
            this.lblHeadline.Text = Resources.jpm_connect;
            // 
            // lblSubline
            // 
            this.lblSubline.BackColor = System.Drawing.Color.Transparent;
            this.lblSubline.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblSubline.Location = new System.Drawing.Point(20, 130);
            this.lblSubline.Name = "lblSubline";
            this.lblSubline.Size = new System.Drawing.Size(600, 100);
            this.lblSubline.Text = Resources.setup_jpm_subline;
            // 
            // lblPairingCode
            // 
            this.lblPairingCode.BackColor = System.Drawing.Color.Transparent;
            this.lblPairingCode.Location = new System.Drawing.Point(20, 250);
            this.lblPairingCode.Name = "lblPairingCode";
            this.lblPairingCode.Size = new System.Drawing.Size(180, 24);
            this.lblPairingCode.Text = Resources.jpm_pairing_code;
            // 
            // txtPairingCode
            // 
            this.txtPairingCode.AccessibleName = Resources.jpm_pairing_code;
            this.txtPairingCode.Location = new System.Drawing.Point(210, 247);
            this.txtPairingCode.Name = "txtPairingCode";
            this.txtPairingCode.Size = new System.Drawing.Size(250, 24);
            this.txtPairingCode.TabIndex = 0;
            // 
            // cmdConnect
            // 
            this.cmdConnect.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdConnect.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.cmdConnect.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdConnect.IsLightButton = false;
            this.cmdConnect.Location = new System.Drawing.Point(470, 240);
            this.cmdConnect.Name = "cmdConnect";
            this.cmdConnect.Size = new System.Drawing.Size(150, 36);
            this.cmdConnect.TabIndex = 1;
            this.cmdConnect.Text = Resources.jpm_cmd_connect;
            this.cmdConnect.UseVisualStyleBackColor = false;
            this.cmdConnect.Click += new System.EventHandler(this.cmdConnect_Click);
            // 
            // cmdWithoutPortal
            // 
            this.cmdWithoutPortal.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdWithoutPortal.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.cmdWithoutPortal.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.cmdWithoutPortal.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdWithoutPortal.IsLightButton = false;
            this.cmdWithoutPortal.Location = new System.Drawing.Point(400, 420);
            this.cmdWithoutPortal.Name = "cmdWithoutPortal";
            this.cmdWithoutPortal.Size = new System.Drawing.Size(220, 40);
            this.cmdWithoutPortal.TabIndex = 2;
            this.cmdWithoutPortal.Text = Resources.setup_jpm_without;
            this.cmdWithoutPortal.UseVisualStyleBackColor = false;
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
            // frmSetupWithJpm
            // 
            this.AcceptButton = this.cmdConnect;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = Resources.background;
            this.CancelButton = this.cmdCancel;
            this.ControlBox = false;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdWithoutPortal);
            this.Controls.Add(this.cmdConnect);
            this.Controls.Add(this.txtPairingCode);
            this.Controls.Add(this.lblPairingCode);
            this.Controls.Add(this.lblSubline);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSetupWithJpm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DorneVex";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmSetupWithJpm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
