/*
 * Entry point for profile parameter lookup and preview color conversion over raw byte buffers.
 * Both conversions return an int code and hand back the converted data and the paper tint as out
 * parameters. ColorConvertPreviewA adds a second output buffer, and ProductInfo exposes product
 * details.
 */
using System.Drawing;
using static QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo;

using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IInteropWrapperFactory
    {
        OutputParams GetProfileParams(InputParams inParams);
                
        int ColorConvertPreview(string colorXML, string imgXML, int inputLength, byte[] inArray, int inLength,
                                out byte[] rawConvertedImageData, out Color paperTint);

        int ColorConvertPreviewA(string colorXML, string imgXML, int inputLength,
            byte[] inArray, int inLength, out byte[] rawConvertedImageData, 
            out byte[] rawConvertedAImageData, out Color paperTint);
        
        IProductInfo ProductInfo { get; }

    }
}
