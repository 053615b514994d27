/*
 * Downloads one repository file over FTP into a temporary file while reporting percentage
 * progress, and records the outcome as a state on the downloadable item. Download first asks the
 * server for the file size, then opens a second request for the content and hands the stream to
 * CopyTo, which turns bytes read into percentages sent through SignalProgress. Both requests come
 * from CreateFtpRequest and carry the _userId and _password fields as credentials.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;

using CPTools.Pools.MasterProvider;
using CPTools.Pools.Updates;

using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.FileLoadService;


using IFileLoadServiceEnv = QUARORIO.CPTypes.Interfaces.FileLoadService.IFileLoadServiceEnv;

namespace CPTools.Updates
{
    public class FileProviderFtp : FileLoadServiceStrategyBase<FileProviderFtp>, IFileLoadServiceFTPStrategy
    {
        #region Fields

        protected string _userId;
        protected string _password;


        #endregion

        #region Constructors

        public FileProviderFtp(IFileLoadServiceEnv env)
            : base(env)
        {
        }

        #endregion

        #region IFileLoadServiceFTPStrategy implementation

        public void Download(IDownloadable source, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            // SearchFolder is the URL prefix; a repository path such as Job7\a.pdf is appended as
            // Job7/a.pdf.
            string url = SearchFolder + source.LocationInRepository.Replace('\\', '/');
            long fileSize = 0;

            // Progress is reported as 0 here and as 100 at the end whatever the outcome, including
            // failures.
            SignalProgress(progressHandler, 0);

            try
            {
                // An FtpWebRequest serves one command, so the size query and the download each
                // need their own request.
                FtpWebRequest sizeRequest = CreateFtpRequest(url, WebRequestMethods.Ftp.GetFileSize);
                using (FtpWebResponse sizeResponse = (FtpWebResponse)sizeRequest.GetResponse())
                {
                    fileSize = sizeResponse.ContentLength;
                    sizeResponse.Close();
                }

                FtpWebRequest request = CreateFtpRequest(url, WebRequestMethods.Ftp.DownloadFile);
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    using (Stream reader = response.GetResponseStream())
                    {
                        // The temporary name is set before copying, so after a failed copy the
                        // item still points at a partly written file while its state becomes
                        // DownloadFailed.
                        source.TemporalLocation = TempFileManagement.GetTempFileName();

                        CopyTo(reader, source.TemporalLocation, fileSize, progressHandler);

                        source.SetState(DownloadState.Downloaded);

                        reader.Close();
                    }

                    response.Close();
                }
            }
            catch (Exception eException)
            {
                // FTP reply 550 means the file is unavailable; it is recognised only by the text
                // of the exception message, and every other error counts as a failed download.
                if (eException is WebException && eException.Message.Contains("(550)"))
                {
                    source.SetState(DownloadState.NotFound);
                }
                else
                {
                    source.SetState(DownloadState.DownloadFailed);
                }
            }

            SignalProgress(progressHandler, 100);
        }

        #endregion

        #region Private methods

        private FtpWebRequest CreateFtpRequest(string uri, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);

            request.Method = method;
            request.Credentials = new NetworkCredential(_userId, _password);
            request.AuthenticationLevel = AuthenticationLevel.MutualAuthRequested;
            request.UseBinary = true;
            // Passive mode, binary transfer and no proxy apply to every request built here.
            request.UsePassive = true;
            request.Proxy = null;

            return request;
        }

        private void CopyTo(Stream reader, string filename, long fileSize, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            // For a 200,000-byte file the factor is 0.0005, so after the first 65,536 bytes
            // progress is Math.Round(32.768) = 33; an unknown size (0 or less) keeps every report
            // at 0 until the final 100.
            double factor = fileSize <= 0 ? 0 : 100.0 / fileSize;

            long totalRead = 0;

            using (Stream writer = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                byte[] buffer = new byte[64 * 1024];
                int read;

                do
                {
                    read = reader.Read(buffer, 0, 64 * 1024);
                    writer.Write(buffer, 0, read);
                    totalRead += read;

                    // The last pass reads 0 bytes, writes nothing and reports the unchanged total
                    // once more before the loop ends.
                    SignalProgress(progressHandler, (int)Math.Round(totalRead * factor));
                } while (read > 0);

                writer.Close();
            }
        }

        private void SignalProgress(EventHandler<DownloadProgressChangedEventArgs> progressHandler, int progressPercent)
        {
            if (progressHandler != null)
            {
                progressHandler(this, new DownloadProgressChangedEventArgs(progressPercent));
            }
        }

        #endregion
    }
}
