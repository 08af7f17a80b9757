/*
 * Cache item type whose stored data is one bool flag.
 */
namespace TeldaVik.Caching
{
    public class AgeXmlCacheItem : BaseCacheItem<bool>
    {
    }
}
