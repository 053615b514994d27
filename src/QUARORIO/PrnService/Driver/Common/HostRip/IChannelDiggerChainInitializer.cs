namespace QUARORIO.PrnService.Driver.Common.HostRip
{
    interface IChannelDiggerChainInitializer
    {
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult Init(ImageInfo readChainOutputImageInfo, QUARORIO.PrnShared.Api.Capabilities.ICapChannelConfig writeChainInputInfo, QUARORIO.CPTypes.ProductInfo.IProductInfo licenseContextForChannels);
        /// <summary>
        /// Both outputs are always assigned through out parameters, and the outcome comes back as
        /// an IQuarorioResult.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult CreateChannelDiggerInitXml(out string initXml, out bool moduleRequired);
    }
}
