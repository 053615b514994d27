using System;

namespace QUARORIO.Db
{
    /// <summary>
    /// Because RescanRecognizedFiles does not wait for completion, a Get right after it can still
    /// return the earlier file set.
    /// </summary>
    public interface IDbFile
    {
        /// <summary>
        /// Gets the information about the recognized files at a certain hotfolder.
        /// This information is just in memory no DB queries are done here.
        /// 
        /// The pricipal usage of it is when the gui is in Job Browser mode.
        /// </summary>
        /// <param name="ids">The file ids to get</param>
        /// <returns>The files information</returns>
        DbHotfolderFile[] Get(Guid[] ids);

        /// <summary>
        /// Forces the recognized file service to rescan the input path of the specified hotfolder and recognize all
        /// the files from scrath (even the ones that have been already recognized).
        /// 
        /// This method  has effect just on recognized files hotfolders. 
        /// 
        /// This method just posts the reload message and does not block waiting for it to complete.
        /// 
        /// </summary>
        /// <param name="hotfolderID">Hotfolder ID</param>
        void RescanRecognizedFiles(Guid hotfolderID);
    }
}
