using DorneVex.Properties;

namespace DorneVex.UI.JPM
{
    /// <summary>
    /// Entry of the pairing code for the parent portal (JpmUIManager.Connect).
    /// </summary>
    public class frmConnect : frmPortalEntry
    {
        public frmConnect() : base(Resources.jpm_connect, Resources.jpm_pairing_code, Resources.jpm_cmd_connect)
        {
            Name = "frmConnect";
        }

        public string PairingCode
        {
            get { return Entry; }
        }
    }
}
