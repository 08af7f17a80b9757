/*
 * Asks a remote rating service whether a URL should be blocked and for which age, and caches each
 * answer per URL for the session. TestURL builds a query with a short MD5-derived token and
 * fetches JSON over HTTP. It maps the show, age and age-XML fields to a BlockReasonType and two
 * AgeXmlStatus markers, then stores them in a Cache registered with CacheSystem. The client is a
 * lazily created singleton, and getInstance also attaches its logger.
 */
using TeldaVik.Caching;
using TeldaVik.Utils.Http;
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using TeldaVik.Utils.Logging;
using System.Json;
namespace TeldaVik.TeldaVikAPI
{
    public class JpApiClient
    {
        /// <summary>
        /// Undefined means no marker was set; Unkown and ConfirmedNotMarked come from the service's
        /// "u" and "n" values, and the DefaultAge members come from its age numbers.
        /// </summary>
        public enum AgeXmlStatus
        {
            Undefined, Unkown, ConfirmedAvailiable, ConfirmedNotMarked, DefaultAge0, DefaultAge6, DefaultAge12, DefaultAge16, DefaultAge18, DefaultAge99
        }

        protected static JpApiClient _instance = null;


        /// <summary>
        /// Shared by all TestURL calls and keyed by the exact URL string passed in.
        /// </summary>
        protected Cache<ApiCacheItem> _apiCache = null;

        /// <summary>
        /// Used only when AppSettings has no RatingServiceUrl; the query string is appended right
        /// after its trailing question mark.
        /// </summary>
        protected const string apiBaseUrl = "https://api.ratingservice.example/json.php/?";

        protected JpApiClient()
        {            
            _apiCache = new Cache<ApiCacheItem>(Cache<ApiCacheItem>.ExpirationStrategy.SessionOnly);            
            CacheSystem.getInstance().registerCache(_apiCache);
        }
        
        public void clearCache()
        {
            // Drops every stored answer, so the next TestURL for any URL queries the service
            // again.
            _apiCache.clearCache();
        }
           

        public static JpApiClient getInstance()
        {
            if (_instance == null)
            {
                _instance = new JpApiClient();                
                // The logger is attached after construction, so code in the constructor runs with
                // log still null and the ?. calls skip logging.
                _instance.log = Logger.getInstance("TeldavikApi", "teldavik-api.log", null);
            }
            return _instance;
        }




        /// <summary>
        /// Default age sent when TestURL gets no age argument; if this is also null, the age
        /// parameter goes out with an empty value.
        /// </summary>
        public string age { get; set; }

        /// <summary>
        /// Returns the lowercase 32-character hex MD5 digest of the text, or an empty string for
        /// null or empty input. Bytes come from Encoding.Default, so non-ASCII text is hashed in
        /// the platform's default encoding.
        /// </summary>
        protected string md5(string TextToHash)
        {
            if ((TextToHash == null) || (TextToHash.Length == 0))
            {
                return string.Empty;
            }
            //1. MD5 Hash
            MD5 md5 = new MD5CryptoServiceProvider();
            //Get the bytes to hash.
            var bytes = System.Text.Encoding.Default.GetBytes(TextToHash);
            //Hash the bytes.
            var hashBytes = md5.ComputeHash(bytes);
            //Bytes to hex string.
            return BitConverter.ToString(hashBytes).Replace("-", string.Empty).ToLower();
        }

        protected Logger log { get; set; }
        /// <summary>
        /// When true, the request asks the service for both age-XML fields, which are the ones that
        /// set the markers.
        /// </summary>
        public bool AgeDeXmlApiFeature = true;
        /// <summary>
        /// Returns the block decision for urlString and reports the service's age-XML markers
        /// through the ref values. A cache hit returns the stored decision and markers without a
        /// request. Every caught failure yields BLOCK_REASON_TELDAVIKAPI_FORBIDDEN, which is cached
        /// like any other answer for the rest of the session.
        /// </summary>
        public BlockReasonType TestURL(ref AgeXmlStatus ageXmlStatusInOut, ref AgeXmlStatus ageDeXmlStatusInOut, string urlString, bool useOtf = false, int? age = null)
        {
            // The plain marker is reset before the cache check, while ageDeXmlStatusInOut keeps
            // the caller's value and becomes the fallback stored with a new answer.
            ageXmlStatusInOut = AgeXmlStatus.Undefined;
            log?.Info("Enter TestURL : " + urlString);
            if (_apiCache.containsKey(urlString))
            {
                log?.Info("TestURL cache-hit : " + urlString);
                // The stored item's data is the ApiCacheItem; both markers and the decision come
                // from it, whatever the caller passed in.
                var cachedValue = _apiCache.get(urlString).data;
                ageDeXmlStatusInOut = cachedValue.ageDeXmlStatus;
                ageXmlStatusInOut = cachedValue.ageXmlStatus;
                return cachedValue.blockingResult;
            }

            
            // This only stands until the try block runs: both branches of the decision and the
            // catch replace it.
            var returnValue = BlockReasonType.BLOCK_UNDEFINED;
            // The cache stores a BaseCacheItem wrapping an ApiCacheItem, whose own data field
            // holds the decision.
            var returnCacheItem = new BaseCacheItem<ApiCacheItem>();
            returnCacheItem.key = urlString;
            returnCacheItem.data = new ApiCacheItem();
            // Seeds the markers: the plain one is Undefined after the reset above, and the DE one
            // is the caller's incoming value. A response without the matching field leaves them as
            // seeded.
            returnCacheItem.data.ageDeXmlStatus = ageDeXmlStatusInOut;
            returnCacheItem.data.ageXmlStatus = ageXmlStatusInOut;
            
            var urlParameters = new Dictionary<string, string>();
            var secret = "YOUR_API_SECRET";


            var urlLengthString = urlString.Length.ToString();            
            // confirm is the 32-character hex digest followed by the URL length in digits, and the
            // token is its last 6 characters. For a 23-character URL that is the last 4 hex digits
            // plus "23"; for a 100-character URL, the last 3 plus "100".
            var confirm = md5(urlString + secret) + urlLengthString;
            var confirm6chars = confirm.Substring(confirm.Length - 6);
            // An explicit age argument wins over the age property.
            urlParameters["age"] = age.HasValue ? age.ToString() : this.age;            
            urlParameters["tok"] = confirm6chars;
            urlParameters["par"] = "jpwi";
            urlParameters["cou"] = "de";
            urlParameters["otf"] = useOtf ? "y" : "n";
            urlParameters["ops"] = "kssw";
            urlParameters["list"] = "all";


            if (AgeDeXmlApiFeature)
            {
                urlParameters["agedexml"] = "y";
                urlParameters["agexml"] = "y";
            }


            // This value is encoded here and again by the loop below, so a space reaches the
            // service first as + and then as %2B.
            urlParameters["url"] = System.Net.WebUtility.UrlEncode(urlString);
            var parameterList = new List<string>();
            foreach (var item in urlParameters)
            {
                // Every value, including tok and url, is URL-encoded; keys are sent as written.
                parameterList.Add(item.Key + "=" + System.Net.WebUtility.UrlEncode(item.Value));
            }
            var queryString = string.Join("&", parameterList);

            // A configured RatingServiceUrl replaces the built-in base, and no separator is added,
            // so the setting has to end the way the base does, with a question mark.
            var fullUrlString = (System.Configuration.ConfigurationManager.AppSettings["RatingServiceUrl"] ?? apiBaseUrl) + queryString;
            try
            {
                // .Result waits for the request; the third argument is 3200 with useOtf and 1200
                // without. A failed request throws, commonly wrapped in an AggregateException, and
                // ends in the catch below.
                var result = JpHttpClient.HttpGet(fullUrlString, "{}", useOtf ? 3200 : 1200).Result;
                // A response that is not a JSON object throws InvalidCastException here, which the
                // catch handles.
                JsonObject json = (JsonObject)JsonValue.Parse(result);
                
                JsonValue itemValue;

                // Missing keys keep these defaults: show, overrule and otf stay "0", and age stays
                // "-1".
                var show = "0";
                if (json.TryGetValue("show", out itemValue))
                {
                    // ToString of a JSON string includes its quotes, which Trim removes, while a
                    // JSON number such as 18 gives "18" directly, so both forms compare equal
                    // below.
                    show = itemValue.ToString().Trim(new[] { '\"' });
                }

                var overrule = "0";
                if (json.TryGetValue("overrule", out itemValue))
                {
                    overrule = itemValue.ToString().Trim(new[] { '\"' });
                }

                var ageString = "-1";
                if (json.TryGetValue("age", out itemValue))
                {
                    ageString = itemValue.ToString().Trim(new[] { '\"' });
                }
                
                var otf = "0";
                if (json.TryGetValue("otf", out itemValue))
                {
                    otf = itemValue.ToString().Trim(new[] { '\"' });
                }

                var ageDeInfo = "u"; //u for unkown n for no XML (doens't have one) 0 6 12 16 18 99
                if (json.TryGetValue("age-de-xml-default", out itemValue))
                {
                    // An unexpected value, such as a number outside this list, leaves the DE
                    // marker at its seeded value.
                    ageDeInfo = itemValue.ToString().Trim(new[] { '\"' });
                    if (ageDeInfo == "u")
                    {
                        returnCacheItem.data.ageDeXmlStatus = AgeXmlStatus.Unkown;
                    }
                    else if (ageDeInfo == "n")
                    {
                        returnCacheItem.data.ageDeXmlStatus = AgeXmlStatus.ConfirmedNotMarked;
                    }
                    else if (ageDeInfo == "0")
                    {
                        returnCacheItem.data.ageDeXmlStatus = AgeXmlStatus.DefaultAge0;
                    }
                    else if (ageDeInfo == "6")
                    {
                        returnCacheItem.data.ageDeXmlStatus = AgeXmlStatus.DefaultAge6;
                    }
                    else if (ageDeInfo == "12")
                    {
                        returnCacheItem.data.ageDeXmlStatus = AgeXmlStatus.DefaultAge12;
                    }
                    else if (ageDeInfo == "16")
                    {
                        returnCacheItem.data.ageDeXmlStatus = AgeXmlStatus.DefaultAge16;
                    }
                    else if (ageDeInfo == "18")
                    {
                        returnCacheItem.data.ageDeXmlStatus = AgeXmlStatus.DefaultAge18;
                    }
                    else if (ageDeInfo == "99")
                    {
                        returnCacheItem.data.ageDeXmlStatus = AgeXmlStatus.DefaultAge99;
                    }
                }

                var ageInfo = "u"; //u for unkown n for no XML (doens't have one) 0 6 12 16 18 99
                if (json.TryGetValue("age-xml-default", out itemValue))
                {
                    // Same mapping as above for the plain marker; an absent key or unmatched value
                    // keeps it Undefined.
                    ageInfo = itemValue.ToString().Trim(new[] { '\"' });
                    if (ageInfo == "u")
                    {
                        returnCacheItem.data.ageXmlStatus = AgeXmlStatus.Unkown;
                    }
                    else if (ageInfo == "n")
                    {
                        returnCacheItem.data.ageXmlStatus = AgeXmlStatus.ConfirmedNotMarked;
                    }
                    else if (ageInfo == "0")
                    {
                        returnCacheItem.data.ageXmlStatus = AgeXmlStatus.DefaultAge0;
                    }
                    else if (ageInfo == "6")
                    {
                        returnCacheItem.data.ageXmlStatus = AgeXmlStatus.DefaultAge6;
                    }
                    else if (ageInfo == "12")
                    {
                        returnCacheItem.data.ageXmlStatus = AgeXmlStatus.DefaultAge12;
                    }
                    else if (ageInfo == "16")
                    {
                        returnCacheItem.data.ageXmlStatus = AgeXmlStatus.DefaultAge16;
                    }
                    else if (ageInfo == "18")
                    {
                        returnCacheItem.data.ageXmlStatus = AgeXmlStatus.DefaultAge18;
                    }
                    else if (ageInfo == "99")
                    {
                        returnCacheItem.data.ageXmlStatus = AgeXmlStatus.DefaultAge99;
                    }
                }
                

                // Any show value other than "0" allows the page. Otherwise only ages 0, 6, 12, 16
                // and 18 give an age result. 99, -1, other numbers and non-numeric text give
                // FORBIDDEN, which is cached with the markers like any other answer.
                if (show == "0")
                {
                    if (overrule == "0")
                    {
                        if (ageString == "99")
                        {
                            returnValue = BlockReasonType.BLOCK_REASON_TELDAVIKAPI_FORBIDDEN;
                        }
                    }
                    // A missing age key leaves ageString at "-1", so it takes the default case.
                    int ageValue;
                    if (!Int32.TryParse(ageString, out ageValue))
                    {
                        ageValue = -1;
                    }
                    // For example, show "0" with age "16" gives BLOCK_REASON_TELDAVIKAPI_16, while
                    // age "17" falls to the default case.
                    switch (ageValue)
                    {
                        case 0:
                            {
                                returnValue = BlockReasonType.BLOCK_REASON_TELDAVIKAPI_0;
                                break;
                            }
                        case 6:
                            {
                                returnValue = BlockReasonType.BLOCK_REASON_TELDAVIKAPI_6;
                                break;
                            }
                        case 12:
                            {
                                returnValue = BlockReasonType.BLOCK_REASON_TELDAVIKAPI_12;
                                break;
                            }
                        case 16:
                            {
                                returnValue = BlockReasonType.BLOCK_REASON_TELDAVIKAPI_16;
                                break;
                            }
                        case 18:
                            {
                                returnValue = BlockReasonType.BLOCK_REASON_TELDAVIKAPI_18;
                                break;
                            }
                        default:
                            {
                                returnValue = BlockReasonType.BLOCK_REASON_TELDAVIKAPI_FORBIDDEN;
                                break;
                            }
                    }
                }
                else
                {
                    returnValue = BlockReasonType.BLOCK_NOT_NECESSARY;
                }
            }
            catch (Exception e)
            {
                // Any failure in the request, parsing or mapping ends here; markers set before the
                // failure stay in the item that is cached.
                log?.Warn("Error TeldaVik API", e);
                returnValue = BlockReasonType.BLOCK_REASON_TELDAVIKAPI_FORBIDDEN;
            }

            returnCacheItem.data.blockingResult = returnValue;
            // Keyed by urlString alone, so a later call for the same URL with another age or
            // useOtf gets this stored decision.
            _apiCache.put(urlString, returnCacheItem);
            log?.Info("TestURL response : " + urlString + " :: " + returnValue.ToString());
            // Undefined markers are not copied out, so ageXmlStatusInOut stays Undefined from the
            // reset and ageDeXmlStatusInOut keeps what was passed in unless the service set them.
            if (returnCacheItem.data.ageXmlStatus != AgeXmlStatus.Undefined)
            {
                ageXmlStatusInOut = returnCacheItem.data.ageXmlStatus;
            }
            if (returnCacheItem.data.ageDeXmlStatus != AgeXmlStatus.Undefined)
            {
                ageDeXmlStatusInOut = returnCacheItem.data.ageDeXmlStatus;
            }
            return returnValue;
        }
    }
}
