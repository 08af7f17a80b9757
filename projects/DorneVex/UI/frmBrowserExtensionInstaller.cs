/*
 * Shows a dialog telling the user that the browser extension connection is off, broken or missing
 * permissions, and lets them start an installation or repair. The second constructor keeps the
 * controller, installer and initial status, and subscribes to the service's status-changed event.
 * Load and each status change call adoptForConnectionStatus, which picks headline, subline and
 * button texts by status and reads them aloud. The browser button hands off to the installer and
 * closes the dialog with Yes. Cancel may release the installer's waitEvent, and Dispose removes
 * the event subscription.
 */
using TeldaVik.BrowserExtension;
using TeldaVik.Profile;
using TeldaVik.UI;
using DorneVex.Properties;
using ObviVio;
using System;
using System.Drawing;
using System.Windows.Forms;
using static DorneVex.UI.FormHelper;

namespace DorneVex.UI
{
    /// <summary>
    /// Zielt primär auf den Elternmodus und soll den Aus-Zustand der Browser-Erweiterung indizieren.
    /// </summary>
    public class frmBrowserExtensionInstaller : Form
    {
        /// <summary>
        /// Status the texts are built from; the constructor sets it and the status-changed event
        /// replaces it.
        /// </summary>
        private TeldaVik.BrowserExtension.BrowserConnectionStatus connStatus { get; set; }
        /// <summary>
        /// Null after the parameterless constructor, which is why Cancel, OK and Dispose check it
        /// before use.
        /// </summary>
        private AppController appController { get; set; }
        /// <summary>
        /// Set only by the second constructor; a null installer turns the browser button into a
        /// no-op.
        /// </summary>
        BrowserExtensionInstaller _installer;

        /// <summary>
        /// Computed once from the constructor's status and not recomputed when the status event
        /// later replaces connStatus.
        /// </summary>
        private bool startRepo;
        /// <summary>
        /// Pairs with _installer.waitEvent: true once the browser button has started an
        /// installation, false again after a cancel has released the event.
        /// </summary>
        bool hadFiredAnInstallation = false;

        /// <summary>
        /// Owns timer1 and toolTip1, so disposing it in Dispose disposes them too.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PictureBox pbLogo;
        private UIButton cmdCancel;
        private UIButton cmdOk;
        private LinkLabel linkParentLogin;
        private LinkLabel linkSettings;
        private UIButton cmdBrowser;
        private Label lblHeadline;
        private Label lblSubline;
        private ProgressBar progressBarWait;
        private System.Windows.Forms.Timer timer1;
        private Button info;
        private ToolTip toolTip1;
        private SmoothLabel teldavik_label;
        private ucEasyLanguage ucEasyLanguage1;


        /// <summary>
        /// Aufruf vom Elternmodus aus.
        /// </summary>
        public frmBrowserExtensionInstaller()
        {
            InitializeComponent();

            // _installer and appController stay null here, so cmdBrowser_Click does nothing and
            // Cancel and OK only set the DialogResult on a dialog made this way.
            FormHelper.resizeDialog(this, DialogSizes.StandardBackground);
        }



        /// <summary>
        /// appCtrl must not be null, because its BrowserExtensionServiceInstance is dereferenced
        /// before the controls are built.
        /// </summary>
        public frmBrowserExtensionInstaller(AppController appCtrl, BrowserExtensionInstaller installer, BrowserConnectionStatus connStatus)
        {
            appController = appCtrl;
            _installer = installer;
            this.connStatus = connStatus;
            // True for every status except the three degraded-connection ones, e.g.
            // ConnectionEstablishedPermissionTampered gives
            // false and CurrentlyNotAllowedToCommunicate gives true; it is passed on to
            // runInstallation.
            startRepo = connStatus != BrowserConnectionStatus.ConnectionEstablishedNoIncognitoAndPermissionTampered && connStatus != BrowserConnectionStatus.ConnectionEstablishedNoIncognito && connStatus != BrowserConnectionStatus.ConnectionEstablishedPermissionTampered;


            // Removed again in Dispose; without that the service would keep calling into a
            // disposed form.
            appController.BrowserExtensionServiceInstance.OnBrowserConnectionStatusChanged += BrowserExtensionServiceInstance_OnBrowserConnectionStatusChanged;
            this.InitializeComponent();

            // Set after InitializeComponent so it replaces the designer's GradientActiveCaption
            // colour.
            progressBarWait.ForeColor = Color.FromArgb(6, 106, 93);
        }

        /// <summary>
        /// Runs for every status change the service reports while this form is subscribed, not only
        /// for broken connections.
        /// </summary>
        private void BrowserExtensionServiceInstance_OnBrowserConnectionStatusChanged(object sender, TeldaVik.BrowserExtension.BrowserConnectionBrokenEventArgs e)
        {
            // Stored before the UI update, so a later Load also shows the newest status.
            connStatus = e.Status;
            try
            {
                // The event can arrive on another thread, so the controls are only touched through
                // Invoke on the UI thread.
                if (!IsDisposed)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        // The form can still close between the IsDisposed check and Invoke; the
                        // catch keeps that exception from reaching the code raising the event.
                        adoptForConnectionStatus();
                    }));
                }
            }
            catch
            {

            }
        }

        private void frm_Load(object sender, EventArgs e)
        {
            // Fixed size applied on every Load, after the designer and resource layout.
            Width = 665;
            Height = 510;
            TopMost = true;
            // Load already runs on the UI thread, so this Invoke runs the update right away.
            this.Invoke(new MethodInvoker(() =>
            {
                adoptForConnectionStatus();
            }));
            // Runs after the texts are set, so the high-contrast adjustment covers the final
            // texts.
            AccessibilityHelper.getInstance().highContrastAdoption(this);
        }

        /// <summary>
        /// Setzt nur die Texte und die Bedeutung des Buttons anders
        /// </summary>
        protected void adoptForConnectionStatus()
        {
            bool showWaitingBar = false;
            // While the browser itself is not allowed there is nothing to install or repair.
            bool showBrowserButton = connStatus != BrowserConnectionStatus.CurrentlyNotAllowedToCommunicate;
            // Example: ConnectionEstablishedNoIncognito shows the permission_incog headline and
            // text with the repair button label, and the browser button stays visible and enabled.
            switch (connStatus)
            {
                case BrowserConnectionStatus.ConnectionEstablishedNoIncognitoAndPermissionTampered:
                    lblHeadline.Text = Resources.BX_hl_incognito;
                    lblSubline.Text = Resources.BX_tx_incognito;
                    cmdBrowser.Text = Resources.BX_cmd_repair;
                    break;

                case BrowserConnectionStatus.ConnectionEstablishedPermissionTampered:
                    lblHeadline.Text = Resources.BX_hl_permission;
                    lblSubline.Text = Resources.BX_tx_permission;
                    cmdBrowser.Text = Resources.BX_cmd_repair;
                    break;

                case BrowserConnectionStatus.ConnectionEstablishedNoIncognito:
                    lblHeadline.Text = Resources.BX_hl_permission_incog;
                    lblSubline.Text = Resources.BX_tx_permission_incog;
                    cmdBrowser.Text = Resources.BX_cmd_repair;
                    break;

                // Covers every status not listed, including values added to the enum later.
                default:
                    lblHeadline.Text = Resources.BX_hl_broken;
                    lblSubline.Text = Resources.BX_tx_broken;
                    cmdBrowser.Text = Resources.BX_cmd_broken;
                    break;

                // Placed after default, which C# allows; this named case still wins over default
                // for its own value.
                case BrowserConnectionStatus.CurrentlyNotAllowedToCommunicate:
                    lblHeadline.Text = Resources.BX_hl_browseroff;
                    lblSubline.Text = Resources.BX_tx_browseroff;
                    cmdBrowser.Text = "";
                    break;
            }
            // The button text follows the subline with no separator; for the browser-off case it
            // adds nothing.
            string text = lblHeadline.Text + " " + lblSubline.Text + cmdBrowser.Text;
            // Speaks on every call, so each status change is read aloud again.
            AccessibilityHelper.getInstance().readTextToSpeech(text);

            if (showWaitingBar)
            {
                progressBarWait.Value = 0;
                timer1.Enabled = true;
                progressBarWait.Visible = true;
                cmdBrowser.Visible = false;
                cmdCancel.Visible = false;
                cmdOk.Visible = false;
                cmdBrowser.Enabled = false;
                cmdCancel.Enabled = false;
                cmdOk.Enabled = false;
            }
            else
            {
                // Stops the timer and shows and enables the buttons again, the browser button only
                // where it has something to do.
                timer1.Enabled = false;
                progressBarWait.Visible = false;
                cmdBrowser.Visible = showBrowserButton;
                cmdCancel.Visible = true;
                cmdOk.Visible = true;
                cmdBrowser.Enabled = showBrowserButton;
                cmdCancel.Enabled = true;
                cmdOk.Enabled = true;
            }
        }

        /// <summary>
        /// Also reached by Esc, since the designer makes cmdCancel the form's CancelButton.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            //Sofern das Event lebt, sofern ein Installer doch nicht aktiv wurde, damit er wieder freigegeben wird:
            if (hadFiredAnInstallation && _installer != null)
            {
                // Releases whatever waits on waitEvent if no installation went ahead; resetting
                // the flag keeps a second cancel from setting it again.
                _installer.waitEvent.Set();
                hadFiredAnInstallation = false;
            }

            // On a modally shown form, setting DialogResult closes it. TopMost is cleared so the
            // form no longer stays above other windows.
            DialogResult = DialogResult.Cancel;
            TopMost = false;
            // Null-conditional because the parameterless constructor leaves appController null.
            appController?.TearDownBrowserInstallDlg(false);
        }

        private void cmdBrowser_Click(object sender, EventArgs e)
        {
            if (_installer != null)
            {
                // Set before the installation starts, so a later cancel knows waitEvent may need
                // releasing.
                hadFiredAnInstallation = true;
                // Passes the profile's browserExtension and the startRepo flag that was fixed at
                // construction.
                _installer.runInstallation(ProfileManager.getInstance().browserExtension, 420, startRepo, false);
                // Re-enables the buttons in case the installer disabled them during the call.
                cmdBrowser.Enabled = true;
                cmdOk.Enabled = true;
                cmdCancel.Enabled = true;
                // Yes lets the caller tell the install path apart from OK and Cancel.
                DialogResult = DialogResult.Yes;
                TopMost = false;
                // Not null-checked: a non-null _installer only comes from the second constructor,
                // which already dereferenced appController.
                appController.TearDownBrowserInstallDlg(false);
            }
        }

        /// <summary>
        /// Also reached by Enter, since cmdOk is the form's AcceptButton.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            TopMost = false;
            appController?.TearDownBrowserInstallDlg(false);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            progressBarWait.PerformStep();
            // Step is 5, so the bar fills in steps of 5 every 300 ms and then starts again from 0.
            if (progressBarWait.Value >= progressBarWait.Maximum)
            {
                // With Step 5, a bar at 95 steps to 100, reaches Maximum if that is 100, and is
                // reset to 0 on the same tick.
                progressBarWait.Value = 0;
            }
        }

        private void lblSubline_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Releases the designer components and unsubscribes from the status event.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Only the second constructor subscribes, and it always sets appController, so this
            // check matches exactly the forms that need unsubscribing.
            if (disposing && appController != null)
            {
                appController.BrowserExtensionServiceInstance.OnBrowserConnectionStatusChanged -= BrowserExtensionServiceInstance_OnBrowserConnectionStatusChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies positions and texts from the form's resources. It makes
        /// cmdOk the AcceptButton and cmdCancel the CancelButton, gives cmdCancel the Cancel
        /// DialogResult, and wires the click, tick and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBrowserExtensionInstaller));
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.cmdCancel = new TeldaVik.UI.UIButton();
            this.cmdOk = new TeldaVik.UI.UIButton();
            this.linkParentLogin = new System.Windows.Forms.LinkLabel();
            this.linkSettings = new System.Windows.Forms.LinkLabel();
            this.cmdBrowser = new TeldaVik.UI.UIButton();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblSubline = new System.Windows.Forms.Label();
            this.progressBarWait = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.info = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.teldavik_label = new SmoothLabel();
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
            // cmdBrowser
            // 
            resources.ApplyResources(this.cmdBrowser, "cmdBrowser");
            this.cmdBrowser.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdBrowser.BackColor = System.Drawing.Color.DarkSlateGray;
            this.cmdBrowser.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdBrowser.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdBrowser.FlatAppearance.BorderSize = 0;
            this.cmdBrowser.ForeColor = System.Drawing.Color.Black;
            this.cmdBrowser.IsLightButton = true;
            this.cmdBrowser.Name = "cmdBrowser";
            this.cmdBrowser.UseVisualStyleBackColor = false;
            this.cmdBrowser.Click += new System.EventHandler(this.cmdBrowser_Click);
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
            this.lblSubline.Click += new System.EventHandler(this.lblSubline_Click);
            // 
            // progressBarWait
            // 
            resources.ApplyResources(this.progressBarWait, "progressBarWait");
            this.progressBarWait.AccessibleRole = System.Windows.Forms.AccessibleRole.ProgressBar;
            this.progressBarWait.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.progressBarWait.Name = "progressBarWait";
            this.progressBarWait.Step = 5;
            this.progressBarWait.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBarWait.Value = 100;
            // 
            // timer1
            // 
            this.timer1.Interval = 300;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // info
            // 
            this.info.BackColor = System.Drawing.Color.Transparent;
            this.info.CausesValidation = false;
            this.info.Cursor = System.Windows.Forms.Cursors.Help;
            this.info.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.info, "info");
            this.info.Image = Resources.info_tooltip;
            this.info.Name = "info";
            this.info.UseVisualStyleBackColor = false;
            // 
            // teldavik_label
            // 
            resources.ApplyResources(this.teldavik_label, "teldavik_label");
            this.teldavik_label.Hint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            this.teldavik_label.Name = "teldavik_label";
            // 
            // ucEasyLanguage1
            // 
            resources.ApplyResources(this.ucEasyLanguage1, "ucEasyLanguage1");
            this.ucEasyLanguage1.easyLanguageDescription = "el-browser-extension";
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
            // frmBrowserExtensionInstaller
            // 
            this.AcceptButton = this.cmdOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = Resources.background;
            this.CancelButton = this.cmdCancel;
            this.ControlBox = false;
            this.Controls.Add(this.ucEasyLanguage1);
            this.Controls.Add(this.teldavik_label);
            this.Controls.Add(this.info);
            this.Controls.Add(this.progressBarWait);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.lblSubline);
            this.Controls.Add(this.cmdBrowser);
            this.Controls.Add(this.linkSettings);
            this.Controls.Add(this.linkParentLogin);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBrowserExtensionInstaller";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
