using TeldaVik.UI;
using DorneVex.Properties;
using ObviVio;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorneVex.UI
{
    /// <summary>
    /// Large message from the resources: formatted text with an image, e.g. the info at the start
    /// and the welcome after the setup.
    /// </summary>
    public class frmLargeMessage : Form
    {
        private PictureBox pbLogo;
        private PictureBox pbImage;
        private RichTextBox rtbMessage;
        private UIButton cmdOk;
        private ucEasyLanguage ucEasyLanguage1;

        /// <summary>
        /// The names are looked up at run time in DorneVex.Properties.Resources; the caller has
        /// already appended the locale suffix to the text's name.
        /// </summary>
        public frmLargeMessage(string rtfResourceName, string imageResourceName, string accessibleId)
        {
            InitializeComponent();
            // The text resource must hold RTF markup, since it is assigned to Rtf rather than
            // Text.
            rtbMessage.Rtf = Resources.ResourceManager.GetString(rtfResourceName, Resources.Culture);
            // An unknown name yields null and so no image; any other object that is not an Image
            // fails the cast.
            pbImage.BackgroundImage = (Image)Resources.ResourceManager.GetObject(imageResourceName, Resources.Culture);
            // The id goes to the easy-language button in the corner.
            ucEasyLanguage1.easyLanguageDescription = accessibleId;
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.LargeMessage);
        }

        private void frmLargeMessage_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);
        }

        private void InitializeComponent()
        {
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.pbImage = new System.Windows.Forms.PictureBox();
            this.rtbMessage = new System.Windows.Forms.RichTextBox();
            this.cmdOk = new TeldaVik.UI.UIButton();
            this.ucEasyLanguage1 = new ucEasyLanguage();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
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
            // pbImage
            // 
            this.pbImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbImage.BackColor = System.Drawing.Color.Transparent;
            this.pbImage.Location = new System.Drawing.Point(20, 100);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(200, 200);
            this.pbImage.TabStop = false;
            // 
            // rtbMessage
            // 
            this.rtbMessage.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.rtbMessage.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.rtbMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbMessage.Location = new System.Drawing.Point(240, 100);
            this.rtbMessage.Name = "rtbMessage";
            this.rtbMessage.ReadOnly = true;
            this.rtbMessage.Size = new System.Drawing.Size(520, 410);
            this.rtbMessage.TabIndex = 1;
            // 
            // cmdOk
            // 
            this.cmdOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdOk.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdOk.IsLightButton = false;
            this.cmdOk.Location = new System.Drawing.Point(610, 540);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(150, 40);
            this.cmdOk.TabIndex = 0;
            this.cmdOk.Text = Resources.cmd_continue;
            this.cmdOk.UseVisualStyleBackColor = false;
            // 
            // ucEasyLanguage1
            // 
            this.ucEasyLanguage1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ucEasyLanguage1.Location = new System.Drawing.Point(728, 20);
            this.ucEasyLanguage1.Name = "ucEasyLanguage1";
            this.ucEasyLanguage1.Size = new System.Drawing.Size(32, 32);
            // 
            // frmLargeMessage
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ControlBox = false;
            this.Controls.Add(this.ucEasyLanguage1);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.rtbMessage);
            this.Controls.Add(this.pbImage);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLargeMessage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DorneVex";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmLargeMessage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
