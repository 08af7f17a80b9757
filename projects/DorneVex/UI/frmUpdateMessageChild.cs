using TeldaVik.UI;
using TeldaVik.Utils.UpdateClient;
using DorneVex.Properties;
using ObviVio;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorneVex.UI
{
    /// <summary>
    /// Notice to the child that an update is ready; the text comes from the update server.
    /// </summary>
    public class frmUpdateMessageChild : Form
    {
        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblMessage;
        private UIButton cmdOk;

        public frmUpdateMessageChild()
        {
            InitializeComponent();
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.StandardBackground);
        }

        /// <summary>
        /// The text is read when the form loads, not when it is built, so it shows the current
        /// update info.
        /// </summary>
        private void frmUpdateMessageChild_Load(object sender, EventArgs e)
        {
            // Info holds the answer of the last update check, which found the update.
            lblMessage.Text = UpdateService.getInstance().Info.messageChild;
            AccessibilityHelper.getInstance().highContrastAdoption(this);
        }

        /// <summary>
        /// cmdOk is both AcceptButton and CancelButton, so Enter and Escape both close with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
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
            this.lblHeadline.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.lblHeadline.Location = new System.Drawing.Point(20, 90);
            this.lblHeadline.Name = "lblHeadline";
            this.lblHeadline.Size = new System.Drawing.Size(600, 30);
            this.lblHeadline.Text = Resources.mb_title_update_availiable;
            // 
            // lblMessage
            // 
            this.lblMessage.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblMessage.Location = new System.Drawing.Point(20, 130);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(600, 260);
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
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = false;
            // 
            // frmUpdateMessageChild
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = Resources.background;
            this.CancelButton = this.cmdOk;
            this.ControlBox = false;
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUpdateMessageChild";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Resources.mb_title_update_availiable;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmUpdateMessageChild_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
