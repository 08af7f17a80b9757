/*
 * Process-wide registry that keeps every cache passed to registerCache in a list, reached through
 * one lazily created instance.
 */
using System.Collections.Generic;

namespace TeldaVik.Caching
{
    public class CacheSystem
    {
        protected static CacheSystem _instance = null;

        protected List<BaseCache> _caches = null;

        protected CacheSystem()
        {
            _caches = new List<BaseCache>();
        }

        public static CacheSystem getInstance()
        {
            // Created on the first call; later calls return the same instance and its list.
            if (_instance == null)
            {
                _instance = new CacheSystem();
            }
            return _instance;

        }

        public void registerCache(BaseCache cache)
        {
            _caches.Add(cache);
        }
    }
}
