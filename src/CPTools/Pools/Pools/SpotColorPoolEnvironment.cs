using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// What the spot colour pool is built from: the database, the product info, the updates
    /// collector (may be null) and the pools it depends on.
    /// </summary>
    public class SpotColorPoolEnvironment
    {
        public SpotColorPoolEnvironment(ICPDatabase db, IProductInfo productInfo, ISpotUpdatesCollector updatesCollector)
        {
            Db = db;
            ProductInfo = productInfo;
            UpdatesCollector = updatesCollector;
        }

        public ICPDatabase Db { get; private set; }

        public IProductInfo ProductInfo { get; private set; }

        public ISpotUpdatesCollector UpdatesCollector { get; private set; }

        public ICaliContainerPool CaliContainerPool { get; set; }

        public IPaperPool PaperPool { get; set; }

        public IPrinterPool PrinterPool { get; set; }

        public IPrinterTypePool PrinterTypePool { get; set; }
    }
}
