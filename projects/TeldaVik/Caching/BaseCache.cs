/*
 * Cache item shape with a string key and typed data, plus a common base type for caches.
 */
namespace TeldaVik.Caching
{
    public class BaseCacheItem<T>
    {
        public string key { get; set; }
        public T data { get; set; }

    }
    public class BaseCache
    {
    }
}
