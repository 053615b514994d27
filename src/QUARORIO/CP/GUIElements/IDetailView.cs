
namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Implemented by detail views.
    /// </summary>
    public interface IDetailView
    {
        /// <summary>
        /// Are there selected items?
        /// </summary>
        bool HasSelection { get; }
    }
}
