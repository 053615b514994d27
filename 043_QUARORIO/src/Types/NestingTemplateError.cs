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
using QUARORIO.CacheStructure.Structure.Iso12647.Schema2013;
using QUARORIO.CacheStructure.Structure.Mediacenter;
using QUARORIO.Interfaces.FileMgmt.Enums;
using QUARORIO.CPTypes;
using QUARORIO.Caching.JobElements.PDFCreatorInterfaceTypes;
using QUARORIO.CacheStructure.Types;
using Mediacenter = QUARORIO.CacheStructure.Structure.Mediacenter;
using QUARORIO.Nesting;

namespace QUARORIO.Types
{
    /// <summary>
    /// Nesting template error
    /// </summary>
    [Serializable()]
    internal class NestingTemplateError<T> : ErrorBase<T> where T : IElement
    {
        #region Constructors

        ///
        /// Constructor
        ///
        public NestingTemplateError(T item)
            : base(item)
        {
            // Errors of this type carry no id of their own and are always grouped under the
            // nesting name group, whichever check raised them.
            _id = Guid.Empty;
            _groupID = UpdateGroup.WF_NESTING_TEMPLATE_NAME;
            _msgRank = MsgRank.FATAL;
            // Default text; the validator replaces it with a more specific message for each check.
            _description = Resources.InvalidNestTemplateSettings;
            _priority = 10;
            _item = item;
        }

        #endregion
    }
}
