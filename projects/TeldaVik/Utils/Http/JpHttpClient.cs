using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace TeldaVik.Utils.Http
{
    public static class JpHttpClient
    {
        /// <summary>
        /// GET with a timeout in milliseconds. A 3xx answer is not followed: it comes back as
        /// "redirect|&lt;absolute location&gt;". Any other answer that is not a success comes back as
        /// defaultResult ("{}" for the JSON callers, "" for the XML one). Timeouts and transport
        /// errors fault the task.
        /// </summary>
        public static async Task<string> HttpGet(string url, string defaultResult, int timeoutMs)
        {
            using (var handler = new HttpClientHandler() { AllowAutoRedirect = false })
            using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromMilliseconds(timeoutMs) })
            using (var response = await client.GetAsync(url).ConfigureAwait(false))
            {
                int status = (int)response.StatusCode;
                if (status >= 300 && status < 400 && response.Headers.Location != null)
                {
                    return "redirect|" + new Uri(new Uri(url), response.Headers.Location).ToString();
                }
                if (!response.IsSuccessStatusCode)
                {
                    return defaultResult;
                }
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }
    }
}
