using System;

namespace TeldaVik.Filtering.AgeXml
{
    /// <summary>
    /// An entry of AgeXmlManager's cache, keyed by normalizedDomain and valid until Expiration.
    /// </summary>
    public class AgeDeXmlCacheItem
    {
        public string normalizedDomain { get; set; }
        public AgeDeXml ageDeXml { get; set; }
        public DateTime Expiration { get; set; }
    }
}
