using System.IO;
using System.Text.RegularExpressions;
using QUARORIO.CPTypes;

namespace QUARORIO.CP.UIChecking
{
    /// <summary>
    /// Summary description for FileValidator.
    /// </summary>
    public class FileValidatorAttribute : ValidatorBaseAttribute
    {
        #region Private Fields

        /// <summary>
        /// regular expression used for the file name
        /// when no file extensions are given
        /// </summary>
        protected string _regExtension = string.Empty;
        /// <summary>
        /// With extensions set, the name must end in a dot and one of them. For example, "pdf|tif"
        /// gives ^.+\.(pdf|tif)$, matched without regard to case. FileExtensions is inserted as raw
        /// regex text.
        /// </summary>
        protected string _regExtensionPrefix = @"^.+\.(";
        protected string _regExtensionSuffix = @")$";
        protected string _fileExtensions = string.Empty;
        #endregion
        #region Public Properties


        public string FileExtensions
        {
            get
            {
                return _fileExtensions;
            }
            set
            {
                _fileExtensions = value;
            }
        }


        #endregion

        #region Constructors & Destructor

        public FileValidatorAttribute()
        {
        }

        #endregion

        #region Public methods

        private bool ValidString(string fileName)
        {
            string regEx = string.Empty;
            if (FileExtensions != string.Empty)
            {
                regEx = _regExtensionPrefix + FileExtensions + _regExtensionSuffix;
            }
            else
            {
                // While _regExtension is empty, the pattern is empty and matches any name.
                regEx = _regExtension;
            }
            if (Regex.IsMatch(fileName, regEx, RegexOptions.IgnoreCase | RegexOptions.Multiline))
            {
                return true;
            }
            return false;
        }


        private bool Exist(string fileName)
        {
            // File.Exists returns false instead of throwing for null, empty or malformed paths,
            // and when access is denied.
            if (File.Exists(fileName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// it is intended to be overriden in derived classes
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        protected virtual bool IsInterpretable(string fileName)
        {
            return true;
        }

        /// <summary>
        /// checks if the given file is not null
        /// it checks if it's a valid file name
        /// checks if the file named fileName exists
        /// if the above information are true it calls IsInterpretable ...
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override bool DoValidate(object item)
        {
            // null is not a string, so a null item fails here with the invalid-name message.
            if (!(item is string))
            {
                UserMessage += QUARORIO.CPTypes.Properties.Resources.UIChecking_FileNameNotValid;
                return false;
            }

            string fileName = item as string;

            // The order matters. The name is checked before File.Exists, and IsInterpretable runs
            // only for existing files, so overrides can open the file.
            if (!ValidString(fileName))
            {
                UserMessage += QUARORIO.CPTypes.Properties.Resources.UIChecking_FileNameNotValid;
                return false;
            }

            if (!Exist(fileName))
            {
                UserMessage += QUARORIO.CPTypes.Properties.Resources.UIChecking_FileNotExist;
                return false;
            }

            if (!IsInterpretable(fileName))
            {
                UserMessage += QUARORIO.CPTypes.Properties.Resources.UIChecking_FileNotInterpretable;
                return false;
            }

            return true;
        }

        #endregion
    }
}
