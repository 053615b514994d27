/*
 * Defines a serializable error record for nesting-template validation. Its constructor presets the
 * template-name update group, fatal rank, a generic invalid-settings text and priority 10, and
 * NestingTemplateValidator then overrides these per check.
 */
using QUARORIO.UIErrorUpdater;
using System;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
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
            _id = Guid.Empty;
            _groupID = UpdateGroup.WF_NESTING_TEMPLATE_NAME;
            _msgRank = MsgRank.FATAL;
            // This is only the default text; every error the validator adds replaces it with a
            // specific message through Description.
            _description = Resources.InvalidNestTemplateSettings;
            _priority = 10;
            _item = item;
        }

        #endregion
    }
}
