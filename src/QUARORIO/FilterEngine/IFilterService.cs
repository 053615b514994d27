using System; // for Guid
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace QUARORIO
{
    namespace FilterEngine
    {
        // defines all feasible filters
        [Guid("3B3A9DC4-2E9F-45b9-8113-105D4ADACD20")]
        public enum FilterType
        {
            /// <summary>
            /// The values are implicit and count from 0 in declaration order (All = 0, JobType =
            /// 23, ExportImport = 24). Inserting or reordering entries shifts the later numbers and
            /// breaks any value that was stored or passed as a number. The Guid attribute gives the
            /// enum a fixed identity in a COM type library.
            /// </summary>
            All,
            InstalledPrinters,
            QUARORIOStandards,
            CustomStandard,
            PrinterID,
            WorkflowID,
            ImageName,
            JobName,
            JobState,
            HotfolderID,
            StandardName,
            StandardID,
            MediaID,
            InstalledPrinterID,
            Version,
            QUARORIOCaliSet,
            CustomCaliSet,
            CaliSetID,
            SpotColorID,
            QuarorioSpotColor,
            CustomSpotColor,
            QuarorioMedia,
            CustomMedia,
            JobType,  // the type of jobs, Multiple Print, System Job, Normal Job
            ExportImport,
            TextData,
            AppEventSource,
            HotfolderType,
            PrintStatusFilter,
            PrintersJobFilter,
        }

        //interface to be exposed to the outside world, used to pass updates to the front end
        public interface IFilterService
        {
            /// <summary>
            /// T has no constraint and appears in no parameter, so it cannot be inferred and must
            /// be given explicitly. The callerID handed out here is the key that the other members
            /// take.
            /// </summary>
            IQuarorioResult LogIn<T>(IListSource dbSource, UpdatesDelegate updatesDestinationCallback, out Guid callerID);
            IQuarorioResult GetItems(Guid callerID, string sortingProperty, bool sortAscending, ref string items);
            UpdatesDelegate GetUpdatesCallback(Guid callerID);
            bool IsFilteringEnabled(Guid callerID);
            /// <summary>
            /// SetFilter and AddFilter take the same parameters. Both act on the filter state of
            /// the given callerID.
            /// </summary>
            IQuarorioResult SetFilter(Guid callerID, string filterText, FilterType filterType, bool negation);
            IQuarorioResult AddFilter(Guid callerID, string filterText, FilterType filterType, bool negation);
            IQuarorioResult LogOut(Guid callerID);
            IQuarorioResult DoFiltering(Guid callerID, string sourceItems, ref string items); // used by WF. Does not allocate filter and id.
        }
    }
}
