/*
 * Downloads one repository item over FTP into a temporary file and reports percent progress
 * through an optional handler. Init must run first with a "source;user;password" string, because
 * every request takes its URI base and credentials from those three fields. Download first asks
 * the server for the file size so that CopyTo can turn bytes written into a percentage. It then
 * streams the file to disk in 64 KB chunks. Success or failure is recorded on the item's state
 * rather than thrown. Progress is always signalled as 0 at the start and 100 at the end.
 */
using System;
using System.Net;
using System.Net.Security;
using System.IO;
using QUARORIO.CPTypes.FileLoadService;
using DownloadProgressChangedEventArgs = QUARORIO.CPTypes.FileLoadService.DownloadProgressChangedEventArgs;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using CPTools.Pools.Updates;

namespace CPTools.Updates
{
    #region FileLoadServiceFTP
    /// <summary>
    /// Object used for updating files of Color Proof Workflow.
    /// </summary>
    public class FileLoadServiceFTP : FileLoadServiceStrategyBase<FileLoadServiceFTP>, IFileLoadServiceFTPStrategy
    {
        private string _userId;
        private string _password;
        private string _source;

        public FileLoadServiceFTP(IFileLoadServiceEnv env) : base(env)
        {
        }

        /// <summary>
        /// Splits on ';' and reads the first three parts, so no part can itself contain a
        /// semicolon. Fewer than three parts throws IndexOutOfRangeException, and any extra parts
        /// are ignored.
        /// </summary>
        public void Init(string connection)
        {
            string[] temp = connection.Split(';');
            _source = temp[0];
            _userId = temp[1];
            _password = temp[2];
        }

        public void Download(IDownloadable source, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            // Plain concatenation adds no separator, so _source must end with '/' or the location
            // must begin with a separator. Backslashes become '/' so that Windows-style repository
            // paths form a valid FTP URI.
            string ftpUri = _source + source.LocationInRepository.Replace('\\', '/');

            long responseFileSize = 0;
            SignalProgress(progressHandler, 0);

            try
            {
                //get ContentLength of the file for progress
                using (FtpWebResponse response = (FtpWebResponse)CreateFtpRequest(ftpUri, WebRequestMethods.Ftp.GetFileSize).GetResponse())
                {
                    responseFileSize = response.ContentLength;
                    response.Close();
                }

                using (FtpWebResponse response = (FtpWebResponse)CreateFtpRequest(ftpUri, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                {
                    using (Stream reader = response.GetResponseStream())
                    {
                        // The temp name is assigned before copying, so after a failed copy
                        // TemporalLocation can still point at a partly written file.
                        source.TemporalLocation = TempFileManagement.GetTempFileName();
                        CopyTo(reader, source.TemporalLocation, responseFileSize, progressHandler);
                        source.SetState(DownloadState.Done);

                        reader.Close();
                    }
                    response.Close();
                }
            }
            catch (Exception ex)
            {
                // A WebException whose message carries the FTP status 550 marks the item
                // MissingOnServer. Every other exception, including local file errors, marks it
                // Failed, and nothing is rethrown.
                if (ex is WebException && ex.Message.Contains("(550)"))
                    source.SetState(DownloadState.MissingOnServer);
                else
                    source.SetState(DownloadState.Failed);
            }

            // Also reached after a failure, so the handler sees 100 whatever the outcome.
            SignalProgress(progressHandler, 100);
        }

        private FtpWebRequest CreateFtpRequest(string uri, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Credentials = new NetworkCredential(_userId, _password);

            // Binary mode keeps the bytes unchanged, passive mode has the client open the data
            // connection, and the null proxy makes the request go directly to the server.
            request.AuthenticationLevel = AuthenticationLevel.MutualAuthRequested;
            request.UseBinary = true;
            request.UsePassive = true;
            request.Proxy = null;

            return request;
        }

        //copy the streams and notify progress
        private void CopyTo(Stream reader, string filename, long fileSize, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            // Percent per byte. For a 200000-byte file the step is 0.0005, so after one 65536-byte
            // chunk the progress is round(32.768) = 33.
            double progressStep = fileSize <= 0 ? 0 : 100.0/fileSize;
            double totatBytesWritten = 0;

            using (Stream writer = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                byte[] buffer = new byte[0x10000];  //64k
                int read;
                // The last pass reads 0 bytes, writes nothing and repeats the final percentage
                // before the loop ends.
                do
                {
                    read = reader.Read(buffer, 0, buffer.Length);
                    writer.Write(buffer, 0, read);

                    totatBytesWritten += read;
                    SignalProgress(progressHandler, (int) Math.Round(totatBytesWritten*progressStep));
                } while (read > 0);

                writer.Close();
            }
        }

        /// <summary>
        /// A null handler is allowed; otherwise the handler runs synchronously on the downloading
        /// thread.
        /// </summary>
        private void SignalProgress(EventHandler<DownloadProgressChangedEventArgs> progressHandler, int progressPercent)
        {
            if (progressHandler != null)
                progressHandler(this, new DownloadProgressChangedEventArgs(progressPercent));
        }
    }

    #endregion
}
