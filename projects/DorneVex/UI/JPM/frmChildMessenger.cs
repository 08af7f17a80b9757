using System.Windows.Forms;

namespace DorneVex.UI.JPM
{
    /// <summary>
    /// Messenger window for the child. JpmUIManager only holds a field of this type; the
    /// messenger itself opens in the browser (ShowMessenger).
    /// </summary>
    public class frmChildMessenger : Form
    {
    }
}
