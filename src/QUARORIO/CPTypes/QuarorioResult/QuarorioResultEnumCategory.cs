/*
 * Adapts a CPTypes category enum value to IQuarorioResultCategory by storing the name of the enum
 * member, so Warning gives the Category text "Warning".
 */
using System;
using QUARORIO.Tools.QuarorioResult;
using QUARORIO.Interfaces.QuarorioResult;

namespace QUARORIO.CPTypes.QuarorioResult
{
    /// <summary>
    /// Simple implementation of IQuarorioResultCategory
    /// </summary>
    public class QuarorioResultEnumCategory : IQuarorioResultCategory
    {

        /// <summary>
        /// The only constructor always overwrites this default, so Unspecified is seen only when it
        /// is passed in.
        /// </summary>
        private String _category = QuarorioResultCategory.Unspecified.ToString();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cat">QuarorioResultCategory</param>
        public QuarorioResultEnumCategory(QUARORIO.CPTypes.QuarorioResult.QuarorioResultCategory cat)
        {
            _category = cat.ToString();
        }

        /// <inheritdoc />
        public string Category
        {
            get { return _category; }
        }

    }
}
