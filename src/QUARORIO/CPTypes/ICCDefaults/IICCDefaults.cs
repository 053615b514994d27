using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.ICCDefaults
{
    /// <summary>
    /// The engine can be set here; it is not fixed at construction.
    /// </summary>
    public interface IICCDefaults
    {
        /// <summary>
        /// Informs which engine is ready
        /// </summary>
        ICCEngine ICCEngine { get; set; }
    }
}
