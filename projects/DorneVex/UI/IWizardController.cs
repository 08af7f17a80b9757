using System.Windows.Forms;

namespace DorneVex.UI
{
    /// <summary>
    /// What a settings page calls when it runs as a wizard step; the page passes itself.
    /// </summary>
    internal interface IWizardController
    {
        void OnBack(Form form);
        void OnNext(Form form);
        void OnCancel(Form form);
        void OnDone(Form form);
    }
}
