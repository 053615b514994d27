/*
 * Export/import task wrapping one job, with flags for direct printing, embedded use, a full proof
 * profile and disabling modification after import, plus hotfolder passwords and deletion of all
 * the job's resources.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ExportImport;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    public interface IExportImportJob : IExportImportTask
    {
        bool PrintDirectly { get; set; }
        IJob ImportExportJob { get; set; }
        List<string> HotFolderPasswords { get; set; }
        bool EmbeddedUseCase { get; set; }
        bool FullProofProfileRequired { get; set; }
        bool DisableModificationAfterJobImport { get; set; }

        /// <summary>
        /// Delete all job resources
        /// </summary>
        void DeleteAllJobResources();
    }
}
