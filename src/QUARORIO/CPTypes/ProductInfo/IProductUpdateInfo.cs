/*
 * Registers and unregisters product update types, with a version when registering, and returns
 * update data per type or license availability by name.
 */
using System;

namespace QUARORIO.CPTypes.ProductInfo
{
    public interface IProductUpdateInfo
    {
        bool IsLicenseAvailable(String name);
        bool RegisterProductUpdate(ProductUpdateData.ProductUpdateType[] types, Version version);
        void UnregisterProductUpdate(ProductUpdateData.ProductUpdateType[] types);
        
        ProductUpdateData GetProductUpdate(ProductUpdateData.ProductUpdateType type);
    }
}
