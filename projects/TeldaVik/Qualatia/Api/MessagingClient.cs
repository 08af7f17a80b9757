/*
 * Wraps the messaging endpoints. Each method builds a URL with apiPath, gets an authenticated
 * client from getValidClient, runs one synchronous request and turns the reply into a plain
 * result. The two GET methods read a "result" array from the JSON reply. The two POST methods send
 * a JSON body and return the string "ok" on success, otherwise the raw reply or an error message.
 * Failures come back as return values; the only exceptions that escape are those thrown by
 * getValidClient before the request.
 */
using TeldaVik.Qualatia.Api.Model;
using TeldaVik.Qualatia.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;

namespace TeldaVik.Qualatia.Api
{
    public class MessagingClient : BaseClient
    {
        public MessagingClient(JpmApiConfiguration config) : base(config)
        {
        }


        /// <summary>
        /// Returns the url of the last entry in "result", so with several entries the earlier ones
        /// are overwritten. Returns an empty string for a zero-length body, a non-object reply, a
        /// missing "result" or any exception.
        /// </summary>
        public String getMessengerUrl(String uuidChild)
        {
            String url = apiPath("msg/getMessengerUrl")+"?ChildUuid="+uuidChild;
            String replystr = "";
            var client = getValidClient();
            var request = new RestRequest(url, Method.GET);
            request.AddHeader("accept", "application/vnd.api+json");
            var response = client.Execute(request);
            if (response.ContentLength == 0)
            {
                return replystr;
            }
            try
            {
                var deserializerSettings = new JsonSerializerSettings();
                deserializerSettings.Error = HandleDeserializationError;
                var replyobject = JsonConvert.DeserializeObject(response.Content, deserializerSettings) as JObject;
                if (replyobject == null)
                {
                    return replystr;
                }
                // If "result" exists but is not an array, the cast throws and the catch returns
                // the current value.
                JArray result = (JArray)replyobject["result"];
                if (result != null)
                {
                    foreach (JObject m in result)
                    {
                        replystr = m.ToObject<QualatiaUrl>().url;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return replystr;
            }
            return replystr;
        }

        /// <summary>
        /// Returns an empty list for a zero-length body or a reply without "result". Returns null
        /// when the reply is not a JSON object or parsing fails, so callers must handle both cases.
        /// </summary>
        public List<JpmMessage> LoadMessages()
        {
            String url = apiPath("msg/list");
            List<JpmMessage> messagesList = new List<JpmMessage>();
            var client = getValidClient();
            var request = new RestRequest(url, Method.GET);
            request.AddHeader("accept", "application/vnd.api+json");
            var response = client.Execute(request);
            if (response.ContentLength == 0)
            {
                return messagesList;
            }
            try
            {
                var deserializerSettings = new JsonSerializerSettings();
                deserializerSettings.Error = HandleDeserializationError;
                var replyobject = JsonConvert.DeserializeObject(response.Content, deserializerSettings) as JObject;
                if (replyobject == null)
                {
                    return null;
                }
                JArray result = (JArray)replyobject["result"];
                if (result != null)
                {
                    foreach(JObject m in result)
                    {
                        JpmMessage msg = m.ToObject<JpmMessage>();
                        // Keeps the raw JSON entry on the message, which BaseEntity exposes again
                        // as jattributes.
                        msg.jobject = m;
                        messagesList.Add(msg);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
            return messagesList;
        }

        /// <summary>
        /// Returns "ok" when the reply's Ack is "ok", otherwise the whole reply body. Returns the
        /// exception text when the body is not JSON.
        /// </summary>
        public string SendMessage(string senderUser, string senderUuid, string subject, string message, string filepath = null)
        {
            // apiPath trims the leading slash, so this resolves the same as "sync/sendMessage".
            String url = apiPath("/sync/sendMessage");
            var client = getValidClient(false);

            // request
            IRestRequest request = new RestRequest(url, Method.POST);

            // payload json
            var data = new SendMessageData();
            data.ChildUuid = senderUuid;
            data.DeviceUuid = _config.deviceUuid;
            // SenderOrigin and Type are fixed for every message sent through this method.
            data.SenderOrigin = "child";
            data.SenderName = senderUser;
            data.Subject = subject;
            data.Body = message;
            data.Type = "1";

            string jsonSerialized = JsonConvert.SerializeObject(data);
            request.AddParameter("application/json", jsonSerialized, ParameterType.RequestBody); 

            // optional file
            if (filepath != null && filepath.Length > 0)
            {
                // The file is attached under the form name "qualatia_file_upload", and only for a
                // non-empty path.
                request.AddFile("qualatia_file_upload", filepath);
            }


            var response = client.Execute(request);
            try
            {
                var replyJson = JObject.Parse(response.Content);
                if (replyJson != null && replyJson["Ack"]!=null && replyJson["Ack"].ToString() == "ok")
                {
                    return "ok";
                } else
                {
                    return response.Content;
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Same request and reply handling as SendMessage, posting the child, device, sender name
        /// and requested URL.
        /// </summary>
        public string RequestWhitelisting(string senderUuid, string senderName, string url)
        {
            String apiurl = apiPath("/sync/request-whitelisting");
            var client = getValidClient(false);

            // request
            IRestRequest request = new RestRequest(apiurl, Method.POST);

            // payload json
            var data = new RequestWhitelistingData();
            data.ChildUuid = senderUuid;
            data.DeviceUuid = _config.deviceUuid;
            data.SenderName = senderName;
            data.Url = url;

            string jsonSerialized = JsonConvert.SerializeObject(data);
            request.AddParameter("application/json", jsonSerialized, ParameterType.RequestBody);

            var response = client.Execute(request);
            try
            {
                var replyJson = JObject.Parse(response.Content);
                if (replyJson != null && replyJson["Ack"] != null && replyJson["Ack"].ToString() == "ok")
                {
                    return "ok";
                }
                else
                {
                    return response.Content;
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Serialized with the property names as JSON keys. SendMessage never sets Filename, so it
        /// goes out as null.
        /// </summary>
        public class SendMessageData
        {
            public String Subject { get; set; }
            public String Body { get; set; }
            public String SenderOrigin { get; set; }
            public String ChildUuid { get; set; }
            public String DeviceUuid { get; set; }
            public String Filename { get; set; }
            public String SenderName { get; set; }
            public String Type { get; set; }
        }

        /// <summary>
        /// JSON body for RequestWhitelisting, keyed by its property names.
        /// </summary>
        public class RequestWhitelistingData
        {
            public String Url { get; set; }
            public String ChildUuid { get; set; }
            public String DeviceUuid { get; set; }
            public String SenderName { get; set; }
        }
    }
}
