/*
 * Mimaki page framing contract. StartPage and EndPage return their bytes through a ref array;
 * StartPage also receives the job name, page, image info and raster object.
 */
namespace QUARORIO.PrnService.Driver.Mimaki
{
    public interface IPrinterJobLanguage
    {
        void StartPage(string jobName, QUARORIO.PrnShared.Api.CpAction.IcpPage page, QUARORIO.PrnShared.Api.IImageInfo imageInfo, QUARORIO.PrnService.Driver.Common.IRasterObj rasterObj, ref byte[] outData);
        void EndPage(ref byte[] outData);
    }
}
