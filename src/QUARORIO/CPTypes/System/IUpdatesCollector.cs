/*
 * Extends the spot color update collector with one UpdatesDelegate event for each kind of entity
 * or activity, such as jobs, printers, papers, workflows, hotfolders and strips. Subscribers
 * attach only to the events they need. Code holding only an ISpotUpdatesCollector sees just the
 * two spot color events.
 */
namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Defines the methods and properties needed for the UpdateCollector
    /// </summary>
    public interface IUpdatesCollector : ISpotUpdatesCollector
    {        
        #region Events handling
        event UpdatesDelegate UpdatesJobsEvent;
        event UpdatesDelegate UpdatesImageEvent;
        event UpdatesDelegate UpdatesPaperTypeEvent;
        event UpdatesDelegate UpdatesPrinterEvent;
        event UpdatesDelegate UpdatesPrinterTypeEvent;
        event UpdatesDelegate UpdatesPrintStatusEvent;
        event UpdatesDelegate UpdatesWorkflowEvent;
        event UpdatesDelegate UpdatesHotfolderEvent;
        event UpdatesDelegate UpdatesFileEvent;
        /// <summary>
        /// Standards and their details have separate events, like the spot color and spot color
        /// detail pair in the base interface.
        /// </summary>
        event UpdatesDelegate UpdatesStandardEvent;
        event UpdatesDelegate UpdatesStandardDetailsEvent;
        event UpdatesDelegate UpdatesStripEvent;
        /// <summary>
        /// Live, history and queue jobs have their own events beside the general jobs event, so
        /// each job list can be subscribed to on its own.
        /// </summary>
        event UpdatesDelegate UpdatesLiveJobsEvent;
        event UpdatesDelegate UpdatesHistoryJobsEvent;
        event UpdatesDelegate UpdatesQueueJobsEvent;
        event UpdatesDelegate UpdatesJobProtocolEvent;
        event UpdatesDelegate UpdatesPrinterCaliEvent;
        event UpdatesDelegate UpdatesMeasureResultEvent;
        event UpdatesDelegate UpdatesCaliContainerEvent;
        event UpdatesDelegate UpdatesCpActionsEvent;
        event UpdatesDelegate UpdatesFileMovedToEvent;
        event UpdatesDelegate UpdatesTimerEvent;
        event UpdatesDelegate UpdatesWorkflowProtocolEvent;
        event UpdatesDelegate UpdatesProofControlEvaluationEvent;
        event UpdatesDelegate UpdatesLabelTemplateEvent;
        event UpdatesDelegate UpdatesInfoDetailsEvent;
        event UpdatesDelegate UpdatesEntityUpdateItemEvent;
        event UpdatesDelegate UpdatesAppEventEvent;
        event UpdatesDelegate UpdatesGalvaFenTicketEvent;
        #endregion
    }
}
