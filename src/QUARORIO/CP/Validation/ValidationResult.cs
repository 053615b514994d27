/*
 * Holds the outcome of validating one item for one update group: the item, the group and a list of
 * errors that starts empty. The item and the group can be replaced after construction.
 */
using System.Collections.Generic;
using QUARORIO.UIErrorUpdater;
using QUARORIO.CP.Validation.Interfaces;

namespace QUARORIO.CP.Validation
{
    public class ValidationResult<ItemType> : IValidatorResult<ItemType>
    {
        private IList<IError<ItemType>> _errors;
        private ItemType _relatedItem;
        private UpdateGroup _relatedGroup;

        public ValidationResult(ItemType relatedItem, UpdateGroup relatedGroup)
        {
            // The error list is created here and never replaced, so errors never returns null.
            _errors = new List<IError<ItemType>>();
            _relatedGroup = relatedGroup;
            _relatedItem = relatedItem;
        }

        public IList<IError<ItemType>> errors
        {
            get
            {
                // The live list is returned, so callers add errors to this result through it.
                return _errors;
            }
        }

        public ItemType relatedItem
        {
            get
            {
                return _relatedItem;
            }
            set
            {
                _relatedItem = value;
            }
        }

        public UpdateGroup relatedGroup
        {
            get
            {
                return _relatedGroup;
            }
            set
            {
                _relatedGroup = value;
            }
        }
    }
}
