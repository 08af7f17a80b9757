using System.Collections.Generic;
using System.Json;

namespace TeldaVik.Utils.Collections
{
    /// <summary>
    /// One list entry: a domain and whether it takes part in matching.
    /// </summary>
    public class DomainListEntry
    {
        public string url { get; set; }
        public bool active { get; set; }
    }

    /// <summary>
    /// A black- or whitelist of domains. An entry matches its own host and every subdomain.
    /// </summary>
    public class DomainList
    {
        public List<DomainListEntry> domainList { get; private set; }

        public DomainList()
        {
            domainList = new List<DomainListEntry>();
        }

        /// <summary>
        /// With overwrite an existing entry of the same domain (ignoring case) only takes the new
        /// active flag, so the domain is not listed twice.
        /// </summary>
        public void addDomain(string url, bool active, bool overwrite)
        {
            if (overwrite)
            {
                foreach (var entry in domainList)
                {
                    if (string.Equals(entry.url, url, System.StringComparison.OrdinalIgnoreCase))
                    {
                        entry.active = active;
                        return;
                    }
                }
            }
            domainList.Add(new DomainListEntry() { url = url, active = active });
        }

        /// <summary>
        /// Copies the entries of src; replace empties this list first. A null src adds nothing.
        /// </summary>
        public void addDomainRange(DomainList src, bool replace)
        {
            if (replace)
            {
                Clear();
            }
            if (src == null)
            {
                return;
            }
            foreach (var entry in src.domainList)
            {
                domainList.Add(new DomainListEntry() { url = entry.url, active = entry.active });
            }
        }

        public void Clear()
        {
            domainList.Clear();
        }

        /// <summary>
        /// True when an active entry is the host itself or a parent domain of it
        /// ("example.com" matches "example.com" and "www.example.com", not "myexample.com").
        /// </summary>
        public bool match(string host)
        {
            string h = host.Trim().ToLowerInvariant();
            foreach (var entry in domainList)
            {
                if (!entry.active)
                {
                    continue;
                }
                string d = entry.url.Trim().ToLowerInvariant();
                if (h == d || h.EndsWith("." + d))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// [{"url":"example.com","active":"True"}, ...]
        /// </summary>
        public JsonArray toJson()
        {
            JsonArray a = new JsonArray();
            foreach (var entry in domainList)
            {
                JsonObject o = new JsonObject();
                o.Add("url", entry.url);
                o.Add("active", entry.active.ToString());
                a.Add(o);
            }
            return a;
        }

        /// <summary>
        /// Replaces the entries with those of the array written by toJson.
        /// </summary>
        public void fromJson(JsonArray a)
        {
            Clear();
            if (a == null)
            {
                return;
            }
            foreach (JsonObject o in a)
            {
                domainList.Add(new DomainListEntry()
                {
                    url = (string)o["url"],
                    active = bool.Parse((string)o["active"])
                });
            }
        }
    }
}
