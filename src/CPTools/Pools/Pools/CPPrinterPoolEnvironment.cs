using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The printer pool environment of the main program: also carries the updates collector, so
    /// the printer pool follows database changes made elsewhere.
    /// </summary>
    public class CPPrinterPoolEnvironment : PrinterPoolEnvironment
    {
        public CPPrinterPoolEnvironment(ICPDatabase db, IProductInfo productInfo, ICPSystemDefaults defaults, IUnitPool unitPool)
            : base(db, productInfo, defaults, unitPool)
        {
        }

        public IUpdatesCollector UpdatesCollector { get; set; }
    }
}
