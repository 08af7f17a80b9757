using System;

namespace TeldaVik.Qualatia.Api
{
    /// <summary>
    /// Raised by the API clients when the portal server refuses a call; the message is shown to
    /// the user (JpmUIManager.SyncDownload).
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(string message) : base(message)
        {
        }
    }
}
