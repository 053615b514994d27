/*
 * Base for job elements. It adds a file path, a layout, a channel collection, a read-only active
 * flag and an intersection test against another element to the Guid identity.
 */
using System.Collections.Generic;

using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    public interface IJobElement : IElement
    {
        string FilePathName { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        ILayout Layout { get; set; }

        /// <summary>
        /// A blank line separates this attribute from Channels, but it still applies to that
        /// property.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]

        ICollection<IChannel> Channels { get; set; }

        bool Active { get; }

        bool Intersects(IJobElement elem);
    }
}
