/*
 * Wraps one Message as the payload of a message event.
 */
using System;

namespace TeldaVik.BrowserExtension
{
    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(Message msg)
        {
            Msg = msg;
        }

        public Message Msg { get; private set; }
    }
}
