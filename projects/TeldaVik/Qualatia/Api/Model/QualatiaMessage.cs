/*
 * Message model filled from the msg/list reply. LoadMessages also stores each raw JSON entry in
 * the inherited jobject.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;

namespace TeldaVik.Qualatia.Api.Model
{
    public class JpmMessage : BaseEntity
    {
        /// <summary>
        /// Read and written as the enum member's name rather than its number, so an unknown name
        /// fails deserialization.
        /// </summary>
        [JsonProperty("messageType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public MessageType Type { get; set; }
        [JsonProperty("messageText")]
        public String messageText { get; set; }
        [JsonProperty("subject")]
        public String subject { get; set; }
        [JsonProperty("sideOrigin")]
        public String sideOrigin { get; set; }
        [JsonProperty("senderUuid")]
        public String senderUuid { get; set; }
        [JsonProperty("senderName")]
        public String senderName { get; set; }
        [JsonProperty("timestamp")]
        public String timestamp { get; set; }
        [JsonProperty("expiration")]
        public String expiration { get; set; }

        /// <summary>
        /// The two extra values use snake_case keys, unlike the other members.
        /// </summary>
        [JsonProperty("extra_param_1")]
        public String ExtraParam1 { get; set; }
        [JsonProperty("extra_param_2")]
        public String ExtraParam2 { get; set; }
    }

}
