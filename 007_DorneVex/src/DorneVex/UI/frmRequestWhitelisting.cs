using DorneVex.Properties;

namespace DorneVex.UI
{
    /// <summary>
    /// Anfrage an das Elternportal, eine Seite freizuschalten (Portal-Menue des Kindes);
    /// AppController sendet die Adresse bei OK.
    /// </summary>
    public class frmRequestWhitelisting : frmPortalEntry
    {
        public frmRequestWhitelisting() : base(Resources.jpm_request_url_title, Resources.jpm_request_url_entry, Resources.jpm_request_url_cmd)
        {
            Name = "frmRequestWhitelisting";
        }

        public string Url
        {
            get { return Entry; }
        }
    }
}
