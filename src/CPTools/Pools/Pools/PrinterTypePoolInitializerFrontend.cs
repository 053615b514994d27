using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// Made before the printer type pool, while the program starts: knows the database and product
    /// and which printer types are installed, so those types can be set up first.
    /// </summary>
    public class PrinterTypePoolInitializerFrontend : IDisposable
    {
        private ICPDatabase _db;
        private IProductInfo _productInfo;
        private readonly List<Guid> _mostWantedPrinterTypes = new List<Guid>();

        public PrinterTypePoolInitializerFrontend(ICPDatabase db, IProductInfo productInfo)
        {
            _db = db;
            _productInfo = productInfo;
        }

        /// <summary>
        /// The printer types in use, set up before all others.
        /// </summary>
        public void SetMostWantedPrinterTypes(IEnumerable<Guid> printerTypeIds)
        {
            _mostWantedPrinterTypes.Clear();
            if (printerTypeIds != null)
                _mostWantedPrinterTypes.AddRange(printerTypeIds);
        }

        public void Dispose()
        {
            _mostWantedPrinterTypes.Clear();
            _db = null;
            _productInfo = null;
        }
    }
}
