using TeldaVik.UI;
using DorneVex.Properties;
using ObviVio;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorneVex.UI
{
    /// <summary>
    /// Fork of the first-run setup: with the parent portal (OK) or without it, that is the quick
    /// setup (Abort).
    /// </summary>
    public class frmSetupWithJpmFork : Form
    {
        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblSubline;
        private UIButton cmdWithPortal;
        private UIButton cmdWithoutPortal;

        public frmSetupWithJpmFork()
        {
            InitializeComponent();
            // Sized after InitializeComponent so the standard background size wins over the
            // designer size.
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.StandardBackground);
        }

        private void frmSetupWithJpmFork_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);
        }

        /// <summary>
        /// Enter picks the button without the portal (Abort), which is also the first tab stop.
        /// There is no close box and no cancel button, so one of the two buttons ends the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblSubline = new System.Windows.Forms.Label();
            this.cmdWithPortal = new TeldaVik.UI.UIButton();
            this.cmdWithoutPortal = new TeldaVik.UI.UIButton();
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
            this.lblHeadline.Text = Resources.setup_fork_headline;
            // 
            // lblSubline
            // 
            this.lblSubline.BackColor = System.Drawing.Color.Transparent;
            this.lblSubline.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblSubline.Location = new System.Drawing.Point(20, 130);
            this.lblSubline.Name = "lblSubline";
            this.lblSubline.Size = new System.Drawing.Size(600, 200);
            this.lblSubline.Text = Resources.setup_fork_subline;
            // 
            // cmdWithPortal
            // 
            this.cmdWithPortal.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdWithPortal.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.cmdWithPortal.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdWithPortal.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdWithPortal.IsLightButton = false;
            this.cmdWithPortal.Location = new System.Drawing.Point(430, 420);
            this.cmdWithPortal.Name = "cmdWithPortal";
            this.cmdWithPortal.Size = new System.Drawing.Size(190, 40);
            this.cmdWithPortal.TabIndex = 1;
            this.cmdWithPortal.Text = Resources.setup_fork_with;
            this.cmdWithPortal.UseVisualStyleBackColor = false;
            // 
            // cmdWithoutPortal
            // 
            this.cmdWithoutPortal.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdWithoutPortal.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.cmdWithoutPortal.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.cmdWithoutPortal.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdWithoutPortal.IsLightButton = false;
            this.cmdWithoutPortal.Location = new System.Drawing.Point(230, 420);
            this.cmdWithoutPortal.Name = "cmdWithoutPortal";
            this.cmdWithoutPortal.Size = new System.Drawing.Size(190, 40);
            this.cmdWithoutPortal.TabIndex = 0;
            this.cmdWithoutPortal.Text = Resources.setup_fork_without;
            this.cmdWithoutPortal.UseVisualStyleBackColor = false;
            // 
            // frmSetupWithJpmFork
            // 
            this.AcceptButton = this.cmdWithoutPortal;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = Resources.background;
            this.ControlBox = false;
            this.Controls.Add(this.cmdWithoutPortal);
            this.Controls.Add(this.cmdWithPortal);
            this.Controls.Add(this.lblSubline);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSetupWithJpmFork";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DorneVex";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmSetupWithJpmFork_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
