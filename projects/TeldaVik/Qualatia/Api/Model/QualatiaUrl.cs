/*
 * Single url value; getMessengerUrl reads it from each result entry.
 */
using Newtonsoft.Json;
using System;

namespace TeldaVik.Qualatia.Api.Model
{
    public class QualatiaUrl
    {
        [JsonProperty("url")]
        public String url;

    }

}
