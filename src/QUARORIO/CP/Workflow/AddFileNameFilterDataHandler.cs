using System.Collections.Generic;
using System.Linq;
using QUARORIO.Controls;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using QUARORIO.UIErrorUpdater;
using Locals = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// Data of the dialog that adds or edits a file name filter of a hot folder: the filter, and
    /// its check against the include and ignore filters already there. The errors found go into
    /// FileNameFilterErrorObserver.
    /// </summary>
    public class AddFileNameFilterDataHandler
    {
        private readonly IFileFilterElement _filterBeingEdited;
        private readonly IList<IFileFilterElement> _includeFileFilters;
        private readonly IList<IFileFilterElement> _ignoreFileFilters;

        private readonly DbDialogsErrorObserver _errorObserver = new DbDialogsErrorObserver();
        private readonly QuarorioWarningDescription _emptyFilter;
        private readonly QuarorioWarningDescription _filterExists;
        private readonly QuarorioWarningDescription _filterInOtherList;

        /// <summary>
        /// For a new filter: an empty "contains" filter.
        /// </summary>
        public AddFileNameFilterDataHandler(bool inclusiveFilter, ICPSystem cpSystem,
            IList<IFileFilterElement> includeFileFilters, IList<IFileFilterElement> ignoreFileFilters)
            : this(null, inclusiveFilter, cpSystem, includeFileFilters, ignoreFileFilters)
        {
            FileFilter = new QUARORIO.CP.Workflow.FileFilterElement(string.Empty, FileFilterType.Contains);
        }

        /// <summary>
        /// For an existing filter, which is not compared with itself.
        /// </summary>
        public AddFileNameFilterDataHandler(IFileFilterElement filterBeingEdited, bool inclusiveFilter, ICPSystem cpSystem,
            IList<IFileFilterElement> includeFileFilters, IList<IFileFilterElement> ignoreFileFilters)
        {
            _filterBeingEdited = filterBeingEdited;
            InclusiveFilter = inclusiveFilter;
            _includeFileFilters = includeFileFilters ?? new List<IFileFilterElement>();
            _ignoreFileFilters = ignoreFileFilters ?? new List<IFileFilterElement>();
            FileFilter = filterBeingEdited;

            _emptyFilter = CreateError(Locals.EnterFilterPattern);
            _filterExists = CreateError(Locals.FileFilterAlreadyExists);
            _filterInOtherList = CreateError(inclusiveFilter ? Locals.FileFilterAlreadyUsedInIgnore : Locals.FileFilterAlreadyUsedInInclude);
        }

        /// <summary>True for an include filter, false for an ignore filter.</summary>
        public bool InclusiveFilter { get; private set; }

        public IFileFilterElement FileFilter { get; set; }

        public DbDialogsErrorObserver FileNameFilterErrorObserver
        {
            get { return _errorObserver; }
        }

        /// <summary>
        /// Checks the filter: it needs a text, and may stand neither in its own list (other than
        /// as the filter being edited) nor in the other list.
        /// </summary>
        public void ValidateFileFilter()
        {
            IList<IFileFilterElement> ownList = InclusiveFilter ? _includeFileFilters : _ignoreFileFilters;
            IList<IFileFilterElement> otherList = InclusiveFilter ? _ignoreFileFilters : _includeFileFilters;

            SetError(_emptyFilter, string.IsNullOrEmpty(FileFilter.FilterText));
            SetError(_filterExists, ownList.Any(f => !ReferenceEquals(f, _filterBeingEdited) && FileFilter.Equals(f)));
            SetError(_filterInOtherList, otherList.Any(f => FileFilter.Equals(f)));

            _errorObserver.ErrorListChangedFireUp();
        }

        private void SetError(QuarorioWarningDescription error, bool isError)
        {
            if (isError)
            {
                _errorObserver.AddError(error);
            }
            else
            {
                _errorObserver.RemoveError(error);
            }
        }

        private static QuarorioWarningDescription CreateError(string text)
        {
            QuarorioWarningDescription error = new QuarorioWarningDescription();
            error.Description = text;
            error.TooltipText = text;
            error.Type = WarningType.Error;
            return error;
        }
    }
}
