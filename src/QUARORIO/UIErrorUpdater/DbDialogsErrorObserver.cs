/*
 * Keeps a de-duplicated, lock-guarded list of warning descriptions and exposes it by index through
 * IErrorList, mapping each warning type to a message rank. Adding or removing entries does not
 * raise ErrorListChanged; callers raise it with ErrorListChangedFireUp after changing the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Controls;
using QUARORIO.CPTypes;

namespace QUARORIO.UIErrorUpdater
{
    /// <summary>
    /// Class used to show warnings related to dbDialogsWithUpdater and their subdialogs
    /// </summary>
    public class DbDialogsErrorObserver : IErrorList
    {
        /// <summary>
        /// Also serves as the lock object for the guarded members.
        /// </summary>
        private List<IWarningDescription> _list = new List<IWarningDescription>();

        public void AddError(IWarningDescription error)
        {
            lock (_list)
            {
                // Contains uses the warning's equality, so adding the same warning twice keeps a
                // single entry.
                if (!_list.Contains(error))
                {
                    _list.Add(error);
                }
            }
        }

        public void RemoveError(IWarningDescription error)
        {
            lock (_list)
            {
                _list.Remove(error);
            }
        }

        public List<IWarningDescription> GetAllErrors()
        {
            return _list;
        }

        #region IErrorList Members

        public event EventHandler ErrorListChanged;

        public void ErrorListChangedFireUp()
        {
            if (ErrorListChanged != null)
                ErrorListChanged(this, new EventArgs());
        }

        public void CleanUp()
        {
            _list.Clear();
        }

        /// <summary>
        /// An index at or past the end returns an empty string; a negative index reaches the list
        /// indexer, which throws ArgumentOutOfRangeException.
        /// </summary>
        public string GetErrorDescription(int index)
        {
            lock (_list)
            {
                if(_list.Count <= index)
                {
                    return String.Empty;
                }
                return _list[index].Description;
            }
        }

        public MsgRank GetErrorMessageRank(int index)
        {
            lock (_list)
            {
                if (_list.Count <= index)
                {
                    return MsgRank.Info;
                }

                // Information, Error and Warning map to the matching rank; any other type yields
                // Info, as an out-of-range index does.
                switch (_list[index].Type)
                {
                    case WarningType.Information:
                        return MsgRank.Info;

                    case WarningType.Error:
                        return MsgRank.Error;

                    case WarningType.Warning:
                        return MsgRank.Warning;
                }
                return MsgRank.Info;
            }
        }

        /// <summary>
        /// These entries carry no group or element, so the group is always Unknown_Unknown and the
        /// ID is always Guid.Empty, whatever the index.
        /// </summary>
        public CP.Validation.UpdateGroup GetErrorGroup(int index)
        {
            return CP.Validation.UpdateGroup.Unknown_Unknown;
        }
        
        public Guid GetElementID(int index)
        {
            return System.Guid.Empty;
        }

        public int GetNumberOfErrors()
        {
            lock (_list)
            {
                return _list.Count;
            }
        }

        #endregion
    }
}
