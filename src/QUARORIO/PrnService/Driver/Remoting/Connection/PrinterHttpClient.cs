using System;
using System.Net.Http;

namespace QUARORIO.PrnService.Driver.Remoting.Connection
{
    /// <summary>
    /// HTTP client for the printers' web services (status and accounting documents, wake-up).
    /// </summary>
    public static class PrinterHttpClient
    {
        /// <summary>
        /// A new client; callers keep one for all their requests so connections are reused.
        /// </summary>
        public static HttpClient GetHttpsClient()
        {
            var handler = new HttpClientHandler();
            handler.UseProxy = false;
            return new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
        }
    }
}
