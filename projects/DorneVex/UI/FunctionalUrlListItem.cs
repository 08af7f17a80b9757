using System;
using System.Drawing;
using System.Windows.Forms;
using TeldaVik.Utils.Collections;
using DorneVex.Properties;

namespace DorneVex.UI
{
    public delegate void OnItemEventHandler(object sender, SSItemChangedEventArgs args);

    /// <summary>
    /// The states of one service group after the user switched one of them.
    /// </summary>
    public class SSItemChangedEventArgs : EventArgs
    {
        public string Name { get; private set; }
        public bool Active { get; private set; }
        public bool ActiveSafeSearch { get; private set; }

        public SSItemChangedEventArgs(string name, bool active, bool activeSafeSearch)
        {
            Name = name;
            Active = active;
            ActiveSafeSearch = activeSafeSearch;
        }
    }

    /// <summary>
    /// One service group row: logo, name, description, a switch that allows the group and one
    /// for its safe mode. Only the user's switching raises OnItemChanged.
    /// </summary>
    public class FunctionalUrlListItem : UserControl
    {
        public event OnItemEventHandler OnItemChanged;

        private PictureBox pbLogo;
        private Label lblName;
        private Label lblDescription;
        private CheckBox chkActive;
        private CheckBox chkSafeMode;

        /// <summary>
        /// While set, switch changes come from code and are not reported.
        /// </summary>
        private bool settingValues = false;

        public FunctionalUrlListItem()
        {
            InitializeComponent();
        }

        public string serviceName { get; private set; }

        public ClassificationType websiteClass { get; private set; }

        public bool serviceActive
        {
            get { return chkActive.Checked; }
            set
            {
                settingValues = true;
                chkActive.Checked = value;
                settingValues = false;
            }
        }

        public bool serviceActiveSafeMode
        {
            get { return chkSafeMode.Checked; }
            set
            {
                settingValues = true;
                chkSafeMode.Checked = value;
                settingValues = false;
            }
        }

        /// <summary>
        /// Fills the row. The safe-mode switch can be used only for a group that has a safe mode
        /// and while a browser extension is set, since the extension applies it.
        /// </summary>
        public void setServiceInfo(string serviceName, Image logo, string groupName, string description, ClassificationType cls, bool active, bool safesearch, bool browserExtensionAvailable)
        {
            this.serviceName = serviceName;
            websiteClass = cls;
            pbLogo.Image = logo;
            lblName.Text = groupName;
            lblDescription.Text = description;
            serviceActive = active;
            serviceActiveSafeMode = safesearch && browserExtensionAvailable;
            chkSafeMode.Enabled = safesearch && browserExtensionAvailable;
            chkActive.AccessibleName = String.Format(Resources.service_allow_name, groupName);
            chkSafeMode.AccessibleName = String.Format(Resources.service_safemode_name, groupName);
        }

        private void switch_CheckedChanged(object sender, EventArgs e)
        {
            if (!settingValues)
            {
                OnItemChanged?.Invoke(this, new SSItemChangedEventArgs(serviceName, serviceActive, serviceActiveSafeMode));
            }
        }

        private void InitializeComponent()
        {
            pbLogo = new PictureBox();
            lblName = new Label();
            lblDescription = new Label();
            chkActive = new CheckBox();
            chkSafeMode = new CheckBox();
            SuspendLayout();

            pbLogo.Name = "pbLogo";
            pbLogo.SizeMode = PictureBoxSizeMode.Zoom;
            pbLogo.TabStop = false;

            lblName.Name = "lblName";
            lblName.Font = new Font(Font, FontStyle.Bold);
            lblName.AutoEllipsis = true;

            lblDescription.Name = "lblDescription";
            lblDescription.ForeColor = SystemColors.ControlDarkDark;
            lblDescription.AutoEllipsis = true;

            chkActive.Name = "chkActive";
            chkActive.Text = Resources.service_allowed;
            chkActive.TabIndex = 0;
            chkActive.CheckedChanged += switch_CheckedChanged;

            chkSafeMode.Name = "chkSafeMode";
            chkSafeMode.Text = Resources.service_safemode;
            chkSafeMode.TabIndex = 1;
            chkSafeMode.CheckedChanged += switch_CheckedChanged;

            Controls.Add(pbLogo);
            Controls.Add(lblName);
            Controls.Add(lblDescription);
            Controls.Add(chkActive);
            Controls.Add(chkSafeMode);
            Name = "FunctionalUrlListItem";
            Size = new Size(600, 48);
            Resize += FunctionalUrlListItem_Resize;
            ResumeLayout(false);
            layoutRow();
        }

        private void FunctionalUrlListItem_Resize(object sender, EventArgs e)
        {
            layoutRow();
        }

        /// <summary>
        /// Logo on the left, name above description in the middle, the two switches on the right.
        /// </summary>
        private void layoutRow()
        {
            int switchWidth = 120;
            pbLogo.SetBounds(6, 6, 36, 36);
            int textWidth = Math.Max(0, Width - 48 - 2 * switchWidth - 12);
            lblName.SetBounds(48, 5, textWidth, 18);
            lblDescription.SetBounds(48, 24, textWidth, 18);
            chkActive.SetBounds(Width - 2 * switchWidth - 6, 13, switchWidth, 22);
            chkSafeMode.SetBounds(Width - switchWidth - 6, 13, switchWidth, 22);
        }
    }
}
