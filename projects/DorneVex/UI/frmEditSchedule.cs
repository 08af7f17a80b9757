using System;
using System.Drawing;
using System.Windows.Forms;
using TeldaVik.Profile;
using TeldaVik.Profile.SurfTime;
using TeldaVik.UI;
using DorneVex.Properties;
using ObviVio;

namespace DorneVex.UI
{
    /// <summary>
    /// Sets how long a day's surf time may be, in hours and minutes (at most 23:59). OK writes
    /// the allowance into the restriction and marks the profiles changed; Cancel leaves it.
    /// </summary>
    public class frmEditSchedule : Form
    {
        private SurfTimeRestriction _restriction;

        private PictureBox pbLogo;
        private Label lblHeadline;
        private Label lblSubline;
        private NumericUpDown numHours;
        private Label lblHours;
        private NumericUpDown numMinutes;
        private Label lblMinutes;
        private UIButton cmdOk;
        private UIButton cmdCancel;

        public frmEditSchedule(ref SurfTimeRestriction restriction)
        {
            _restriction = restriction;
            InitializeComponent();
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.FreeSized, 280, 520);
        }

        private void frmEditSchedule_Load(object sender, EventArgs e)
        {
            AccessibilityHelper.getInstance().highContrastAdoption(this);
            // Splits the stored minutes for the two fields, e.g. 150 minutes shows as 2 hours and
            // 30 minutes. The stored value must be below 1440, because numHours allows at most 23.
            numHours.Value = _restriction.contingentInMinutes / 60;
            numMinutes.Value = _restriction.contingentInMinutes % 60;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // The result lies between 0 and 1439, e.g. 2 hours and 30 minutes gives 150.
            int minutes = (int)numHours.Value * 60 + (int)numMinutes.Value;
            // An unchanged value leaves the dirty flag alone, so OK without an edit triggers no
            // save.
            if (minutes != _restriction.contingentInMinutes)
            {
                _restriction.contingentInMinutes = minutes;
                // The schedules page saves and recalculates only when something is dirty.
                ProfileManager.getInstance().isDirty = true;
            }
            // OK is returned even when nothing changed.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            pbLogo = new PictureBox();
            lblHeadline = new Label();
            lblSubline = new Label();
            numHours = new NumericUpDown();
            lblHours = new Label();
            numMinutes = new NumericUpDown();
            lblMinutes = new Label();
            cmdOk = new UIButton();
            cmdCancel = new UIButton();
            ((System.ComponentModel.ISupportInitialize)(pbLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numMinutes)).BeginInit();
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
            lblHeadline.Size = new Size(390, 28);
            lblHeadline.Name = "lblHeadline";
            lblHeadline.Text = Resources.schedule_edit_title;
            // 
            // lblSubline
            // 
            lblSubline.ForeColor = SystemColors.ControlDarkDark;
            lblSubline.Location = new Point(100, 52);
            lblSubline.Size = new Size(390, 36);
            lblSubline.Name = "lblSubline";
            lblSubline.Text = Resources.schedule_edit_subline;
            // 
            // numHours
            // 
            numHours.AccessibleName = Resources.hours;
            numHours.Location = new Point(100, 110);
            numHours.Size = new Size(60, 22);
            numHours.Maximum = 23;
            numHours.Name = "numHours";
            numHours.TabIndex = 0;
            // 
            // lblHours
            // 
            lblHours.Location = new Point(166, 110);
            lblHours.Size = new Size(70, 22);
            lblHours.Name = "lblHours";
            lblHours.Text = Resources.hours;
            lblHours.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numMinutes
            // 
            numMinutes.AccessibleName = Resources.minutes;
            numMinutes.Location = new Point(250, 110);
            numMinutes.Size = new Size(60, 22);
            numMinutes.Maximum = 59;
            numMinutes.Name = "numMinutes";
            numMinutes.TabIndex = 1;
            // 
            // lblMinutes
            // 
            lblMinutes.Location = new Point(316, 110);
            lblMinutes.Size = new Size(70, 22);
            lblMinutes.Name = "lblMinutes";
            lblMinutes.Text = Resources.minutes;
            lblMinutes.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cmdOk
            // 
            cmdOk.AccessibleRole = AccessibleRole.PushButton;
            cmdOk.BackColor = Color.MediumSeaGreen;
            cmdOk.ForeColor = Color.WhiteSmoke;
            cmdOk.IsLightButton = false;
            cmdOk.Location = new Point(250, 186);
            cmdOk.Size = new Size(110, 32);
            cmdOk.Name = "cmdOk";
            cmdOk.Text = "OK";
            cmdOk.TabIndex = 2;
            cmdOk.UseVisualStyleBackColor = false;
            cmdOk.Click += new EventHandler(cmdOk_Click);
            // 
            // cmdCancel
            // 
            cmdCancel.AccessibleRole = AccessibleRole.PushButton;
            cmdCancel.ForeColor = Color.Black;
            cmdCancel.IsLightButton = true;
            cmdCancel.Location = new Point(374, 186);
            cmdCancel.Size = new Size(110, 32);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Text = Resources.cmd_cancel;
            cmdCancel.TabIndex = 3;
            cmdCancel.UseVisualStyleBackColor = false;
            cmdCancel.Click += new EventHandler(cmdCancel_Click);
            // 
            // frmEditSchedule
            // 
            AcceptButton = cmdOk;
            CancelButton = cmdCancel;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ControlBox = false;
            Controls.Add(pbLogo);
            Controls.Add(lblHeadline);
            Controls.Add(lblSubline);
            Controls.Add(numHours);
            Controls.Add(lblHours);
            Controls.Add(numMinutes);
            Controls.Add(lblMinutes);
            Controls.Add(cmdOk);
            Controls.Add(cmdCancel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmEditSchedule";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Resources.schedule_edit_title;
            Load += new EventHandler(frmEditSchedule_Load);
            ((System.ComponentModel.ISupportInitialize)(pbLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numMinutes)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
