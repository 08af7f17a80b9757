/*
 * Base for API models that keep their raw JSON object and can write themselves as a request body.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;

namespace TeldaVik.Qualatia.Api.Model
{
    public class BaseEntity
    {
        public JObject jobject { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public JObject jattributes { get { return jobject; } }

        /// <summary>
        /// Serializes the whole object, raw jobject included, into the request body. Members at
        /// their default value are left out unless another DefaultValueHandling is passed. Always
        /// returns true.
        /// </summary>
        public bool AddToRequest(RestRequest request, DefaultValueHandling defaultHandling = DefaultValueHandling.Ignore, String contentType = "application/json")
        {
            String serialized = JsonConvert.SerializeObject(this, Formatting.None,
                new JsonSerializerSettings { DefaultValueHandling = defaultHandling });

            RequestBody requestbody = new RequestBody(contentType, "",serialized);
            request.Body = requestbody;
            return true;
        }
    }
}
