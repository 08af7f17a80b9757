using DorneVex.Properties;

namespace DorneVex.UI
{
    /// <summary>
    /// Request to the parent portal to unblock a site (the child's portal menu); AppController
    /// sends the address on OK.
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
