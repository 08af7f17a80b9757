/*
 * Holds a domain blacklist and whitelist plus a list of process names, and converts the two domain
 * lists to and from a JSON object under the keys "blacklist" and "whitelist". The process-name
 * list is not written to or read from that JSON. ConfigurationManager keeps one shared
 * GlobalConfiguration, created empty when the manager is first requested.
 */
using TeldaVik.Utils.Collections;
using System.Json;
using System.Collections.Generic;

namespace TeldaVik.Configuration
{
    public class GlobalConfiguration
    {
        public DomainList BlackList { get; set; }

        public DomainList WhiteList { get; set; }

        public List<string> WhiteListedProcessNames { get; set; }

        public string Module
        {
            get
            {
                return nameof(GlobalConfiguration);
            }
        }

        public GlobalConfiguration()
        {
            createDependencies();
        }

        public GlobalConfiguration(JsonObject obj)
        {
            createDependencies();
        }

        /// <summary>
        /// Both constructors go through here, so the lists are never null and fromJson can fill
        /// them without checking.
        /// </summary>
        private void createDependencies()
        {
            this.WhiteListedProcessNames = new List<string>();
            this.BlackList = new DomainList();
            this.WhiteList = new DomainList();
        }

        public bool fromJson(JsonObject o)
        {
            // A missing key clears the list instead of keeping earlier entries, so loading an
            // object without "whitelist" leaves an empty whitelist.
            if (o.ContainsKey("blacklist"))
                this.BlackList.fromJson(o["blacklist"] as JsonArray);
            else
                this.BlackList.Clear();

            if (o.ContainsKey("whitelist"))
                this.WhiteList.fromJson(o["whitelist"] as JsonArray);
            else
                this.WhiteList.Clear();

            // Returns true on every path; errors from the lists surface as exceptions instead.
            return true;
        }

        public JsonObject toJson()
        {
            JsonObject o = new JsonObject();
            o.Add("blacklist", this.BlackList.toJson());
            o.Add("whitelist", this.WhiteList.toJson());
            return o;
        }
    }

    public class ConfigurationManager
    {
        protected static ConfigurationManager _configurationManager;

        public GlobalConfiguration globalConfiguration { get; set; }

        public bool isDirty { get; set; }

        protected ConfigurationManager()
        {
            this.globalConfiguration= new GlobalConfiguration();
        }

        /// <summary>
        /// Creates the manager on the first call; every later call returns that same instance with
        /// the same globalConfiguration.
        /// </summary>
        public static ConfigurationManager getInstance()
        {
            if (_configurationManager == null)
            { 
                _configurationManager = new ConfigurationManager();
            }
            return _configurationManager;
        }
    }
}
