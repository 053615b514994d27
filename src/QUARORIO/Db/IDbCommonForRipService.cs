using System;

namespace QUARORIO.Db
{
    /// <summary>
    /// This interface defines the entry points that will be used by Rip Service
    /// </summary>
    public interface IDbCommonForRipService
    {
        /// <summary>
        /// Obtains a frame ready to be ripped
        /// </summary>
        /// <param name="frameId">The id of the frame to rip</param>
        /// <returns>True for success, false otherwise</returns>
        bool GetFrameForRip(out Guid frameId);


        /// <summary>
        /// Obtains the frame of a job ready to be ripped
        /// </summary>
        /// <param name="jobId">Id of the job</param>
        /// <param name="frameId">Id of the frame to rip</param>
        /// <returns>True for success, false otherwise</returns>
        bool GetJobFrameForRip(Guid jobId, out Guid frameId);

        /// <summary>
        /// Checks if a file is used as reference to others
        /// </summary>
        /// <param name="fileName">The full path of the file to check</param>
        /// <param name="hasElements">True if the file has any kind of linked reference</param>
        /// <returns>True for success, false otherwise</returns>
        bool GetReferencedFiles(string fileName, ref bool hasElements);
    }
}
