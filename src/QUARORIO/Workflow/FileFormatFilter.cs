/*
 * Pairs a display name with a file extension for one file-format filter; both start as empty
 * strings. The copy constructor takes both values from any IFileFormatFilter, and a null source
 * throws.
 */
using System;
using System.Runtime.InteropServices;
 

namespace QUARORIO.Workflow
{
    [ComVisible(false)]
    public class FileFormatFilter : QUARORIO.Types.IFileFormatFilter
    {
        #region Public Properties

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public String Extension
        {
            get { return _extension; }
            set { _extension = value; }
        }

        #endregion

        #region Private filds

        String _name = String.Empty;
        String _extension = String.Empty;

        #endregion

        #region Constructor

        public FileFormatFilter()
        {

        }

        /// <summary>
        /// Stores the arguments as given, including null.
        /// </summary>
        public FileFormatFilter(String name, String extension)
        {
            _name = name;
            _extension = extension;
        }

        public FileFormatFilter(QUARORIO.Types.IFileFormatFilter source)
        {
            _name = source.Name;
            _extension = source.Extension;

        }

        #endregion
    }
}
