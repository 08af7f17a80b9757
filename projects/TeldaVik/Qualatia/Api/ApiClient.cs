/*
 * Base client for the service's REST API. It joins the configured server, API base and endpoint
 * into request URLs, and hands out RestClient instances that carry a bearer token in their
 * Authorization header. The token is fetched lazily: getValidClient calls fetchToken only while
 * _auth_token holds the marker "INVALID" or a positive expiry time has passed. ForgetToken sets
 * that marker again, so the next getValidClient call fetches a new token. When useLogSB is
 * switched on, log appends to an in-memory StringBuilder whose text apiLog returns.
 */
using TeldaVik.Profile;
using TeldaVik.Utils.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Reflection;
using System.Text;
using System.Linq;
using static TeldaVik.Qualatia.Api.ApiClient;
using TeldaVik.Qualatia.Api.Model;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace TeldaVik.Qualatia.Api
{
    /// <summary>
    /// A class for api call response codes used internally in this library
    /// </summary>
    [System.Serializable]
    public enum ApiReturnCode { False = 0, True = 1, UpdateRetryInsert = 2, DuplicateSku = 3, Undefined = 999 };

    /// <summary>
    /// Event arguments for the log event
    /// </summary>
    public class LoggingEventArgs : EventArgs
    {
        /// <summary>
        /// Constructs a new LoggingEventArgs object.
        /// </summary>
        public LoggingEventArgs() { }
    }

    /// <summary>
    /// A general purpose Api Client for the TeldaVik API.
    /// </summary>
    public class ApiClient
    {
        /// <summary>
        /// Connection settings; server, apiBase, deviceUuid and secret are read from it when
        /// building URLs and requesting a token.
        /// </summary>
        protected JpmApiConfiguration _config;
        private RestClient _client;
        // internal Rest-Client Objects	

        protected string _auth_token;
        /// <summary>
        /// Unix time in seconds after which the token counts as expired; 0 turns the expiry check
        /// in getValidClient off.
        /// </summary>
        private long _auth_token_expiration;

        /// <summary>
        /// Non-null only while useLogSB is true; log writes here and apiLog reads it.
        /// </summary>
        protected System.Text.StringBuilder _logSB;

        public bool log_mode;

        protected String client_id { get; set; }
        protected String client_secret { get; set; }

        public JpmApiConfiguration apiConfig { get { return _config; } }

        /// <summary>
        /// Drops the current token, so the next getValidClient call without tokenLess requests a
        /// new one.
        /// </summary>
        public void ForgetToken()
        {
            _auth_token_expiration = 0;
            _auth_token = "INVALID";
        }

        /// <summary>
        /// Starts with no token; nothing is fetched until getValidClient is first called.
        /// </summary>
        public ApiClient(JpmApiConfiguration config)
        {
            _config = config;
            _auth_token = "INVALID";
            _auth_token_expiration = 0;
        }

        /// <summary>
        /// Slashes are trimmed from both ends of server and endpoint but not from apiBase. For
        /// example, server "srv/", apiBase "api" and endpoint "/msg/list" give "srv/api/msg/list",
        /// and an extraUrlPostfix "7" gives "srv/api/msg/list/7".
        /// </summary>
        protected String apiPath(String endpoint, String extraUrlPostfix = "", String v="")
        {
            String url = "";
            url = _config.server.Trim('/') + "/" + _config.apiBase+"/" + endpoint.Trim('/');
            if (extraUrlPostfix.Length > 0) {
                url = url + "/" + extraUrlPostfix;
            }
            
            return url;
        }

        public String LanguageId { get; set; }
        public String LanguageName { get; set; }
        public bool useTranslation { get; set; }

        public bool isUUID(String idMaybeGuid)
        {
            Guid guid;
            if (Guid.TryParse(idMaybeGuid, out guid))
            {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Returns a new RestClient for the configured server on every call. It first sets the
        /// process-wide ServicePointManager.SecurityProtocol to TLS 1.0, 1.1 and 1.2, which affects
        /// every connection in the process. With tokenLess the client comes back without token
        /// handling or an Authorization header.
        /// </summary>
        protected RestClient getValidClient(bool tokenLess = false)
        {
            // Fix System.Security.Authentication.AuthenticationException: 
            // Authentication failed because the remote party sent a TLS alert: 'ProtocolVersion'.
           System.Net.ServicePointManager.SecurityProtocol =
               SecurityProtocolType.Tls | 
               SecurityProtocolType.Tls11 | 
               SecurityProtocolType.Tls12; // check always: https://msdn.microsoft.com/en-us/library/system.net.securityprotocoltype(v=vs.110).aspx
                                           // default: SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                                           // see also: https://www.bounca.org/tutorials/force_tls_1_2_with_c_sharp.html


            _client = null;
            if (_client == null)
            {
                _client = new RestClient(_config.server); 
            }

            if (tokenLess)
                return _client;

            //check if token is valid and fetch new if needed
            bool getNewToken = false;
            // The literal "INVALID" marks a missing token. The constructor, ForgetToken and the
            // start of fetchToken all set it.
            if (_auth_token == "INVALID")
            {
                getNewToken = true;
            } else
            {
                // An expiry of 0 or less keeps the token until ForgetToken or a failed fetch.
                // Otherwise the token is refreshed once the current Unix second reaches the stored
                // value.
                if (_auth_token_expiration > 0)
                {
                    long now = new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds();
                    if (_auth_token_expiration != 0 && now >= _auth_token_expiration)
                    {
                        getNewToken = true;
                    }
                }
            }

            // fetchToken throws on a non-OK HTTP status itself. This exception covers its false
            // return, which comes from a missing "ok" acknowledgement or an unreadable reply.
            if (getNewToken && !fetchToken())
                throw new ApiException("Could not fetch token");

            // Also stored in the public AuthHeader property, which then holds the value last sent.
            AuthHeader = "Bearer " + _auth_token;

            _client.AddDefaultHeader("Authorization", AuthHeader);

            return _client;
        }

        public String AuthHeader { get; set; }

        /// <summary>
        /// Posts the configured device uuid and secret to auth/get-token with its own RestClient
        /// and stores the returned token. Returns true only for an OK status with Ack "ok". Any
        /// other HTTP status throws ApiException, with a separate message for 401.
        /// </summary>
        protected bool fetchToken()
        {
            RestClient client = new RestClient(_config.server);

            // Read token from server
            var request = new RestRequest(apiPath( "auth/get-token"), Method.POST); // httppost
            FetchTokenRequest bodyObject = new FetchTokenRequest()
            {
                DeviceUuid = _config.deviceUuid,
                Secret = _config.secret,
                Type = "de",
                JspCode = "jpnet",
                AppId = "jpnet-win-9"
            }; 
            request.AddJsonBody(bodyObject, "application/json"); // this will be seryzlied automatically
            
            request.AddHeader("User-Agent", "DorneVex");

            // Cleared before the request, so any failure or exception leaves getValidClient seeing
            // no valid token.
            _auth_token = "INVALID";
            var response = client.Execute(request) as RestResponse;
            FetchTokenResponse reply = null;
            string replyContent = response.Content;

            if (response.StatusCode != HttpStatusCode.OK)
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new ApiException("JpMan :: Server responds :: Unauthorized");
                }
                throw new ApiException("JpMan :: Server responds :: "+response.StatusCode.ToString());
            }

            try
            {
                // An empty body deserializes to null and an invalid one throws; both end in the
                // catch and return false.
                reply = JsonConvert.DeserializeObject<FetchTokenResponse>(replyContent);
                if (reply.Ack == "ok")
                {
                    _auth_token = reply.token;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// JSON body of the token request, keyed by the JsonProperty names; fetchToken leaves DevId
        /// unset.
        /// </summary>
        internal class FetchTokenRequest
        {

            [JsonProperty("Secret")]
            public String Secret { get; set; }

            [JsonProperty("Type")]
            public String Type { get; set; }

            [JsonProperty("AppId")]
            public String AppId { get; set; }
            [JsonProperty("DevId")]
            public String DevId { get; set; }

            [JsonProperty("JspCode")]
            public String JspCode { get; set; }

            [JsonProperty("DeviceUuid")]
            public String DeviceUuid { get; set; }

        }

        internal class FetchTokenResponse
        {
            public String Ack { get; set; }
            public String token { get; set; }
        }

        /// <summary>
        /// Logged text so far, or an empty string while logging is off.
        /// </summary>
        public string apiLog
        {
            get
            {
                if (_logSB != null) {
                    return _logSB.ToString();
                } 
                return "";
            }
        }

        /// <summary>
        /// Turning logging on creates a new empty buffer and discards earlier text; turning it off
        /// drops the buffer. In both cases log_mode follows the new value.
        /// </summary>
        public bool useLogSB
        {
            get
            {
                return (_logSB != null);
            }
            set
            {
                if (value)
                {
                    _logSB = new StringBuilder();
                }
                else
                {
                    _logSB = null;
                }

                log_mode = value;
            }
        }

        /// <summary>
        /// Write-only switch that uses reflection to set the private useUnsafeHeaderParsing field
        /// on the framework's internal System.Net settings instance. Each lookup silently stops if
        /// the assembly, type, static Section property or field is not found, so a set can have no
        /// effect and raise no error.
        /// </summary>
        public bool AllowUnsafeHeaderParsing
        {
            set
            {
                //Get the assembly that contains the internal class
                Assembly aNetAssembly = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
                if (aNetAssembly != null)
                {
                    //Use the assembly in order to get the internal type for the internal class
                    Type aSettingsType = aNetAssembly.GetType("System.Net.Configuration.SettingsSectionInternal");
                    if (aSettingsType != null)
                    {
                        //Use the internal static property to get an instance of the internal settings class.
                        //If the static instance isn't created allready the property will create it for us.
                        object anInstance = aSettingsType.InvokeMember("Section",
                          BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[] { });

                        if (anInstance != null)
                        {
                            //Locate the private bool field that tells the framework is unsafe header parsing should be allowed or not
                            FieldInfo aUseUnsafeHeaderParsing = aSettingsType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
                            if (aUseUnsafeHeaderParsing != null)
                            {
                                aUseUnsafeHeaderParsing.SetValue(anInstance, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends fileName and data as two lines while useLogSB is on; otherwise does nothing.
        /// </summary>
        protected void log(string fileName, string data, bool isError = false, string parameter = "")
        {
            if (useLogSB)
            {
                _logSB?.AppendLine(fileName);
                _logSB?.AppendLine(data);
                return;
            }
        }
    }
}
