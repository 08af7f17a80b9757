/*
 * Carries one parsed JSON object as the payload of a data event.
 */
using System;
using System.Json;

namespace TeldaVik.BrowserExtension
{
    public class DataEventArgs : EventArgs
    {
        public DataEventArgs( JsonObject aData)
        {
            data = aData;
        }
        public JsonObject data { get; private set; }
    }

}
