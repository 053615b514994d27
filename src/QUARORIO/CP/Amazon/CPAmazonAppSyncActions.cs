/*
 * Turns cloud action events into local operations on jobs, printers and orders. StartInternal
 * queues a cleanup task and a subscription task. SubscribeActions recreates the onAddAction
 * subscription and hooks its events, so each received action is parsed and queued as an
 * ExecuteActionTask. A closed connection queues a new SubscribeActionTask while the service is
 * enabled. ExecuteAction dispatches on the action type. Order printing fetches the order,
 * downloads its files from S3 into a per-order folder, renames them to avoid clashes in the target
 * hotfolder and moves them there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AWSSignatureV4_S3_Sample.Util;
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.FileProcess;
using QUARORIO.CPTypes.FileProcess.GhostScript;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Interfaces.System;
using QUARORIO.Tools.XML;
using Newtonsoft.Json;

namespace QUARORIO.CP.Amazon
{
    public class CPAmazonAppSyncActions : AmazonAppSyncBase
    {
        public CPAmazonAppSyncActions(CpAmazonAppService cpAppSyncService) : base(cpAppSyncService)
        {
        }

        public override string ToString()
        {
            return "AppSyncActions";
        }

        protected override void StartInternal()
        {
            // The cleanup task is queued ahead of the subscription task.
            _cpAppSyncService.Dispatcher.AddTask(new CleanupActionsTask(this, _cpAppSyncService));
            _cpAppSyncService.Dispatcher.AddTask(new SubscribeActionTask(this, _cpAppSyncService));
        }

        protected override void StopInternal()
        {
            // Only detaches this object's handlers. The subscription itself is not disposed here.
            var sub = _cpAppSyncService.AppSync.GetSubscription(SubscriptionType.onAddAction);
            if (sub != null)
            {
                sub.OnReceive -= Sub_OnReceiveAddAction;
                sub.OnConnectionClosed -= Sub_OnConnectionClosed;
            }
        }

        public bool IsActionSubscribed
        {
            get
            {
                return _cpAppSyncService.AppSync.IsConnected(SubscriptionType.onAddAction);
            }
        }

        public IQuarorioResult SubscribeActions()
        {
            // An existing subscription is unhooked and disposed first, so repeated calls, such as
            // one after each closed connection, do not leave this object's handlers attached
            // twice.
            var sub = _cpAppSyncService.AppSync.GetSubscription(SubscriptionType.onAddAction);
            if (sub != null)
            {
                sub.OnReceive -= Sub_OnReceiveAddAction;
                sub.OnConnectionClosed -= Sub_OnConnectionClosed;
                _cpAppSyncService.AppSync.Dispose(SubscriptionType.onAddAction);
            }

            GraphQLSubscription graphQLSubscription = new GraphQLSubscription();
            graphQLSubscription.SubscriptionType = SubscriptionType.onAddAction;
            graphQLSubscription.ResultParameters = new List<string>() { "id", "cpId", "created", "action" };

            var result = _cpAppSyncService.AppSync.Subscribe(graphQLSubscription);

            // Handlers are attached only when subscribing succeeded. A failed result is still
            // returned to the caller.
            if (!result.IsError)
            {
                var newSub = _cpAppSyncService.AppSync.GetSubscription(SubscriptionType.onAddAction);
                newSub.OnReceive += Sub_OnReceiveAddAction;
                newSub.OnConnectionClosed += Sub_OnConnectionClosed;
            }

            return result;
        }

        public List<AmazonAction> GetActions()
        {
            GraphQLActionListRequest listOrderRequest = new GraphQLActionListRequest();

            var result = _cpAppSyncService.Auth.AppSyncQuery<AmazonRootObject>(listOrderRequest.Query);
            // Returns null when the response or any level inside it is missing, which callers can
            // tell apart from an empty list.
            if (result == null || result.Data == null || result.Data.Actions == null || result.Data.Actions.Items == null)
            {
                return null;
            }

            return result.Data.Actions.Items;
        }

        public void DeleteAction(Guid id)
        {
            this.Trace(TraceLevels.Verbose, $"DeleteAction: Id {id}");

            // The action is addressed by its id together with this installation's AwsUserId as
            // cpId.
            GraphQLMutation psRequest = new GraphQLMutation()
            {
                Command = "deleteCpAction",
                ParameterName = "input",
                Parameters = new Dictionary<string, string>() { { "id", id.ToString() }, { "cpId", _cpAppSyncService.Auth.AwsUserId } },
                ResultParameters = new List<string>() { "id" }
            };

            _cpAppSyncService.Auth.AppSyncRequest(psRequest.Query);
        }

        public bool ExecuteHoldAction(Guid jobid)
        {
            // Jobs still queued, printing or uploading are held, and finished or failed jobs are
            // cancelled. The remaining states are left alone and report true. Only the hold and
            // cancel paths can return false.
            switch (_cpAppSyncService.System.SystemDB.Entities.JobState.Get(jobid).State)
            {
                case PrintStatus.PRINTING:
                case PrintStatus.SHOULD_PRINT:
                case PrintStatus.IMPO_EXPO_ITEM_WAIT_SYNC_WITH_PS:
                case PrintStatus.IMPO_EXPO_ITEM_UPLOADING:
                case PrintStatus.IMPO_EXPO_ITEM_UPLOADED:
                    return _cpAppSyncService.System.SystemDB.DBGUI.HoldJob(jobid);
                case PrintStatus.PRINTED:
                case PrintStatus.CANCELLED:
                case PrintStatus.PRINT_QUEUE_FAILED:
                case PrintStatus.IMPORT_FAILED:
                case PrintStatus.PALLETIZE_FAILED:
                case PrintStatus.IMPO_EXPO_ITEM_SYNC_WITH_PS_FAILED:
                case PrintStatus.IMPO_EXPO_ITEM_UPLOAD_FAILED:
                    return _cpAppSyncService.System.SystemDB.DBGUI.CancelJob(jobid);
                case PrintStatus.PRINTING_DELETED:
                case PrintStatus.DONT_PRINT:
                case PrintStatus.HOLD:
                case PrintStatus.IMPORTING:
                case PrintStatus.IMPO_EXPO_ITEM_SYNC_WITH_PS:
                default:
                    break;
            }
            return true;
        }

        public bool ExecutePrintAction(Guid jobid)
        {
            var jobState = _cpAppSyncService.System.SystemDB.Entities.JobState.Get(jobid).State;
            // Held or unprinted jobs, including uploaded items, are sent to print directly.
            // Deleted or palletizing jobs are rebuilt from the stored job and frames and reprinted
            // from history. Printing or importing jobs are left as they are. Only the PrintJob
            // path can return false.
            switch (jobState)
            {
                case PrintStatus.HOLD:
                case PrintStatus.DONT_PRINT:
                case PrintStatus.SHOULD_PRINT:
                case PrintStatus.IMPO_EXPO_ITEM_UPLOADED:
                    return _cpAppSyncService.System.SystemDB.DBGUI.PrintJob(jobid);

                case PrintStatus.PRINTING_DELETED:
                case PrintStatus.PALLETIZING:
                    QUARORIO.Caching.Interfaces.IJob job;
                    _cpAppSyncService.System.SystemDB.Entities.GetJob(jobid, out job);
                    List<QUARORIO.Caching.Interfaces.IFrame> frames;
                    _cpAppSyncService.System.SystemDB.Entities.Frames.ReadFrames(jobid, out frames);

                    _cpAppSyncService.System.JobFactory.ReprintJobFromHistory(job, frames);
                    break;

                case PrintStatus.PRINTING:
                case PrintStatus.IMPORTING:
                default:
                    break;
            }
            return true;
        }

        public bool ExecuteChangePrinterPaper(Guid id, List<ActionParams> actionParams)
        {
            var printer = _cpAppSyncService.System.SystemPools.PrinterPool.GetPrinter(id);

            // Parameter names match case-insensitively. Both parameters must be present and hold
            // GUID strings; otherwise a NullReferenceException or FormatException is thrown.
            var mediaSizeId = actionParams.Find(p => p.name.ToLower() == "mediasizeid").value;
            var mediaTypeId = actionParams.Find(p => p.name.ToLower() == "mediaid").value;

            printer.Media.PaperSize = Guid.Parse(mediaSizeId);
            printer.Media.PaperType = Guid.Parse(mediaTypeId);
            // The paper name setting is copied from the newly selected paper type.
            printer.Media.NewPaperNameInUse = _cpAppSyncService.System.SystemPools.PaperPool.GetPaperType(printer.Media.PaperType).NewPaperNameInUse;
            // Roll sizes use Orientation mode, and sheet sizes use PagesPerSheet.
            if (_cpAppSyncService.System.SystemPools.PaperPool.IsPaperSizeRoll(printer.Media.PaperSize))
            {
                printer.Media.PaperOrientation = CP.Printer.PaperOrientation.Orientation;
            }
            else
            {
                printer.Media.PaperOrientation = CP.Printer.PaperOrientation.PagesPerSheet;
            }

            // The modified printer is written back through the pool.
            _cpAppSyncService.System.SystemPools.PrinterPool.UpdatePrinterPool(printer);
            return true;
        }

        public void ExecutePrintOrderAction(AmazonAction actionEvent)
        {
            // Checks run from the event down to the orderid value, and each one throws with a
            // message naming what is missing.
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

            // The name is compared in lowercase, so OrderId and orderid both match.
            var parameter = actionEvent.actionParams.Find(p => p.name.ToLowerInvariant().Equals("orderid"));
            if (parameter == null)
            {
                throw new NullReferenceException("actionParam missing");
            }

            var orderId = parameter.value;
            if (string.IsNullOrWhiteSpace(orderId))
            {
                throw new NullReferenceException("orderId missing");
            }

            var orderRequest = new GraphQLOrderGetRequest(orderId).Query;
            var result = _cpAppSyncService.Auth.AppSyncQuery<AmazonRootObject>(orderRequest);
            // Query errors, an empty data section and an unknown order each throw an
            // ArgumentException that includes the action id.
            if (result.Errors != null && result.Errors.Count > 0)
            {
                throw new ArgumentException($"{actionEvent.id}: Orders query failed: {result.Errors[0].Message}");
            }

            if (result.Data == null)
            {
                throw new ArgumentException($"{actionEvent.id}: Orders query failed.");
            }

            if (result.Data.Order == null)
            {
                throw new ArgumentException($"Order not found: {orderId} for {actionEvent.id}");
            }

            var order = result.Data.Order;

            // A named hotfolder takes precedence over hotfolder and workflow ids, even when the
            // ids are also set.
            if (!string.IsNullOrEmpty(order.hotfolder))
            {
                ExecutePrintInHotfolderOrderAction(order);
                return;
            }

            if ((order.hotfolderId != Guid.Empty && order.workflowId != Guid.Empty) || (order.hotfolderId.HasValue && order.workflowId.HasValue))
            {
                ExecutePrintInWorkflowOrderAction(order);
                return;
            }

            throw new ArgumentException($"Order is incomplete: {order.id}");
        }

        private string GetOrderStoragePath(string orderId)
        {
            // Each order gets its own subfolder, named after the order id, under the update data
            // folder of the app data path.
            var storageRoot = Path.Combine(_cpAppSyncService.AppDataPath, SelectUpdatesDialogItem.UpdateDataFolder);
            var localStorage = Path.Combine(storageRoot, orderId);

            // The root is normalised to end in exactly one separator, so a sibling folder whose
            // name merely starts with the root's name fails the prefix test. An id such as ..\x,
            // or an absolute path, resolves outside the root and throws. Case is ignored in the
            // comparison.
            var fullRoot = Path.GetFullPath(storageRoot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullStorage = Path.GetFullPath(localStorage);
            if (!fullStorage.StartsWith(fullRoot, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException($"Order id is not a valid folder name: {orderId}");
            }

            return localStorage;
        }

        private List<string> DownloadFiles(string bucket, List<OrderFile> files, string targetDir)
        {
            // One S3 client is shared for all files of the order.
            CPAmazonS3CustomClient s3ProfileClient = new CPAmazonS3CustomClient(bucket, _cpAppSyncService.Auth);
            return files.ConvertAll(file =>
            {
                // Path.GetFileName drops any folder part of the cloud file name, so every file
                // lands directly in targetDir.
                var localFile = Path.Combine(targetDir, Path.GetFileName(file.FileName));
                var result = s3ProfileClient.DownloadFile(file.key, localFile);
                // The first failed download throws and stops the remaining downloads. Otherwise
                // the returned list keeps the order of the input files.
                if (result.IsError)
                {
                    throw new ArgumentException(result.UserMessage);
                }
                return localFile;
            });
        }

        private void CreateJobTicketFile(string jobTicket, string jobTicketFile, Dictionary<string, string> mapping)
        {
            // The job ticket arrives as JSON, is deserialized into a JobTicket and serialized
            // again as XML.
            var xmlString = GenericXmlTypeClassSerializer.SaveXmlToString(JsonConvert.DeserializeObject<JobTicket>(jobTicket));

            // Each local file name is replaced by its hotfolder target name; for example, a.pdf
            // becomes a_0.pdf when a.pdf already exists there. The replacement is plain text, so
            // every occurrence in the XML changes.
            foreach (var pair in mapping)
            {
                xmlString = xmlString.Replace(Path.GetFileName(pair.Key), pair.Value);
            }
            File.WriteAllText(jobTicketFile, xmlString);
        }

        private string GetTargetPath(string file, int number)
        {
            var filename = Path.GetFileNameWithoutExtension(file);
            var postfix = number < 0 ? string.Empty : $"_{number}";

            var targetFilename = filename + postfix + Path.GetExtension(file);
            if (!file.EndsWith(".mxn"))
            {
                return targetFilename;
            }
            return Path.Combine($".", "Resources", targetFilename);
        }

        private Dictionary<string, string> GetTargetFileMapping(string hfPath, List<string> downloaded)
        {
            // Starts at -2 so the first pass runs with -1, which adds no postfix. If any target
            // already exists in the hotfolder, all files move on to the next postfix together. For
            // example, with a.pdf present, a.pdf and b.mxn become a_0.pdf and ./Resources/b_0.mxn,
            // then _1 and so on, until one postfix is free for every file.
            var i = -2;
            bool found = false;
            var mapping = new Dictionary<string, string>();
            downloaded.ForEach(f => mapping.Add(f, string.Empty));
            do
            {
                i++;
                found = false;
                foreach (var file in downloaded)
                {
                    var postfix = i < 0 ? string.Empty : $"_{i}";

                    var targetFilename = Path.GetFileNameWithoutExtension(file) + postfix + Path.GetExtension(file);

                    // Names ending in .mxn, checked case-sensitively, are placed under the
                    // Resources subfolder.
                    mapping[file] = file.EndsWith(".mxn") ? Path.Combine($".", "Resources", targetFilename) : targetFilename;

                    if (File.Exists(Path.Combine(hfPath, mapping[file])))
                    {
                        found = true;
                        break;
                    }
                }
            } while (found);
            return mapping;
        }

        private void ExecutePrintInWorkflowOrderAction(AmazonOrder order)
        {
            // Orders that carry a job ticket are rejected on this path.
            if (!string.IsNullOrWhiteSpace(order.jobticket))
            {
                throw new NotImplementedException("JobTicket currently not supported");
            }

            var workflow = _cpAppSyncService.System.SystemPools.WorkflowPool.GetWorkflow(order.workflowId.Value);
            if (workflow == null)
            {
                throw new ArgumentException($"Workflow not found: {order.workflowId.Value}");
            }

            // The workflow must belong to the same hotfolder that the order names.
            if (workflow.Hotfolder != order.hotfolderId)
            {
                throw new ArgumentException($"Hotfolder does not fit: {order.hotfolderId}");
            }

            var localHf = _cpAppSyncService.System.SystemPools.HotfolderPool.GetHotfolder(order.hotfolderId.Value);
            if (localHf == null)
            {
                throw new ArgumentException($"Hotfolder not found: {order.hotfolderId.Value}");
            }

            // Files are downloaded and renamed before any database entry or move, so a failed
            // download leaves the hotfolder untouched.
            var localStorage = GetOrderStoragePath(order.id);
            var downloaded = DownloadFiles(order.bucket, order.files, localStorage);
            var mapping = GetTargetFileMapping(localHf.Path, downloaded);
            // Resources must exist before the move, because .mxn targets are placed there.
            Directory.CreateDirectory(Path.Combine(localHf.Path, "Resources"));
            // Each file is recorded with its final hotfolder path, the workflow and hotfolder ids,
            // and copies defaulting to 1. The records are stored before the files are moved in.
            var orderFiles = downloaded.ConvertAll(f => new QUARORIO.Db.OrderFile()
            {
                OrderId = order.id,
                OrderToken = order.orderToken,
                FilePath = Path.Combine(localHf.Path, mapping[f]),
                WorkflowId = order.workflowId.Value,
                HotfolderId = order.hotfolderId.Value,
                Copies = order.copies.HasValue ? order.copies.Value : 1,
            });

            orderFiles.ForEach(o => _cpAppSyncService.System.SystemDB.Entities.OrderFile.Set(o));
            MoveFilesToHotfolder(localHf.Path, mapping);
            // Directory.Delete without recursion needs an empty folder, which holds once every
            // downloaded file has been moved out.
            Directory.Delete(localStorage);
        }

        private void ExecutePrintInHotfolderOrderAction(AmazonOrder order)
        {
            var hotfolders = new List<QUARORIO.Types.IHotfolder>(_cpAppSyncService.System.SystemPools.HotfolderPool.GetAllHotfolders());
            // Matches the hotfolder by exact, case-sensitive name, and the first match wins.
            var hf = hotfolders.Find(h => h.Name == order.hotfolder);

            if (hf == null)
            {
                throw new ArgumentException($"Hotfolder not found: {order.hotfolder}");
            }

            var localStorage = GetOrderStoragePath(order.id);
            var downloaded = DownloadFiles(order.bucket, order.files, localStorage);

            string proofFile = string.Empty;
            // A job ticket becomes a .proof file named after the first downloaded PDF, or
            // jobticket when there is none; for example, order.pdf yields order.proof. It is added
            // to the list before renaming so it gets the same postfix as the other files. It is
            // written only after the mapping is built, so the ticket refers to the final names.
            if (!string.IsNullOrWhiteSpace(order.jobticket))
            {
                var firstPdf = downloaded.Find(f => f.EndsWith(".pdf"));
                var jobticketFilename = string.IsNullOrWhiteSpace(firstPdf) ? "jobticket" : Path.GetFileNameWithoutExtension(firstPdf);
                proofFile = Path.Combine(localStorage, jobticketFilename + ".proof");
                downloaded.Add(proofFile);
            }
            var mapping = GetTargetFileMapping(hf.Path, downloaded);

            if (!string.IsNullOrWhiteSpace(proofFile))
            {
                CreateJobTicketFile(order.jobticket, proofFile, mapping);
            }

            if (!Directory.Exists(Path.Combine(hf.Path, "Resources")))
            {
                Directory.CreateDirectory(Path.Combine(hf.Path, "Resources"));
            }
            MoveFilesToHotfolder(hf.Path, mapping);
            Directory.Delete(localStorage);
        }

        private void MoveFilesToHotfolder(string hfPath, Dictionary<string, string> mapping)
        {
            // An existing target is deleted first because File.Move fails when the destination
            // exists.
            foreach (var file in mapping)
            {
                var targetFile = Path.Combine(hfPath, file.Value);
                if (File.Exists(targetFile))
                {
                    File.Delete(targetFile);
                }

                File.Move(file.Key, targetFile);
            }
        }

        /// <summary>
        /// Exceptions are logged here instead of being propagated from the subscription's event.
        /// While the service is enabled, a new SubscribeActionTask is queued to resubscribe.
        /// </summary>
        private void Sub_OnConnectionClosed(EventArgs obj)
        {
            try
            {
                this.Trace(TraceLevels.Verbose, "Connection Closed");
                if (_cpAppSyncService.IsEnabled)
                {
                    _cpAppSyncService.Dispatcher.AddTask(new SubscribeActionTask(this, _cpAppSyncService));
                }
            }
            catch (Exception ex)
            {
                this.Trace(ex, nameof(Sub_OnConnectionClosed));
            }
        }

        public void Sub_OnReceiveAddAction(HttpResponse obj)
        {
            try
            {
                this.Trace(TraceLevels.Verbose, obj.ToString());

                // Blank messages are ignored. A null Message or a payload without data throws, and
                // the exception is only logged.
                var response = obj.Message.Trim();
                if (string.IsNullOrEmpty(response))
                {
                    return;
                }

                var action = JsonConvert.DeserializeObject<AmazonRootObject>(response);
                // The action is queued on the dispatcher rather than executed on the receiving
                // thread.
                QueueExecuteAction(action.Data.onAddAction);
            }
            catch (Exception ex)
            {
                this.Trace(ex, nameof(Sub_OnReceiveAddAction));
            }
        }

        public void QueueExecuteAction(AmazonAction action)
        {
            _cpAppSyncService.Dispatcher.AddTask(new ExecuteActionTask(this, action, _cpAppSyncService));
        }

        private Guid GetActionEntityId(AmazonAction actionEvent)
        {
            // The id parameter is matched in lowercase and must hold a GUID; otherwise this
            // throws.
            return Guid.Parse(actionEvent.actionParams.Find(a => a.name.ToLower() == "id").value);
        }

        public void ExecuteAction(AmazonAction actionEvent)
        {
            // Action types without a case here are ignored.
            switch (actionEvent.action)
            {
                case ActionType.PrintOrder:
                    ExecutePrintOrderAction(actionEvent);
                    break;

                case ActionType.PrintJob:
                    ExecutePrintAction(GetActionEntityId(actionEvent));
                    break;

                case ActionType.HoldJob:
                    ExecuteHoldAction(GetActionEntityId(actionEvent));
                    break;

                case ActionType.DeleteJob:
                    _cpAppSyncService.System.SystemDB.DBGUI.DeleteJob(GetActionEntityId(actionEvent));
                    break;

                case ActionType.StartPrinter:
                    // Start and pause only set the printer status, with an empty message.
                    _cpAppSyncService.System.SystemPools.PrinterPool.SetPrinterStatus(GetActionEntityId(actionEvent), (int)PrinterStatus.PROCESSING, string.Empty);
                    break;

                case ActionType.PausePrinter:
                    _cpAppSyncService.System.SystemPools.PrinterPool.SetPrinterStatus(GetActionEntityId(actionEvent), (int)PrinterStatus.PAUSED, string.Empty);
                    break;

                case ActionType.ChangePrinterPaper:
                    ExecuteChangePrinterPaper(GetActionEntityId(actionEvent), actionEvent.actionParams);
                    break;

                case ActionType.CalibratePrinter:
                    var printerId = GetActionEntityId(actionEvent);
                    var printer = _cpAppSyncService.System.SystemPools.PrinterPool.GetPrinter(printerId);

                    // The calisetdetail parameter must be present and hold a GUID.
                    var caliSetDetailIdS = actionEvent.actionParams.Find(p => p.name.ToLower() == "calisetdetail").value;

                    var caliSetDetailId = Guid.Parse(caliSetDetailIdS);

                    _cpAppSyncService.System.SystemPools.PrinterCalibrationPool.GetPrinterCaliByCaliDetailAndPrinter(caliSetDetailId, GetActionEntityId(actionEvent), out Printer.PrinterCaliColection printerCalis);

                    //checking if result only one printerCali, if we have more than one then will use normal calibration for the printer
                    var printerCali = printerCalis.Count == 1 ? printerCalis[0] : printerCalis.ToList().FirstOrDefault(x => x.CaliContainerDetail == caliSetDetailId);

                    // The calibration detail is resolved separately and passed along with the id
                    // of the chosen printer calibration.
                    var caliContainerDetail = _cpAppSyncService.System.SystemPools.CaliContainers.GetCaliContainerDetail(caliSetDetailId);

                    _cpAppSyncService.System.AutoCaliWizardSupport.AutoCalibratePrinter(printer, caliContainerDetail, printerCali.ID, Calibration.CallSource.APPSYNC);

                    break;

                default:
                    break;
            }
        }
    }
}
