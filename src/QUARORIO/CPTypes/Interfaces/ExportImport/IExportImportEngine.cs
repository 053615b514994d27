/*
 * Extends the workflow-level export/import engine with its own Init overload and factories. They
 * create export/import objects for each entity kind: flow jobs, filter templates, hotfolders,
 * workflows, patterns, mapping rules, calibration sets, media, spots, standards, nesting and smart
 * hotfolder rules.
 */
using QUARORIO.CPTypes.ExportImport;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    public interface IExportImportEngine : IExportImportEngineWf
    {
        #region Methods
                
        /// <summary>
        /// Takes the combined ICPExportImportSystem, which also fits the base Init's
        /// IExportImportSystem parameter.
        /// </summary>
        bool Init(ICPExportImportSystem cpSystem);
               
        IExportImportFlowJob CreateExportImportFlowJob();        
        
        IExportImportFilterTemplate CreateExportImportFilterTemplate();

        IExportImportHotfolder CreateExportImportHotfolder();

        IExportImportWorkflow CreateExportImportWorkflow();
        /// <summary>
        /// Overload that also receives a path, unlike the parameterless one above.
        /// </summary>
        IExportImportWorkflow CreateExportImportWorkflow(string path);

        IExportImportPattern CreateExportImportPattern();

        IExportImportMappingRule CreateExportImportMappingRule();

        IExportImportCaliSets CreateExportImportCaliSets();

        /// <summary>
        /// The QuarorioSets variants are separate factories that return the same interface types as
        /// the plain ones.
        /// </summary>
        IExportImportCaliSets CreateExportImportQuarorioSetsCaliSets();

        IExportImportMedia CreateExportImportMedia();

        IExportImportSpot CreateExportImportSpot();

        IExportImportStandard CreateExportImportStandard();

        IExportImportMedia CreateExportImportQuarorioSetsMedia();

        IExportImportStandard CreateExportImportQuarorioSetsStandard();

        IExportImportNesting CreateExportImportNesting();

        IExportImportSmartHotfolderRule CreateExportImportSmartHotfolderRule();

        #endregion
    }
}
