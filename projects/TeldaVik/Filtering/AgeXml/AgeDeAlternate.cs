using System;

namespace TeldaVik.Filtering.AgeXml
{
    /// <summary>
    /// One alternate element of the labeltype block: an address the site offers instead, and the
    /// age it is meant for.
    /// </summary>
    public class AgeDeAlternate
    {
        public string alternateUrl { get; set; }
        public Int16 age { get; set; }
    }
}
