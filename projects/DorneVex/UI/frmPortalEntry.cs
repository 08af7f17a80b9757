using TeldaVik.UI;
using DorneVex.Properties;
using ObviVio;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorneVex.UI
{
    /// <summary>
    /// A dialog with one line of input for the parent portal: the base of frmConnect and
    /// frmRequestWhitelisting.
    /// </summary>
    public class frmPortalEntry : Form
    {
        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblEntry;
        private TextBox txtEntry;
        private UIButton cmdOk;
        private UIButton cmdCancel;

        /// <summary>
        /// OK and Cancel close the dialog through their DialogResult, without click handlers.
        /// Derived dialogs read Entry afterwards.
        /// </summary>
        protected frmPortalEntry(string headline, string entryLabel, string okText)
        {
            InitializeComponent();
            // Comes after InitializeComponent, which creates the controls.
            lblHeadline.Text = headline;
            lblEntry.Text = entryLabel;
            txtEntry.AccessibleName = entryLabel;
            cmdOk.Text = okText;
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.StandardBackground);
        }

        protected string Entry
        {
            // Surrounding blanks are dropped, so input of only spaces gives an empty string.
            get { return txtEntry.Text.Trim(); }
        }

        private void frmPortalEntry_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);
        }

        private void InitializeComponent()
        {
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblEntry = new System.Windows.Forms.Label();
            this.txtEntry = new System.Windows.Forms.TextBox();
            this.cmdOk = new TeldaVik.UI.UIButton();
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
            // 
            // lblEntry
            // 
            this.lblEntry.BackColor = System.Drawing.Color.Transparent;
            this.lblEntry.Location = new System.Drawing.Point(20, 153);
            this.lblEntry.Name = "lblEntry";
            this.lblEntry.Size = new System.Drawing.Size(180, 24);
            // 
            // txtEntry
            // 
            this.txtEntry.Location = new System.Drawing.Point(210, 150);
            this.txtEntry.Name = "txtEntry";
            this.txtEntry.Size = new System.Drawing.Size(410, 24);
            this.txtEntry.TabIndex = 0;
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
            this.cmdOk.TabIndex = 1;
            this.cmdOk.UseVisualStyleBackColor = false;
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
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = Resources.cmd_cancel;
            this.cmdCancel.UseVisualStyleBackColor = false;
            // 
            // frmPortalEntry
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = Resources.background;
            this.CancelButton = this.cmdCancel;
            this.ControlBox = false;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.txtEntry);
            this.Controls.Add(this.lblEntry);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPortalEntry";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Resources.jpm_title;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmPortalEntry_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
