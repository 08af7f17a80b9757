using System;
using System.Collections.Generic;

namespace TeldaVik.Filtering.AgeXml
{
    /// <summary>
    /// The ageblock-labeltype part of an age-de.xml declaration: where the site labels its pages,
    /// its default age and its alternate addresses.
    /// </summary>
    public class AgeDeLabeltype
    {
        public bool xmlFile { get; set; }
        public bool httpHeader { get; set; }
        public bool htmlMeta { get; set; }
        public bool labelZ { get; set; }
        public Int16 defaultAge { get; set; }
        public List<AgeDeAlternate> alternates { get; set; }

        public AgeDeLabeltype()
        {
            alternates = new List<AgeDeAlternate>();
        }
    }
}
