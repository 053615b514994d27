/*
 * Declares the services a consistency check works against: pools for cali containers, hotfolders,
 * spot colors, standards, strips and workflows, plus database, defaults, chart repository and
 * entity activation access. It also declares two string helpers that answer through ref
 * parameters. ItemTargetType is a flat list of categories, such as repair kinds, rerender kinds
 * and targets like Database, File and Device.
 */
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.MeasureStep.ChartRepository;
using QUARORIO.CP.CaliContainers;

namespace QUARORIO.CP.ConsistencyCheck
{
    public interface IConsistencyCheckEnvironment
    {
        ICaliContainerPool CaliContainers { get; }
        IHotfolderPool HotfolderPool { get; }
        QUARORIO.CPInterop.IInterop Interop { get; }
        IProductInfo ProductInfo { get; }
        ISpotColorPool SpotColorPool { get; }
        IStandardPool StdPool { get; }
        IStripPool StripPool { get; }
        QUARORIO.Workflow.Interfaces.IWorkflowManager WorkflowManager { get; }
        IWorkflowPool WorkflowPool { get; }

        // Commons

        ICPDatabase Database { get; }
        RepositoryRoot CaliWizardCharts { get; }
        IEntityActivation EntityUpdate { get; }
        ICPSystemDefaults Defaults { get; }

        /// <summary>
        /// Results come back through the two ref strings, not a return value, so callers must pass
        /// assigned variables. The paper string comes before the printer string.
        /// </summary>
        void GetNamesFromBinding(CaliContainer.Binding[] bindings, ref string paperString, ref string printerString);

        void GetCompletePath(string fileName, ref string filePathName);
    }

    public enum ItemTargetType
    {
        ManualRepair,
        Error,
        DbAutoRepair,
        DownloadAutoRepair,
        DeleteAutoRepair,
        DownloadManualRepair,
        RerenderSpot,
        RerenderColorverif,
        RerenderSpotImages,
        Database,
        QUARORIO,
        Global,
        None,
        Normal,
        Canceled,
        AutoDownload,
        File,
        Device,
        QuarorioSurfacedItem
    }
}
