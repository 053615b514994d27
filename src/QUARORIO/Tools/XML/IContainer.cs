using System.Collections.Generic;

namespace QUARORIO.Tools.XML
{
    /// <summary>
    /// Represents an interface for unified access to any container.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IContainer<T>
    {
        /// <summary>
        /// List of elements
        /// </summary>
        List<T> InnerList { get; set; }
    }
}
