using System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Contract for the pool of remote sites. The lookups return null when nothing matches. Update
    /// and remove report through IQuarorioResult instead of a bool, so callers must inspect the
    /// result.
    /// </summary>
    public interface IRemoteSitePool
    {    
        /// <summary>
        /// Retrieves an array of QuarorioRemoteSite from DB.
        /// </summary>
        /// <returns>An array containing all QuarorioRemoteSite</returns>
        IGMGRemoteSite[] GetAllRemoteSites();

        /// <summary>
        /// Retrieves a QuarorioRemoteSite for a specific GUID.
        /// </summary>
        /// <param name="id">The GUID to be searched for.</param>
        /// <returns>Null or the remote site.</returns>
        IGMGRemoteSite GetRemoteSite(Guid id);

        /// <summary>
        /// Retrieves a QuarorioRemoteSite for a specific name.
        /// </summary>
        /// <param name="name">The name to be searched for.</param>
        /// <returns>Null or the remote site.</returns>
        IGMGRemoteSite GetRemoteSiteByName(String name);

        /// <summary>
        /// Updates a remote site in the remote site pool.
        /// </summary>
        /// <param name="remoteSite">The remote site to update.</param>
        /// <returns>Returns a result.</returns>
        IQuarorioResult UpdateRemoteSitePool(IGMGRemoteSite remoteSite);

        /// <summary>
        /// Removes a remote site from the remote site pool.
        /// </summary>
        /// <param name="id">The ID of the remote site.</param>
        /// <returns>Returns a result.</returns>
        IQuarorioResult RemoveRemoteSite(Guid id); 
    }
}
