/*
 * Bundles the services a file-load operation can draw on into one environment object. These are
 * the printer, paper, calibration, spot color and standard pools, activation, database access,
 * update collection, the export/import engine, job tree access and the app data path. It inherits
 * the Amazon S3 and OpenColor members, so one reference supplies all of them.
 */
using QUARORIO.CP;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Validation;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db;

namespace QUARORIO.CPTypes.Interfaces.FileLoadService
{
    public interface IFileLoadServiceEnv : IFileLoadServiceAmazonS3Env, IFileLoadServiceOpenColorEnv
    {
        IPrinterPool PrinterPool { get; }
        IPrinterTypePool PrinterTypePool { get; }
        CPInterop.IPrinterProfileAccess ProfileAccess { get; }
        IPaperPool PaperPool { get; }
        ICaliContainerPool CaliPool { get; }
        ISpotColorPool SpotPool { get; }
        IStandardPool StdPool { get; }
        IEntityActivation Activation { get; }
        IDbCommon DbCommon { get; }
        IEntityUpdateItemPool EntityUpdateItemPool { get; }
        ICPSystemDefaults SystemDefaults { get; }
        IExportImportEngine ExportImportEngine { get; }
        IUpdatesCollector UpdateCollector { get; }
        string AppDataPath { get; }
        IJobTreeAccessor JobTreeAccessor { get; }
    }
}
