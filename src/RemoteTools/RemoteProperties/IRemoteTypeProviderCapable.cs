using System.ComponentModel;

namespace RemoteTools.RemoteProperties
{
    /// <summary>
    /// Represents an interface for some common remote-type-provider usage.
    /// </summary>
    /// <remarks>
    /// A prerequisite for any class that should provide access to any MarshalByRefObject inheritors is
    /// that this object implements this interface.
    /// </remarks>
    public interface IRemoteTypeProviderCapable
    {
        /// <summary>
        /// Gets an object representing a collection of the property
        /// descriptors for this availability fetcher.
        /// </summary>
        PropertyDescriptorCollection PropertyDescriptors { get; }
    }
}
