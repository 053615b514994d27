using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace QUARORIO.PrnService.Driver.Remoting.http
{
    /// <summary>
    /// Requests to an HP printer's web access.
    /// </summary>
    public class HPZHttpRequest
    {
        private static readonly HttpClient httpClient = Connection.PrinterHttpClient.GetHttpsClient();

        /// <summary>
        /// Wakes a sleeping printer by requesting its web access page, with the printer's user and
        /// password when one is set. True when the printer answered with success.
        /// </summary>
        public async Task<bool> WakeupAsync(string address, string username, string password)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, "http://" + address + "/hp/device/webAccess/");
                if (!string.IsNullOrEmpty(username))
                {
                    string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
                    request.Headers.Authorization = new AuthenticationHeaderValue("Basic", credentials);
                }
                using (var response = await httpClient.SendAsync(request).ConfigureAwait(false))
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch (HttpRequestException)
            {
                return false;
            }
            catch (TaskCanceledException)
            {
                return false;
            }
        }
    }
}
