/*
 * Cached result of one rating lookup, keeping the two age-XML markers beside the block decision;
 * blockingResult reads and writes the inherited data field.
 */
using TeldaVik.Caching;

namespace TeldaVik.TeldaVikAPI
{
    public class ApiCacheItem : BaseCacheItem<BlockReasonType>
    {
        public BlockReasonType blockingResult
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }
        public JpApiClient.AgeXmlStatus ageDeXmlStatus
        {
            get;set;
        }
        public JpApiClient.AgeXmlStatus ageXmlStatus
        {
            get; set;
        }
    }
}
