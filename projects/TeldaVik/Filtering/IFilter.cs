/*
 * Each IFilter method judges one aspect of a request and answers with a BlockingReasons value:
 * host and path, application and port, content type, or an age declaration request.
 * BLOCK_NOT_NECESSARY is 0.
 */
using System;

namespace TeldaVik.Filtering {

  /*
   * values can match api or v3.. but dont have to 
   * there has to be a mapping anyway in apihandler and receive mkii request
   */ 
  public enum BlockingReasons {
    BLOCK_REASON_IPC_FAILED = -1,
    BLOCK_NOT_NECESSARY = 0,
    BLOCK_REASON_PORT = 1,
    BLOCK_REASON_TIMELIMIT = 2,
    BLOCK_REASON_ICRA = 3,
    BLOCK_REASON_BLACKLIST = 4,
    BLOCK_REASON_COBION = 5,
    BLOCK_REASON_BPJM = 6,
    BLOCK_REASON_UNRATED = 7,
    BLOCK_REASON_PROCESS = 8,
    BLOCK_REASON_EXTRAINFO = 9, // http header
    BLOCK_REASON_FRAGFINN = 10,
    BLOCK_REASON_CONTENT_TYPE = 11,
    BLOCK_REASON_AGEDEXML = 12,     // xml0 aka agede.xml
    BLOCK_REASON_NOT_LOGGED_IN = 13,
    BLOCK_REASON_COBION_SSL = 14,
    BLOCK_REASON_TELDAVIKAPI = 15,
    BLOCK_REASON_TELDAVIKAPI_SSL = 16,
    BLOCK_REASON_TELDAVIKAPI_FORBIDDEN = 17,
    BLOCK_REASON_WHITELISTED_APICONFIRM_NEEDED = 18,
    BLOCK_REASON_AGEDEXML_ALLOW_HEADER_OVERW = 19,
    BLOCK_REASON_TELDAVIKAPI_OTF = 20,

    BLOCK_REASON_DNS_TRAFFIC = 30,
    BLOCK_REASON_BROWSER_NOT_ALLOWED = 40, 
    BLOCK_REASON_HIDDEN_BROWSER_NOT_ALLOWED = 41,
    BLOCK_REASON_APPLICATION_NOT_ALLOWED = 45,
    BLOCK_REASON_HOSTNAME_UNRESOLVED = 50,
    BLOCK_REASON_BROWSER_CONNECTION_NOT_ETABLISHED = 51,
    BLOCK_NOT_NECESSARY_AGEDE_PRE = 52
  }

  public interface IFilter {
    BlockingReasons Filter_RequestAllowed(string sHost, string sPath, bool bSSL);
    /// <summary>
    /// sAppName is passed by ref, so an implementation can replace the caller's application name.
    /// </summary>
    BlockingReasons Filter_ApplicationAndPortAllowed(Int16 nPort, uint processId, ref string sAppName);
    BlockingReasons Filter_ContentAllowed(string sContentType);
    BlockingReasons Filter_AgeXmlAllowed(IS_AGE_DE_ALLOWEDREQ AgeDeXmlReq);
  }
}
