using System.Windows.Forms;

namespace TeldaVik.UI
{
    /// <summary>
    /// The list view the settings pages lay out; the pages use only what ListView offers.
    /// </summary>
    public class ListViewEx : ListView
    {
    }
}
