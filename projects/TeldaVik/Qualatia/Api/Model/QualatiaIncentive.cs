/*
 * Incentive record held as public string fields, each mapped to a JSON key of the same name. No
 * value is converted to a number or boolean here.
 */
using Newtonsoft.Json;
using System;

namespace TeldaVik.Qualatia.Api.Model
{
    public class QualatiaIncentive
    {
        [JsonProperty("display")]
        public String display;

        [JsonProperty("referenceUuid")]
        public String referenceUuid;
        [JsonProperty("referenceType")]
        public String referenceType;

        [JsonProperty("needMediaProof")]
        public String needMediaProof;
        [JsonProperty("contingentIncentive")]
        public String contingentIncentive;

    }

}
