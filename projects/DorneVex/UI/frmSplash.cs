using TeldaVik.UI;
using DorneVex.Properties;
using ObviVio;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorneVex.UI
{
    /// <summary>
    /// Start screen at program start; on the first start the opening of the setup.
    /// </summary>
    public class frmSplash : Form
    {
        /// <summary>
        /// AppController reads it after later starts and then stops showing the splash.
        /// </summary>
        public CheckBox cbDoNotShow;

        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblSubline;
        private UIButton cmdOk;

        /// <summary>
        /// firstRun only chooses the subline text and whether the checkbox is shown.
        /// </summary>
        public frmSplash(bool firstRun)
        {
            InitializeComponent();
            // On the first run nothing reads the box, so it is not offered.
            cbDoNotShow.Visible = !firstRun;
            if (firstRun)
            {
                lblSubline.Text = Resources.splash_first_run;
            }
            else
            {
                lblSubline.Text = Resources.splash_start;
            }
            // Sized last, after the texts are set, so the standard background size wins over the
            // designer size.
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.StandardBackground);
        }

        private void frmSplash_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);
        }

        /// <summary>
        /// cmdOk is the only way out: Enter presses it and there is no close box. The dialog always
        /// ends with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblSubline = new System.Windows.Forms.Label();
            this.cbDoNotShow = new System.Windows.Forms.CheckBox();
            this.cmdOk = new TeldaVik.UI.UIButton();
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
            this.lblHeadline.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold);
            this.lblHeadline.Location = new System.Drawing.Point(20, 140);
            this.lblHeadline.Name = "lblHeadline";
            this.lblHeadline.Size = new System.Drawing.Size(600, 40);
            this.lblHeadline.Text = "DorneVex";
            this.lblHeadline.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSubline
            // 
            this.lblSubline.BackColor = System.Drawing.Color.Transparent;
            this.lblSubline.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.lblSubline.Location = new System.Drawing.Point(20, 200);
            this.lblSubline.Name = "lblSubline";
            this.lblSubline.Size = new System.Drawing.Size(600, 60);
            this.lblSubline.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbDoNotShow
            // 
            this.cbDoNotShow.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.cbDoNotShow.BackColor = System.Drawing.Color.Transparent;
            this.cbDoNotShow.Location = new System.Drawing.Point(20, 430);
            this.cbDoNotShow.Name = "cbDoNotShow";
            this.cbDoNotShow.Size = new System.Drawing.Size(400, 24);
            this.cbDoNotShow.Text = Resources.splash_do_not_show;
            this.cbDoNotShow.UseVisualStyleBackColor = false;
            // 
            // cmdOk
            // 
            this.cmdOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdOk.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdOk.IsLightButton = false;
            this.cmdOk.Location = new System.Drawing.Point(470, 420);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(150, 40);
            this.cmdOk.Text = Resources.cmd_continue;
            this.cmdOk.UseVisualStyleBackColor = false;
            // 
            // frmSplash
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = Resources.background;
            this.ControlBox = false;
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cbDoNotShow);
            this.Controls.Add(this.lblSubline);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSplash";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DorneVex";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmSplash_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
