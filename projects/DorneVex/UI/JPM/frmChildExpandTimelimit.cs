/*
 * Shows a dialog where the user picks an amount of time to reserve: the JPM manager supplies the
 * label text and the reservable maximum, and the form enables or disables its input to match.
 * Reserving keeps the dialog open and refreshes it from the manager. The cancel button and both
 * links close the dialog with distinct results (Cancel, Retry, Abort) so the caller can tell which
 * was chosen.
 */
using System;
using System.Windows.Forms;
using ObviVio;

namespace DorneVex.UI.JPM
{
    public partial class frmChildExpandTimelimit : Form
    {
        public string uuidLastLogin { get; set; } = null;
        protected teldavik.jpm.JpmUIManager jpmUIManager = null;

        /// <summary>
        /// The manager must not be null, because Load and every reserve call it directly.
        /// </summary>
        public frmChildExpandTimelimit(teldavik.jpm.JpmUIManager jpmUIManager)
        {
            this.jpmUIManager = jpmUIManager;
            this.InitializeComponent();

            // Standard-Form-Groesse erzwingen (weil in Betriebssystemen unter Skalierung >100% kleine Schrift bei grossen Monitoren problematisch ist)
            FormHelper.resizeDialog(this, FormHelper.DialogSizes.StandardBackground);
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void assembleTimeLabel()
        {
            int maxValue = 1;

            string labelText = this.jpmUIManager.assembleTimeLabel(out maxValue);
            
            // A null text leaves the previous label unchanged.
            if (labelText != null)
            {
                this.lblTime.Text = labelText;
            }

            // For example, a maximum of 5 allows 0 to 5 and preselects 5; 0 or less disables both
            // the input and the reserve button.
            if (maxValue > 0)
            {
                this.numReservable.Minimum = 0;
                // Maximum is set before Value because NumericUpDown rejects a Value above its
                // current Maximum.
                this.numReservable.Maximum = maxValue;
                this.numReservable.Value = maxValue;
                this.numReservable.Enabled = true;
                this.cmdReserve.Enabled = true;
            } 
            else
            {
                this.numReservable.Value = 0;
                this.numReservable.Enabled = false;
                this.cmdReserve.Enabled = false;
            }
        }

        private void cmdReserve_Click(object sender, EventArgs e)
        {
            // A zero selection does nothing; after reserving, the label and the limits are rebuilt
            // from the manager's updated values.
            if (this.numReservable.Value > 0)
            {
                this.jpmUIManager.reserveTimeIncentive((int)this.numReservable.Value);
                this.assembleTimeLabel();
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void linkChildLogin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Retry tells the caller the child-login link was chosen.
            this.DialogResult = DialogResult.Retry;
            this.Close();
        }

        private void linkMessenger_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Abort tells the caller the messenger link was chosen.
            this.DialogResult = DialogResult.Abort;
            this.Close();
        }

        private void frmChildExpandTimelimit_Load(object sender, EventArgs e)
        {
            this.assembleTimeLabel();

            // ggf. HighContrast-Adoption
            AccessibilityHelper.getInstance().highContrastAdoption(this);
        }
    }
}
