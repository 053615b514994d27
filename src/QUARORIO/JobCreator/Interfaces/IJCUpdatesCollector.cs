/*
 * Extends ISpotUpdatesCollector with Start and Stop calls and one event per update category, so
 * subscribers attach only to the categories they need. Job state changes arrive as single
 * UpdateJobStatusItem values, and every other category arrives through UpdatesDelegate.
 */
using QUARORIO.CPTypes.System;

namespace QUARORIO.JobCreator.Interfaces
{
	public interface IJCUpdatesCollector : ISpotUpdatesCollector
	{
		bool Start();
		bool Stop();

		event UpdatesDelegate UpdatesPrinterEvent;
		event UpdatesDelegate UpdatesStandardEvent;
		event UpdatesDelegate UpdatesStandardDetailsEvent;
		event UpdatesDelegate UpdatesStripEvent;
		event UpdatesDelegate UpdatesPrinterCaliEvent;
		event UpdatesDelegate UpdatesWorkflowEvent;
		event UpdatesDelegate UpdatesFileEvent;
		event UpdatesDelegate UpdatesFrameEvent;
		event UpdateDelegate<UpdateJobStatusItem> UpdatesJobStateEvent;
		event UpdatesDelegate UpdatesLabelTemplateEvent;
		event UpdatesDelegate UpdatesInfoDetailsEvent;
        event UpdatesDelegate UpdatesRemoteSiteEvent;
        event UpdatesDelegate UpdatesRemoteJobEvent;
	}
}
