using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// What the printer pool is built from: the database, the product info, the system defaults,
    /// the units and the pools it depends on.
    /// </summary>
    public class PrinterPoolEnvironment
    {
        public PrinterPoolEnvironment(ICPDatabase db, IProductInfo productInfo, ICPSystemDefaults defaults, IUnitPool unitPool)
        {
            Db = db;
            ProductInfo = productInfo;
            Defaults = defaults;
            UnitPool = unitPool;
        }

        public ICPDatabase Db { get; private set; }

        public IProductInfo ProductInfo { get; private set; }

        public ICPSystemDefaults Defaults { get; private set; }

        public IUnitPool UnitPool { get; private set; }

        public IPaperPool PaperPool { get; set; }

        public ICaliContainerPool CaliContainerPool { get; set; }

        public IPrinterTypePool PrinterTypePool { get; set; }

        public IPrinterPaperPool PrinterPaperPool { get; set; }

        public IPrinterCalibrationPool PrinterCalibrationPool { get; set; }
    }
}
