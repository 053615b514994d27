using System;
using System.Net;
using System.Text;
using QUARORIO.CPTypes.GalvaFen;

namespace QUARORIO.Cz.Publisher.Communicator
{
    /// <summary>
    /// Opens the HTTP requests to the GalvaFen service: address from GalvaFenServerName, basic
    /// authentication with the server user, and the proxy of the settings when one is to be used.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CzChannelFactory
    {
        /// <summary>ms a request may take; read from the CzRequestTimeout setting, 100 s by default.</summary>
        private readonly int _timeout = QUARORIO.JobCreator.Common.ConfigReader.ReadIntFromConfig("CzRequestTimeout", 100000);

        /// <summary>
        /// The request for the path below the server address, or null when no server address is set.
        /// </summary>
        public HttpWebRequest CreateChannel(GalvaFenSettings settings, string path, string method)
        {
            if (settings == null || string.IsNullOrEmpty(settings.GalvaFenServerName))
                return null;

            string server = settings.GalvaFenServerName;
            if (!server.Contains("://"))
                server = "https://" + server;
            Uri uri = new Uri(new Uri(server.TrimEnd('/') + "/"), path);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Timeout = _timeout;
            request.ReadWriteTimeout = _timeout;

            if (!string.IsNullOrEmpty(settings.GalvaFenServerUserName))
            {
                string token = Convert.ToBase64String(Encoding.UTF8.GetBytes(settings.GalvaFenServerUserName + ":" + settings.GalvaFenServerPassword));
                request.Headers[HttpRequestHeader.Authorization] = "Basic " + token;
            }

            if (settings.GalvaFenUseProxy && !string.IsNullOrEmpty(settings.GalvaFenProxyServerAddress))
            {
                WebProxy proxy = new WebProxy(settings.GalvaFenProxyServerAddress, settings.GalvaFenProxyServerPort);
                if (!string.IsNullOrEmpty(settings.GalvaFenProxyServerUserName))
                    proxy.Credentials = new NetworkCredential(settings.GalvaFenProxyServerUserName, settings.GalvaFenProxyServerPassword);
                request.Proxy = proxy;
            }

            return request;
        }
    }
}
