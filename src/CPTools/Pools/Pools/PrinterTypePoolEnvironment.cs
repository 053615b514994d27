using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// What the printer type pool is built from: the database, the product info (still
    /// uninitialized when the system starts), the units and the pools it depends on.
    /// </summary>
    public class PrinterTypePoolEnvironment
    {
        public PrinterTypePoolEnvironment(ICPDatabase db, IProductInfo productInfo, IUnitPool unitPool)
        {
            Db = db;
            ProductInfo = productInfo;
            UnitPool = unitPool;
        }

        public ICPDatabase Db { get; private set; }

        public IProductInfo ProductInfo { get; private set; }

        public IUnitPool UnitPool { get; private set; }

        public IPaperPool PaperPool { get; set; }

        public IPrinterPaperPool PrinterPaperPool { get; set; }

        public ICaliContainerPool CaliContainerPool { get; set; }

        public IInterop Interop { get; set; }
    }
}
