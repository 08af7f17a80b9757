/*
 * Incentive balance pair kept as strings, read from the keys incentContAvail and incentContReserv.
 */
using Newtonsoft.Json;
using System;

namespace TeldaVik.Qualatia.Api.Model
{
    public class JpmRedemption
    {
        [JsonProperty("incentContAvail")]
        public String incentiveContingentAvailiable;

        [JsonProperty("incentContReserv")]
        public String incentiveContingentReserved;

    }

}
