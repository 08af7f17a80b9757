namespace DorneVex.UI.JPM
{
    /// <summary>
    /// Eingabe des Kopplungscodes fuer das Elternportal (JpmUIManager.Connect).
    /// </summary>
    public class frmConnect : frmPortalEntry
    {
        public frmConnect() : base("Mit dem Elternportal verbinden", "Kopplungscode", "Verbinden")
        {
            Name = "frmConnect";
        }

        public string PairingCode
        {
            get { return Entry; }
        }
    }
}
