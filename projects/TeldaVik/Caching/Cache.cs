/*
 * Generic in-memory key-value store for cache items, where every operation locks the one
 * dictionary it holds.
 */
using System.Collections.Generic;

namespace TeldaVik.Caching
{
    public class Cache<T> : BaseCache
    {
        public enum ExpirationStrategy
        { SessionOnly, PersistableForever , Persistable48h, Persistable1w, Persistable1m}

        /// <summary>
        /// Keyed by the caller's key string; it is also the lock object for each method, so each
        /// single call runs atomically with respect to the others.
        /// </summary>
        Dictionary<string,BaseCacheItem<T>> _dict = null;

        public Cache (ExpirationStrategy strategy, int? extraInfo = null)
        {
            _dict = new Dictionary<string, BaseCacheItem<T>>();
        }

        public void clearCache ()
        {
            lock (_dict) _dict.Clear();
        }

        public BaseCacheItem<T> get (string key)
        {
            // Throws KeyNotFoundException for an absent key, which is why TestURL checks
            // containsKey first.
            lock (_dict) return _dict[key];
        }

        public void put (string key, BaseCacheItem<T> data)
        {
            lock (_dict)
            {
                // Insert-or-replace: a put with a key that is already stored replaces the earlier
                // item.
                if (_dict.ContainsKey(key) == true)
                {
                    _dict[key] = data;
                }
                else
                {
                    _dict.Add(key, data);
                }
            }
        }

        public bool containsKey(string key)
        {
            lock (_dict) return _dict.ContainsKey(key);
        }

    }
}
