using System;

namespace TeldaVik.Filtering.AgeXml
{
    /// <summary>
    /// The ageblock-basic part of an age-de.xml declaration. revisitAfter is in days; 0 means
    /// "always" or unreadable.
    /// </summary>
    public class AgeDeBasic
    {
        public string ageIssuer { get; set; }
        public string lastChange { get; set; }
        public string country { get; set; }
        public string labelVersion { get; set; }
        public Int16 revisitAfter { get; set; }
    }
}
