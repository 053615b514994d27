/*
 * Turns a selection item into a small immutable value saying whether a job or an image is focused,
 * then tells for a given job or frame whether it is that one. Create filters by the focusHistory
 * flag: current jobs and images count only when it is false, history jobs and history images only
 * when it is true, and everything else becomes s_None.
 */
using System;

namespace QUARORIO.CP.GUIElements.Helper
{
    /// <summary>
    /// Right currently helper class to check if a assessable request does refer to the currently selected job.
    /// </summary>
    public class JobListSelection
    {
        private readonly bool _isJob;
        /// <summary>
        /// s_None carries an empty ID, so both IsFocused overloads return false for it even though
        /// its kind says job.
        /// </summary>
        public static readonly JobListSelection s_None = new JobListSelection(true, Guid.Empty);
        public static JobListSelection Create(QUARORIO.Selection.SelectionItem selected, bool focusHistory)
        {
            if (selected == null || selected.Guid == Guid.Empty)
                return s_None;

            if (selected.Type == QUARORIO.Selection.SelectableType.Job && false == focusHistory)
                return new JobListSelection(true, selected.Guid);

            if (selected.Type == QUARORIO.Selection.SelectableType.HistoryJob && true == focusHistory)
                return new JobListSelection(true, selected.Guid);

            if (selected.Type == QUARORIO.Selection.SelectableType.Image && false == focusHistory)
                return new JobListSelection(false, selected.Guid);

            if (selected.Type == QUARORIO.Selection.SelectableType.HistoryImage && true == focusHistory)
                return new JobListSelection(false, selected.Guid);

            // Selections whose type doesn't match focusHistory end here, for example a HistoryJob
            // with focusHistory false.
            return s_None;
        }

        public bool IsJob
        {
            get { return _isJob; }
        }

        public Guid Id
        {
            get { return _id; }
        }

        public bool IsFocused(QUARORIO.Caching.Interfaces.IJob iJob)
        {
            return _isJob && _id != Guid.Empty && iJob != null && iJob.ID == _id;
        }

        public bool IsFocused(QUARORIO.Caching.Interfaces.IFrame iImage)
        {
            return !_isJob && _id != Guid.Empty && iImage != null && iImage.ID == _id;
        }

        private readonly System.Guid _id = Guid.Empty;

        private JobListSelection(bool isJob, System.Guid id)
        {
            _isJob = isJob;
            _id = id;
        }
    }
}
