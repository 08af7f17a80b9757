using System;
using System.Drawing;
using System.Windows.Forms;
using TeldaVik.UI;
using TeldaVik.Utils.Collections;
using DorneVex.Properties;
using ObviVio;

namespace DorneVex.UI
{
    /// <summary>
    /// Editor for one black or white list. The caller fills domainlist before showing the dialog;
    /// on OK domainlist holds the edited list (a cleared box means an inactive entry), on Cancel
    /// it is left as it was.
    /// </summary>
    public class frmWhiteBlackList : Form
    {
        /// <summary>
        /// Starts empty, so a dialog shown without filling it lists nothing; on OK this object is
        /// emptied and refilled.
        /// </summary>
        public DomainList domainlist = new DomainList();

        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblSubline;
        private TextBox txtDomain;
        private UIButton cmdAdd;
        private CheckedListBox lstDomains;
        private UIButton cmdRemove;
        private Label lblMsg;
        private ucEasyLanguage ucEasyLanguage1;
        private UIButton cmdOk;
        private UIButton cmdCancel;

        public frmWhiteBlackList()
        {
            InitializeComponent();
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.FreeSized, 560, 620);
        }

        /// <summary>
        /// The title goes to both the window caption and the headline.
        /// </summary>
        public void setTexts(string title, string sub, string msg, string easyLanguageKey)
        {
            Text = title;
            lblHeadline.Text = title;
            lblSubline.Text = sub;
            lblMsg.Text = msg;
            ucEasyLanguage1.easyLanguageDescription = easyLanguageKey;
        }

        /// <summary>
        /// The box is rebuilt from domainlist on every load. A check mark mirrors the active flag
        /// of an entry.
        /// </summary>
        private void frmWhiteBlackList_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);
            lstDomains.Items.Clear();
            foreach (var domain in domainlist.domainList)
            {
                lstDomains.Items.Add(domain.url, domain.active);
            }
        }

        /// <summary>
        /// Takes the domain typed in the box into the list, once.
        /// </summary>
        private void addTypedDomain()
        {
            string domain = txtDomain.Text.Trim();
            // Contains compares strings exactly, so the same domain typed in another letter case
            // is added again. Blank or whitespace-only input adds nothing.
            if (domain != "" && !lstDomains.Items.Contains(domain))
            {
                lstDomains.Items.Add(domain, true);
                // Mono paints the new last row before its check mark is set.
                lstDomains.Invalidate();
            }
            // The box is cleared even when nothing was added, such as for a duplicate.
            txtDomain.Clear();
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            addTypedDomain();
            txtDomain.Focus();
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when no row is selected.
            if (lstDomains.SelectedIndex >= 0)
            {
                lstDomains.Items.RemoveAt(lstDomains.SelectedIndex);
            }
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // A domain still in the box when OK is pressed counts as entered.
            addTypedDomain();
            // Rebuilt in the order of the box; the check state of each row becomes its active
            // flag.
            domainlist.Clear();
            for (int i = 0; i < lstDomains.Items.Count; i++)
            {
                domainlist.addDomain(lstDomains.Items[i].ToString(), lstDomains.GetItemChecked(i), true);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// AcceptButton is cmdAdd, so Enter adds the typed domain instead of confirming. cmdOk has
        /// no DialogResult set, so its handler sets it.
        /// </summary>
        private void InitializeComponent()
        {
            pbLogo = new PictureBox();
            lblHeadline = new Label();
            lblSubline = new Label();
            txtDomain = new TextBox();
            cmdAdd = new UIButton();
            lstDomains = new CheckedListBox();
            cmdRemove = new UIButton();
            lblMsg = new Label();
            ucEasyLanguage1 = new ucEasyLanguage();
            cmdOk = new UIButton();
            cmdCancel = new UIButton();
            ((System.ComponentModel.ISupportInitialize)(pbLogo)).BeginInit();
            SuspendLayout();
            // 
            // pbLogo
            // 
            pbLogo.BackgroundImage = Resources.tlogo;
            pbLogo.BackgroundImageLayout = ImageLayout.Zoom;
            pbLogo.Location = new Point(20, 20);
            pbLogo.Size = new Size(64, 64);
            pbLogo.Name = "pbLogo";
            pbLogo.TabStop = false;
            // 
            // lblHeadline
            // 
            lblHeadline.Font = new Font(Font.FontFamily, 14F, FontStyle.Bold);
            lblHeadline.ForeColor = SystemColors.ControlDarkDark;
            lblHeadline.Location = new Point(100, 20);
            lblHeadline.Size = new Size(440, 28);
            lblHeadline.Name = "lblHeadline";
            // 
            // lblSubline
            // 
            lblSubline.ForeColor = SystemColors.ControlDarkDark;
            lblSubline.Location = new Point(100, 52);
            lblSubline.Size = new Size(440, 36);
            lblSubline.Name = "lblSubline";
            // 
            // txtDomain
            // 
            txtDomain.AccessibleName = Resources.bwlist_new_domain;
            txtDomain.Location = new Point(20, 100);
            txtDomain.Size = new Size(440, 22);
            txtDomain.Name = "txtDomain";
            txtDomain.TabIndex = 0;
            // 
            // cmdAdd
            // 
            cmdAdd.AccessibleRole = AccessibleRole.PushButton;
            cmdAdd.ForeColor = Color.Black;
            cmdAdd.IsLightButton = true;
            cmdAdd.Location = new Point(470, 96);
            cmdAdd.Size = new Size(120, 30);
            cmdAdd.Name = "cmdAdd";
            cmdAdd.Text = Resources.bwlist_add;
            cmdAdd.TabIndex = 1;
            cmdAdd.UseVisualStyleBackColor = false;
            cmdAdd.Click += new EventHandler(cmdAdd_Click);
            // 
            // lstDomains
            // 
            lstDomains.AccessibleName = "Domains";
            lstDomains.CheckOnClick = true;
            lstDomains.IntegralHeight = false;
            lstDomains.Location = new Point(20, 134);
            lstDomains.Size = new Size(440, 250);
            lstDomains.Name = "lstDomains";
            lstDomains.TabIndex = 2;
            // 
            // cmdRemove
            // 
            cmdRemove.AccessibleRole = AccessibleRole.PushButton;
            cmdRemove.ForeColor = Color.Black;
            cmdRemove.IsLightButton = true;
            cmdRemove.Location = new Point(470, 134);
            cmdRemove.Size = new Size(120, 30);
            cmdRemove.Name = "cmdRemove";
            cmdRemove.Text = Resources.bwlist_remove;
            cmdRemove.TabIndex = 3;
            cmdRemove.UseVisualStyleBackColor = false;
            cmdRemove.Click += new EventHandler(cmdRemove_Click);
            // 
            // lblMsg
            // 
            lblMsg.ForeColor = SystemColors.ControlDarkDark;
            lblMsg.Location = new Point(20, 392);
            lblMsg.Size = new Size(570, 60);
            lblMsg.Name = "lblMsg";
            // 
            // ucEasyLanguage1
            // 
            ucEasyLanguage1.Location = new Point(558, 20);
            ucEasyLanguage1.Size = new Size(32, 32);
            ucEasyLanguage1.Name = "ucEasyLanguage1";
            ucEasyLanguage1.TabIndex = 6;
            // 
            // cmdOk
            // 
            cmdOk.AccessibleRole = AccessibleRole.PushButton;
            cmdOk.BackColor = Color.MediumSeaGreen;
            cmdOk.ForeColor = Color.WhiteSmoke;
            cmdOk.IsLightButton = false;
            cmdOk.Location = new Point(356, 470);
            cmdOk.Size = new Size(110, 32);
            cmdOk.Name = "cmdOk";
            cmdOk.Text = "OK";
            cmdOk.TabIndex = 4;
            cmdOk.UseVisualStyleBackColor = false;
            cmdOk.Click += new EventHandler(cmdOk_Click);
            // 
            // cmdCancel
            // 
            cmdCancel.AccessibleRole = AccessibleRole.PushButton;
            cmdCancel.ForeColor = Color.Black;
            cmdCancel.IsLightButton = true;
            cmdCancel.Location = new Point(480, 470);
            cmdCancel.Size = new Size(110, 32);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Text = Resources.cmd_cancel;
            cmdCancel.TabIndex = 5;
            cmdCancel.UseVisualStyleBackColor = false;
            cmdCancel.Click += new EventHandler(cmdCancel_Click);
            // 
            // frmWhiteBlackList
            // 
            AcceptButton = cmdAdd;
            CancelButton = cmdCancel;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ControlBox = false;
            Controls.Add(pbLogo);
            Controls.Add(lblHeadline);
            Controls.Add(lblSubline);
            Controls.Add(txtDomain);
            Controls.Add(cmdAdd);
            Controls.Add(lstDomains);
            Controls.Add(cmdRemove);
            Controls.Add(lblMsg);
            Controls.Add(ucEasyLanguage1);
            Controls.Add(cmdOk);
            Controls.Add(cmdCancel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmWhiteBlackList";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Load += new EventHandler(frmWhiteBlackList_Load);
            ((System.ComponentModel.ISupportInitialize)(pbLogo)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
