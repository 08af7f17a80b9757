/*
 * Carries no data; the event alone signals a not-logged-in state.
 */
namespace TeldaVik.Filtering
{
    using System;


    public class NotLoggedEventArgs : EventArgs
    {
        public NotLoggedEventArgs()
        {
            
        }
    }

}
