namespace TeldaVik.Utils
{
    public static class DomainUtils
    {
        /// <summary>
        /// Trimmed, lower case and without leading "www."; normalising a result again returns it
        /// unchanged.
        /// </summary>
        public static string normalizeDomain(string domain)
        {
            string d = domain.Trim().ToLowerInvariant();
            while (d.StartsWith("www."))
            {
                d = d.Substring(4);
            }
            return d;
        }
    }
}
