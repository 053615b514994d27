/*
 * Creates the task objects through which each kind of entity is exported or imported, on top of
 * the engine that runs those tasks and watches the import folders. Init must run first. It keeps
 * the system that every factory method hands to its task, and it lets the base engine set up its
 * own state. Each factory call builds a fresh task with a container of its own, while all tasks
 * share the engine's single entity tool and removed-entities handler. The tasks are then passed to
 * the base engine's Export, Import or upload methods.
 */
using System;
using System.IO;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.ExportImport.ExportImportEntities;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// The export/import engine of the main program: the engine of the workflows with the tasks
    /// of every kind of entity the program exports and imports.
    /// </summary>
    public class QuarorioExportImportEngine : QuarorioWfExportImportEngine, IExportImportEngine
    {
        /// <summary>
        /// Set only by Init, and every factory method passes it on, so tasks created before Init
        /// receive null.
        /// </summary>
        private ICPExportImportSystem _cpSystem;

        /// <summary>
        /// The version is kept by the base engine, which hands it to the upload engine it creates
        /// in Init.
        /// </summary>
        public QuarorioExportImportEngine(Version cp05Version)
            : base(cp05Version)
        {
        }

        public bool Init(ICPExportImportSystem cpSystem)
        {
            // The system is stored before the base call, so it is kept even when the base Init
            // fails and returns false.
            _cpSystem = cpSystem;
            return base.Init(cpSystem);
        }

        public IExportImportFlowJob CreateExportImportFlowJob()
        {
            // Unlike the other tasks, the flow job also gets a new check from
            // CreateOpenColorCheck, which needs the stored system to implement IWorkflowSystem.
            return new QuarorioExportImportFlowJob(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler, CreateOpenColorCheck());
        }

        public IExportImportFilterTemplate CreateExportImportFilterTemplate()
        {
            return new QuarorioExportImportFilterTemplate(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportHotfolder CreateExportImportHotfolder()
        {
            return new QuarorioExportImportHotfolder(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportWorkflow CreateExportImportWorkflow()
        {
            return new QuarorioExportImportWorkflow(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        /// <summary>A workflow task for the export file at path.</summary>
        public IExportImportWorkflow CreateExportImportWorkflow(string path)
        {
            IExportImportWorkflow task = CreateExportImportWorkflow();
            // The file name is set on a task that is otherwise built exactly as by the overload
            // without a path.
            task.FileName = new FileInfo(path);
            return task;
        }

        public IExportImportPattern CreateExportImportPattern()
        {
            return new QuarorioExportImportPattern(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportMappingRule CreateExportImportMappingRule()
        {
            return new QuarorioExportImportMappingRule(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportCaliSets CreateExportImportCaliSets()
        {
            return new QuarorioExportImportCaliSets(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportCaliSets CreateExportImportQuarorioSetsCaliSets()
        {
            return new QuarorioExportImportQuarorioSetsCaliSets(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportMedia CreateExportImportMedia()
        {
            return new QuarorioExportImportMedia(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportSpot CreateExportImportSpot()
        {
            return new QuarorioExportImportSpot(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportStandard CreateExportImportStandard()
        {
            return new QuarorioExportImportStandard(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportMedia CreateExportImportQuarorioSetsMedia()
        {
            return new QuarorioExportImportQuarorioSetsMedia(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportStandard CreateExportImportQuarorioSetsStandard()
        {
            return new QuarorioExportImportQuarorioSetsStandard(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportNesting CreateExportImportNesting()
        {
            return new QuarorioExportImportNesting(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }

        public IExportImportSmartHotfolderRule CreateExportImportSmartHotfolderRule()
        {
            return new QuarorioExportImportSmartHotfolderRule(_cpSystem, new QuarorioExportImportContainer(), ExportImportTool, RemovedEntitiesHandler);
        }
    }
}
