/*
 * Keeps the validation system passed in, so derived validators can reach its pools through
 * _cpSystem.
 */
using BasicTools;

using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CacheStructure.Validator
{
    public class ValidatorBase<T> : TraceBase<T> where T : ValidatorBase<T>
    {
        protected IValidationSystem _cpSystem;

        public ValidatorBase(IValidationSystem system)
            : base()
        {
            _cpSystem = system;
        }
    }
}
