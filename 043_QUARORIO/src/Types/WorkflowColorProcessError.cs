using QUARORIO.UIErrorUpdater;
using System;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Validation.Validator;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CacheStructure.Validator.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Types;
using QUARORIO.CacheStructure.Structure;
using QUARORIO.CP.Validation.Types;
using Mediacenter = QUARORIO.CacheStructure.Structure.Mediacenter;
using QUARORIO.CacheStructure.Structure.Iso12647.Schema2013;
using QUARORIO.Db.Data;
using QUARORIO.Interfaces.FileMgmt.Enums;
using QUARORIO.CPTypes;
using QUARORIO.Caching.JobElements.PDFCreatorInterfaceTypes;
using QUARORIO.CacheStructure.Types;
using QUARORIO.Db;
using QUARORIO.CacheStructure.Interfaces;

namespace QUARORIO.Types
{
    /// <summary>
    /// WorkflowColorprocess error specific class
    /// </summary>
    [Serializable()]
    internal class WorkflowColorProcessError<T> : ErrorBase<T> where T : IElement
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public WorkflowColorProcessError(T item)
            : base(item)
        {
            _id = Guid.Empty;
            // Errors of this type are always reported under the color process group with FATAL
            // rank.
            _groupID = UpdateGroup.WF_COLOR_PROCCESS;
            _msgRank = MsgRank.FATAL;
            _description = Resources.InvalidWfColorProcSettings;
            _priority = 1;
            _item = item;
        }

        #endregion
    }
}
