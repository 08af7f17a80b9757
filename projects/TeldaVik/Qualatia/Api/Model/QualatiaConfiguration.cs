/*
 * Device-wide configuration model with profiles, domain lists, config entries and restrictions.
 * Members without JsonProperty use their own names as JSON keys.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TeldaVik.Qualatia.Api.Model
{
    public class JpmConfiguration : BaseEntity
    {
        public String versionId { get; set; }
        public String timestamp { get; set; }
        public String adminPasswordLegacy { get; set; }
        public String adminPasswordBc { get; set; }
        public List<QualatiaProfile> profiles { get; set; }

        public List<String> whitelist { get; set; }
        public List<String> blacklist { get; set; }

        public List<QualatiaConfigEntry> configEntries { get; set; }
        public List<QualatiaTimeRestriction> timeRestrictions { get; set; }
        public List<QualatiaDomainRestriction> domainRestrictions { get; set; }

        /// <summary>
        /// A field rather than a property, read and written under the key "trMode".
        /// </summary>
        [JsonProperty("trMode")]
        public String TimeRestrictionMode;
    }

}
