/*
 * Keeps a table of logged-in lists, keyed by caller id, and a lock that guards both that table and
 * every filter list in it. LogIn must come first; every other call with an unknown id returns
 * NotFound or does nothing. AddFilter and SetFilter change a caller's filters and then tell its
 * list to refresh in full. The list then calls GetItems, which reads the source and passes the
 * text through DoFiltering. Updates from the source go through ForwardUpdates, which re-reads the
 * filtered list to decide which updates the list may see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace QUARORIO.FilterEngine
{
    /// <summary>
    /// Filters the job lists of the main window. Every list logs in with its database source and
    /// its update callback and gets a caller id; its filters are kept under that id. A list reads
    /// its items through GetItems, which reads the source and keeps only the Job entries
    /// (/Jobs/Job) that pass every filter. A filter compares its text with the child elements of a
    /// Job entry that its filter type names (a printer filter looks at Printer, and so on);
    /// TextData and All look at every value of the entry.
    /// </summary>
    public class FilterService : IFilterService
    {
        #region nested types
        /// <summary>
        /// An entry passes a filter when Matches differs from Negation, so Negation true keeps only
        /// the entries that do not match.
        /// </summary>
        private class Filter
        {
            public string Text;
            public FilterType Type;
            public bool Negation;
        }

        /// <summary>
        /// Destination is the list's own callback. UpdatesCallback wraps ForwardUpdates for this
        /// caller. Filters is changed and copied only under _lock.
        /// </summary>
        private class Caller
        {
            public IListSource Source;
            public UpdatesDelegate Destination;
            public UpdatesDelegate UpdatesCallback;
            public readonly List<Filter> Filters = new List<Filter>();
        }
        #endregion

        #region members
        /// <summary>
        /// The path starts at the root, so only Job elements directly under a root Jobs element are
        /// filtered; anything else in the text is copied unchanged.
        /// </summary>
        private const string JOB_NODES_XPATH = "/Jobs/Job";

        private readonly Dictionary<Guid, Caller> _callers = new Dictionary<Guid, Caller>();
        private readonly object _lock = new object();
        #endregion

        #region constructor
        /// <summary>
        /// The lists are filtered by what their sources deliver; cache and system are not read.
        /// </summary>
        public FilterService(QUARORIO.Caching.Interfaces.IMainCache mainCache, ICPSystem cpSystem)
        {
        }
        #endregion

        #region IFilterService
        /// <summary>
        /// callerID is set to Guid.Empty first, so it holds a value even when the arguments are
        /// refused.
        /// </summary>
        public IQuarorioResult LogIn<T>(IListSource dbSource, UpdatesDelegate updatesDestinationCallback, out Guid callerID)
        {
            callerID = Guid.Empty;
            if (dbSource == null || updatesDestinationCallback == null)
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.InvalidArgument);
            }

            Caller caller = new Caller();
            caller.Source = dbSource;
            caller.Destination = updatesDestinationCallback;
            Guid id = Guid.NewGuid();
            // One delegate per caller, so that a -= with GetUpdatesCallback removes the += made with it.
            caller.UpdatesCallback = delegate(UpdateItem[] updateIDs, bool fullRefresh) { ForwardUpdates(id, updateIDs, fullRefresh); };

            lock (_lock)
            {
                // The caller is added only once it is fully built, so GetCaller on another thread
                // never sees a half-filled entry.
                _callers.Add(id, caller);
            }
            callerID = id;
            return new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
        }

        /// <summary>
        /// Sorting is left to the source. Filtering removes entries in place, so the sorted order
        /// survives.
        /// </summary>
        public IQuarorioResult GetItems(Guid callerID, string sortingProperty, bool sortAscending, ref string items)
        {
            Caller caller = GetCaller(callerID);
            if (caller == null)
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound);
            }

            string sourceItems = string.Empty;
            // A false return from the source is reported as NotFound, not as an empty list.
            if (!caller.Source.GetJobListViewMainItems(sortingProperty, sortAscending, ref sourceItems))
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound);
            }
            return DoFiltering(callerID, sourceItems, ref items);
        }

        public UpdatesDelegate GetUpdatesCallback(Guid callerID)
        {
            Caller caller = GetCaller(callerID);
            return caller == null ? null : caller.UpdatesCallback;
        }

        /// <summary>
        /// True for any logged-in caller, even one with no filters.
        /// </summary>
        public bool IsFilteringEnabled(Guid callerID)
        {
            return GetCaller(callerID) != null;
        }

        /// <summary>
        /// Replaces the caller's filters by this one; an empty text only removes them.
        /// </summary>
        public IQuarorioResult SetFilter(Guid callerID, string filterText, FilterType filterType, bool negation)
        {
            Caller caller = GetCaller(callerID);
            if (caller == null)
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound);
            }

            // An empty text makes AddFilter add nothing but still send the full refresh, so the
            // list reloads unfiltered.
            lock (_lock)
            {
                caller.Filters.Clear();
            }
            return AddFilter(callerID, filterText, filterType, negation);
        }

        /// <summary>
        /// Adds a filter to the caller's filters; an entry must pass all of them. The caller's list
        /// is told to read its items again.
        /// </summary>
        public IQuarorioResult AddFilter(Guid callerID, string filterText, FilterType filterType, bool negation)
        {
            Caller caller = GetCaller(callerID);
            if (caller == null)
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound);
            }

            // A null or empty text adds no filter, because such a filter would match every entry
            // anyway.
            if (!string.IsNullOrEmpty(filterText))
            {
                Filter filter = new Filter();
                filter.Text = filterText;
                filter.Type = filterType;
                filter.Negation = negation;
                lock (_lock)
                {
                    caller.Filters.Add(filter);
                }
            }

            // An empty array with fullRefresh true makes the list read its items again through
            // GetItems. It runs on this thread, outside the lock.
            caller.Destination(new UpdateItem[0], true);
            return new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
        }

        public IQuarorioResult LogOut(Guid callerID)
        {
            lock (_lock)
            {
                // After logout, ForwardUpdates finds no caller, so updates that still arrive
                // through the old UpdatesCallback are dropped.
                if (!_callers.Remove(callerID))
                {
                    return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound);
                }
            }
            return new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
        }

        /// <summary>
        /// Copies sourceItems to items without the Job entries that fail a filter of the caller.
        /// </summary>
        public IQuarorioResult DoFiltering(Guid callerID, string sourceItems, ref string items)
        {
            Caller caller = GetCaller(callerID);
            if (caller == null)
            {
                return new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.NotFound);
            }

            List<Filter> filters;
            lock (_lock)
            {
                // The copy lets filters change during the parse below without touching this pass.
                filters = new List<Filter>(caller.Filters);
            }

            // With no filters, or an empty source, the text is returned as it is, and no XML is
            // parsed.
            if (filters.Count == 0 || string.IsNullOrEmpty(sourceItems))
            {
                items = sourceItems;
                return new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the document from fetching external DTDs or entities while
                // it loads.
                doc.XmlResolver = null;
                doc.LoadXml(sourceItems);

                foreach (XmlNode job in doc.SelectNodes(JOB_NODES_XPATH))
                {
                    if (!Passes(job, filters))
                    {
                        job.ParentNode.RemoveChild(job);
                    }
                }
                // items is assigned only on success. On a parse error it keeps its old value, and
                // the exception goes into the result.
                items = doc.OuterXml;
            }
            catch (Exception ex)
            {
                return new QuarorioResult(QuarorioResultCategory.Error, ex);
            }
            return new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
        }
        #endregion

        #region private
        private Caller GetCaller(Guid callerID)
        {
            Caller caller;
            lock (_lock)
            {
                _callers.TryGetValue(callerID, out caller);
            }
            return caller;
        }

        /// <summary>
        /// Without filters the updates pass as they are. With filters only the updates of entries
        /// that pass them, and all deletions, reach the list; a full refresh always passes, since
        /// the list then reads its filtered items again.
        /// </summary>
        private void ForwardUpdates(Guid callerID, UpdateItem[] updateIDs, bool fullRefresh)
        {
            Caller caller = GetCaller(callerID);
            if (caller == null)
            {
                return;
            }

            bool filtered;
            lock (_lock)
            {
                filtered = caller.Filters.Count > 0;
            }
            // Updates pass untouched when there is nothing to filter, on a full refresh, or when
            // the array is null.
            if (!filtered || fullRefresh || updateIDs == null)
            {
                caller.Destination(updateIDs, fullRefresh);
                return;
            }

            string items = string.Empty;
            // The whole list is read and filtered again, with the source's current sort, just to
            // learn which ids pass. Each update batch pays that cost. If the read fails, the batch
            // is dropped.
            if (!GetItems(callerID, caller.Source.Column4Sort, caller.Source.AscendingSort, ref items).Succeeded)
            {
                return;
            }

            HashSet<Guid> passing = new HashSet<Guid>();
            // A Job with no ID element, or with an ID that is not a Guid, never counts as passing.
            if (!string.IsNullOrEmpty(items))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(items);
                foreach (XmlNode job in doc.SelectNodes(JOB_NODES_XPATH))
                {
                    XmlNode idNode = job.SelectSingleNode("ID");
                    Guid id;
                    if (idNode != null && Guid.TryParse(idNode.InnerText, out id))
                    {
                        passing.Add(id);
                    }
                }
            }

            // A deleted entry is no longer in the filtered list, so deletions are always
            // forwarded. For example, changed A (passes), changed B (fails) and deleted C forward
            // A and C.
            UpdateItem[] forwarded = updateIDs.Where(u => u != null && (u.IsActionDelete || passing.Contains(u.ID))).ToArray();
            // Nothing is sent when no update survives, so the list gets no empty partial update.
            if (forwarded.Length > 0)
            {
                caller.Destination(forwarded, false);
            }
        }

        /// <summary>
        /// Filters are combined with AND: the first one that fails ends the check. Example: Matches
        /// true with Negation false passes; the same match with Negation true fails.
        /// </summary>
        private static bool Passes(XmlNode job, List<Filter> filters)
        {
            foreach (Filter filter in filters)
            {
                if (Matches(job, filter) == filter.Negation)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool Matches(XmlNode job, Filter filter)
        {
            string[] elementNames = GetElementNames(filter.Type);
            // InnerText joins the texts of all descendants without separators. A search can
            // therefore match across the end of one value and the start of the next.
            if (elementNames == null)
            {
                // Free text: any value of the entry.
                return Contains(job.InnerText, filter.Text);
            }

            // Element names are tried in order, and the first present element that matches
            // decides. Missing elements are skipped. If none is present the result is false, so a
            // negated filter keeps an entry that lacks the element.
            foreach (string elementName in elementNames)
            {
                XmlNode node = job.SelectSingleNode(elementName);
                if (node == null)
                {
                    continue;
                }
                // ID-like types need the whole trimmed text to be equal (ordinal, ignoring case);
                // the others need only a substring. Example: JobState "12" matches State "12" but
                // not "123"; JobName "12" matches "Job123".
                if (IsIdFilter(filter.Type)
                    ? string.Equals(node.InnerText.Trim(), filter.Text.Trim(), StringComparison.OrdinalIgnoreCase)
                    : Contains(node.InnerText, filter.Text))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Contains(string value, string text)
        {
            // A null value never matches. An empty text cannot reach here, because AddFilter never
            // stores one.
            return value != null && value.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// StandardName, JobName, ImageName and the free-text types are not listed, so they use
        /// substring matching.
        /// </summary>
        private static bool IsIdFilter(FilterType filterType)
        {
            switch (filterType)
            {
                case FilterType.PrinterID:
                case FilterType.PrintersJobFilter:
                case FilterType.InstalledPrinterID:
                case FilterType.WorkflowID:
                case FilterType.HotfolderID:
                case FilterType.StandardID:
                case FilterType.MediaID:
                case FilterType.CaliSetID:
                case FilterType.SpotColorID:
                case FilterType.PrintStatusFilter:
                case FilterType.JobState:
                case FilterType.JobType:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The child elements of a Job entry that a filter type looks at; null for free text.
        /// </summary>
        private static string[] GetElementNames(FilterType filterType)
        {
            // PrintStatusFilter and JobState both read State. Any type not listed here, such as
            // TextData or All, gets null and falls back to free text.
            switch (filterType)
            {
                case FilterType.PrinterID:
                case FilterType.PrintersJobFilter:
                case FilterType.InstalledPrinterID:
                    return new string[] { "Printer" };
                case FilterType.WorkflowID:
                    return new string[] { "WorkflowID" };
                case FilterType.HotfolderID:
                    return new string[] { "HotfolderID" };
                case FilterType.StandardID:
                    return new string[] { "StandardID" };
                case FilterType.StandardName:
                    return new string[] { "StandardName" };
                case FilterType.MediaID:
                    return new string[] { "MediaID" };
                case FilterType.CaliSetID:
                    return new string[] { "CaliSetID" };
                case FilterType.SpotColorID:
                    return new string[] { "SpotColorID" };
                case FilterType.JobName:
                    return new string[] { "Name", "JobName" };
                case FilterType.ImageName:
                    return new string[] { "ImageName", "FileName" };
                case FilterType.JobState:
                    return new string[] { "State" };
                case FilterType.PrintStatusFilter:
                    return new string[] { "State" };
                case FilterType.JobType:
                    return new string[] { "JobType" };
                default:
                    return null;
            }
        }
        #endregion
    }
}
