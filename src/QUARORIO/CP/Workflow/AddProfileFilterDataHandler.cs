using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUARORIO.Controls;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Types;
using QUARORIO.UIErrorUpdater;
using Locals = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// Data of the dialog that edits an ICC profile filter of a workflow: the profile file and the
    /// rendering intent, kept in the edited filter, and the check that the file exists and is not
    /// filtered already. The errors found go into IccProfileFilterErrorObserver.
    /// </summary>
    public class AddProfileFilterDataHandler
    {
        private readonly IList<IICCProfileFilter> _existingProfileFilters;
        private readonly IICCProfileFilter _profileFilter;

        private readonly DbDialogsErrorObserver _errorObserver = new DbDialogsErrorObserver();
        private readonly QuarorioWarningDescription _noProfile;
        private readonly QuarorioWarningDescription _filterExists;

        public AddProfileFilterDataHandler(ICPSystem cpSystem, IList<IICCProfileFilter> existingProfileFilters, IICCProfileFilter profileFilter)
        {
            _existingProfileFilters = existingProfileFilters ?? new List<IICCProfileFilter>();
            // A profile filter that is added starts as a new one.
            _profileFilter = profileFilter ?? new global::QUARORIO.Workflow.ICCProfileFilter();

            _noProfile = CreateError(Locals.ICCICMProfileNotSelected);
            _filterExists = CreateError(Locals.FilterAlreadyExists);
        }

        public string FileName
        {
            get { return _profileFilter.ICCProfileFile; }
            set
            {
                _profileFilter.ICCProfileFile = value;
                ValidateProfileFilter();
            }
        }

        public ICCRenderingIntent RenderingIntent
        {
            get { return _profileFilter.RenderingIntent; }
            set { _profileFilter.RenderingIntent = value; }
        }

        public DbDialogsErrorObserver IccProfileFilterErrorObserver
        {
            get { return _errorObserver; }
        }

        /// <summary>
        /// The profile file must exist, and no other filter may name the same file.
        /// </summary>
        public void ValidateProfileFilter()
        {
            string fileName = FileName;
            SetError(_noProfile, string.IsNullOrEmpty(fileName) || !File.Exists(fileName));
            SetError(_filterExists, !string.IsNullOrEmpty(fileName) && _existingProfileFilters.Any(f =>
                !ReferenceEquals(f, _profileFilter) && string.Equals(f.ICCProfileFile, fileName, StringComparison.OrdinalIgnoreCase)));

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
