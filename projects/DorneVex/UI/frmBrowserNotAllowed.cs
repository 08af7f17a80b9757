/*
 * Shows a topmost notice that a blocked browser process was stopped, naming it and the browser the
 * current profile allows, and reads both lines aloud. The constructor takes the blocked process
 * name, and Load fills the labels and starts a timer. Either button or the timer tick clears the
 * controller's flag and closes with DialogResult.Cancel, so callers get the same result however
 * the dialog ends.
 */
using TeldaVik.BrowserExtension;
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
    /// Hinweis, dass die Nutzung eines nicht erlaubten Browsers blockiert wurde.
    /// </summary>
    public class frmBrowserNotAllowed : Form
    {
        /// <summary>
        /// Controller whose isBrowserDenyMessageAvailiable flag is set back to false on every close
        /// path handled here.
        /// </summary>
        AppController appController;

        private System.ComponentModel.IContainer components = null;
        private PictureBox pbLogo;
        private UIButton cmdCancel;
        private UIButton cmdOk;
        private LinkLabel linkParentLogin;
        private LinkLabel linkSettings;
        private Label lblHeadline;
        private Label lblSubline;
        private ToolTip toolTip1;
        private System.Windows.Forms.Timer timer1;
        private SmoothLabel teldavik_label;
        private ucEasyLanguage ucEasyLanguage1;

        /// <summary>
        /// Aufruf vom Elternmodus aus.
        /// </summary>
        public frmBrowserNotAllowed(AppController appController, string processName)
        {
            InitializeComponent();
            this.appController = appController;
            LastDisallowedBrowser = processName;
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.StandardBackground);
        }

        /// <summary>
        /// Raw process name as passed in; Load converts it to a display name for the headline.
        /// </summary>
        public string LastDisallowedBrowser { get; private set; }

        private void frmBrowserNotAllowed_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);
            // Appends to the resource-loaded text, so the subline ends with the allowed browser's
            // name.
            lblSubline.Text += ProfileManager.getInstance().AllowedBrowser;
            lblHeadline.Text = string.Format("Nutzung des Programms '{0}' nicht erlaubt", BrowserNameHelper.processNameToBrowerName(LastDisallowedBrowser));
            AccessibilityHelper.getInstance().readTextToSpeech(lblHeadline.Text + " " + lblSubline.Text);
            // Replaces the 15000 ms set in InitializeComponent, so the dialog closes itself after
            // 30 seconds unless a button is used first.
            timer1.Interval = 30000;
            timer1.Enabled = true;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            appController.isBrowserDenyMessageAvailiable = false;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            appController.isBrowserDenyMessageAvailiable = false;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            appController.isBrowserDenyMessageAvailiable = false;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// components owns toolTip1 and timer1, so disposing it also disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBrowserNotAllowed));
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.cmdCancel = new TeldaVik.UI.UIButton();
            this.cmdOk = new TeldaVik.UI.UIButton();
            this.linkParentLogin = new System.Windows.Forms.LinkLabel();
            this.linkSettings = new System.Windows.Forms.LinkLabel();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblSubline = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.teldavik_label = new SmoothLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.ucEasyLanguage1 = new ucEasyLanguage();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.BackgroundImage = Resources.tlogo;
            resources.ApplyResources(this.pbLogo, "pbLogo");
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.TabStop = false;
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdCancel.BackColor = System.Drawing.Color.DarkSlateGray;
            this.cmdCancel.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdCancel.FlatAppearance.BorderSize = 0;
            this.cmdCancel.ForeColor = System.Drawing.Color.Black;
            this.cmdCancel.IsLightButton = true;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            resources.ApplyResources(this.cmdOk, "cmdOk");
            this.cmdOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdOk.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.cmdOk.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdOk.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdOk.FlatAppearance.BorderSize = 0;
            this.cmdOk.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdOk.IsLightButton = false;
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.UseVisualStyleBackColor = false;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // linkParentLogin
            // 
            resources.ApplyResources(this.linkParentLogin, "linkParentLogin");
            this.linkParentLogin.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            this.linkParentLogin.BackColor = System.Drawing.Color.Transparent;
            this.linkParentLogin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkParentLogin.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkParentLogin.Name = "linkParentLogin";
            this.linkParentLogin.TabStop = true;
            // 
            // linkSettings
            // 
            resources.ApplyResources(this.linkSettings, "linkSettings");
            this.linkSettings.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            this.linkSettings.BackColor = System.Drawing.Color.Transparent;
            this.linkSettings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkSettings.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkSettings.Name = "linkSettings";
            this.linkSettings.TabStop = true;
            // 
            // lblHeadline
            // 
            this.lblHeadline.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblHeadline, "lblHeadline");
            this.lblHeadline.Name = "lblHeadline";
            // 
            // lblSubline
            // 
            this.lblSubline.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblSubline, "lblSubline");
            this.lblSubline.Name = "lblSubline";
            // 
            // teldavik_label
            // 
            resources.ApplyResources(this.teldavik_label, "teldavik_label");
            this.teldavik_label.Hint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            this.teldavik_label.Name = "teldavik_label";
            // 
            // timer1
            // 
            this.timer1.Interval = 15000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ucEasyLanguage1
            // 
            resources.ApplyResources(this.ucEasyLanguage1, "ucEasyLanguage1");
            this.ucEasyLanguage1.easyLanguageDescription = "el-browser-not-allowed";
            this.ucEasyLanguage1.easyLanguageDescription_1 = "";
            this.ucEasyLanguage1.easyLanguageDescription_2 = "";
            this.ucEasyLanguage1.easyLanguageDescription_3 = "";
            this.ucEasyLanguage1.easyLanguageDescription_4 = "";
            this.ucEasyLanguage1.easyLanguageDescription_5 = "";
            this.ucEasyLanguage1.easyLanguageDescription_6 = "";
            this.ucEasyLanguage1.easyLanguageDescription_7 = "";
            this.ucEasyLanguage1.easyLanguageDescription_8 = "";
            this.ucEasyLanguage1.easyLanguageIndex = 0;
            this.ucEasyLanguage1.Name = "ucEasyLanguage1";
            // 
            // frmBrowserNotAllowed
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = Resources.background;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.ControlBox = false;
            this.Controls.Add(this.ucEasyLanguage1);
            this.Controls.Add(this.teldavik_label);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.lblSubline);
            this.Controls.Add(this.linkSettings);
            this.Controls.Add(this.linkParentLogin);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBrowserNotAllowed";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmBrowserNotAllowed_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
