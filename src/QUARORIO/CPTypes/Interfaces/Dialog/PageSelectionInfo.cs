/*
 * Holds a page selection for one file: name, password, type, page count, all pages or a listed set
 * or subset, copies, and whether the choice applies to every multi-page file. GetClonedInfo
 * produces a new instance from these values.
 */
using System;

namespace QUARORIO.CPTypes.Interfaces.Dialog
{
    /// <summary>
    /// Holder class for PageSelection info
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("42BD0D00-934B-4b67-A8B0-9AD8F465BEB4")]
    public class PageSelectionInfo : IPageSelectionInfo
    {
        private string _fileName;

        /// <summary>
        /// Gets or sets filename
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Password
        /// </summary>
        public string Password { get; set; }

        private string _fileType;

        /// <summary>
        /// Gets or sets fileType
        /// </summary>
        public string FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        private int _numberOfPages;

        /// <summary>
        /// Gets or sets numberOfPages
        /// </summary>
        public int NumberOfPages
        {
            get { return _numberOfPages; }
            set { _numberOfPages = value; }
        }

        /// <summary>
        /// Defaults to true, so a new instance selects every page until this is cleared.
        /// </summary>
        private bool _allPages = true;

        /// <summary>
        /// Gets or sets allPages
        /// </summary>
        public bool AllPages
        {
            get { return _allPages; }
            set { _allPages = value; }
        }

        private global::System.Collections.Generic.List<string> _pages;

        /// <summary>
        /// Gets or sets pages
        /// </summary>
        public global::System.Collections.Generic.List<string> Pages
        {
            get { return _pages; }
            set { _pages = value; }
        }

        private Subset _subset;

        /// <summary>
        /// Gets or sets subset
        /// </summary>
        public Subset Subset
        {
            get { return _subset; }
            set { _subset = value; }
        }

        private bool _applyToAllMultiPageFiles;

        public bool ApplyToAllMultiPageFiles
        {
            get { return _applyToAllMultiPageFiles; }
            set { _applyToAllMultiPageFiles = value; }
        }

        /// <summary>
        /// Starts at one copy. No bound is enforced, so zero or negative values are stored as
        /// given.
        /// </summary>
        private int _copies = 1;

        public int Copies
        {
            get { return _copies; }
            set { _copies = value; }
        }

        /// <summary>
        /// Pages starts as an empty list rather than null, so callers can add page entries straight
        /// away.
        /// </summary>
        public PageSelectionInfo()
        {
            _pages = new global::System.Collections.Generic.List<string>();
        }

        public IPageSelectionInfo GetClonedInfo()
        {
            var clone = new PageSelectionInfo();
            clone.FileName = _fileName;
            clone.Password = Password;
            clone.FileType = _fileType;
            clone.NumberOfPages = _numberOfPages;
            clone.AllPages = _allPages;
            // The clone receives the same List instance, not a copy. Adding or removing pages
            // through either object therefore changes both.
            clone.Pages = _pages;
            clone.Subset = _subset;
            clone.ApplyToAllMultiPageFiles = _applyToAllMultiPageFiles;
            clone.Copies = _copies;
            return clone;
        }
    }
}
