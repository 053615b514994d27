using System.Runtime.InteropServices;

namespace QUARORIO.Tools.QuarorioResult
{
    /// <summary>
    /// A result category (see QuarorioResultCategory for the ones there are).
    /// </summary>
    [ComVisible(false)]
    public class ResultCategory : QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory
    {
        private readonly string _category;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultCategory"/> class.
        /// </summary>
        /// <param name="category">The category text.</param>
        public ResultCategory(string category)
        {
            _category = category;
        }

        /// <summary>
        /// Gets the category text
        /// </summary>
        public string Category
        {
            get { return _category; }
        }

        public override string ToString()
        {
            return _category;
        }
    }
}
