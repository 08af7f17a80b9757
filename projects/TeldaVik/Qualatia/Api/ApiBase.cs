/*
 * Wraps a set of JSON-over-HTTP sync endpoints for the device. Each SyncClient method builds a
 * request object and posts it (the download instead issues a GET) to a path resolved by the
 * inherited apiPath, then parses the reply with Newtonsoft.Json. Most boolean calls go through
 * BaseClient.ApiCallWrapperJson, which counts a reply as success only when its "Ack" field reads
 * "ok". The list-returning calls repeat that parse inline and turn each element of the "result"
 * array into a model object. Parse failures come back as false or an empty list rather than being
 * thrown. JpmApiConfiguration carries the server, base path and device credentials passed to the
 * inherited client base.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.IO;
using System.Text;
using TeldaVik.Qualatia.Api.Model;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Serialization.Json;
using System.Security.Cryptography;

namespace TeldaVik.Qualatia.Api
{
    //---------------------------- base -------------------------------------------------------
    public class ApiResponse
    {
        public bool success { get; set; }
        public ErrorCodeType code { get; set; }

        /// <summary>
        /// A successful response prints just "OK". A failed one prints "NOK", info and message,
        /// each on its own line; for example info "timeout" and message "retry later" give three
        /// lines: NOK, timeout, retry later.
        /// </summary>
        public override string ToString()
        {
            if (success)
                return "OK";

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("NOK");
            sb.AppendLine(info);
            sb.AppendLine(message);

            return sb.ToString();
        }


        public string message { get; set; } = "";

        public string info { get; set; } = "";

        public string recoveredId { get; set; } = "";

    } //class ApiResponse

    public static class ApiExt
    {
        /// <summary>
        /// Only ApiReturnCode.True maps to true; every other enum value, including any unnamed
        /// numeric value, maps to false.
        /// </summary>
        public static bool asBool(this ApiReturnCode value)
        {
            if (value == ApiReturnCode.True)
                return true;
            else
                return false;
        }
    }

    public class BaseClient : ApiClient
    {
        public BaseClient(JpmApiConfiguration config) : base(config)
        {
        }

        /// <summary>
        /// Wired into each parse's JsonSerializerSettings.Error. Setting Handled tells
        /// Newtonsoft.Json to skip the failing member instead of throwing, so such errors do not
        /// propagate out of DeserializeObject.
        /// </summary>
        public void HandleDeserializationError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs errorArgs)
        {
            var currentError = errorArgs.ErrorContext.Error.Message;
            errorArgs.ErrorContext.Handled = true;
        }

        /// <summary>
        /// Posts req as a JSON body to the resolved endpoint and returns true only when the reply
        /// parses to a JSON object whose "Ack" is "ok". Each of these returns false: a zero content
        /// length, a reply that is not an object, any other Ack, or an exception while reading. A
        /// missing "Ack" key is one such exception, because indexing yields null and ToString then
        /// throws. For example, {"Ack":"ok"} gives true and {"Ack":"fail","errors":[]} gives false.
        /// </summary>
        protected bool ApiCallWrapperJson(JsonObject req, string epPath)
        {
            bool success = false;
            var ep = apiPath(epPath);
            var body = req.ToString();
            var client = getValidClient(false);
            var request = new RestRequest(ep, Method.POST);
            // Asks for the JSON:API media type in the reply.
            request.AddHeader("accept", "application/vnd.api+json");
            // With ParameterType.RequestBody, RestSharp uses the first argument as the content
            // type, so the serialized object goes out as an application/json body.
            request.AddParameter("application/json", body, ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            // An explicitly empty reply is treated as failure without attempting to parse it.
            if (response.ContentLength == 0)
                return success;

            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.Error += HandleDeserializationError;

                // The "as JObject" cast turns a top-level array or scalar reply into null, which
                // the next check treats as failure.
                JObject obj = JsonConvert.DeserializeObject(response.Content, settings) as JObject;
                if (null == obj)
                    return success;

                string ack = obj["Ack"].ToString();
                if (ack != "ok")
                {
                    string err = obj["errors"].ToString();
                    return success; // false
                }

                success = true;
            }
            catch (Exception e)
            {
                // Only the exception message reaches the console; the caller just sees false.
                Console.WriteLine(e.Message);
                return success;
            }

            return success;
        } //ApiCallWrapperJson
    } //class BaseClient

    public class JpmApiConfiguration
    {
        /// <summary>
        /// Only a null argument triggers a default, so an empty string passed for server or apiBase
        /// is kept as given.
        /// </summary>
        public JpmApiConfiguration(string server = null, string apiBase = null, string apiNamespace = null)
        {
            if (null == server)
                server = System.Configuration.ConfigurationManager.AppSettings["ParentPortalServer"] ?? "https://api.sync-service.example";

            if (null == apiBase)
                apiBase = "api";

            this.server = server;
            this.apiBase = apiBase;
            // Certificate checking starts enabled; a caller has to clear the field explicitly to
            // change it.
            this.checkSSLCerts = true;
        }

        public string server;
        public string apiBase;
        /// <summary>
        /// Not set by the constructor; callers such as the service singletons fill the device UUID
        /// and secret after construction.
        /// </summary>
        public string deviceUuid { get; set; }
        public string secret { get; set; }
        public bool checkSSLCerts;

    } //class JpmApiConfiguration

    //---------------------------- sync -------------------------------------------------------


    public class SyncClient : BaseClient
    {
        #region Consts
        /// <summary>
        /// Base64 text split with Environment.NewLine. EncryptPassword decodes it and imports it as
        /// a CryptoAPI key blob; Convert.FromBase64String skips the embedded whitespace, so the
        /// line breaks do not affect the decoded bytes.
        /// </summary>
        static string PubKey = "BgIAAACkAABSU0ExAAgAAAEAAQBvNzGIblNalXR3QcxkII50LLay81gJLup0K1UK" + Environment.NewLine +
                               "HCS7KcW8fHFG2w/II4o7Il7HVBciqU7QgApxA7kqaIFqxcAU+wpHzm5V4PzUk06V" + Environment.NewLine +
                               "JFSqShQs7+ry3nBMhbtxQqqoRoTwPaP7aUwgf2bqo8cwEl54XqwxuCpC8iGKYYGx" + Environment.NewLine +
                               "ZPDGIwAxtJ9TYcpvE7PIGZ0JXx6cxe9Kvcws/54BcQSv8OuAcydtjTogFhZSLcZ3" + Environment.NewLine +
                               "gbiSpF5DEfgYsqy+isRn0kSGH04ezC2vJGrhDldK9AktGaHNalalRyeVZpyc0auZ" + Environment.NewLine +
                               "m+MQQ8q/xCLL836OHCB0qEmBUK7MrsthgzQj+Z9DzsuVQATA";
        #endregion
        public SyncClient(JpmApiConfiguration config) : base(config)
        {
        }

        /// <summary>
        /// Builds a new RSA provider on every call, loads PubKey into it, and encrypts the UTF-8
        /// bytes of password with OAEP padding (the true argument). The ciphertext is returned as
        /// Base64. OAEP limits plaintext length by key size, and a null password makes GetBytes
        /// throw; neither case is caught here.
        /// </summary>
        public string EncryptPassword(string password)
        {
            var rsa = new RSACryptoServiceProvider();
            byte[] pk = Convert.FromBase64String(PubKey);
            rsa.ImportCspBlob(pk);
            var passwordBytes = Encoding.UTF8.GetBytes(password); //converting string to bytes
            return Convert.ToBase64String(rsa.Encrypt(passwordBytes, true));
        }

        /// <summary>
        /// The password is encrypted before the wrapper runs, so an encryption exception escapes to
        /// the caller instead of becoming false. The request also carries a fixed client code,
        /// version "1.0", and the current UTC time as Unix seconds.
        /// </summary>
        public bool SendPasswordMigration(string uuidChild, string password)
        {
            const string jspCode = "jp-net-win";
            JsonObject req = new JsonObject();
            req.Add("JspCode", jspCode);
            req.Add("Version", "1.0");
            req.Add("Timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            req.Add("Uuid", uuidChild);
            req.Add("Password", EncryptPassword(password));
            return ApiCallWrapperJson(req, "sync/migratePassword");

        }

        /// <summary>
        /// Posts the child, device and contingent identifiers; true only on an "ok"
        /// acknowledgement.
        /// </summary>
        public bool ConsumedContingent(string uuidChild, string uuidDevice, string contingent)
        {
            JsonObject req = new JsonObject();
            req.Add("ChildUuid", uuidChild);
            req.Add("DeviceUuid", uuidDevice);
            req.Add("Contingent", contingent);
            return ApiCallWrapperJson(req, "sync/consumed-contingent");
        }
        /// <summary>
        /// Follows the same request and parse path as ApiCallWrapperJson but returns the parsed
        /// entries; on a non-ok Ack it reads "message" rather than "errors". The result is an empty
        /// list on any failure. If an element of "result" is not an object, the cast throws, and
        /// the entries already added are returned.
        /// </summary>
        public List<JpmRedemption> FetchRedemptionInfo(string uuidChild, string uuidDevice)
        {
            var ep = apiPath("sync/fetch-redemption-info");
            List<JpmRedemption> redemptions = new List<JpmRedemption>();

            JsonObject req = new JsonObject();
            req.Add("ChildUuid", uuidChild);
            req.Add("DeviceUuid", uuidDevice);

            var client = getValidClient();
            var request = new RestRequest(ep, Method.POST);
            request.AddHeader("accept", "application/vnd.api+json");
            request.AddParameter("application/json", req.ToString(), ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            if (response.ContentLength == 0)
                return redemptions;

            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.Error += HandleDeserializationError;

                JObject obj = JsonConvert.DeserializeObject(response.Content, settings) as JObject;
                if (null == obj)
                    return redemptions;

                string ack = obj["Ack"].ToString();
                if (ack != "ok")
                {
                    string err = obj["message"].ToString();
                    return redemptions; // false
                }

                // A reply acknowledged "ok" but lacking a "result" array still yields an empty
                // list.
                JArray resConfig = obj["result"] as JArray;
                if (null != resConfig)
                {
                    foreach (JObject res in resConfig)
                    {
                        JpmRedemption redemption = res.ToObject<JpmRedemption>();
                        redemptions.Add(redemption);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return redemptions;
            }

            return redemptions;
        } //FetchRedemptionInfo

        /// <summary>
        /// Same shape as StartTrackingChild, plus the operation string, posted to its own endpoint.
        /// </summary>
        public bool InformRedemptionTime(string uuidChild, string uuidDevice, string contingent, string operation)
        {
            JsonObject req = new JsonObject();
            req.Add("ChildUuid", uuidChild);
            req.Add("DeviceUuid", uuidDevice);
            req.Add("Contingent", contingent);
            req.Add("Operation", operation);
            return ApiCallWrapperJson(req, "sync/inform-redemption-time");
        }

        /// <summary>
        /// StartTrackingChild and StopTrackingChild send identical bodies and differ only in the
        /// endpoint path.
        /// </summary>
        public bool StartTrackingChild(string uuidChild, string uuidDevice, string contingent)
        {
            JsonObject req = new JsonObject();
            req.Add("ChildUuid", uuidChild);
            req.Add("DeviceUuid", uuidDevice);
            req.Add("Contingent", contingent);
            return ApiCallWrapperJson(req, "sync/start-tracking-child");
        }

        public bool StopTrackingChild(string uuidChild, string uuidDevice, string contingent)
        {
            JsonObject req = new JsonObject();
            req.Add("ChildUuid", uuidChild);
            req.Add("DeviceUuid", uuidDevice);
            req.Add("Contingent", contingent);
            return ApiCallWrapperJson(req, "sync/stop-tracking-child");
        }

        /// <summary>
        /// Unlike the other parsers this one does not check "Ack"; any object reply with a "result"
        /// array yields messages. ChatroomUuid is added only when non-empty, and the "control"
        /// filter is always sent. The list is empty when nothing parses.
        /// </summary>
        public List<JpmMessage> FetchControlMessages(string uuidChatroom=null)
        {

            List<JpmMessage> messages = new List<JpmMessage>();

            JsonObject req = new JsonObject();
            if (!String.IsNullOrEmpty(uuidChatroom))
                req.Add("ChatroomUuid", uuidChatroom);
            req.Add("Filter", "control");

            var ep = apiPath("sync/fetchMessages");
            var body = req.ToString();
            var client = getValidClient();
            var request = new RestRequest(ep, Method.POST);
            request.AddHeader("accept", "application/vnd.api+json");
            request.AddParameter("application/json", body, ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            if (response.ContentLength == 0)
                return messages;

            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.Error += HandleDeserializationError;

                JObject obj = JsonConvert.DeserializeObject(response.Content, settings) as JObject;
                if (null == obj)
                    return messages;

                JArray resConfig = obj["result"] as JArray;
                if (null != resConfig)
                {
                    foreach (JObject res in resConfig)
                    {
                        JpmMessage msg = res.ToObject<JpmMessage>();
                        // Attaches the raw JSON element to the deserialized message, so the
                        // untyped source stays available alongside the model.
                        msg.jobject = res;
                        messages.Add(msg);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return messages;
            }

            return messages;
        } //FetchControlMessages

        /// <summary>
        /// Sends whatever pm.JpmSaveConfiguration returns, as-is, as the application/json body,
        /// without wrapping it in a JsonObject. Returns true only when the reply's Ack is "ok"; an
        /// empty, unparsable or non-object reply gives false.
        /// </summary>
        public bool UploadSync(Profile.ProfileManager pm)
        {
            bool success = false;

            var config = pm.JpmSaveConfiguration();

            var ep = apiPath("sync/upload");
            var client = getValidClient();
            var request = new RestRequest(ep, Method.POST);
            request.AddHeader("accept", "application/vnd.api+json");
            request.AddParameter("application/json", config, ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            if (response.ContentLength == 0)
                return success;

            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.Error += HandleDeserializationError;

                JObject obj = JsonConvert.DeserializeObject(response.Content, settings) as JObject;
                if (null == obj)
                    return success;

                string ack = obj["Ack"].ToString();
                if (ack == "ok")
                    success = true;
                else
                    success = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return success;
            }

            return success;
        } //UploadSync

        /// <summary>
        /// Issues a GET that carries only the accept header, then parses like FetchRedemptionInfo.
        /// Each resulting JpmConfiguration keeps its raw JSON element in jobject.
        /// </summary>
        public List<JpmConfiguration> DownloadSync(Profile.ProfileManager pm)
        {
            var ep = apiPath("sync/download");
            List<JpmConfiguration> configurations = new List<JpmConfiguration>();

            JsonObject reqBody = new JsonObject();
            reqBody.Add("JspCode", "jpnet");
            reqBody.Add("Details", "full");
            reqBody.Add("Filter", false);
            
            var client = getValidClient();
            var request = new RestRequest(ep, Method.GET);
            request.AddHeader("accept", "application/vnd.api+json");
            IRestResponse response = client.Execute(request);
            if (response.ContentLength == 0)
                return configurations;

            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.Error += HandleDeserializationError;

                JObject obj = JsonConvert.DeserializeObject(response.Content, settings) as JObject;
                if (null == obj)
                    return configurations;

                string ack = obj["Ack"].ToString();
                if (ack != "ok")
                {
                    string message = obj["message"].ToString();
                    return configurations; // false
                }

                JArray resConfig = obj["result"] as JArray;
                if (null != resConfig)
                {
                    foreach (JObject res in resConfig)
                    {
                        JpmConfiguration configuration = res.ToObject<JpmConfiguration>();
                        configuration.jobject = res;
                        configurations.Add(configuration);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return configurations;
            }

            return configurations;
        } //DownloadSync


        /// <summary>
        /// Sends only the device UUID; true only on an "ok" acknowledgement.
        /// </summary>
        public bool Disconnect(string uuidDevice)
        {
            JsonObject req = new JsonObject();
            req.Add("DeviceUuid", uuidDevice);
            return ApiCallWrapperJson(req, "sync/disconnect");

        }

    } //class SyncClient



}
