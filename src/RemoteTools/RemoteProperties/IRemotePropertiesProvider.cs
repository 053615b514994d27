using System;
using System.Collections.Generic;

namespace RemoteTools.RemoteProperties
{
    /// <summary>
    /// Interface can be implemented by classes, which provide list of <see cref="RemoteProperty" /> items.
    /// </summary>
    /// <seealso cref="RemoteProperty" />
    [Obsolete("Consider using the new approach with the IRemoteTypeProviderCapable, or the QUARORIOInstanceDescriptor.")]
    public interface IRemotePropertiesProvider
    {
        /// <summary>
        /// Gets list of <see cref="RemoteProperty" /> items.
        /// </summary>
        /// <param name="instance">Object instance, which should be represented by the <see cref="RemoteProperty" /> items.</param>
        /// <param name="readOnly">if set to <c>true</c> [read only].</param>
        /// <returns>
        /// List of <see cref="RemoteProperty" /> items.
        /// </returns>
        IList<IRemoteProperty> GetProperties(object instance, bool readOnly);
    }
}
