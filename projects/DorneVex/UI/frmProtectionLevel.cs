/*
 * Shows a dialog for editing the protection settings of the profiles kept by the shared
 * ProfileManager, plus the global white and black lists in the shared ConfigurationManager. The
 * Load handler fills the profile combo box and records each profile in _dict under its combo
 * index. Each selection loads that profile into currentProfile, the checkboxes, the list
 * descriptions and one service row per group in lstPanel. Checkbox, row and list edits write
 * straight into currentProfile or the global configuration and set the isDirty flags. Close saves
 * the profile manager to storage, and Cancel asks before dropping the dirty flag. Assigning a
 * WizardController swaps both buttons for Back, Next and Cancel buttons that hand control to the
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TeldaVik.Profile;
using TeldaVik.Configuration;
using TeldaVik.UI;
using TeldaVik.Utils.Collections;
using DorneVex.Properties;
using ObviVio;


namespace DorneVex.UI
{
    /// <summary>
    /// Settings dialog for one profile at a time, chosen in cmbProfileName. Edits go into the
    /// shared ProfileManager and ConfigurationManager instances.
    /// </summary>
    public class frmProtectionLevel : Form
    {
        /// <summary>
        /// Stays null until the WizardController setter runs, and the Load handler reads it through
        /// the property to choose between standalone and wizard mode.
        /// </summary>
        private IWizardController _wizardController;
        /// <summary>
        /// Assigning a controller switches the form to wizard mode: the wizard buttons replace
        /// Close and Cancel. Each assignment adds another set of Click handlers, so assign it once.
        /// </summary>
        internal IWizardController WizardController
        {
            get { return _wizardController; }
            set
            {
                _wizardController = value;
                WizardMode = true;
                lblWizard.Visible = true;
                cmdWizBack.Visible = true;
                cmdWizNext.Visible = true;
                cmdWizCancel.Visible = true;
                cmdWizBack.Enabled = true;
                cmdWizNext.Enabled = true;
                cmdWizCancel.Enabled = true;
                // All three wizard buttons share one row.
                int y = 598;
                cmdWizBack.Top = y;
                cmdWizNext.Top = y;
                cmdWizCancel.Top = y;
                // The wizard buttons get their Click handlers only here, so before a controller is
                // assigned they do nothing when clicked.
                cmdWizBack.Click += new System.EventHandler(this.CmdWizBack_Click);
                cmdWizNext.Click += new System.EventHandler(this.CmdWizNext_Click);
                cmdWizCancel.Click += new System.EventHandler(this.CmdWizCancel_Click);

                // Hiding and disabling both standalone buttons means only the wizard buttons can
                // close or move the form, so cmdOk_Click never saves in wizard mode.
                this.cmdCancel.Visible = false;
                this.cmdClose.Visible = false;

                this.cmdCancel.Enabled = false;
                this.cmdClose.Enabled = false;
            }
        }

        /// <summary>
        /// Each wizard handler passes this form to the controller, which decides what cancel, next
        /// and back do.
        /// </summary>
        private void CmdWizCancel_Click(object sender, EventArgs e)
        {
            _wizardController.OnCancel(this);
        }

        private void CmdWizNext_Click(object sender, EventArgs e)
        {
            _wizardController.OnNext(this);
        }

        private void CmdWizBack_Click(object sender, EventArgs e)
        {
            _wizardController.OnBack(this);
        }

        /// <summary>
        /// Only the WizardController setter sets this to true.
        /// </summary>
        public bool WizardMode { get; set; } = false;

        /// <summary>
        /// Both managers are process-wide instances, so edits made here are seen by other code
        /// holding the same instances even before a save.
        /// </summary>
        private TeldaVik.Profile.ProfileManager _pm;
        private TeldaVik.Configuration.ConfigurationManager _configManager;
        /// <summary>
        /// Maps a combo box item index to its profile. It is filled once in the Load handler and
        /// read on every selection change.
        /// </summary>
        private Dictionary<int, TeldaVik.Profile.Profile> _dict;
        /// <summary>
        /// Null until the first profile loads. List edits and checkbox handlers use it without a
        /// null check.
        /// </summary>
        private TeldaVik.Profile.Profile currentProfile;
        private System.Collections.Generic.Dictionary<string, CheckBox> _options;

        public frmProtectionLevel()
        {
            // The managers are fetched before InitializeComponent, so they exist before any
            // control is created.
            _pm = ProfileManager.getInstance();
            _configManager = ConfigurationManager.getInstance();
            _dict = new Dictionary<int, TeldaVik.Profile.Profile>();
            _options = new Dictionary<string, CheckBox>();
            currentProfile = null;

            InitializeComponent();

            // resize
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.Wizard, 0, 0);
        }

        
        /// <summary>
        /// Also raised by the Load handler when it sets SelectedIndex to 0.
        /// </summary>
        private void cmbProfileName_SelectedIndexChanged(object sender, EventArgs e)
        {
            loadProfileBySelection();
        }

        private void loadProfileBySelection()
        {
            // Keys in _dict are the combo box indexes returned by Items.Add, so this lookup holds
            // as long as the combo is filled only in the Load handler. A SelectedIndex of -1
            // (nothing selected) throws KeyNotFoundException.
            currentProfile = _dict[cmbProfileName.SelectedIndex];
            // The login name goes into the four profile-specific captions below. The global texts
            // do not depend on the profile but are rewritten on every load.
            string loginName = currentProfile.loginName;
            // Setting the checkboxes from the profile raises cbCheckChanged; ScreenLoading keeps
            // that from marking the unchanged profiles dirty.
            _pm.ScreenLoading = true;

            // Global blacklist (text)
            this.tbGlobalBlack.Text = Resources.restr_glob_bl_all;
            // Button text and description are combined so a screen reader announces which list the
            // button edits.
            this.cmdGlobalBlack.AccessibleName = this.cmdGlobalBlack.Text + ", " + this.tbGlobalBlack.Text;
            // Each help resource is formatted with Environment.NewLine as its first argument, so a
            // {0} placeholder in the resource becomes a line break.
            this.makeHelpIcon(this.infoGlobalBlack, String.Format(Resources.restr_glob_bl_all_msg, Environment.NewLine));

            // Global whitelist (text)
            tbGlobalWhite.Text = Resources.restr_glob_wl_all;
            this.cmdGlobalWhite.AccessibleName = this.cmdGlobalWhite.Text + ", " + this.tbGlobalWhite.Text;
            this.makeHelpIcon(this.infoGlobalWhite, String.Format(Resources.restr_glob_wl_all_msg, Environment.NewLine));

            // Profile whitelist (text)
            tbChildWhite.Text = String.Format(Resources.restr_glob_wl_current, loginName);
            this.cmdChildWhite.AccessibleName = this.cmdChildWhite.Text + ", " + this.tbChildWhite.Text;
            this.makeHelpIcon(this.infoChildWhite, String.Format(Resources.restr_glob_wl_current_msg, Environment.NewLine));

            // Profile blacklist (text)
            tbChildBlack.Text = String.Format(Resources.restr_glob_bl_current, loginName);
            this.cmdChildBlack.AccessibleName = this.cmdChildBlack.Text + ", " + this.tbChildBlack.Text;
            this.makeHelpIcon(this.infoChildBlack, String.Format(Resources.restr_glob_bl_current_msg, Environment.NewLine));

            // On The Fly
            this.chkOtf.Text = String.Format(Resources.restr_on_the_fly, loginName);
            // Setting Checked raises cbCheckChanged only when the value differs, so switching
            // between profiles with equal flags raises no handler for that box.
            chkOtf.Checked = currentProfile.ifOtf;
            makeHelpIcon(infoOtf, String.Format(Resources.restr_on_the_fly_msg, Environment.NewLine));

            // AgeDe
            chkAgeDe.Text = String.Format(Resources.restr_agexml, loginName);
            chkAgeDe.Checked = currentProfile.ifAgeDeXml;
            this.makeHelpIcon(this.infoAgeDe, String.Format(Resources.restr_agexml_msg, Environment.NewLine));

            // Safe mode Search
            chkSafeMode_Search.Text = String.Format(Resources.restr_ss_search, loginName);
            this.chkSafeMode_Search.Checked = currentProfile.ifSafeSearchEngine;
            makeHelpIcon(infoSafeMode_Search, String.Format(Resources.restr_ss_social_msg, Environment.NewLine));

            // Safe mode Social
            chkSafeMode_Social.Text = String.Format(Resources.restr_ss_social, loginName);
            this.chkSafeMode_Social.Checked = currentProfile.ifSafeModeSocial;
            makeHelpIcon(infoSafeMode_Social, String.Format(Resources.restr_ss_social_msg, Environment.NewLine));

            // Safe mode Video
            chkSafeMode_Video.Text = String.Format(Resources.restr_ss_video, loginName);
            chkSafeMode_Video.Checked = currentProfile.ifSafeModeVideo;
            makeHelpIcon(infoSafeMode_Video, String.Format(Resources.restr_ss_video_msg, Environment.NewLine));

            SetHeight(lvInetOptions, 32);
            SetHeight(lvMime, 32);

            // This runs after the checkboxes are set, so the rows reflect the profile's final
            // safe-mode flags. On the very first load it may only build the rows, and the repeat
            // call from the Load handler then syncs them.
            listSearchSocialReload();
            // Cleared last, so every checkbox change after this point counts as a user edit.
            _pm.ScreenLoading = false;
        }

        /// <summary>
        /// The accessible name gives screen readers the help text, and the tooltip gives it to
        /// mouse users. The button is returned so calls can be chained.
        /// </summary>
        private Button makeHelpIcon(Button helpBtn, string helpText)
        {
            helpBtn.AccessibleName = helpText;
            helpBtn.AccessibleRole = AccessibleRole.HelpBalloon;

            // ToolTip also gets the property for mouse
            this.toolTip1.SetToolTip(helpBtn, helpText);
            return helpBtn;
        }


        /// <summary>
        /// Set once for the form's lifetime. The service rows are built from _pm.FunctionUrls once
        /// and then reused for every profile selected later.
        /// </summary>
        private bool listSearchSocialLoaded = false;
        private void listSearchSocialReload()
        {
            // The first call only builds one row per group and does not read the profile's values.
            // Every later call syncs the existing rows with currentProfile instead.
            if (listSearchSocialLoaded)
            {
                // groupInfos is the profile's own dictionary. The lookup below relies on
                // setFunctionalUrl adding missing entries to this same dictionary.
                Dictionary<string, FunctionalUrlInfo> groupInfos = currentProfile.FunctionalUrlsGroupInfos;
                // Safe mode on a row is never on unless the browser extension status is something
                // other than None.
                bool browserExtensionAvailable = _pm.browserExtension != TeldaVik.BrowserExtension.BrowserKind.None;
                foreach (Control ctrl in lstPanel.Controls)
                {
                    // The cast expects lstPanel to hold only FunctionalUrlListItem controls. Any
                    // other control added to it makes this throw InvalidCastException.
                    FunctionalUrlListItem row = (FunctionalUrlListItem)ctrl;
                    if (!groupInfos.ContainsKey(row.serviceName))
                    {
                        // A service the profile has no entry for starts active, as its row was
                        // built, and does not keep the previous profile's values.
                        currentProfile.setFunctionalUrl(row.serviceName, true, false);
                    }
                    // Throws KeyNotFoundException if the setFunctionalUrl call above left this
                    // dictionary without the service.
                    FunctionalUrlInfo info = groupInfos[row.serviceName];
                    row.serviceActive = info.Active;
                    // The category flag overrides any safe-mode choice made on the row itself. For
                    // example, a Social row with an extension present gets false when
                    // ifSafeModeSocial is false and true when it is true.
                    switch (row.websiteClass)
                    {
                        case ClassificationType.Video:
                            row.serviceActiveSafeMode = browserExtensionAvailable && currentProfile.ifSafeModeVideo;
                            break;
                        case ClassificationType.Social:
                            row.serviceActiveSafeMode = browserExtensionAvailable && currentProfile.ifSafeModeSocial;
                            break;
                        case ClassificationType.Search:
                            row.serviceActiveSafeMode = browserExtensionAvailable && currentProfile.ifSafeSearchEngine;
                            break;
                        default:
                            // For classifications other than Video, Social and Search, safe
                            // mode follows extension availability alone.
                            row.serviceActiveSafeMode = browserExtensionAvailable;
                            break;
                    }
                    // Afterwards the profile has an entry for each row shown.
                    currentProfile.setFunctionalUrl(row.serviceName, row.serviceActive, row.serviceActiveSafeMode);
                }
            }
            else
            {
                // raise flag
                listSearchSocialLoaded = true;
                bool browserExtensionAvailable = _pm.browserExtension != TeldaVik.BrowserExtension.BrowserKind.None;
                // Rows appear in the order of groupList.Groups, and every profile uses the same
                // set of rows.
                FunctionalURLGroupList groupList = _pm.FunctionUrls;
                foreach (FunctionalURLGroup group in groupList.Groups)
                {
                    FunctionalUrlListItem row = new FunctionalUrlListItem();
                    // Surrounding double quotes are stripped from pattern, name and description.
                    // The logo is the resource named pattern + "_brands"; GetObject yields null
                    // when no such resource exists.
                    row.setServiceInfo(group.pattern.Trim(new char[] { '\"' }), (Image)DorneVex.Properties.Resources.ResourceManager.GetObject(group.pattern.Trim(new char[] { '\"' }) + "_brands"), group.groupName.Trim(new char[] { '\"' }), group.description.Trim(new char[] { '\"' }), group.classification, true, group.safesearch, browserExtensionAvailable);
                    // A 600-pixel panel gives 580-pixel rows. Nothing here resizes the rows if the
                    // panel width changes later.
                    row.Width = this.lstPanel.Width - 20;
                    row.BorderStyle = BorderStyle.FixedSingle;
                    // attach the event handler
                    row.OnItemChanged += new OnItemEventHandler(this.Item_OnItemChanged);
                    lstPanel.Controls.Add(row);
                }
            }
        }

        /// <summary>
        /// Row changes go straight into currentProfile and mark the profiles dirty.
        /// </summary>
        private void Item_OnItemChanged(object sender, SSItemChangedEventArgs args)
        {
            currentProfile.setFunctionalUrl(args.Name, args.Active, args.ActiveSafeSearch);
            // profile changed
            _pm.isDirty = true;
        }

        private void cbCheckChanged(object sender, EventArgs e)
        {
            // The cast needs a CheckBox sender. The five checkboxes wired in InitializeComponent
            // are the only senders.
            CheckBox checkBox = (CheckBox)sender;
            string tag = checkBox.Tag.ToString();
            string[] parts = tag.Split('_');
            // Tag has the form "Name_N" and N picks the profile flag, e.g. "SafeModeVideo_4" gives
            // 4. A Tag without '_' or with a non-numeric suffix throws here.
            int pos = int.Parse(parts[1]);
            // There is no default case. A suffix outside 0 to 4 changes no flag but still sets
            // isDirty below.
            switch (pos)
            {
                case 0:
                    // The first two flags are only stored. The service rows depend only on the
                    // three safe-mode flags, so no reload is needed here.
                    currentProfile.ifOtf = checkBox.Checked;
                    break;
                case 1:
                    currentProfile.ifAgeDeXml = checkBox.Checked;
                    break;
                case 2:
                    currentProfile.ifSafeSearchEngine = checkBox.Checked;
                    // The flag is stored first, then the rows are recomputed, because the reload
                    // reads the profile's safe-mode flags.
                    currentProfile.ifSafeModeFlagChanged(); // search apply's right now
                    listSearchSocialReload();
                    break;
                case 3:
                    currentProfile.ifSafeModeSocial = checkBox.Checked;
                    currentProfile.ifSafeModeFlagChanged(); // search apply's right now
                    listSearchSocialReload();
                    break;
                case 4:
                    currentProfile.ifSafeModeVideo = checkBox.Checked;
                    currentProfile.ifSafeModeFlagChanged(); // search apply's right now
                    listSearchSocialReload();
                    break;
            }
            // profile changed
            _pm.isDirty = true;
        }

        /// <summary>
        /// Its member names equal the Tag strings of the four list edit buttons.
        /// </summary>
        internal enum ListType
        {
            GlobalBlackList,
            GlobalWhiteList,
            ChildBlackList,
            ChildWhiteList
        }

        private void cmdListEdit_Clicked(object sender, EventArgs e)
        {
            // The cast needs a Button sender, and all four list edit buttons are wired to this
            // handler.
            Button button = (Button)sender;
            // The Tag strings match the ListType names. Any other Tag opens the editor without
            // texts and applies nothing.
            var which = button.Tag.ToString();
            // A new editor is created on each click and disposed at the end, so no list state
            // carries over between edits.
            frmWhiteBlackList frm;
            frm = new frmWhiteBlackList();
            // The editor starts empty and receives only the list being edited.
            frm.domainlist.Clear();
            // The case strings must match the button Tags set in InitializeComponent exactly,
            // including case.
            switch (which)
            {
                case "GlobalBlackList":
                    frm.domainlist.addDomainRange(_configManager.globalConfiguration.BlackList, true);
                    frm.setTexts(Resources.bwlist_global_blacklist_title,
                                 Resources.bwlist_global_blacklist_sub,
                                 Resources.bwlist_global_blacklist_msg,
                                 "el-blacklist");
                    break;
                case "GlobalWhiteList":
                    frm.domainlist.addDomainRange(_configManager.globalConfiguration.WhiteList, true);
                    frm.setTexts(Resources.bwlist_global_whitelist_title,
                                 Resources.bwlist_global_whitelist_sub,
                                 Resources.bwlist_global_whitelist_msg,
                                 "el-whitelist");
                    break;
                case "ChildWhiteList":
                    // currentProfile is set by the first profile load in the Load handler, before
                    // any button can be clicked.
                    frm.domainlist.addDomainRange(currentProfile?.WhiteList, true);
                    frm.setTexts(string.Format(Resources.bwlist_child_whitelist_title, currentProfile.loginName),
                                 string.Format(Resources.bwlist_child_whitelist_sub, currentProfile.loginName),
                                 Resources.bwlist_child_whitelist_msg, 
                                 "el-whitelist");
                    break;
                case "ChildBlackList":
                    frm.domainlist.addDomainRange(currentProfile?.BlackList, true);
                    frm.setTexts(string.Format(Resources.bwlist_child_blacklist_title, currentProfile.loginName), 
                                 string.Format(Resources.bwlist_child_blacklist_sub, currentProfile.loginName),
                                 Resources.bwlist_child_blacklist_msg, 
                                 "el-blacklist");
                    break;
            }

            // Lists change only when the editor returns OK. Global lists mark both the
            // configuration and the profile manager dirty.
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // The same Tag string picks which list receives the edited domains, so the
                // editor's contents return to the list they came from.
                switch (which)
                {
                    case "GlobalBlackList":
                        _configManager.globalConfiguration.BlackList.addDomainRange(frm.domainlist, true);
                        // Global lists live in the configuration, so its dirty flag is set as well
                        // as the profile manager's.
                        _configManager.isDirty = true;
                        _pm.isDirty = true;
                        break;
                    case "GlobalWhiteList":
                        _configManager.globalConfiguration.WhiteList.addDomainRange(frm.domainlist, true);
                        _configManager.isDirty = true;
                        _pm.isDirty = true;
                        break;
                    case "ChildWhiteList":
                        currentProfile.WhiteList.addDomainRange(frm.domainlist, true);
                        _pm.isDirty = true;
                        break;
                    case "ChildBlackList":
                        currentProfile.BlackList.addDomainRange(frm.domainlist, true);
                        _pm.isDirty = true;
                        break;
                }
            }
            // A form shown with ShowDialog is not disposed when it closes, so the editor is
            // disposed here once its list has been read.
            frm.Dispose();

        }


        /// <summary>
        /// A ListView sizes its rows to the SmallImageList image height. A 1-pixel-wide image with
        /// height 32 gives rows at least 32 pixels tall without showing an icon.
        /// </summary>
        private void SetHeight(ListView listView, int height)
        {
            // Create ImageList object with required image size
            ImageList imageList = new ImageList();
            // The image is 1 pixel wide and 32 pixels tall, so each row is at least 32 pixels
            // high.
            imageList.ImageSize = new Size(1, height);

            // Assign ImageList object to ListView's SmallImageList property
            listView.SmallImageList = imageList;
        }

        private void listView1_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to cmdClose. It saves whether or not isDirty is set.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            // Saves the profile manager under the "_default_" key before closing.
            _pm.saveToStorage("_default_");
            Close();
        }

        /// <summary>
        /// Wired to cmdCancel. Confirming only clears isDirty. Edits already written into the
        /// profiles or the global configuration stay in the shared managers.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // A prompt appears only when something changed. Confirming clears the dirty flag and
            // closes.
            if (_pm.isDirty)
            {
                // Choosing Cancel in the message box leaves the form open with isDirty still set.
                if (MessageBox.Show(Resources.changes_warning, Resources.mb_dialog_title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // reset changed flag
                    _pm.isDirty = false;
                    this.Close();
                }
            }
            else
            {
                this.Close();
            }
        }


        private void frmProtectionLevel_Load(object sender, EventArgs e)
        {
            // Applied before the profile combo box and tabs are filled.
            AccessibilityHelper.getInstance().highContrastAdoption(this);
            // A null controller means the form runs standalone, so the wizard label is hidden from
            // sight and from screen readers.
            if (this.WizardController == null)
            {
                this.lblWizard.Visible = false;
                this.lblWizard.AccessibleRole = AccessibleRole.None;
            }
            else { 
                this.lblWizard.AccessibleRole = AccessibleRole.Text;
            }

            // The Options and MIME tabs are removed, leaving Sites at index 0 and Search/Social at
            // index 1.
            if (this.tabOptionen != null)
            {
                // Removing these pages changes the tab indexes that
                // tabControl1_SelectedIndexChanged turns into easy-language indexes.
                tabControl1?.TabPages.Remove(this.tabOptionen);
            }
            if (this.tabMime != null)
            {
                tabControl1?.TabPages.Remove(this.tabMime);
            }
            if (this.tabSearchSocial != null)
            {
                // A top-down flow with no wrapping stacks the service rows in one scrolling
                // column.
                lstPanel.AutoScroll = true;
                lstPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
                lstPanel.WrapContents = false;
                lstPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
                lstPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            }
            this.cmbProfileName.Items.Clear();
            // The combo box order follows ProfilesList, so index 0 is the first profile in that
            // list.
            foreach (TeldaVik.Profile.Profile p in _pm.ProfilesList)
            {
                // Items.Add returns the new item's index, which becomes the _dict key. Duplicate
                // login names are therefore kept apart.
                _dict.Add(this.cmbProfileName.Items.Add(p.loginName), p);
            }

            // This raises SelectedIndexChanged, which already loads the profile. It throws if
            // ProfilesList is empty.
            this.cmbProfileName.SelectedIndex = 0;

            // Loads the already loaded profile again. Checkbox values are unchanged, so no
            // CheckedChanged handler runs, and only the service rows are synced.
            loadProfileBySelection();
            // Index 1 matches the Sites tab shown first.
            ucEasyLanguage1.easyLanguageIndex = 1; // Start with tab-page 1.

        }

        private void cmdContextHelp_Click(object sender, EventArgs e)
        {
            // Both help buttons pass a fixed topic string to AppController.CallHelpTopic.
            AppController.CallHelpTopic(this, "protection-level");
        }
        private void faqInfo_Click(object sender, EventArgs e)
        {
            AppController.CallHelpTopic(this, "general");
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tab index plus one selects the easy-language text: Sites gives 1 and Search/Social
            // gives 2, both "el-protection-websites".
            ucEasyLanguage1.easyLanguageIndex = tabControl1.SelectedIndex + 1;
        }

        /// <summary>
        /// Owns toolTip1, which InitializeComponent creates with this container, so disposing the
        /// container releases the tooltip.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Child controls are disposed by base.Dispose through the form's control collection. Only
        /// the component container is handled here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control and applies its localized text, size and position from the form's
        /// resources. The Tags set here drive cbCheckChanged and cmdListEdit_Clicked. The wizard
        /// buttons get no Click handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProtectionLevel));
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.cmdClose = new TeldaVik.UI.UIButton();
            this.cmdCancel = new TeldaVik.UI.UIButton();
            this.lblSubline = new System.Windows.Forms.Label();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbProfileName = new System.Windows.Forms.ComboBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabSites = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.chkSafeMode_Video = new System.Windows.Forms.CheckBox();
            this.infoOtf = new System.Windows.Forms.Button();
            this.infoAgeDe = new System.Windows.Forms.Button();
            this.infoSafeMode_Search = new System.Windows.Forms.Button();
            this.infoSafeMode_Social = new System.Windows.Forms.Button();
            this.infoSafeMode_Video = new System.Windows.Forms.Button();
            this.chkOtf = new System.Windows.Forms.CheckBox();
            this.chkAgeDe = new System.Windows.Forms.CheckBox();
            this.chkSafeMode_Search = new System.Windows.Forms.CheckBox();
            this.chkSafeMode_Social = new System.Windows.Forms.CheckBox();
            this.tabPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tbGlobalWhite = new System.Windows.Forms.TextBox();
            this.tbGlobalBlack = new System.Windows.Forms.TextBox();
            this.tbChildWhite = new System.Windows.Forms.TextBox();
            this.tbChildBlack = new System.Windows.Forms.TextBox();
            this.cmdGlobalWhite = new System.Windows.Forms.Button();
            this.infoGlobalWhite = new System.Windows.Forms.Button();
            this.infoGlobalBlack = new System.Windows.Forms.Button();
            this.infoChildWhite = new System.Windows.Forms.Button();
            this.infoChildBlack = new System.Windows.Forms.Button();
            this.cmdGlobalBlack = new System.Windows.Forms.Button();
            this.cmdChildWhite = new System.Windows.Forms.Button();
            this.cmdChildBlack = new System.Windows.Forms.Button();
            this.tabSearchSocial = new System.Windows.Forms.TabPage();
            this.lstPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.tabOptionen = new System.Windows.Forms.TabPage();
            this.lvInetOptions = new TeldaVik.UI.ListViewEx();
            this.colNet1 = new System.Windows.Forms.ColumnHeader();
            this.colNet2 = new System.Windows.Forms.ColumnHeader();
            this.colNet3 = new System.Windows.Forms.ColumnHeader();
            this.tabMime = new System.Windows.Forms.TabPage();
            this.lvMime = new TeldaVik.UI.ListViewEx();
            this.colMime1 = new System.Windows.Forms.ColumnHeader();
            this.colMime2 = new System.Windows.Forms.ColumnHeader();
            this.colMime3 = new System.Windows.Forms.ColumnHeader();
            this.cmdWizNext = new TeldaVik.UI.UIButton();
            this.cmdWizCancel = new TeldaVik.UI.UIButton();
            this.cmdWizBack = new TeldaVik.UI.UIButton();
            this.lblWizard = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.faqInfo = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.ucEasyLanguage1 = new ucEasyLanguage();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabSites.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabPanel.SuspendLayout();
            this.tabSearchSocial.SuspendLayout();
            this.tabOptionen.SuspendLayout();
            this.tabMime.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            resources.ApplyResources(this.pbLogo, "pbLogo");
            this.pbLogo.BackgroundImage = global::DorneVex.Properties.Resources.tlogo;
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.TabStop = false;
            this.toolTip1.SetToolTip(this.pbLogo, resources.GetString("pbLogo.ToolTip"));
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
            this.toolTip1.SetToolTip(this.cmdClose, resources.GetString("cmdClose.ToolTip"));
            this.cmdClose.UseVisualStyleBackColor = false;
            this.cmdClose.Click += new System.EventHandler(this.cmdOk_Click);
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
            this.toolTip1.SetToolTip(this.cmdCancel, resources.GetString("cmdCancel.ToolTip"));
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // lblSubline
            // 
            resources.ApplyResources(this.lblSubline, "lblSubline");
            this.lblSubline.Name = "lblSubline";
            this.toolTip1.SetToolTip(this.lblSubline, resources.GetString("lblSubline.ToolTip"));
            // 
            // lblHeadline
            // 
            resources.ApplyResources(this.lblHeadline, "lblHeadline");
            this.lblHeadline.Name = "lblHeadline";
            this.toolTip1.SetToolTip(this.lblHeadline, resources.GetString("lblHeadline.ToolTip"));
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.BackColor = System.Drawing.Color.Silver;
            this.label10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label10.ForeColor = System.Drawing.Color.White;
            this.label10.Name = "label10";
            this.toolTip1.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // cmbProfileName
            // 
            resources.ApplyResources(this.cmbProfileName, "cmbProfileName");
            this.cmbProfileName.BackColor = System.Drawing.Color.WhiteSmoke;
            this.cmbProfileName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProfileName.FormattingEnabled = true;
            this.cmbProfileName.Name = "cmbProfileName";
            this.toolTip1.SetToolTip(this.cmbProfileName, resources.GetString("cmbProfileName.ToolTip"));
            this.cmbProfileName.SelectedIndexChanged += new System.EventHandler(this.cmbProfileName_SelectedIndexChanged);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabSites);
            this.tabControl1.Controls.Add(this.tabSearchSocial);
            this.tabControl1.Controls.Add(this.tabOptionen);
            this.tabControl1.Controls.Add(this.tabMime);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.toolTip1.SetToolTip(this.tabControl1, resources.GetString("tabControl1.ToolTip"));
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabSites
            // 
            resources.ApplyResources(this.tabSites, "tabSites");
            this.tabSites.AccessibleRole = System.Windows.Forms.AccessibleRole.PageTab;
            this.tabSites.Controls.Add(this.tableLayoutPanel1);
            this.tabSites.Controls.Add(this.tabPanel);
            this.tabSites.Name = "tabSites";
            this.toolTip1.SetToolTip(this.tabSites, resources.GetString("tabSites.ToolTip"));
            this.tabSites.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.tableLayoutPanel1.Controls.Add(this.chkSafeMode_Video, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.infoOtf, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.infoAgeDe, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.infoSafeMode_Search, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.infoSafeMode_Social, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.infoSafeMode_Video, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.chkOtf, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkAgeDe, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkSafeMode_Search, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.chkSafeMode_Social, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.toolTip1.SetToolTip(this.tableLayoutPanel1, resources.GetString("tableLayoutPanel1.ToolTip"));
            // 
            // chkSafeMode_Video
            // 
            resources.ApplyResources(this.chkSafeMode_Video, "chkSafeMode_Video");
            this.chkSafeMode_Video.Name = "chkSafeMode_Video";
            this.chkSafeMode_Video.Tag = "SafeModeVideo_4";
            this.toolTip1.SetToolTip(this.chkSafeMode_Video, resources.GetString("chkSafeMode_Video.ToolTip"));
            this.chkSafeMode_Video.UseVisualStyleBackColor = true;
            this.chkSafeMode_Video.CheckedChanged += new System.EventHandler(this.cbCheckChanged);
            // 
            // infoOtf
            // 
            resources.ApplyResources(this.infoOtf, "infoOtf");
            this.infoOtf.BackColor = System.Drawing.Color.Transparent;
            this.infoOtf.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.infoOtf.CausesValidation = false;
            this.infoOtf.Cursor = System.Windows.Forms.Cursors.Default;
            this.infoOtf.FlatAppearance.BorderSize = 0;
            this.infoOtf.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.infoOtf.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.infoOtf.Name = "infoOtf";
            this.toolTip1.SetToolTip(this.infoOtf, resources.GetString("infoOtf.ToolTip"));
            this.infoOtf.UseVisualStyleBackColor = false;
            // 
            // infoAgeDe
            // 
            resources.ApplyResources(this.infoAgeDe, "infoAgeDe");
            this.infoAgeDe.BackColor = System.Drawing.Color.Transparent;
            this.infoAgeDe.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.infoAgeDe.CausesValidation = false;
            this.infoAgeDe.Cursor = System.Windows.Forms.Cursors.Default;
            this.infoAgeDe.FlatAppearance.BorderSize = 0;
            this.infoAgeDe.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.infoAgeDe.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.infoAgeDe.Name = "infoAgeDe";
            this.toolTip1.SetToolTip(this.infoAgeDe, resources.GetString("infoAgeDe.ToolTip"));
            this.infoAgeDe.UseVisualStyleBackColor = false;
            // 
            // infoSafeMode_Search
            // 
            resources.ApplyResources(this.infoSafeMode_Search, "infoSafeMode_Search");
            this.infoSafeMode_Search.BackColor = System.Drawing.Color.Transparent;
            this.infoSafeMode_Search.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.infoSafeMode_Search.CausesValidation = false;
            this.infoSafeMode_Search.Cursor = System.Windows.Forms.Cursors.Default;
            this.infoSafeMode_Search.FlatAppearance.BorderSize = 0;
            this.infoSafeMode_Search.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.infoSafeMode_Search.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.infoSafeMode_Search.Name = "infoSafeMode_Search";
            this.toolTip1.SetToolTip(this.infoSafeMode_Search, resources.GetString("infoSafeMode_Search.ToolTip"));
            this.infoSafeMode_Search.UseVisualStyleBackColor = false;
            // 
            // infoSafeMode_Social
            // 
            resources.ApplyResources(this.infoSafeMode_Social, "infoSafeMode_Social");
            this.infoSafeMode_Social.BackColor = System.Drawing.Color.Transparent;
            this.infoSafeMode_Social.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.infoSafeMode_Social.CausesValidation = false;
            this.infoSafeMode_Social.Cursor = System.Windows.Forms.Cursors.Default;
            this.infoSafeMode_Social.FlatAppearance.BorderSize = 0;
            this.infoSafeMode_Social.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.infoSafeMode_Social.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.infoSafeMode_Social.Name = "infoSafeMode_Social";
            this.toolTip1.SetToolTip(this.infoSafeMode_Social, resources.GetString("infoSafeMode_Social.ToolTip"));
            this.infoSafeMode_Social.UseVisualStyleBackColor = false;
            // 
            // infoSafeMode_Video
            // 
            resources.ApplyResources(this.infoSafeMode_Video, "infoSafeMode_Video");
            this.infoSafeMode_Video.BackColor = System.Drawing.Color.Transparent;
            this.infoSafeMode_Video.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.infoSafeMode_Video.CausesValidation = false;
            this.infoSafeMode_Video.Cursor = System.Windows.Forms.Cursors.Default;
            this.infoSafeMode_Video.FlatAppearance.BorderSize = 0;
            this.infoSafeMode_Video.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.infoSafeMode_Video.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.infoSafeMode_Video.Name = "infoSafeMode_Video";
            this.toolTip1.SetToolTip(this.infoSafeMode_Video, resources.GetString("infoSafeMode_Video.ToolTip"));
            this.infoSafeMode_Video.UseVisualStyleBackColor = false;
            // 
            // chkOtf
            // 
            resources.ApplyResources(this.chkOtf, "chkOtf");
            this.chkOtf.Name = "chkOtf";
            this.chkOtf.Tag = "Otf_0";
            this.toolTip1.SetToolTip(this.chkOtf, resources.GetString("chkOtf.ToolTip"));
            this.chkOtf.UseVisualStyleBackColor = true;
            this.chkOtf.CheckedChanged += new System.EventHandler(this.cbCheckChanged);
            // 
            // chkAgeDe
            // 
            resources.ApplyResources(this.chkAgeDe, "chkAgeDe");
            this.chkAgeDe.Name = "chkAgeDe";
            this.chkAgeDe.Tag = "AgeDe_1";
            this.toolTip1.SetToolTip(this.chkAgeDe, resources.GetString("chkAgeDe.ToolTip"));
            this.chkAgeDe.UseVisualStyleBackColor = true;
            this.chkAgeDe.CheckedChanged += new System.EventHandler(this.cbCheckChanged);
            // 
            // chkSafeMode_Search
            // 
            resources.ApplyResources(this.chkSafeMode_Search, "chkSafeMode_Search");
            this.chkSafeMode_Search.Name = "chkSafeMode_Search";
            this.chkSafeMode_Search.Tag = "SafeModeSearch_2";
            this.toolTip1.SetToolTip(this.chkSafeMode_Search, resources.GetString("chkSafeMode_Search.ToolTip"));
            this.chkSafeMode_Search.UseVisualStyleBackColor = true;
            this.chkSafeMode_Search.CheckedChanged += new System.EventHandler(this.cbCheckChanged);
            // 
            // chkSafeMode_Social
            // 
            resources.ApplyResources(this.chkSafeMode_Social, "chkSafeMode_Social");
            this.chkSafeMode_Social.Name = "chkSafeMode_Social";
            this.chkSafeMode_Social.Tag = "SafeModeSocial_3";
            this.toolTip1.SetToolTip(this.chkSafeMode_Social, resources.GetString("chkSafeMode_Social.ToolTip"));
            this.chkSafeMode_Social.UseVisualStyleBackColor = true;
            this.chkSafeMode_Social.CheckedChanged += new System.EventHandler(this.cbCheckChanged);
            // 
            // tabPanel
            // 
            resources.ApplyResources(this.tabPanel, "tabPanel");
            this.tabPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.tabPanel.Controls.Add(this.tbGlobalWhite, 1, 0);
            this.tabPanel.Controls.Add(this.tbGlobalBlack, 1, 1);
            this.tabPanel.Controls.Add(this.tbChildWhite, 1, 2);
            this.tabPanel.Controls.Add(this.tbChildBlack, 1, 3);
            this.tabPanel.Controls.Add(this.cmdGlobalWhite, 2, 0);
            this.tabPanel.Controls.Add(this.infoGlobalWhite, 3, 0);
            this.tabPanel.Controls.Add(this.infoGlobalBlack, 3, 1);
            this.tabPanel.Controls.Add(this.infoChildWhite, 3, 2);
            this.tabPanel.Controls.Add(this.infoChildBlack, 3, 3);
            this.tabPanel.Controls.Add(this.cmdGlobalBlack, 2, 1);
            this.tabPanel.Controls.Add(this.cmdChildWhite, 2, 2);
            this.tabPanel.Controls.Add(this.cmdChildBlack, 2, 3);
            this.tabPanel.Name = "tabPanel";
            this.toolTip1.SetToolTip(this.tabPanel, resources.GetString("tabPanel.ToolTip"));
            // 
            // tbGlobalWhite
            // 
            resources.ApplyResources(this.tbGlobalWhite, "tbGlobalWhite");
            this.tbGlobalWhite.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.tbGlobalWhite.BackColor = System.Drawing.SystemColors.Window;
            this.tbGlobalWhite.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbGlobalWhite.CausesValidation = false;
            this.tbGlobalWhite.Name = "tbGlobalWhite";
            this.tbGlobalWhite.ReadOnly = true;
            this.toolTip1.SetToolTip(this.tbGlobalWhite, resources.GetString("tbGlobalWhite.ToolTip"));
            // 
            // tbGlobalBlack
            // 
            resources.ApplyResources(this.tbGlobalBlack, "tbGlobalBlack");
            this.tbGlobalBlack.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.tbGlobalBlack.BackColor = System.Drawing.SystemColors.Window;
            this.tbGlobalBlack.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbGlobalBlack.CausesValidation = false;
            this.tbGlobalBlack.Name = "tbGlobalBlack";
            this.tbGlobalBlack.ReadOnly = true;
            this.toolTip1.SetToolTip(this.tbGlobalBlack, resources.GetString("tbGlobalBlack.ToolTip"));
            // 
            // tbChildWhite
            // 
            resources.ApplyResources(this.tbChildWhite, "tbChildWhite");
            this.tbChildWhite.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.tbChildWhite.BackColor = System.Drawing.SystemColors.Window;
            this.tbChildWhite.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbChildWhite.CausesValidation = false;
            this.tbChildWhite.Name = "tbChildWhite";
            this.tbChildWhite.ReadOnly = true;
            this.toolTip1.SetToolTip(this.tbChildWhite, resources.GetString("tbChildWhite.ToolTip"));
            // 
            // tbChildBlack
            // 
            resources.ApplyResources(this.tbChildBlack, "tbChildBlack");
            this.tbChildBlack.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.tbChildBlack.BackColor = System.Drawing.SystemColors.Window;
            this.tbChildBlack.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbChildBlack.CausesValidation = false;
            this.tbChildBlack.Name = "tbChildBlack";
            this.tbChildBlack.ReadOnly = true;
            this.toolTip1.SetToolTip(this.tbChildBlack, resources.GetString("tbChildBlack.ToolTip"));
            // 
            // cmdGlobalWhite
            // 
            resources.ApplyResources(this.cmdGlobalWhite, "cmdGlobalWhite");
            this.cmdGlobalWhite.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdGlobalWhite.Name = "cmdGlobalWhite";
            this.cmdGlobalWhite.Tag = "GlobalWhiteList";
            this.toolTip1.SetToolTip(this.cmdGlobalWhite, resources.GetString("cmdGlobalWhite.ToolTip"));
            this.cmdGlobalWhite.UseVisualStyleBackColor = true;
            this.cmdGlobalWhite.Click += new System.EventHandler(this.cmdListEdit_Clicked);
            // 
            // infoGlobalWhite
            // 
            resources.ApplyResources(this.infoGlobalWhite, "infoGlobalWhite");
            this.infoGlobalWhite.BackColor = System.Drawing.Color.Transparent;
            this.infoGlobalWhite.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.infoGlobalWhite.CausesValidation = false;
            this.infoGlobalWhite.Cursor = System.Windows.Forms.Cursors.Default;
            this.infoGlobalWhite.FlatAppearance.BorderSize = 0;
            this.infoGlobalWhite.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.infoGlobalWhite.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.infoGlobalWhite.Name = "infoGlobalWhite";
            this.toolTip1.SetToolTip(this.infoGlobalWhite, resources.GetString("infoGlobalWhite.ToolTip"));
            this.infoGlobalWhite.UseVisualStyleBackColor = false;
            // 
            // infoGlobalBlack
            // 
            resources.ApplyResources(this.infoGlobalBlack, "infoGlobalBlack");
            this.infoGlobalBlack.BackColor = System.Drawing.Color.Transparent;
            this.infoGlobalBlack.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.infoGlobalBlack.CausesValidation = false;
            this.infoGlobalBlack.Cursor = System.Windows.Forms.Cursors.Default;
            this.infoGlobalBlack.FlatAppearance.BorderSize = 0;
            this.infoGlobalBlack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.infoGlobalBlack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.infoGlobalBlack.Name = "infoGlobalBlack";
            this.toolTip1.SetToolTip(this.infoGlobalBlack, resources.GetString("infoGlobalBlack.ToolTip"));
            this.infoGlobalBlack.UseVisualStyleBackColor = false;
            // 
            // infoChildWhite
            // 
            resources.ApplyResources(this.infoChildWhite, "infoChildWhite");
            this.infoChildWhite.BackColor = System.Drawing.Color.Transparent;
            this.infoChildWhite.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.infoChildWhite.CausesValidation = false;
            this.infoChildWhite.Cursor = System.Windows.Forms.Cursors.Default;
            this.infoChildWhite.FlatAppearance.BorderSize = 0;
            this.infoChildWhite.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.infoChildWhite.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.infoChildWhite.Name = "infoChildWhite";
            this.toolTip1.SetToolTip(this.infoChildWhite, resources.GetString("infoChildWhite.ToolTip"));
            this.infoChildWhite.UseVisualStyleBackColor = false;
            // 
            // infoChildBlack
            // 
            resources.ApplyResources(this.infoChildBlack, "infoChildBlack");
            this.infoChildBlack.BackColor = System.Drawing.Color.Transparent;
            this.infoChildBlack.BackgroundImage = global::DorneVex.Properties.Resources.info_tooltip;
            this.infoChildBlack.CausesValidation = false;
            this.infoChildBlack.Cursor = System.Windows.Forms.Cursors.Default;
            this.infoChildBlack.FlatAppearance.BorderSize = 0;
            this.infoChildBlack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.infoChildBlack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.infoChildBlack.Name = "infoChildBlack";
            this.toolTip1.SetToolTip(this.infoChildBlack, resources.GetString("infoChildBlack.ToolTip"));
            this.infoChildBlack.UseVisualStyleBackColor = false;
            // 
            // cmdGlobalBlack
            // 
            resources.ApplyResources(this.cmdGlobalBlack, "cmdGlobalBlack");
            this.cmdGlobalBlack.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdGlobalBlack.Name = "cmdGlobalBlack";
            this.cmdGlobalBlack.Tag = "GlobalBlackList";
            this.toolTip1.SetToolTip(this.cmdGlobalBlack, resources.GetString("cmdGlobalBlack.ToolTip"));
            this.cmdGlobalBlack.UseVisualStyleBackColor = true;
            this.cmdGlobalBlack.Click += new System.EventHandler(this.cmdListEdit_Clicked);
            // 
            // cmdChildWhite
            // 
            resources.ApplyResources(this.cmdChildWhite, "cmdChildWhite");
            this.cmdChildWhite.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdChildWhite.Name = "cmdChildWhite";
            this.cmdChildWhite.Tag = "ChildWhiteList";
            this.toolTip1.SetToolTip(this.cmdChildWhite, resources.GetString("cmdChildWhite.ToolTip"));
            this.cmdChildWhite.UseVisualStyleBackColor = true;
            this.cmdChildWhite.Click += new System.EventHandler(this.cmdListEdit_Clicked);
            // 
            // cmdChildBlack
            // 
            resources.ApplyResources(this.cmdChildBlack, "cmdChildBlack");
            this.cmdChildBlack.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdChildBlack.Name = "cmdChildBlack";
            this.cmdChildBlack.Tag = "ChildBlackList";
            this.toolTip1.SetToolTip(this.cmdChildBlack, resources.GetString("cmdChildBlack.ToolTip"));
            this.cmdChildBlack.UseVisualStyleBackColor = true;
            this.cmdChildBlack.Click += new System.EventHandler(this.cmdListEdit_Clicked);
            // 
            // tabSearchSocial
            // 
            resources.ApplyResources(this.tabSearchSocial, "tabSearchSocial");
            this.tabSearchSocial.Controls.Add(this.lstPanel);
            this.tabSearchSocial.Name = "tabSearchSocial";
            this.toolTip1.SetToolTip(this.tabSearchSocial, resources.GetString("tabSearchSocial.ToolTip"));
            this.tabSearchSocial.UseVisualStyleBackColor = true;
            // 
            // lstPanel
            // 
            resources.ApplyResources(this.lstPanel, "lstPanel");
            this.lstPanel.BackColor = System.Drawing.Color.White;
            this.lstPanel.Name = "lstPanel";
            this.toolTip1.SetToolTip(this.lstPanel, resources.GetString("lstPanel.ToolTip"));
            // 
            // tabOptionen
            // 
            resources.ApplyResources(this.tabOptionen, "tabOptionen");
            this.tabOptionen.Controls.Add(this.lvInetOptions);
            this.tabOptionen.Name = "tabOptionen";
            this.toolTip1.SetToolTip(this.tabOptionen, resources.GetString("tabOptionen.ToolTip"));
            this.tabOptionen.UseVisualStyleBackColor = true;
            // 
            // lvInetOptions
            // 
            resources.ApplyResources(this.lvInetOptions, "lvInetOptions");
            this.lvInetOptions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvInetOptions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNet1,
            this.colNet2,
            this.colNet3});
            this.lvInetOptions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvInetOptions.HideSelection = false;
            this.lvInetOptions.MultiSelect = false;
            this.lvInetOptions.Name = "lvInetOptions";
            this.toolTip1.SetToolTip(this.lvInetOptions, resources.GetString("lvInetOptions.ToolTip"));
            this.lvInetOptions.UseCompatibleStateImageBehavior = false;
            this.lvInetOptions.View = System.Windows.Forms.View.Details;
            this.lvInetOptions.Resize += new System.EventHandler(this.listView1_Resize);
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
            // tabMime
            // 
            resources.ApplyResources(this.tabMime, "tabMime");
            this.tabMime.Controls.Add(this.lvMime);
            this.tabMime.Name = "tabMime";
            this.toolTip1.SetToolTip(this.tabMime, resources.GetString("tabMime.ToolTip"));
            this.tabMime.UseVisualStyleBackColor = true;
            // 
            // lvMime
            // 
            resources.ApplyResources(this.lvMime, "lvMime");
            this.lvMime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvMime.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colMime1,
            this.colMime2,
            this.colMime3});
            this.lvMime.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvMime.HideSelection = false;
            this.lvMime.MultiSelect = false;
            this.lvMime.Name = "lvMime";
            this.toolTip1.SetToolTip(this.lvMime, resources.GetString("lvMime.ToolTip"));
            this.lvMime.UseCompatibleStateImageBehavior = false;
            this.lvMime.View = System.Windows.Forms.View.Details;
            this.lvMime.Resize += new System.EventHandler(this.listView1_Resize);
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
            // cmdWizNext
            // 
            resources.ApplyResources(this.cmdWizNext, "cmdWizNext");
            this.cmdWizNext.BackColor = System.Drawing.Color.Green;
            this.cmdWizNext.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdWizNext.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdWizNext.FlatAppearance.BorderSize = 0;
            this.cmdWizNext.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdWizNext.IsLightButton = false;
            this.cmdWizNext.Name = "cmdWizNext";
            this.cmdWizNext.Tag = "wiz";
            this.toolTip1.SetToolTip(this.cmdWizNext, resources.GetString("cmdWizNext.ToolTip"));
            this.cmdWizNext.UseVisualStyleBackColor = false;
            // 
            // cmdWizCancel
            // 
            resources.ApplyResources(this.cmdWizCancel, "cmdWizCancel");
            this.cmdWizCancel.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.cmdWizCancel.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdWizCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdWizCancel.FlatAppearance.BorderSize = 0;
            this.cmdWizCancel.ForeColor = System.Drawing.Color.Black;
            this.cmdWizCancel.IsLightButton = true;
            this.cmdWizCancel.Name = "cmdWizCancel";
            this.cmdWizCancel.Tag = "wiz";
            this.toolTip1.SetToolTip(this.cmdWizCancel, resources.GetString("cmdWizCancel.ToolTip"));
            this.cmdWizCancel.UseVisualStyleBackColor = false;
            // 
            // cmdWizBack
            // 
            resources.ApplyResources(this.cmdWizBack, "cmdWizBack");
            this.cmdWizBack.BackColor = System.Drawing.Color.Green;
            this.cmdWizBack.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdWizBack.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdWizBack.FlatAppearance.BorderSize = 0;
            this.cmdWizBack.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdWizBack.IsLightButton = false;
            this.cmdWizBack.Name = "cmdWizBack";
            this.cmdWizBack.Tag = "wiz";
            this.toolTip1.SetToolTip(this.cmdWizBack, resources.GetString("cmdWizBack.ToolTip"));
            this.cmdWizBack.UseVisualStyleBackColor = false;
            // 
            // lblWizard
            // 
            resources.ApplyResources(this.lblWizard, "lblWizard");
            this.lblWizard.Name = "lblWizard";
            this.lblWizard.Tag = "wiz";
            this.toolTip1.SetToolTip(this.lblWizard, resources.GetString("lblWizard.ToolTip"));
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // faqInfo
            // 
            resources.ApplyResources(this.faqInfo, "faqInfo");
            this.faqInfo.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            this.faqInfo.BackColor = System.Drawing.Color.Transparent;
            this.faqInfo.BackgroundImage = global::DorneVex.Properties.Resources.manage_help_32x32;
            this.faqInfo.CausesValidation = false;
            this.faqInfo.Cursor = System.Windows.Forms.Cursors.Help;
            this.faqInfo.FlatAppearance.BorderSize = 0;
            this.faqInfo.Name = "faqInfo";
            this.toolTip1.SetToolTip(this.faqInfo, resources.GetString("faqInfo.ToolTip"));
            this.faqInfo.UseVisualStyleBackColor = false;
            this.faqInfo.Click += new System.EventHandler(this.faqInfo_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // ucEasyLanguage1
            // 
            resources.ApplyResources(this.ucEasyLanguage1, "ucEasyLanguage1");
            this.ucEasyLanguage1.easyLanguageDescription = "";
            this.ucEasyLanguage1.easyLanguageDescription_1 = "el-protection-websites";
            this.ucEasyLanguage1.easyLanguageDescription_2 = "el-protection-websites";
            this.ucEasyLanguage1.easyLanguageDescription_3 = "el-protection-protocols";
            this.ucEasyLanguage1.easyLanguageDescription_4 = "el-protection-mime";
            this.ucEasyLanguage1.easyLanguageDescription_5 = "";
            this.ucEasyLanguage1.easyLanguageDescription_6 = "";
            this.ucEasyLanguage1.easyLanguageDescription_7 = "";
            this.ucEasyLanguage1.easyLanguageDescription_8 = "";
            this.ucEasyLanguage1.easyLanguageIndex = 0;
            this.ucEasyLanguage1.Name = "ucEasyLanguage1";
            this.toolTip1.SetToolTip(this.ucEasyLanguage1, resources.GetString("ucEasyLanguage1.ToolTip"));
            // 
            // frmProtectionLevel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ucEasyLanguage1);
            this.Controls.Add(this.faqInfo);
            this.Controls.Add(this.lblWizard);
            this.Controls.Add(this.cmdWizNext);
            this.Controls.Add(this.cmdWizCancel);
            this.Controls.Add(this.cmdWizBack);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbProfileName);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.lblSubline);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProtectionLevel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmProtectionLevel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabSites.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tabPanel.ResumeLayout(false);
            this.tabPanel.PerformLayout();
            this.tabSearchSocial.ResumeLayout(false);
            this.tabOptionen.ResumeLayout(false);
            this.tabMime.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pbLogo;
        private TeldaVik.UI.UIButton cmdClose;
        private TeldaVik.UI.UIButton cmdCancel;
        private System.Windows.Forms.Label lblSubline;
        private System.Windows.Forms.Label lblHeadline;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Uses DropDownList style, so no text can be typed and any selected index names an item
        /// added in the Load handler.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbProfileName;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabSites;
        /// <summary>
        /// This tab and tabMime are built here but removed from tabControl1 in the Load handler.
        /// </summary>
        private System.Windows.Forms.TabPage tabOptionen;
        private System.Windows.Forms.TabPage tabMime;
        /// <summary>
        /// Sits on the removed options tab, yet SetHeight still gives it a new image list on every
        /// profile load.
        /// </summary>
        private TeldaVik.UI.ListViewEx lvInetOptions;
        private System.Windows.Forms.ColumnHeader colNet1;
        private System.Windows.Forms.ColumnHeader colNet2;
        private System.Windows.Forms.ColumnHeader colNet3;
        private TeldaVik.UI.ListViewEx lvMime;
        private System.Windows.Forms.ColumnHeader colMime1;
        private System.Windows.Forms.ColumnHeader colMime2;
        private System.Windows.Forms.ColumnHeader colMime3;
        private System.Windows.Forms.TabPage tabSearchSocial;
        /// <summary>
        /// Must hold only FunctionalUrlListItem rows, because the sync loop casts every child to
        /// that type.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel lstPanel;
        /// <summary>
        /// The three wizard buttons are made visible, enabled and wired only by the
        /// WizardController setter.
        /// </summary>
        private TeldaVik.UI.UIButton cmdWizNext;
        private TeldaVik.UI.UIButton cmdWizCancel;
        private TeldaVik.UI.UIButton cmdWizBack;
        private System.Windows.Forms.Label lblWizard;
        /// <summary>
        /// Shows balloon tips, and makeHelpIcon replaces the help buttons' tips with the formatted
        /// help text on each profile load.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button faqInfo;
        /// <summary>
        /// Its index is set from the selected tab plus one, so description 1 goes with Sites and
        /// description 2 with Search/Social.
        /// </summary>
        private ucEasyLanguage ucEasyLanguage1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TableLayoutPanel tabPanel;
        /// <summary>
        /// These four boxes are read-only and borderless, and each profile load writes their
        /// descriptions.
        /// </summary>
        private System.Windows.Forms.TextBox tbGlobalWhite;
        private System.Windows.Forms.TextBox tbGlobalBlack;
        private System.Windows.Forms.TextBox tbChildWhite;
        private System.Windows.Forms.TextBox tbChildBlack;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button cmdGlobalWhite;
        private System.Windows.Forms.Button infoGlobalWhite;
        private System.Windows.Forms.Button infoGlobalBlack;
        /// <summary>
        /// The five checkbox Tags end in 0 to 4 in the order Otf, AgeDe, SafeModeSearch,
        /// SafeModeSocial and SafeModeVideo, matching the cases in cbCheckChanged.
        /// </summary>
        private System.Windows.Forms.CheckBox chkSafeMode_Video;
        private System.Windows.Forms.Button infoOtf;
        private System.Windows.Forms.Button infoAgeDe;
        private System.Windows.Forms.Button infoSafeMode_Search;
        private System.Windows.Forms.Button infoSafeMode_Social;
        private System.Windows.Forms.Button infoSafeMode_Video;
        private System.Windows.Forms.CheckBox chkOtf;
        private System.Windows.Forms.CheckBox chkAgeDe;
        private System.Windows.Forms.CheckBox chkSafeMode_Search;
        private System.Windows.Forms.CheckBox chkSafeMode_Social;
        private System.Windows.Forms.Button infoChildWhite;
        private System.Windows.Forms.Button infoChildBlack;
        /// <summary>
        /// The Tags of this button and the other three edit buttons are the exact case strings in
        /// cmdListEdit_Clicked.
        /// </summary>
        private System.Windows.Forms.Button cmdGlobalBlack;
        private System.Windows.Forms.Button cmdChildWhite;
        private System.Windows.Forms.Button cmdChildBlack;
    }
}
