using System.Net;
using BasicTools.Logging;
using BasicTools.URL;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Represents a class that can do some checks for OpenColor
    /// </summary>
    public class QuarorioExportImportOpenColorServerConnCheck : IQuarorioExportImportOpenColorServerConnCheck
    {
        #region Methods

        /// <summary>
        /// Checks the OpenColor server connection using the databaseConnection string from job xml.
        /// </summary>
        /// <param name="databaseConnection">The information which is needed to connect to up</param>
        /// <returns>True if the connection is successfully opened; False if the connection cannot be opened</returns>
        public bool CheckOpenColorServerConnection(string databaseConnection)
        {
            // Any non-OK code, including redirects or no response, counts as failure.
            HttpStatusCode? httpStatusCode = CheckServerConnection(databaseConnection);
            return httpStatusCode.HasValue && httpStatusCode.Value == HttpStatusCode.OK;
        }

        /// <summary>
        /// Checks the OpenColor server connection using the databaseConnection string from job xml. This method returns the http status code.
        /// </summary>
        /// <param name="databaseConnection">The information which is needed to connect to up</param>
        /// <returns>The http status code of the response; null if the connection cannot be opened</returns>
        public HttpStatusCode? CheckServerConnection(string databaseConnection)
        {
            HttpWebResponse res = null;
            try
            {
                // The stored connection string may omit scheme or port, so defaults are added
                // before the URL is built.
                var request = (HttpWebRequest)WebRequest.Create(UrlCheck.AddDefaultPortAndProtocol(databaseConnection));
                res         = (HttpWebResponse)request.GetResponse();
                return res.StatusCode;
            }
            catch
            {
                Logging.LogMessage("Check OpenColor Server connection failed: Failed to connect to OpenColor Server defined in job");
                return null;
            }
            finally
            {
                // The response is closed so the pooled connection is released; otherwise repeated
                // checks could run out of connections.
                if (res != null)
                {
                    res.Close();
                    res = null;
                }
            }

        }
        #endregion
    }
}
