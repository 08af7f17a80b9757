namespace DorneVex.UI
{
    /// <summary>
    /// Anfrage an das Elternportal, eine Seite freizuschalten (Portal-Menue des Kindes);
    /// AppController sendet die Adresse bei OK.
    /// </summary>
    public class frmRequestWhitelisting : frmPortalEntry
    {
        public frmRequestWhitelisting() : base("URL Freischaltung anfragen", "Adresse der Seite", "Anfragen")
        {
            Name = "frmRequestWhitelisting";
        }

        public string Url
        {
            get { return Entry; }
        }
    }
}
