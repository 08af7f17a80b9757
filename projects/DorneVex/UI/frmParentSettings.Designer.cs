using ObviVio;

namespace DorneVex.UI
{
    partial class frmParentSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmParentSettings));
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.label10 = new System.Windows.Forms.Label();
            this.Headline = new System.Windows.Forms.Label();
            this.subline = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabParentCred = new System.Windows.Forms.TabPage();
            this.cmdShowPasswort = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.txtAnswer = new System.Windows.Forms.TextBox();
            this.txtOwnQuestion = new System.Windows.Forms.TextBox();
            this.cmbSecurityQuestion = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPasswordConfirm = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lvWebsites = new TeldaVik.UI.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.tabParentWinAcc = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.lvAccounts = new System.Windows.Forms.ListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lvInetOptions = new TeldaVik.UI.ListViewEx();
            this.colNet1 = new System.Windows.Forms.ColumnHeader();
            this.colNet2 = new System.Windows.Forms.ColumnHeader();
            this.colNet3 = new System.Windows.Forms.ColumnHeader();
            this.tabAppearance = new System.Windows.Forms.TabPage();
            this.button4 = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbLanguageSelection = new System.Windows.Forms.ComboBox();
            this.radNotSystem = new System.Windows.Forms.RadioButton();
            this.radNotWarn = new System.Windows.Forms.RadioButton();
            this.radNotAll = new System.Windows.Forms.RadioButton();
            this.cbShowSplash = new System.Windows.Forms.CheckBox();
            this.button5 = new System.Windows.Forms.Button();
            this.lvMime = new TeldaVik.UI.ListViewEx();
            this.colMime1 = new System.Windows.Forms.ColumnHeader();
            this.colMime2 = new System.Windows.Forms.ColumnHeader();
            this.colMime3 = new System.Windows.Forms.ColumnHeader();
            this.tabBrowserExtensions = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.radExtOpera = new System.Windows.Forms.RadioButton();
            this.radExtEdge = new System.Windows.Forms.RadioButton();
            this.radExtFirefox = new System.Windows.Forms.RadioButton();
            this.radExtChrome = new System.Windows.Forms.RadioButton();
            this.radExtNone = new System.Windows.Forms.RadioButton();
            this.tabBrowser = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.radBcNever = new System.Windows.Forms.RadioButton();
            this.radBcAlways = new System.Windows.Forms.RadioButton();
            this.radBcChild2Child = new System.Windows.Forms.RadioButton();
            this.lblWizard = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.faqInfo = new System.Windows.Forms.Button();
            this.ucEasyLanguage1 = new ucEasyLanguage();
            this.cmdWizNext = new TeldaVik.UI.UIButton();
            this.cmdWizCancel = new TeldaVik.UI.UIButton();
            this.cmdWizBack = new TeldaVik.UI.UIButton();
            this.cmdCancel = new TeldaVik.UI.UIButton();
            this.cmdClose = new TeldaVik.UI.UIButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabParentCred.SuspendLayout();
            this.tabParentWinAcc.SuspendLayout();
            this.tabAppearance.SuspendLayout();
            this.tabBrowserExtensions.SuspendLayout();
            this.tabBrowser.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.BackgroundImage = DorneVex.Properties.Resources.tlogo;
            resources.ApplyResources(this.pbLogo, "pbLogo");
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.TabStop = false;
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.Silver;
            this.label10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label10.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // Headline
            // 
            resources.ApplyResources(this.Headline, "Headline");
            this.Headline.ForeColor = System.Drawing.SystemColors.GrayText;
            this.Headline.Name = "Headline";
            // 
            // subline
            // 
            resources.ApplyResources(this.subline, "subline");
            this.subline.ForeColor = System.Drawing.SystemColors.GrayText;
            this.subline.Name = "subline";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.AccessibleRole = System.Windows.Forms.AccessibleRole.PageTabList;
            this.tabControl1.Controls.Add(this.tabParentCred);
            this.tabControl1.Controls.Add(this.tabParentWinAcc);
            this.tabControl1.Controls.Add(this.tabAppearance);
            this.tabControl1.Controls.Add(this.tabBrowserExtensions);
            this.tabControl1.Controls.Add(this.tabBrowser);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabParentCred
            // 
            this.tabParentCred.Controls.Add(this.cmdShowPasswort);
            this.tabParentCred.Controls.Add(this.button3);
            this.tabParentCred.Controls.Add(this.button2);
            this.tabParentCred.Controls.Add(this.button1);
            this.tabParentCred.Controls.Add(this.label15);
            this.tabParentCred.Controls.Add(this.txtAnswer);
            this.tabParentCred.Controls.Add(this.txtOwnQuestion);
            this.tabParentCred.Controls.Add(this.cmbSecurityQuestion);
            this.tabParentCred.Controls.Add(this.label9);
            this.tabParentCred.Controls.Add(this.label1);
            this.tabParentCred.Controls.Add(this.txtPasswordConfirm);
            this.tabParentCred.Controls.Add(this.label2);
            this.tabParentCred.Controls.Add(this.txtPassword);
            this.tabParentCred.Controls.Add(this.lvWebsites);
            resources.ApplyResources(this.tabParentCred, "tabParentCred");
            this.tabParentCred.Name = "tabParentCred";
            this.tabParentCred.UseVisualStyleBackColor = true;
            // 
            // cmdShowPasswort
            // 
            this.cmdShowPasswort.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.cmdShowPasswort, "cmdShowPasswort");
            this.cmdShowPasswort.BackColor = System.Drawing.Color.Transparent;
            this.cmdShowPasswort.BackgroundImage = DorneVex.Properties.Resources.eye_solid;
            this.cmdShowPasswort.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdShowPasswort.FlatAppearance.BorderSize = 0;
            this.cmdShowPasswort.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.cmdShowPasswort.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.cmdShowPasswort.Name = "cmdShowPasswort";
            this.cmdShowPasswort.UseVisualStyleBackColor = false;
            this.cmdShowPasswort.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdShowPasswort_MouseDown);
            this.cmdShowPasswort.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdShowPasswort_MouseUp);
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.BackColor = System.Drawing.Color.Transparent;
            this.button3.BackgroundImage = DorneVex.Properties.Resources.info_tooltip;
            this.button3.CausesValidation = false;
            this.button3.Cursor = System.Windows.Forms.Cursors.Default;
            this.button3.FlatAppearance.BorderSize = 0;
            this.button3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button3.Name = "button3";
            this.toolTip1.SetToolTip(this.button3, resources.GetString("button3.ToolTip"));
            this.button3.UseVisualStyleBackColor = false;
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.BackColor = System.Drawing.Color.Transparent;
            this.button2.BackgroundImage = DorneVex.Properties.Resources.info_tooltip;
            this.button2.CausesValidation = false;
            this.button2.Cursor = System.Windows.Forms.Cursors.Default;
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button2.Name = "button2";
            this.toolTip1.SetToolTip(this.button2, resources.GetString("button2.ToolTip"));
            this.button2.UseVisualStyleBackColor = false;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackColor = System.Drawing.Color.Transparent;
            this.button1.BackgroundImage = DorneVex.Properties.Resources.info_tooltip;
            this.button1.CausesValidation = false;
            this.button1.Cursor = System.Windows.Forms.Cursors.Default;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button1.Name = "button1";
            this.toolTip1.SetToolTip(this.button1, resources.GetString("button1.ToolTip"));
            this.button1.UseVisualStyleBackColor = false;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label15.Name = "label15";
            // 
            // txtAnswer
            // 
            resources.ApplyResources(this.txtAnswer, "txtAnswer");
            this.txtAnswer.Name = "txtAnswer";
            this.txtAnswer.TextChanged += new System.EventHandler(this.txtAnswer_TextChanged);
            // 
            // txtOwnQuestion
            // 
            resources.ApplyResources(this.txtOwnQuestion, "txtOwnQuestion");
            this.txtOwnQuestion.Name = "txtOwnQuestion";
            this.txtOwnQuestion.TextChanged += new System.EventHandler(this.txtOwnQuestion_TextChanged);
            // 
            // cmbSecurityQuestion
            // 
            resources.ApplyResources(this.cmbSecurityQuestion, "cmbSecurityQuestion");
            this.cmbSecurityQuestion.AccessibleRole = System.Windows.Forms.AccessibleRole.List;
            this.cmbSecurityQuestion.FormattingEnabled = true;
            this.cmbSecurityQuestion.Name = "cmbSecurityQuestion";
            this.cmbSecurityQuestion.SelectedIndexChanged += new System.EventHandler(this.cmbSecurityQuestion_SelectedIndexChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label9.Name = "label9";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Name = "label1";
            // 
            // txtPasswordConfirm
            // 
            resources.ApplyResources(this.txtPasswordConfirm, "txtPasswordConfirm");
            this.txtPasswordConfirm.Name = "txtPasswordConfirm";
            this.txtPasswordConfirm.TextChanged += new System.EventHandler(this.txtPasswordConfirm_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label2.Name = "label2";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // lvWebsites
            // 
            this.lvWebsites.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvWebsites.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            resources.ApplyResources(this.lvWebsites, "lvWebsites");
            this.lvWebsites.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvWebsites.HideSelection = false;
            this.lvWebsites.MultiSelect = false;
            this.lvWebsites.Name = "lvWebsites";
            this.lvWebsites.UseCompatibleStateImageBehavior = false;
            this.lvWebsites.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // tabParentWinAcc
            // 
            this.tabParentWinAcc.Controls.Add(this.label3);
            this.tabParentWinAcc.Controls.Add(this.lvAccounts);
            this.tabParentWinAcc.Controls.Add(this.lvInetOptions);
            resources.ApplyResources(this.tabParentWinAcc, "tabParentWinAcc");
            this.tabParentWinAcc.Name = "tabParentWinAcc";
            this.tabParentWinAcc.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lvAccounts
            // 
            resources.ApplyResources(this.lvAccounts, "lvAccounts");
            this.lvAccounts.CheckBoxes = true;
            this.lvAccounts.HideSelection = false;
            this.lvAccounts.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvAccounts.Items")))});
            this.lvAccounts.LargeImageList = this.imageList1;
            this.lvAccounts.Name = "lvAccounts";
            this.lvAccounts.UseCompatibleStateImageBehavior = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "default_Profile_Icon.png");
            // 
            // lvInetOptions
            // 
            this.lvInetOptions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvInetOptions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNet1,
            this.colNet2,
            this.colNet3});
            resources.ApplyResources(this.lvInetOptions, "lvInetOptions");
            this.lvInetOptions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvInetOptions.HideSelection = false;
            this.lvInetOptions.MultiSelect = false;
            this.lvInetOptions.Name = "lvInetOptions";
            this.lvInetOptions.UseCompatibleStateImageBehavior = false;
            this.lvInetOptions.View = System.Windows.Forms.View.Details;
            // 
            // colNet1
            // 
            resources.ApplyResources(this.colNet1, "colNet1");
            // 
            // colNet2
            // 
            resources.ApplyResources(this.colNet2, "colNet2");
            // 
            // colNet3
            // 
            resources.ApplyResources(this.colNet3, "colNet3");
            // 
            // tabAppearance
            // 
            this.tabAppearance.Controls.Add(this.button4);
            this.tabAppearance.Controls.Add(this.label6);
            this.tabAppearance.Controls.Add(this.cmbLanguageSelection);
            this.tabAppearance.Controls.Add(this.radNotSystem);
            this.tabAppearance.Controls.Add(this.radNotWarn);
            this.tabAppearance.Controls.Add(this.radNotAll);
            this.tabAppearance.Controls.Add(this.cbShowSplash);
            this.tabAppearance.Controls.Add(this.button5);
            this.tabAppearance.Controls.Add(this.lvMime);
            resources.ApplyResources(this.tabAppearance, "tabAppearance");
            this.tabAppearance.Name = "tabAppearance";
            this.tabAppearance.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            this.button4.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.button4, "button4");
            this.button4.BackColor = System.Drawing.Color.Transparent;
            this.button4.BackgroundImage = DorneVex.Properties.Resources.info_tooltip;
            this.button4.CausesValidation = false;
            this.button4.Cursor = System.Windows.Forms.Cursors.Default;
            this.button4.FlatAppearance.BorderSize = 0;
            this.button4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button4.Name = "button4";
            this.toolTip1.SetToolTip(this.button4, resources.GetString("button4.ToolTip"));
            this.button4.UseVisualStyleBackColor = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cmbLanguageSelection
            // 
            resources.ApplyResources(this.cmbLanguageSelection, "cmbLanguageSelection");
            this.cmbLanguageSelection.AccessibleRole = System.Windows.Forms.AccessibleRole.List;
            this.cmbLanguageSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguageSelection.FormattingEnabled = true;
            this.cmbLanguageSelection.Name = "cmbLanguageSelection";
            this.cmbLanguageSelection.SelectedIndexChanged += new System.EventHandler(this.cmbLanguageSelection_SelectedIndexChanged);
            // 
            // radNotSystem
            // 
            resources.ApplyResources(this.radNotSystem, "radNotSystem");
            this.radNotSystem.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radNotSystem.Name = "radNotSystem";
            this.radNotSystem.TabStop = true;
            this.radNotSystem.UseVisualStyleBackColor = true;
            this.radNotSystem.CheckedChanged += new System.EventHandler(this.radNotSystem_CheckedChanged);
            // 
            // radNotWarn
            // 
            resources.ApplyResources(this.radNotWarn, "radNotWarn");
            this.radNotWarn.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radNotWarn.Name = "radNotWarn";
            this.radNotWarn.TabStop = true;
            this.radNotWarn.UseVisualStyleBackColor = true;
            this.radNotWarn.CheckedChanged += new System.EventHandler(this.radNotWarn_CheckedChanged);
            // 
            // radNotAll
            // 
            resources.ApplyResources(this.radNotAll, "radNotAll");
            this.radNotAll.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radNotAll.Name = "radNotAll";
            this.radNotAll.TabStop = true;
            this.radNotAll.UseVisualStyleBackColor = true;
            this.radNotAll.CheckedChanged += new System.EventHandler(this.radNotAll_CheckedChanged);
            // 
            // cbShowSplash
            // 
            resources.ApplyResources(this.cbShowSplash, "cbShowSplash");
            this.cbShowSplash.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.cbShowSplash.Name = "cbShowSplash";
            this.cbShowSplash.UseVisualStyleBackColor = true;
            this.cbShowSplash.CheckedChanged += new System.EventHandler(this.cbShowSplash_CheckedChanged);
            // 
            // button5
            // 
            resources.ApplyResources(this.button5, "button5");
            this.button5.BackColor = System.Drawing.Color.Transparent;
            this.button5.BackgroundImage = DorneVex.Properties.Resources.info_tooltip;
            this.button5.CausesValidation = false;
            this.button5.Cursor = System.Windows.Forms.Cursors.Default;
            this.button5.FlatAppearance.BorderSize = 0;
            this.button5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button5.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button5.Name = "button5";
            this.toolTip1.SetToolTip(this.button5, resources.GetString("button5.ToolTip"));
            this.button5.UseVisualStyleBackColor = false;
            // 
            // lvMime
            // 
            this.lvMime.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.lvMime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvMime.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colMime1,
            this.colMime2,
            this.colMime3});
            resources.ApplyResources(this.lvMime, "lvMime");
            this.lvMime.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvMime.HideSelection = false;
            this.lvMime.MultiSelect = false;
            this.lvMime.Name = "lvMime";
            this.lvMime.UseCompatibleStateImageBehavior = false;
            this.lvMime.View = System.Windows.Forms.View.Details;
            // 
            // colMime1
            // 
            resources.ApplyResources(this.colMime1, "colMime1");
            // 
            // colMime2
            // 
            resources.ApplyResources(this.colMime2, "colMime2");
            // 
            // colMime3
            // 
            resources.ApplyResources(this.colMime3, "colMime3");
            // 
            // tabBrowserExtensions
            // 
            resources.ApplyResources(this.tabBrowserExtensions, "tabBrowserExtensions");
            this.tabBrowserExtensions.Controls.Add(this.label4);
            this.tabBrowserExtensions.Controls.Add(this.radExtOpera);
            this.tabBrowserExtensions.Controls.Add(this.radExtEdge);
            this.tabBrowserExtensions.Controls.Add(this.radExtFirefox);
            this.tabBrowserExtensions.Controls.Add(this.radExtChrome);
            this.tabBrowserExtensions.Controls.Add(this.radExtNone);
            this.tabBrowserExtensions.Name = "tabBrowserExtensions";
            this.tabBrowserExtensions.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // radExtOpera
            // 
            resources.ApplyResources(this.radExtOpera, "radExtOpera");
            this.radExtOpera.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radExtOpera.Name = "radExtOpera";
            this.radExtOpera.UseVisualStyleBackColor = true;
            this.radExtOpera.CheckedChanged += new System.EventHandler(this.radExtChanged);
            // 
            // radExtEdge
            // 
            resources.ApplyResources(this.radExtEdge, "radExtEdge");
            this.radExtEdge.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radExtEdge.Name = "radExtEdge";
            this.radExtEdge.UseVisualStyleBackColor = true;
            this.radExtEdge.CheckedChanged += new System.EventHandler(this.radExtChanged);
            // 
            // radExtFirefox
            // 
            resources.ApplyResources(this.radExtFirefox, "radExtFirefox");
            this.radExtFirefox.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radExtFirefox.Name = "radExtFirefox";
            this.radExtFirefox.UseVisualStyleBackColor = true;
            this.radExtFirefox.CheckedChanged += new System.EventHandler(this.radExtChanged);
            // 
            // radExtChrome
            // 
            resources.ApplyResources(this.radExtChrome, "radExtChrome");
            this.radExtChrome.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radExtChrome.Name = "radExtChrome";
            this.radExtChrome.UseVisualStyleBackColor = true;
            this.radExtChrome.CheckedChanged += new System.EventHandler(this.radExtChanged);
            // 
            // radExtNone
            // 
            resources.ApplyResources(this.radExtNone, "radExtNone");
            this.radExtNone.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radExtNone.Checked = true;
            this.radExtNone.Name = "radExtNone";
            this.radExtNone.TabStop = true;
            this.radExtNone.UseVisualStyleBackColor = true;
            this.radExtNone.CheckedChanged += new System.EventHandler(this.radExtChanged);
            // 
            // tabBrowser
            // 
            resources.ApplyResources(this.tabBrowser, "tabBrowser");
            this.tabBrowser.Controls.Add(this.label5);
            this.tabBrowser.Controls.Add(this.radBcNever);
            this.tabBrowser.Controls.Add(this.radBcAlways);
            this.tabBrowser.Controls.Add(this.radBcChild2Child);
            this.tabBrowser.Name = "tabBrowser";
            this.tabBrowser.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // radBcNever
            // 
            resources.ApplyResources(this.radBcNever, "radBcNever");
            this.radBcNever.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radBcNever.Name = "radBcNever";
            this.radBcNever.UseVisualStyleBackColor = true;
            this.radBcNever.CheckedChanged += new System.EventHandler(this.radBcNever_CheckedChanged);
            // 
            // radBcAlways
            // 
            resources.ApplyResources(this.radBcAlways, "radBcAlways");
            this.radBcAlways.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radBcAlways.Name = "radBcAlways";
            this.radBcAlways.UseVisualStyleBackColor = true;
            this.radBcAlways.CheckedChanged += new System.EventHandler(this.radBcAlways_CheckedChanged);
            // 
            // radBcChild2Child
            // 
            resources.ApplyResources(this.radBcChild2Child, "radBcChild2Child");
            this.radBcChild2Child.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.radBcChild2Child.Checked = true;
            this.radBcChild2Child.Name = "radBcChild2Child";
            this.radBcChild2Child.TabStop = true;
            this.radBcChild2Child.UseVisualStyleBackColor = true;
            this.radBcChild2Child.CheckedChanged += new System.EventHandler(this.radBcChild2Child_CheckedChanged);
            // 
            // lblWizard
            // 
            resources.ApplyResources(this.lblWizard, "lblWizard");
            this.lblWizard.Name = "lblWizard";
            this.lblWizard.Tag = "wiz";
            this.lblWizard.Click += new System.EventHandler(this.lblWizard_Click);
            // 
            // faqInfo
            // 
            resources.ApplyResources(this.faqInfo, "faqInfo");
            this.faqInfo.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            this.faqInfo.BackColor = System.Drawing.Color.Transparent;
            this.faqInfo.BackgroundImage = DorneVex.Properties.Resources.manage_help_32x32;
            this.faqInfo.CausesValidation = false;
            this.faqInfo.Cursor = System.Windows.Forms.Cursors.Help;
            this.faqInfo.FlatAppearance.BorderSize = 0;
            this.faqInfo.Name = "faqInfo";
            this.faqInfo.UseVisualStyleBackColor = false;
            this.faqInfo.Click += new System.EventHandler(this.faqInfo_Click);
            // 
            // ucEasyLanguage1
            // 
            resources.ApplyResources(this.ucEasyLanguage1, "ucEasyLanguage1");
            this.ucEasyLanguage1.easyLanguageDescription = "";
            this.ucEasyLanguage1.easyLanguageDescription_1 = "el-parent-settings-password";
            this.ucEasyLanguage1.easyLanguageDescription_2 = "el-parent-settings-accounts";
            this.ucEasyLanguage1.easyLanguageDescription_3 = "el-parent-settings-display-lang";
            this.ucEasyLanguage1.easyLanguageDescription_4 = "el-parent-settings-browser";
            this.ucEasyLanguage1.easyLanguageDescription_5 = "el-parent-settings-cache";
            this.ucEasyLanguage1.easyLanguageDescription_6 = "";
            this.ucEasyLanguage1.easyLanguageDescription_7 = "";
            this.ucEasyLanguage1.easyLanguageDescription_8 = "";
            this.ucEasyLanguage1.easyLanguageIndex = 0;
            this.ucEasyLanguage1.Name = "ucEasyLanguage1";
            // 
            // cmdWizNext
            // 
            resources.ApplyResources(this.cmdWizNext, "cmdWizNext");
            this.cmdWizNext.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdWizNext.BackColor = System.Drawing.Color.Green;
            this.cmdWizNext.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdWizNext.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdWizNext.FlatAppearance.BorderSize = 0;
            this.cmdWizNext.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdWizNext.IsLightButton = false;
            this.cmdWizNext.Name = "cmdWizNext";
            this.cmdWizNext.Tag = "wiz";
            this.cmdWizNext.UseVisualStyleBackColor = false;
            // 
            // cmdWizCancel
            // 
            resources.ApplyResources(this.cmdWizCancel, "cmdWizCancel");
            this.cmdWizCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdWizCancel.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.cmdWizCancel.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdWizCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdWizCancel.FlatAppearance.BorderSize = 0;
            this.cmdWizCancel.ForeColor = System.Drawing.Color.Black;
            this.cmdWizCancel.IsLightButton = true;
            this.cmdWizCancel.Name = "cmdWizCancel";
            this.cmdWizCancel.Tag = "wiz";
            this.cmdWizCancel.UseVisualStyleBackColor = false;
            // 
            // cmdWizBack
            // 
            resources.ApplyResources(this.cmdWizBack, "cmdWizBack");
            this.cmdWizBack.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdWizBack.BackColor = System.Drawing.Color.Green;
            this.cmdWizBack.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdWizBack.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdWizBack.FlatAppearance.BorderSize = 0;
            this.cmdWizBack.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdWizBack.IsLightButton = false;
            this.cmdWizBack.Name = "cmdWizBack";
            this.cmdWizBack.Tag = "wiz";
            this.cmdWizBack.UseVisualStyleBackColor = false;
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.cmdCancel.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdCancel.FlatAppearance.BorderSize = 0;
            this.cmdCancel.ForeColor = System.Drawing.Color.Black;
            this.cmdCancel.IsLightButton = true;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdClose
            // 
            resources.ApplyResources(this.cmdClose, "cmdClose");
            this.cmdClose.BackColor = System.Drawing.Color.Green;
            this.cmdClose.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdClose.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdClose.FlatAppearance.BorderSize = 0;
            this.cmdClose.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdClose.IsLightButton = false;
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.UseVisualStyleBackColor = false;
            this.cmdClose.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // frmParentSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.ucEasyLanguage1);
            this.Controls.Add(this.faqInfo);
            this.Controls.Add(this.cmdWizNext);
            this.Controls.Add(this.cmdWizCancel);
            this.Controls.Add(this.cmdWizBack);
            this.Controls.Add(this.lblWizard);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.Headline);
            this.Controls.Add(this.subline);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmParentSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmParentSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabParentCred.ResumeLayout(false);
            this.tabParentCred.PerformLayout();
            this.tabParentWinAcc.ResumeLayout(false);
            this.tabAppearance.ResumeLayout(false);
            this.tabAppearance.PerformLayout();
            this.tabBrowserExtensions.ResumeLayout(false);
            this.tabBrowserExtensions.PerformLayout();
            this.tabBrowser.ResumeLayout(false);
            this.tabBrowser.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbLogo;
        private TeldaVik.UI.UIButton cmdCancel;
        private TeldaVik.UI.UIButton cmdClose;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label Headline;
        private System.Windows.Forms.Label subline;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabParentCred;
        private TeldaVik.UI.ListViewEx lvWebsites;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.TabPage tabParentWinAcc;
        private TeldaVik.UI.ListViewEx lvInetOptions;
        private System.Windows.Forms.ColumnHeader colNet1;
        private System.Windows.Forms.ColumnHeader colNet2;
        private System.Windows.Forms.ColumnHeader colNet3;
        private System.Windows.Forms.TabPage tabAppearance;
        private TeldaVik.UI.ListViewEx lvMime;
        private System.Windows.Forms.ColumnHeader colMime1;
        private System.Windows.Forms.ColumnHeader colMime2;
        private System.Windows.Forms.ColumnHeader colMime3;
        private System.Windows.Forms.TabPage tabBrowserExtensions;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtAnswer;
        private System.Windows.Forms.TextBox txtOwnQuestion;
        private System.Windows.Forms.ComboBox cmbSecurityQuestion;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPasswordConfirm;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.ListView lvAccounts;
        private System.Windows.Forms.RadioButton radExtOpera;
        private System.Windows.Forms.RadioButton radExtEdge;
        private System.Windows.Forms.RadioButton radExtFirefox;
        private System.Windows.Forms.RadioButton radExtChrome;
        private System.Windows.Forms.RadioButton radExtNone;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label lblWizard;
        private TeldaVik.UI.UIButton cmdWizCancel;
        private TeldaVik.UI.UIButton cmdWizBack;
        private TeldaVik.UI.UIButton cmdWizNext;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cbShowSplash;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radNotSystem;
        private System.Windows.Forms.RadioButton radNotWarn;
        private System.Windows.Forms.RadioButton radNotAll;
        private System.Windows.Forms.Button faqInfo;
        private System.Windows.Forms.Button cmdShowPasswort;
        private System.Windows.Forms.TabPage tabBrowser;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton radBcNever;
        private System.Windows.Forms.RadioButton radBcAlways;
        private System.Windows.Forms.RadioButton radBcChild2Child;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbLanguageSelection;
        private ucEasyLanguage ucEasyLanguage1;
    }
}
