/*
 * Defines an error entry for pattern items as a generic ErrorBase. Its constructor fills the
 * inherited fields with fixed defaults for the pattern update group.
 */
using System;

using QUARORIO.CP.Validation;
using QUARORIO.UIErrorUpdater;

namespace CPTools.Controller.Patterns
{
    /// <summary>
    /// PatternError
    /// </summary>
    [Serializable]
    internal class PatternError<T> : ErrorBase<T> where T : QUARORIO.Caching.Interfaces.IElement
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PatternError{T}"/> class
        /// </summary>
        /// <param name="item">The item that has the error</param>
        public PatternError(T item) : base(item)
        {
            // A new Guid per instance, so two errors for the same item still have distinct IDs.
            _id = Guid.NewGuid();
            _groupID = UpdateGroup.Pattern;
            _msgRank = MsgRank.Error;
            _description = String.Empty;
            _priority = 10;
            // Assigned here again after the base constructor also received the item.
            _item = item;
        }

        #endregion Constructors
    }
}
