/*
 * Time restriction container. trMode decides how applyToProfile reads each entry's weekday, and
 * the other three strings go unparsed to applyFromJpmTr.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TeldaVik.Qualatia.Api.Model
{
    public class QualatiaTimeRestriction
    {
        public List<QualatiaTimeRestrictionEntry> timeRestrictions { get; set; }
        [JsonProperty("trMode")]
        public String TimeRestrictionMode;

    }

    public class QualatiaTimeRestrictionEntry
    {
        public String weekday { get; set; }
        public String minutesContingent { get; set; }
        public String freeblock { get; set; }
        public String freeblock24 { get; set; }
    }

}
