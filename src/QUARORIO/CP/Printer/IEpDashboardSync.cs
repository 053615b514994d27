using System;
using System.Collections.Generic;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.Printer.Paper;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Media synchronisation with the printer. A null from GetActiveMedia means no sync media is
    /// active, not a failure, so test for null before use. Both create methods work on the given
    /// slot number and system.
    /// </summary>
    public interface IEpDashboardSync
    {
        /// <summary>
        /// Gets all loaded EPDashboardSync media from the printer. 
        /// </summary>
        /// <returns>List of all loaded EPDashboardSync media</returns>
        List<SyncMediaGUIContainer> GetSyncMedia();

        /// <summary>
        /// Gets the active sync media on the printer if there is any.   
        /// </summary>
        /// <returns>Sync media or null if there is none.</returns>
        SyncMediaGUIContainer GetActiveMedia();

        /// <summary>
        /// Creates a new EPD Sync media.
        /// </summary>
        /// <param name="slotNo">Slot number</param>
        /// <param name="system">Used CPSystem</param>
        /// <returns>ID of the new media</returns>
        Guid CreateEmxMedia(int slotNo, ICPSystem system);

        /// <summary>
        /// Creates all calisets of the media with the given paper ID.
        /// </summary>
        /// <param name="slotNo">Slot number</param>
        /// <param name="paperId">Paper ID</param>
        /// <param name="system">Used CPSystem</param>
        /// <returns>List of the created calisets</returns>
        List<CaliContainer> CreateCalisets(int slotNo, Guid paperId, ICPSystem system);
    }
}
