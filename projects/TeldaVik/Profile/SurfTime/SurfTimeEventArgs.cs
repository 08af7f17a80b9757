/*
 * Event payloads for surf-time notices: one carries the expiration warning type, and the other
 * turns a count of seconds into a TimeSpan, e.g. 90 gives 1 min 30 s.
 */
using System;

namespace TeldaVik.Profile.SurfTime
{
    public class SurfTimeExhausedEventArgs : System.EventArgs
    {
        public ExpirationWarnType type { get; private set; }
        public SurfTimeExhausedEventArgs(ExpirationWarnType argType) : base()
        {
            type = argType;
        }
    }
    public class SurfTimeChangedEventArgs : System.EventArgs
    {
        public TimeSpan timespan { get; private set; }

        public SurfTimeChangedEventArgs(int timeSeconds) : base()
        {
            timespan = TimeSpan.FromSeconds(timeSeconds);
        }
    }
}
