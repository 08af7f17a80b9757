using System;
using System.Drawing;
using System.Windows.Forms;
using DorneVex.DataModel;
using DorneVex.Properties;

namespace DorneVex.UI
{
    /// <summary>
    /// Which sign-in field a profile row shows: the Windows account or the password.
    /// </summary>
    public enum ProfileDisplayMode
    {
        Windows,
        Password
    }

    /// <summary>
    /// One row of the profile list: name, age, password or Windows account, and a delete button.
    /// Every edit is written into the row's profile at once and reported by OnProfileChanged.
    /// </summary>
    public class ChildProfileItem : UserControl
    {
        public event EventHandler OnProfileDeleted;
        public event EventHandler OnProfileChanged;

        /// <summary>
        /// The caller fills the accounts; a chosen account becomes the profile's Windows account.
        /// </summary>
        public ComboBox cmbAccounts;

        private TextBox txtName;
        private ComboBox cmbAge;
        private TextBox txtPassword;
        private Button cmdDelete;

        private ProfileModel _model;
        private ProfileDisplayMode _displayMode = ProfileDisplayMode.Password;

        public ChildProfileItem(TeldaVik.Profile.Profile profile)
        {
            this.profile = profile;
            _model = new ProfileModel(profile);
            InitializeComponent();

            txtName.Text = _model.login;
            // The list order is the order of ProfileModel.ageIndex.
            cmbAge.Items.Add(new TAge(TeldaVik.Profile.Profile.AgeDefinition.FromYear0).Name);
            cmbAge.Items.Add(new TAge(TeldaVik.Profile.Profile.AgeDefinition.FromYear6).Name);
            cmbAge.Items.Add(new TAge(TeldaVik.Profile.Profile.AgeDefinition.FromYear12).Name);
            cmbAge.Items.Add(new TAge(TeldaVik.Profile.Profile.AgeDefinition.FromYear16).Name);
            cmbAge.SelectedIndex = _model.ageIndex;
            // Shows "" or the mask; the stored password itself is never readable.
            txtPassword.Text = _model.password;

            // Wired after the values are in, so filling the row reports no change.
            txtName.TextChanged += txtName_TextChanged;
            cmbAge.SelectedIndexChanged += cmbAge_SelectedIndexChanged;
            txtPassword.TextChanged += txtPassword_TextChanged;
            cmbAccounts.SelectedIndexChanged += cmbAccounts_SelectedIndexChanged;
            cmdDelete.Click += cmdDelete_Click;

            DisplayMode = ProfileDisplayMode.Password;
        }

        public TeldaVik.Profile.Profile profile { get; private set; }

        public ProfileDisplayMode DisplayMode
        {
            get { return _displayMode; }
            set
            {
                _displayMode = value;
                cmbAccounts.Visible = (value == ProfileDisplayMode.Windows);
                txtPassword.Visible = (value == ProfileDisplayMode.Password);
            }
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            _model.login = txtName.Text;
            OnProfileChanged?.Invoke(this, new EventArgs());
        }

        private void cmbAge_SelectedIndexChanged(object sender, EventArgs e)
        {
            _model.ageIndex = cmbAge.SelectedIndex;
            OnProfileChanged?.Invoke(this, new EventArgs());
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            _model.password = txtPassword.Text;
            OnProfileChanged?.Invoke(this, new EventArgs());
        }

        private void cmbAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the selection (a stored account missing from the list) keeps the stored
            // account.
            if (cmbAccounts.SelectedIndex >= 0)
            {
                _model.DomainAccount = cmbAccounts.SelectedItem.ToString();
            }
            OnProfileChanged?.Invoke(this, new EventArgs());
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            OnProfileDeleted?.Invoke(this, new EventArgs());
        }

        private void InitializeComponent()
        {
            txtName = new TextBox();
            cmbAge = new ComboBox();
            txtPassword = new TextBox();
            cmbAccounts = new ComboBox();
            cmdDelete = new Button();
            SuspendLayout();

            txtName.Name = "txtName";
            txtName.AccessibleName = Resources.profile_firstname;
            txtName.TabIndex = 0;

            cmbAge.Name = "cmbAge";
            cmbAge.AccessibleName = Resources.age;
            cmbAge.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbAge.TabIndex = 1;

            txtPassword.Name = "txtPassword";
            txtPassword.AccessibleName = Resources.profilemode_pass;
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.TabIndex = 2;

            cmbAccounts.Name = "cmbAccounts";
            cmbAccounts.AccessibleName = Resources.profilemode_win;
            cmbAccounts.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbAccounts.TabIndex = 2;

            cmdDelete.Name = "cmdDelete";
            cmdDelete.Text = Resources.profile_delete;
            cmdDelete.AccessibleName = Resources.profile_delete_name;
            cmdDelete.TabIndex = 3;

            Controls.Add(txtName);
            Controls.Add(cmbAge);
            Controls.Add(txtPassword);
            Controls.Add(cmbAccounts);
            Controls.Add(cmdDelete);
            Name = "ChildProfileItem";
            Size = new Size(600, 34);
            Resize += ChildProfileItem_Resize;
            ResumeLayout(false);
            layoutRow();
        }

        private void ChildProfileItem_Resize(object sender, EventArgs e)
        {
            layoutRow();
        }

        /// <summary>
        /// Name, age and sign-in field share the width 4:3:4 like the list headline; the delete
        /// button keeps 80 pixels on the right.
        /// </summary>
        private void layoutRow()
        {
            int gap = 6;
            int deleteWidth = 80;
            int unit = Math.Max(0, Width - deleteWidth - 4 * gap) / 11;
            int top = 5;

            txtName.SetBounds(gap, top, 4 * unit, txtName.Height);
            cmbAge.SetBounds(txtName.Right + gap, top, 3 * unit, cmbAge.Height);
            txtPassword.SetBounds(cmbAge.Right + gap, top, 4 * unit, txtPassword.Height);
            cmbAccounts.SetBounds(cmbAge.Right + gap, top, 4 * unit, cmbAccounts.Height);
            cmdDelete.SetBounds(Width - deleteWidth - gap, top - 1, deleteWidth, 25);
        }
    }
}
