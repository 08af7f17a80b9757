using TeldaVik.UI;
using DorneVex.Properties;
using ObviVio;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorneVex.UI
{
    /// <summary>
    /// Shows which accessibility aids DorneVex has detected: screen reader, high contrast and
    /// reduced display.
    /// </summary>
    public class frmAccessibility : Form
    {
        private PictureBox pbLogo;
        private Label lblHeadline;
        private CheckBox cbScreenreader;
        private CheckBox cbHighContrast;
        private CheckBox cbCleanContent;
        private UIButton cmdOk;

        public frmAccessibility()
        {
            InitializeComponent();
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.StandardBackground);
        }

        private void frmAccessibility_Load(object sender, EventArgs e)
        {
            // The states come from the system; the boxes only show them.
            cbScreenreader.Checked = AccessibilityHelper.getInstance().IsScreenreaderActive;
            cbHighContrast.Checked = AccessibilityHelper.IsHighContrast;
            cbCleanContent.Checked = AccessibilityHelper.IsCleanContent;
            AccessibilityHelper.getInstance().highContrastAdoption(this);
        }

        /// <summary>
        /// AutoCheck is off on all three boxes, so a click never toggles them; they change only
        /// when Load sets them. OK is both accept and cancel button, so Enter and Escape close with
        /// OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.cbScreenreader = new System.Windows.Forms.CheckBox();
            this.cbHighContrast = new System.Windows.Forms.CheckBox();
            this.cbCleanContent = new System.Windows.Forms.CheckBox();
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
            this.lblHeadline.Text = Resources.access_headline;
            // 
            // cbScreenreader
            // 
            this.cbScreenreader.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.cbScreenreader.AutoCheck = false;
            this.cbScreenreader.BackColor = System.Drawing.Color.Transparent;
            this.cbScreenreader.Location = new System.Drawing.Point(20, 140);
            this.cbScreenreader.Name = "cbScreenreader";
            this.cbScreenreader.Size = new System.Drawing.Size(600, 24);
            this.cbScreenreader.Text = Resources.access_screenreader;
            this.cbScreenreader.UseVisualStyleBackColor = false;
            // 
            // cbHighContrast
            // 
            this.cbHighContrast.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.cbHighContrast.AutoCheck = false;
            this.cbHighContrast.BackColor = System.Drawing.Color.Transparent;
            this.cbHighContrast.Location = new System.Drawing.Point(20, 174);
            this.cbHighContrast.Name = "cbHighContrast";
            this.cbHighContrast.Size = new System.Drawing.Size(600, 24);
            this.cbHighContrast.Text = Resources.access_high_contrast;
            this.cbHighContrast.UseVisualStyleBackColor = false;
            // 
            // cbCleanContent
            // 
            this.cbCleanContent.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.cbCleanContent.AutoCheck = false;
            this.cbCleanContent.BackColor = System.Drawing.Color.Transparent;
            this.cbCleanContent.Location = new System.Drawing.Point(20, 208);
            this.cbCleanContent.Name = "cbCleanContent";
            this.cbCleanContent.Size = new System.Drawing.Size(600, 24);
            this.cbCleanContent.Text = Resources.access_clean_content;
            this.cbCleanContent.UseVisualStyleBackColor = false;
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
            // frmAccessibility
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = Resources.background;
            this.CancelButton = this.cmdOk;
            this.ControlBox = false;
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cbCleanContent);
            this.Controls.Add(this.cbHighContrast);
            this.Controls.Add(this.cbScreenreader);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAccessibility";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Resources.mnu_access;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmAccessibility_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
