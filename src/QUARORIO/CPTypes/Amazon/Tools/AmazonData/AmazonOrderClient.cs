using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

using BasicTools;
using QUARORIO.CP.Amazon;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.ServiceTools;

namespace QUARORIO.CPTypes.Amazon.Tools.AmazonData
{
    /// <summary>
    /// Sends export files to a remote proofing flow in the cloud: an order is created for the
    /// flow (with the names of the images and standards), then each file is uploaded to the place
    /// the order gives for it. The account comes from the pool status (its Amazon module).
    /// </summary>
    public class AmazonOrderClient : IDisposable
    {
        private AmazonAppSyncRequest _request;
        private Version _version;
        private volatile bool _cancel;

        /// <summary>
        /// Raised after each uploaded file with the percentage of the files done.
        /// </summary>
        public event EventHandler<QuarorioProgressChangedEventArgs> ProgressChanged;

        public void Init(PoolStatusMonitor statusMonitor, IExportImportSystem system, Version version)
        {
            _request = new AmazonAppSyncRequest(statusMonitor);
            _version = version;
        }

        /// <summary>
        /// True when the account's credentials can be loaded.
        /// </summary>
        public bool IsConnected()
        {
            try
            {
                return _request != null && _request.Init();
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Creates the order for the flow and uploads the files; errorMessage tells why it failed.
        /// Canceled between two files, the result is an error.
        /// </summary>
        public IQuarorioResult Upload(List<string> filePaths, List<string> imageNames, List<string> standardNames, string flowId, string versionBuild, ref string errorMessage)
        {
            _cancel = false;
            try
            {
                AmazonCreateOrder order = new AmazonCreateOrder
                {
                    flowId = flowId,
                    cpVersion = _version == null ? versionBuild : _version.ToString()
                };
                order.ImageName.AddRange(imageNames ?? new List<string>());
                order.StandardName.AddRange(standardNames ?? new List<string>());
                foreach (string filePath in filePaths)
                {
                    FileInfo info = new FileInfo(filePath);
                    order.files.Add(new AmazonCreateOrder.AmazonOrderFile
                    {
                        FileName = info.Name,
                        FileType = info.Extension.TrimStart('.'),
                        FileSize = (int)info.Length,
                        MD5Checksum = GetMd5(filePath),
                        Version = versionBuild
                    });
                }

                AmazonCreateOrderRoot root = _request.CreateOrder(order);
                if (root == null || (root.Errors != null && root.Errors.Count > 0) || root.Data == null || root.Data.CreateOrder == null)
                {
                    errorMessage = root != null && root.Errors != null && root.Errors.Count > 0 ? root.Errors[0].Message : "The order was not created.";
                    return QuarorioResultFactory.GetCustomError(errorMessage);
                }
                AmazonCreateOrderResult result = root.Data.CreateOrder;
                if (!string.Equals(result.succeeded, "true", StringComparison.OrdinalIgnoreCase) || result.files == null || result.files.Count != filePaths.Count)
                {
                    errorMessage = string.IsNullOrEmpty(result.message) ? "The order was not created." : result.message;
                    return QuarorioResultFactory.GetCustomError(errorMessage);
                }

                for (int i = 0; i < filePaths.Count; i++)
                {
                    if (_cancel)
                    {
                        errorMessage = "Upload canceled.";
                        return QuarorioResultFactory.GetCustomError(errorMessage);
                    }
                    _request.Upload(filePaths[i], result.files[i]);
                    OnProgressChanged((i + 1) * 100 / filePaths.Count);
                }
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                errorMessage = ex.Message;
                return QuarorioResultFactory.GetCustomError(errorMessage);
            }
        }

        /// <summary>
        /// Stops the upload before the next file.
        /// </summary>
        public void CancelUpload()
        {
            _cancel = true;
        }

        public void Dispose()
        {
            _cancel = true;
            _request = null;
        }

        private void OnProgressChanged(int percent)
        {
            EventHandler<QuarorioProgressChangedEventArgs> handler = ProgressChanged;
            if (handler != null)
            {
                handler(this, new QuarorioProgressChangedEventArgs(percent, 0));
            }
        }

        private static string GetMd5(string filePath)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(filePath))
            {
                return Convert.ToBase64String(md5.ComputeHash(stream));
            }
        }
    }
}
