namespace RemoteTools.RemoteProperties
{
    using System.Collections.Generic;

    /// <summary>
    /// Remote object is a group of properties, which can be used in order to get/set remote values.
    /// </summary>
    [System.Obsolete("Consider using the new approach with the IRemoteTypeProviderCapable, or the QUARORIOInstanceDescriptor.")]
    public interface IRemoteObject
    {
        /// <summary>
        /// Gets the list with all <see cref="RemoteTools.RemoteProperties.IRemoteProperty"/> items.
        /// </summary>
        IList<IRemoteProperty> Properties { get; }
    }
}
