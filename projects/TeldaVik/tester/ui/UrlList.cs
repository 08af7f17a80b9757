/*
 * User control whose constructor only builds the list box, text box and buttons.
 */
using System.Windows.Forms;

namespace tester.ui
{
    public partial class UrlList : UserControl
    {
        public UrlList()
        {
            InitializeComponent();
        }
    }
}
