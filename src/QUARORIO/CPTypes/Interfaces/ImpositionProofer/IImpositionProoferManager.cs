/*
 * Wires in the imposition proofer support. Init receives the database, product info, pools, entity
 * update and hotfolder controller. The manager then exposes its color management, spooler settings
 * persistence and media size helpers.
 */
using QUARORIO.CP.Controller;
using QUARORIO.CP;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;

namespace QUARORIO.CPTypes.Interfaces.ImpositionProofer
{
    public interface IImpositionProoferManager
    {
        void Init(IDbGUI dbGui, IProductInfo productInfo, IPrinterPool printerPool, IPaperPool paperPool, IHotfolderPool hotfolderPool, IWorkflowPool workflowPool, IEntityUpdate entityUpdate, IHotfolderController hotfolderController);
        void AddRemoveImpositionProofers();

        IImpositionProoferColorManagement ImpositionProoferColorManagement { get; }
        ISpoolerDocumentPropertiesPersistance SpoolerDocumentPropertiesPersistance { get; }
        IImpositionProoferMediaSizeManagement ImpositionProoferMediaSizeManagement { get; }
    }
}
