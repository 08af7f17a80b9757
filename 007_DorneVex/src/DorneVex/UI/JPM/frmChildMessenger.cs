using System.Windows.Forms;

namespace DorneVex.UI.JPM
{
    /// <summary>
    /// Messenger-Fenster fuer das Kind. JpmUIManager haelt nur ein Feld dieses Typs; der
    /// Messenger selbst oeffnet sich im Browser (ShowMessenger).
    /// </summary>
    public class frmChildMessenger : Form
    {
    }
}
