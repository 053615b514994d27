/*
 * Receives cloud actions pushed over an AppSync subscription and carries them out on the local
 * print system. Incoming JSON is turned into an action and queued through the base class, which
 * later calls ExecuteActionIntern. That method sends each action type to a handler. Print-order
 * actions fetch the order by GraphQL, download and decrypt its files from S3 into a temporary
 * folder under the app data path, and then either import flow/job files, register the files as
 * order files, or move them into a hotfolder under collision-free names. DeleteAction reports the
 * result of an action back through a deleteCpAction mutation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using AWSSignatureV4_S3_Sample.Util;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tools;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTools.Tools;
using QUARORIO.CPTypes.Amazon.Tools;
using QUARORIO.CPTypes.CertTools;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.Types;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;
using QUARORIO.CPTypes;
using QUARORIO.Interfaces.QuarorioResult;
using BasicTools.Logging;
using Newtonsoft.Json;

namespace QUARORIO.CP.Amazon.Services
{
    public class CPAmazonAppSyncActions : CPAmazonAppSyncSubscriptionBase
    {
        
        public CPAmazonAppSyncActions(IAmazonAppService cpAppSyncService)
            : base(cpAppSyncService, SubscriptionType.onAddActionBycpId)
        {
           
        }

        public override string ToString()
        {
            return "AppSyncActions";
        }

        /// <summary>
        /// Sends the deleteCpAction mutation for this client's cpId, with the success flag and a
        /// message. The message is trimmed and JavaScript-string-encoded so that quotes and
        /// backslashes stay escaped inside a quoted value. A null message throws before any request
        /// is sent.
        /// </summary>
        public override void DeleteAction(Guid id, bool succeeded, string message)
        {
            Trace(TraceLevels.Info, "DeleteAction: Id " + id);
            GraphQLMutation query = new GraphQLMutation
            {
                Command = "deleteCpAction",
                ParameterName = "input",
                Parameters = new Dictionary<string, string> {
                    { "id", id.ToString() },
                    { "cpId", _cpAppSyncService.Auth.AwsUserId },
                    { "succeeded", succeeded.ToString() },
                    { "message",  HttpUtility.JavaScriptStringEncode(message.Trim()) }
                },
                ResultParameters = new List<string> { "id" }
            };
            _cpAppSyncService.Auth.AppSyncRequest(query);
        }

        protected override bool IsSubscriptionEnabled()
        {
            return true;
        }

        /// <summary>
        /// Fields requested for each pushed action. The nested actionParams selection supplies the
        /// name/value pairs that the handlers below search by name.
        /// </summary>
        protected override GraphQLSubscription GetSubscriptionQuery()
        {
            return new GraphQLSubscription
            {
                SubscriptionType = this._subscriptionType,
                ResultParameters = new List<string>
                {
                    "id",
                    "cpId",
                    "created",
                    "action",
                    "actionParams { name value }"
                }
            };
        }

        /// <summary>
        /// Each case returns as soon as its handler finishes, and action types with no case are
        /// ignored. Most handlers take the target entity Guid from the "id" action parameter.
        /// ChannelMapping does nothing here because CPAmazonAppSyncDocDbActions, listening on its
        /// own subscription, executes it.
        /// </summary>
        protected override void ExecuteActionIntern(IAmazonAction actionEvent)
        {
            switch (actionEvent.action)
            {
                case ActionType.PrintOrder:
                    {
                        ExecutePrintOrderAction(actionEvent);
                    }
                    return;
                case ActionType.PrintJob:
                    {
                        _actionWorker.ExecutePrintAction(GetActionEntityId(actionEvent));
                    } return;
                case ActionType.HoldJob:
                    {
                        ExecuteHoldAction(GetActionEntityId(actionEvent));
                    } return;
                case ActionType.DeleteJob:
                    {
                        _cpAppSyncService.System.SystemDB.DBGUI.DeleteJob(GetActionEntityId(actionEvent));
                    } return;
                case ActionType.StartPrinter:
                    {
                        _cpAppSyncService.System.SystemPools.PrinterPool.SetPrinterStatus(GetActionEntityId(actionEvent), (int)QUARORIO.BasicTypes.States.QueueStatus.Running, string.Empty);
                    } return;
                case ActionType.PausePrinter:
                    {
                        _cpAppSyncService.System.SystemPools.PrinterPool.SetPrinterStatus(GetActionEntityId(actionEvent), (int)QUARORIO.BasicTypes.States.QueueStatus.Paused, string.Empty);
                    } return;
                case ActionType.ChangePrinterPaper:
                    {
                        ExecuteChangePrinterPaper(GetActionEntityId(actionEvent), actionEvent.actionParams);
                    } return;
                case ActionType.CalibratePrinter:
                    {
                        PrinterBase printer = _cpAppSyncService.System.SystemPools.PrinterPool.GetPrinter(GetActionEntityId(actionEvent));
                        // Parameter names are compared in lower case, so "CaliSetDetail" and
                        // "calisetdetail" both match. A missing parameter throws on .value, and a
                        // non-Guid value throws in Guid.Parse.
                        string calisetdetail = actionEvent.actionParams.Find(p => p.name.ToLower() == "calisetdetail").value;
                        Guid caliSetDetailId = Guid.Parse(calisetdetail);
                        _cpAppSyncService.System.SystemPools.PrinterCalibrationPool.GetPrinterCaliByCaliDetailAndPrinter(caliSetDetailId, GetActionEntityId(actionEvent), out PrinterCaliColection printerCaliColection);
                        // If the lookup returns exactly one calibration, it is used as is.
                        // Otherwise the first entry whose CaliContainerDetail equals the requested
                        // detail id is used.
                        PrinterCali caliToRun = printerCaliColection.Count == 1 ? printerCaliColection[0] : printerCaliColection.ToList().Where(x => x.CaliContainerDetail == caliSetDetailId).FirstOrDefault();
                        CaliContainer caliContainer = _cpAppSyncService.System.SystemPools.CaliContainers.GetCaliContainerDetail(caliSetDetailId);
                        _cpAppSyncService.System.AutoCaliWizardSupport.AutoCalibratePrinter(printer, caliContainer, caliToRun.ID, Calibration.CallSource.CloudManager);
                    } return;
                case ActionType.CancelCalibration:
                    {
                        // Cancelling needs the container id rather than the detail id, so the
                        // detail is resolved to its CaliContainer first.
                        Guid printerIdCC = GetActionEntityId(actionEvent);
                        Guid caliSetDetailIdCC = Guid.Parse(actionEvent.actionParams.Find(p => p.name.ToLower() == "calisetdetail").value);
                        CaliContainer caliContainerCC = _cpAppSyncService.System.SystemPools.CaliContainers.GetCaliContainerDetail(caliSetDetailIdCC);
                        _cpAppSyncService.System.AutoCaliWizardSupport.CancelWizard(printerIdCC, caliContainerCC.ID, Calibration.CallSource.CloudManager);
                    } return;
                case ActionType.ChannelMapping:
                    return;
            }
        }

        private Guid GetActionEntityId(IAmazonAction actionEvent)
        {
            return GetActionEntityId(actionEvent, "id");
        }

        /// <summary>
        /// Empty messages are skipped. Any deserialization or queueing exception is only traced, so
        /// one bad message does not end the subscription callback.
        /// </summary>
        public override void Sub_OnReceiveAddAction(AWSSignatureV4_S3_Sample.Util.HttpResponse obj)
        {
            try
            {
                this.Trace(TraceLevels.Info, obj.ToString());
                String json = obj.Message.Trim();
                if (string.IsNullOrEmpty(json))
                    return;

                AmazonRootData addAction = JsonConvert.DeserializeObject<AmazonRootData>(json);
                QueueExecuteAction(addAction.onAddAction);
            }
            catch (Exception ex)
            {
                this.Trace(ex, "Sub_OnReceiveAddAction");
            }

        }

        protected override IWebSocketSettings GetWebSocketSettings()
        {
            return new WebSocketSettings(this._cpAppSyncService.Auth.Settings);
        }

        /// <summary>
        /// Chooses the operation from the job's current state. Enqueued, printing, rendered and
        /// most rendering states are put on hold. Cancelling, held, printed and the remaining
        /// rendering variants are cancelled instead. Any other state, including unlisted ones,
        /// returns true without touching the job.
        /// </summary>
        public bool ExecuteHoldAction(Guid jobid)
        {
            Guid pstechid = jobid;
            var job = _cpAppSyncService.System.SystemDB.Entities.JobState.Get(pstechid);
            switch (job.State)
            {
                case PrintStatus.Enqueued:
                case PrintStatus.Printing:
                case PrintStatus.Rendered:
                case PrintStatus.RenderingPrint:
                case PrintStatus.RenderingRerender:
                case PrintStatus.RenderingTest:
                    return _cpAppSyncService.System.SystemDB.DBGUI.HoldJob(pstechid);
                case PrintStatus.Cancelling:
                case PrintStatus.Held:
                case PrintStatus.Printed:
                case PrintStatus.RenderingIndigo:
                case PrintStatus.RenderingScreen:
                case PrintStatus.RenderingVDP3:
                case PrintStatus.RenderingWideformat:
                    return _cpAppSyncService.System.SystemDB.DBGUI.CancelJob(pstechid);
                case PrintStatus.CreatedButNotSpooled:
                case PrintStatus.ErrorButRemaining:
                case PrintStatus.Incomplete:
                case PrintStatus.Pending:
                case PrintStatus.Spooled:
                default:
                    return true;
            }
        }

        /// <summary>
        /// Both "mediasizeid" and "mediaid" must be present and must be Guids, otherwise the
        /// lookups or Guid.Parse throw. The paper name in use comes from the paper type, and the
        /// orientation follows from whether the size is a roll size. The changed printer object is
        /// then written back to the pool.
        /// </summary>
        public bool ExecuteChangePrinterPaper(Guid id, List<ActionParams> actionParams)
        {
            PrinterBase printer = _cpAppSyncService.System.SystemPools.PrinterPool.GetPrinter(id);

            string mediaSizeId = actionParams.Find(p => p.name.ToLower() == "mediasizeid").value;
            string mediaId = actionParams.Find(p => p.name.ToLower() == "mediaid").value;
            printer.Media.PaperSize = Guid.Parse(mediaSizeId);
            printer.Media.PaperType = Guid.Parse(mediaId);
            printer.Media.NewPaperNameInUse = _cpAppSyncService.System.SystemPools.PaperPool.GetPaperType(printer.Media.PaperType).NewPaperNameInUse;
            if (_cpAppSyncService.System.SystemPools.PaperPool.IsPaperSizeRoll(printer.Media.PaperSize))
            {
                printer.Media.PaperOrientation = PaperOrientation.Rollpaper;
            }
            else
            {
                printer.Media.PaperOrientation = PaperOrientation.Sheet;
            }
            _cpAppSyncService.System.SystemPools.PrinterPool.UpdatePrinterPool(printer);

            return true;
        }

        /// <summary>
        /// Each missing piece throws, so a malformed action fails before anything is downloaded.
        /// </summary>
        public void ExecutePrintOrderAction(IAmazonAction actionEvent)
        {
            if (actionEvent == null)
            {
                throw new NullReferenceException("actionEvent missing");
            }
            if (actionEvent.actionParams == null)
            {
                throw new NullReferenceException("actionParams missing");
            }
            if (actionEvent.actionParams.Count == 0)
            {
                throw new NullReferenceException("actionParams empty");
            }
            // The parameter name is matched case-insensitively with the invariant culture, so
            // "OrderId" and "orderid" are both accepted.
            ActionParams actionParam = actionEvent.actionParams.Find(p => p.name.ToLowerInvariant().Equals("orderid"));
            if (actionParam == null)
            {
                throw new NullReferenceException("actionParam missing");
            }
            String orderId = actionParam.value;
            if (string.IsNullOrWhiteSpace(orderId))
            {
                throw new NullReferenceException("orderId missing");
            }
            GraphQLOrderGetRequest queryOrders = new GraphQLOrderGetRequest(orderId);
            AmazonRootObject result = _cpAppSyncService.Auth.AppSyncQuery<AmazonRootObject>(queryOrders);

            if (result.Errors != null && result.Errors.Count > 0)
                throw new ArgumentException(actionEvent.id + ": Orders query failed: " + result.Errors[0].Message);

            if (result.Data == null)
                throw new ArgumentException(actionEvent.id + ": Orders query failed.");

            if (result.Data.Order == null)
                throw new ArgumentException("Order not found: " + orderId + " for " + actionEvent.id);

            AmazonOrder order = result.Data.Order;
            // A hotfolder name takes precedence. Only without one does the order need hotfolder
            // and workflow ids to run through a workflow, and with neither the order is rejected.
            if (!string.IsNullOrEmpty(order.hotfolder))
            {
                ExecutePrintInHotfolderOrderAction(order);
            }
            else if (order.hotfolderId != Guid.Empty && order.workflowId != Guid.Empty || order.hotfolderId.HasValue && order.workflowId.HasValue)
            {
                ExecutePrintInWorkflowOrderAction(order);
            }
            else
            {
                throw new ArgumentException("Order is incomplete: " + order.id);
            }
        }

        /// <summary>
        /// One S3 client serves every file of the order, and it is bound to the order's bucket.
        /// When the order names an encryption certificate, the certificate is loaded once and its
        /// envelope set once, and that FileEncryption instance is shared by all files. The returned
        /// paths keep the order of order.files.
        /// </summary>
        private List<string> DownloadFiles(AmazonOrder order, String targetDir)
        {
            CPAmazonS3CustomClient s3ProfileClient = new CPAmazonS3CustomClient(order.bucket, this._cpAppSyncService.Auth);
            FileEncryption fe = null;
            if (!string.IsNullOrWhiteSpace(order.encryptionCertId))
            {
                X509Certificate2 encryptionCert = new EncryptionCertStore(_cpAppSyncService.System.ProductInfo).LoadSpecificDataEncryptionCert(order.encryptionCertId);
                fe = new FileEncryption(encryptionCert);
                fe.SetEnvelope(order.encryptionData);
            }
            return order.files.ConvertAll<string>(file => DownloadFile(file, fe, targetDir, s3ProfileClient));
        }

        private string DownloadFile(QUARORIO.CP.Amazon.Interfaces.OrderFile file, FileEncryption fe, string targetDir, CPAmazonS3CustomClient s3ProfileClient)
        {
            // Every file first lands under an "Encrypted_" prefix, so the final name is still free
            // for the plain or decrypted file in the same folder.
            string targetFullFilePath = Path.Combine(targetDir, "Encrypted_" + Path.GetFileName(file.FileName));
            var result = s3ProfileClient.DownloadFile(file.key, targetFullFilePath);
            if (result.IsError)
                throw new ArgumentException(result.UserMessage);

            string targetFileName = Path.Combine(targetDir, Path.GetFileName(file.FileName));
            if (fe == null)
            {
                File.Move(targetFullFilePath, targetFileName);
                return targetFileName;
            }

            // Encrypted names lose their encryption marker. For example, "job.sflow" becomes
            // "job.flow", and "report.pdf.enc" loses its last four characters to become
            // "report.pdf".
            if (targetFullFilePath.EndsWith("sflow"))
            {
                targetFileName = Path.ChangeExtension(targetFileName, ".flow");
            }
            else if (targetFullFilePath.EndsWith("enc"))
            {
                targetFileName = targetFileName.Substring(0, targetFileName.Length - 4);
            }

            // The asynchronous decrypt is waited on, so the encrypted copy is deleted only after
            // the plain file has been written.
            fe.Decrypt(targetFullFilePath, targetFileName).Wait();
            File.Delete(targetFullFilePath);
            return targetFileName;
        }

        /// <summary>
        /// Converts the JSON ticket into its XML form. Each downloaded file name is then replaced
        /// with its hotfolder name from the mapping, so the ticket refers to the renamed files. For
        /// example, "a.pdf" becomes "a_0.pdf" when a.pdf already existed in the hotfolder.
        /// </summary>
        private void CreateJobTicketFile(String jobTicket, String jobTicketFile, Dictionary<string, string> mapping)
        {
            JobTicket jt = JsonConvert.DeserializeObject<JobTicket>(jobTicket);
            string jobTicketString = GenericXmlTypeClassSerializer.SaveXmlToString(jt);

            foreach (KeyValuePair<string, string> kvp in mapping)
            {
                jobTicketString = jobTicketString.Replace(Path.GetFileName(kvp.Key), kvp.Value);
            }

            File.WriteAllText(jobTicketFile, jobTicketString);
        }


        private string GetTargetPath(string file, int number)
        {
            string fname = Path.GetFileNameWithoutExtension(file);
            string nr = number < 0 ? string.Empty : "_" + number.ToString();
            string result = fname + nr + Path.GetExtension(file);
            if (file.EndsWith(".mxn"))
            {
                return Path.Combine(".", "Resources", result);
            }
            return result;
        }

        /// <summary>
        /// Gives all files a shared numeric suffix that avoids files already in the hotfolder. The
        /// counter starts at -2 so that the first pass, at -1, tries the plain names. If any
        /// candidate already exists, the pass restarts with the next number and all names are
        /// rebuilt. Example: the first pass tries a.pdf, and if it exists the next pass tries
        /// a_0.pdf, then a_1.pdf. Names ending in ".mxn" are placed under a Resources subfolder of
        /// the hotfolder.
        /// </summary>
        private Dictionary<string, string> GetTargetFileMapping(string hfPath, List<string> downloaded)
        {
            int number = -2;
            bool containsAllFilenames;
            Dictionary<string, string> mapping = new Dictionary<string, string>();
            downloaded.ForEach(f => mapping.Add(f, string.Empty));

            do
            {
                number++;
                containsAllFilenames = false;

                foreach (string file in downloaded)
                {
                    string nr = number < 0 ? string.Empty : "_" + number.ToString();
                    string fname = Path.GetFileNameWithoutExtension(file);
                    string result = fname + nr + Path.GetExtension(file);
                    mapping[file] = file.EndsWith(".mxn") ? Path.Combine(".", "Resources", result) : result;

                    if(File.Exists(Path.Combine(hfPath, mapping[file])))
                    {
                        containsAllFilenames = true;
                        break;
                    }
                }

            } while (containsAllFilenames);

            return mapping;
        }

        /// <summary>
        /// Workflow orders may not carry a job ticket. The workflow must exist and its hotfolder
        /// must equal the order's hotfolderId, and that hotfolder must exist locally before
        /// anything is downloaded.
        /// </summary>
        private void ExecutePrintInWorkflowOrderAction(AmazonOrder order)
        {
            if (!string.IsNullOrWhiteSpace(order.jobticket))
            {
                throw new NotImplementedException("JobTicket currently not supported");
            }

            IWorkflow workflow = _cpAppSyncService.System.SystemPools.WorkflowPool.GetWorkflow(order.workflowId.Value);
            if (workflow == null)
                throw new ArgumentException("Workflow not found: " + order.workflowId.Value);

            if(workflow.Hotfolder != order.hotfolderId)
                throw new ArgumentException("Hotfolder does not fit: " + order.hotfolderId.ToString());

            IHotfolder localHf = _cpAppSyncService.System.SystemPools.HotfolderPool.GetHotfolder(order.hotfolderId.Value);
            if (localHf == null)
                throw new ArgumentException("Hotfolder not found: " + order.hotfolderId.Value);

            // The temporary folder is named after the order id beneath the update data folder.
            // GetPathInFolder rejects an id that would resolve outside that folder.
            string tmpDownloadTargetPath = GetPathInFolder(Path.Combine(_cpAppSyncService.AppDataPath, SelectUpdatesDialogItem.UpdateDataFolder), order.id);
            var downloadedFiles = DownloadFiles(order, tmpDownloadTargetPath);

            // The file name check is case-insensitive. If any file ends in "job" or "flow", every
            // downloaded file is imported as a flow job, and the temporary folder and its contents
            // are removed afterwards.
            if (order.files.Exists(f => f.FileName.ToLower().EndsWith("job") || f.FileName.ToLower().EndsWith("flow")))
            {
                downloadedFiles.ForEach(d => ExecutePrintFlowOrderAction(order, d));
                Directory.Delete(tmpDownloadTargetPath, true);
                return;
            }

            // Order file records are stored with their final hotfolder paths before the files are
            // moved there. When the order gives no copy count, the record gets one copy.
            Dictionary<string, string> mapping = GetTargetFileMapping(localHf.Path, downloadedFiles);
            Directory.CreateDirectory(Path.Combine(localHf.Path, "Resources"));
            downloadedFiles
                .ConvertAll(f => new QUARORIO.Db.OrderFile { OrderId = order.id, OrderToken = order.orderToken, FilePath = Path.Combine(localHf.Path, mapping[f]), WorkflowId = order.workflowId.Value, HotfolderId = order.hotfolderId.Value, Copies = order.copies.HasValue ? order.copies.Value : 1 })
                .ForEach(o => _cpAppSyncService.System.SystemDB.Entities.OrderFile.Set(o));

            MoveFilesToHotfolder(localHf.Path, mapping);
            Directory.Delete(tmpDownloadTargetPath);
        }

        /// <summary>
        /// The import is set up to print directly into the order's workflow under the order token.
        /// The imported content is saved only when Import succeeds, otherwise the finished-event
        /// message is thrown.
        /// </summary>
        public void ExecutePrintFlowOrderAction(AmazonOrder order, string downloaded)
        {
            IExportImportFlowJob flowJob = _cpAppSyncService.System.ExportImportEngine.CreateExportImportFlowJob();
            flowJob.PrintDirectly = true;
            flowJob.FileName = new FileInfo(downloaded.Trim());
            flowJob.WorkflowID = order.workflowId.Value;
            flowJob.Order = order.orderToken;
            if (flowJob.Import(out QUARORIO.CPTypes.ExportImport.QuarorioExportImportJobFinishedEventArgs e))
                flowJob.DeserializeSaveInColorProof(false);
            else
                throw new Exception(e.Message);
        }

        private void ExecutePrintInHotfolderOrderAction(AmazonOrder order)
        {
            List<IHotfolder> localHfs = new List<IHotfolder>(_cpAppSyncService.System.SystemPools.HotfolderPool.GetAllHotfolders());
            // The hotfolder is matched by exact, case-sensitive name.
            IHotfolder localHf = localHfs.Find(h => h.Name == order.hotfolder);

            if (localHf == null)
                throw new ArgumentException("Hotfolder not found: " + order.hotfolder);

            string targetPath = GetPathInFolder(Path.Combine(_cpAppSyncService.AppDataPath, SelectUpdatesDialogItem.UpdateDataFolder), order.id);
            List<string> downloadedFiles = DownloadFiles(order, targetPath);

            string jobTicketPath = string.Empty;

            if (!string.IsNullOrWhiteSpace(order.jobticket))
            {
                // The ticket is named after the first downloaded PDF, or "jobticket" if there is
                // none, with a ".proof" extension. For example, "flyer.pdf" gives "flyer.proof".
                // It joins the download list before mapping, so its hotfolder name also gets a
                // collision-free suffix.
                string pdf = downloadedFiles.Find(f => f.EndsWith(".pdf"));
                string mainName = string.IsNullOrWhiteSpace(pdf) ? "jobticket" : Path.GetFileNameWithoutExtension(pdf);
                jobTicketPath = Path.Combine(targetPath, mainName + ".proof");
                downloadedFiles.Add(jobTicketPath);
            }

            var mapping = GetTargetFileMapping(localHf.Path, downloadedFiles);

            // The ticket is written only after the mapping exists, because its content has to
            // point at the mapped names.
            if (!string.IsNullOrWhiteSpace(jobTicketPath))
            {
                CreateJobTicketFile(order.jobticket, jobTicketPath, mapping);
            }

            if (!Directory.Exists(Path.Combine(localHf.Path, "Resources")))
            {
                Directory.CreateDirectory(Path.Combine(localHf.Path, "Resources"));
            }
            MoveFilesToHotfolder(localHf.Path, mapping);
            Directory.Delete(targetPath);
        }

        /// <summary>
        /// Combines the base directory with the given parts and throws if the full resolved path
        /// does not start with the base directory plus a separator. For example, a part "..\x" that
        /// climbs above the base is rejected. An empty base resolves against the current directory.
        /// </summary>
        private static string GetPathInFolder(string baseDir, params string[] parts)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string combined = Path.Combine(new[] { baseDir }.Concat(parts).ToArray());
            if (!Path.GetFullPath(string.IsNullOrEmpty(combined) ? "." : combined).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid path: " + string.Join("/", parts));
            return combined;
        }

        /// <summary>
        /// Any existing file at the target is deleted first, because File.Move throws when the
        /// destination already exists.
        /// </summary>
        private void MoveFilesToHotfolder(string hfPath, Dictionary<string, string> mapping)
        {
            foreach(KeyValuePair<string,string> kvp in mapping)
            {
                string targetOnHf = Path.Combine(hfPath, kvp.Value);
                if (File.Exists(targetOnHf))
                    File.Delete(targetOnHf);

                File.Move(kvp.Key, targetOnHf);
            }
        }
    }
}
