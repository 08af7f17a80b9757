/*
 * Per-domain rule; applyToProfile passes access and onlySafeSearch through Boolean.Parse.
 */
using Newtonsoft.Json;
using System;

namespace TeldaVik.Qualatia.Api.Model
{
    public class QualatiaDomainRestriction
    {
        public String name { get; set; }
        public String access { get; set; }
        public String onlySafeSearch { get; set; }

    }

}
