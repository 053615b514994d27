using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPTypes;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.Types;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.PrnService.Common.CpAction;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Properties;
using QUARORIO.Tools.Registry;

namespace QUARORIO.PrnService.Driver.Common.Db
{
    /// <summary>
    /// Server-side thread-safe implementation of CpActionPoolBase that implements database operations.
    /// All concurrent access to the original class is serialized here.
    /// </summary>
	public class CpActionServerPool : CpActionPoolBase, IActionLoader
	{
		protected IDbAdapter _IDb;
        protected QUARORIO.CPTypes.JobProgressTracker.JobProgressTrackerClient _jobProgressServerObject;

        /// <summary>
        /// Creates an instance of the class. 
        /// </summary>
        /// <param name="IDb">Database adapter.</param>
        /// <param name="IDbActions"></param>
        public CpActionServerPool(IDbAdapter IDb, IDbClientServerActions IDbActions)
            : base(IDbActions)
		{
            // Initialize column and tracker names for loading and saving:
            _loadColumn = "Ticket";
            // Loading tracks the ticket column while saving tracks the status column.
            _loadTracker = base.GetTicketTracker;
            _saveColumn = "Status";
            _saveTracker = base.GetStatusTracker;

            // Other settings:
            _IDb = IDb;
            // Only the Status column is watched for database changes.
            _IDbActions.Initialize(new string[]{"Status"});

            _jobProgressServerObject = new QUARORIO.CPTypes.JobProgressTracker.JobProgressTrackerClient();
        }

        #region Public interface

        /// <summary>
        /// Retrieves all tickets that were inserted into database, since last call.
        /// </summary>
        /// <returns>All new tickets for which the action classes should be created.</returns>
        protected IcpTicket[] GetNewTickets()
        {
            // Get all new tickets by IDbActions:
            Guid[] newIDs = this._IDbActions.GetDbAddedIDs();
            IcpTicket[] tickets = new IcpTicket[newIDs.Length];

            // Load first ticket of all new tickets, and accept the change in the storage:
            int index = 0;
            foreach (Guid id in newIDs)
            {
                Object ticket = this._IDbActions.Load(id, "Ticket");
                tickets[index++] = (IcpTicket)ticket;
                // Accepting each change right after loading keeps the id from being returned as
                // new again.
                this._IDbActions.AcceptDbChangesForId(id);
            }

            return tickets;
        }

        /// <summary>
        /// Retrieves tickets that were modified in database, since last call.
        /// Notes:
        /// 1) Ticket ID list is used for converting a list of a tickets to the final list of action objects.
        /// Modified set may include tickets that the pool doesn't know, and thus should not be on the resulting list. 
        /// 
        /// 2) Modified tickets that are on result list are always accepted in parent storage. 
        /// 
        /// IMPORTANT: Call this function just before _IDbActions.GetDbChangedIDs(), or you get the same result or inconsistent Data!!!
        /// </summary>
        /// <returns>All new tickets for which the action classes should be created.</returns>
        protected IcpTicket[] GetChangedTickets(List<Guid> scheduledTickets)
        {
            // Get all these tickets by IDbActions:
            Guid[] newIDs = this._IDbActions.GetDbChangedIDs();

            // For every ID, if it is in the provided list, make it go to pending decisions:
            List<Guid> list = new List<Guid>();
            foreach (Guid id in newIDs)
            {
                // Only handle the ones that are on the given list:
                if (scheduledTickets.Contains(id))
                    list.Add(id);
            }

            // Convert the resulting list of GUIDs to array of tickets.
            IcpTicket[] tickets = new IcpTicket[list.Count];
            int index = 0;
            {
                foreach (Guid id in list)
                {
                    Object ticket = this._IDbActions.Load(id, "Ticket");
                    tickets[index++] = (IcpTicket)ticket;
                    // Accepting after loading means a change made in between is marked as seen
                    // too.
                    this._IDbActions.AcceptDbChangesForId(id);
                }
            }

            return tickets;
        }

        /// <summary>
        /// Detaches the action from the pool - the change of the status of the corresponding ticket
        /// will no longer be accepted.
        /// </summary>
        /// <param name="item">Action to be detached.</param>
        public override void Detach(IcpAction item)
        {
            if (item is IcpCp05XmlPrintJob)
            {
                // The final database result must be written before the base class detaches the
                // action.
                this.FinishCp05PrintJob(item as IcpCp05XmlPrintJob);
            }

            base.Detach(item);
        }

        /// <summary>
        /// Pushes status of the action to DB, in case of a Ticket change.
        /// </summary>
        /// <param name="action"></param>
        protected override void PushActionChangesToDb(IcpAction action)
        {
            // The old response is captured before the base push, which may move Current into Old.
            Cp05PrintJobResponse lastResponse = action.Response.Old as Cp05PrintJobResponse;

            base.PushActionChangesToDb(action);

            if (action is IcpCp05XmlPrintJob)
            {
                this.UpdateCp05JobStatus(action as IcpCp05XmlPrintJob, lastResponse);
            }
        }
        #endregion
        #region Internal actions behavior

        /// <summary>
        /// Loads action object by ticket. Attaches the loaded action to the pool.
        /// </summary>
        /// <param name="ticket">Ticket  to look for.</param>
        /// <returns>Action objects associated with the ticket.</returns>
        public IcpAction GetActionByTicket(IcpTicket ticket)
        {
            IcpAction action = null;
            // The lookup is repeated under the lock before attaching, so one ticket gets one action.
            lock (this._list)
            {
                if (this._list.TryGetValue(ticket.ID, out action))
                {
                    return action;
                }
            }

            // IMPORTANT: Load these things in this order
            IcpTicket currentTicket = (IcpTicket)this._IDbActions.Load(ticket.ID, "Ticket");
            // A ticket with a cancel request gets a plain base action instead of loading the
            // stored action.
            if (currentTicket.CancelRequested)
            {
                action = new CpActionBase();
            }
            else
            {
                action = (IcpAction)this._IDbActions.Load(ticket.ID, "Action");
            }
            // The freshly loaded ticket replaces whatever ticket the loaded action carried.
            action.Ticket.Current = currentTicket;

            // Load won't activate the change tracker, so it has to be done here manually:
            action.Ticket.GetCurrentAndAcceptChanges();

            if (action is IcpCp05XmlPrintJob)
            {
                bool loadedOK = this.LoadCp05XmlPrintJob(action as IcpCp05XmlPrintJob);
                if (!loadedOK)
                {
                    // A job whose XML cannot be loaded is still attached, but marked for
                    // cancellation.
                    action.Ticket.Current.RequestCancel(CpCancellationReason.ServiceDriven);
                }
            }

            lock (this._list)
            {
                IcpAction existing;
                if (this._list.TryGetValue(ticket.ID, out existing))
                {
                    return existing;
                }

                this.Attach(action);
            }
            return action;
        }

        /// <summary>
        /// Load one CP05 print job entry from database and assign it variables from action object.
        /// </summary>
        /// <param name="xmlBasedAction"></param>
        /// <returns></returns>
        private bool LoadCp05XmlPrintJob(IcpCp05XmlPrintJob xmlBasedAction)
        {
            string cp05XmlDeserialized;
            bool isJopXMLOK = this._IDb.GetJobXml(xmlBasedAction.Ticket.Current.PrinterID, xmlBasedAction.JobId, out cp05XmlDeserialized);
            if (!isJopXMLOK)
            {
                return false;
            }

            if (string.IsNullOrEmpty(cp05XmlDeserialized))
            {
                return false;
            }

            // A job XML whose first element is Error is treated as failed and not deserialized.
            if (this.IsInterpretableAsError(cp05XmlDeserialized))
            {
                return false;
            }

            ICp05PrintJobXml deserializedXml = Cp05PrintJobDeserialized.CreateFromXml(cp05XmlDeserialized);
            ExternalInkAmountsXmlProvider inkProvider = new ExternalInkAmountsXmlProvider();

            xmlBasedAction.UpdateFrom(deserializedXml);    // 'deserializedXml' contains an extra reference to the read XML
            xmlBasedAction.SetMeasurementAdapter((IcpMeasurementDbAdapter)_IDb);
            xmlBasedAction.SetExternalInkAmountsLoader(inkProvider);

            return true;
        }

        /// <summary>
        /// Check if the job XML could be interpretable as an error
        /// </summary>
        /// <param name="jobXml"></param>
        /// <returns></returns>
        private bool IsInterpretableAsError(string jobXml)
        {
            bool result = false;
            // Malformed XML is not treated as an error here; deserializing it later may still
            // fail.
            try
            {
                using (StringReader reader = new StringReader(jobXml))
                using (XmlReader xml = XmlReader.Create(reader))
                {
                    while (xml.Read())
                    {
                        if (xml.NodeType == XmlNodeType.Element)
                        {
                            if (xml.Name == "Error")
                            {
                                // Error tag in the job XML indicates that XML is invalid, and should be canceled
                                // This is a temporary fix for communication between Connect and PrintService:
                                // Connect will never insert jobs with error tag in it
                                result = true;
                                break;
                            }

                            // Skip jumps past the whole first element subtree, so only top-level
                            // elements are checked for Error.
                            xml.Skip();
                        }
                    }
                }
            }
            catch
            {
                // ignored 
            }

            return result;
        }

        /// <summary>
        /// Update Cp05-Responses and set the job in DB to the new status
        /// </summary>
        /// <param name="cp05PrintJob">The cp05 printjob object with the new status</param>
        /// <param name="lastResponse">The lastResponse object</param>
        private void UpdateCp05JobStatus(IcpCp05XmlPrintJob cp05PrintJob, Cp05PrintJobResponse lastResponse)
        {
            Cp05PrintJobResponse actionResponse = ((IcpCp05XmlPrintJob)cp05PrintJob).Response.Current as Cp05PrintJobResponse;

            if (actionResponse != null)
            {
                // Update status of cp05 printjob in db
                if (Cp05StylePrintJobStatus.Error.Equals(actionResponse.Cp05StyleStatus))
                {
                    // Only errors added since the last response are reported; with no earlier
                    // response every error counts as new.
                    int countresponseServerError = lastResponse == null ? 0 : lastResponse.Errors.Length;

                    if (actionResponse.Errors.Length > countresponseServerError)
                    {
                        // get only the last error out of array;
                        this._IDb.SetJobProcessingError(cp05PrintJob.JobId, actionResponse.Errors[actionResponse.Errors.Length - 1]);
                    }
                }
                else if (lastResponse == null || !lastResponse.Cp05StyleStatus.Equals(actionResponse.Cp05StyleStatus))
                {
                    if (Cp05StylePrintJobStatus.Processing.Equals(actionResponse.Cp05StyleStatus))
                    {
                        this._IDb.SetJobProcessing(cp05PrintJob.JobId);
                    }
                    else if (Cp05StylePrintJobStatus.Drying.Equals(actionResponse.Cp05StyleStatus))
                    {
                        this._IDb.SetJobDrying(cp05PrintJob.JobId);
                    }
                    else if (Cp05StylePrintJobStatus.Measuring.Equals(actionResponse.Cp05StyleStatus))
                    {
                        this._IDb.SetJobMeasuring(cp05PrintJob.JobId);
                    }
                    else if(Cp05StylePrintJobStatus.TransferringHWToMyTRAFFIClient.Equals(actionResponse.Cp05StyleStatus))
                    {
                        // Transfer to the client is reported to the database as processing.
                        this._IDb.SetJobProcessing(cp05PrintJob.JobId);
                    }

                    // Any status change resets progress to zero.
                    this._jobProgressServerObject.SetProgress(cp05PrintJob.JobId, 0);
                }
                else if (actionResponse.Cp05StyleProgress != lastResponse.Cp05StyleProgress)
                {
                    // Progress is sent only when the status is unchanged and the value differs.
                    this._jobProgressServerObject.SetProgress(cp05PrintJob.JobId, (int)actionResponse.Cp05StyleProgress);
                }
            }
        }

        /// <summary>
        /// Update Cp05-Responses and set the job in DB to ResultXYZ
        /// </summary>
        /// <param name="cp05PrintJob">The cp05 printjob object with the new status</param>
        private void FinishCp05PrintJob(IcpCp05XmlPrintJob cp05PrintJob)
        {
            Cp05PrintJobResponse actionResponse = cp05PrintJob.Response.Current as Cp05PrintJobResponse;
            if (actionResponse != null)
            {
                switch (actionResponse.Cp05StyleStatus)
                {
                    // None (status unknown) leaves the database row untouched.
                    case Cp05StylePrintJobStatus.None:
                        // Do nothing - the printservice was shut down and we don't know if the printjob was completed;
                        break;
                    case Cp05StylePrintJobStatus.Done:
                        this._IDb.SetJobResultSuccess(cp05PrintJob.JobId, null);
                        break;
                    case Cp05StylePrintJobStatus.Cancelled:
                        // In case that the job was created manually with API, we will not have an userId so don't accept the cancellation since it will be 
                        // canceled when the other two print tasks are successful, after that the internal warning message will also be set there
                        if ((cp05PrintJob.Ticket.Current.CancellationReason & CpCancellationReason.CreatorDriven) != 0)
                        {
                            break;
                        }
                        this._IDb.SetJobResultCancelled(cp05PrintJob.JobId, null);
                        break;
                    case Cp05StylePrintJobStatus.CanceledWrongPaper:
                        // In case that the job was created manually with API, we will not have an userId so don't accept the cancellation since it will be 
                        // canceled when the other two print tasks are successfull, after that the internal warning message will also be set there
                        if ((cp05PrintJob.Ticket.Current.CancellationReason & CpCancellationReason.CreatorDriven) != 0)
                        {
                            break;
                        }
                        this._IDb.SetJobResultCancelled(cp05PrintJob.JobId, Resources.ErrMsg_Printer_WrongPaper);
                        break;
                    // Any other status is stored as an error with the current response's
                    // exception.
                    default:
                        this._IDb.SetJobResultError(cp05PrintJob.JobId, cp05PrintJob.Response.Current.Exception);
                        break;
                }
            }
        }

        #endregion
	}
}
