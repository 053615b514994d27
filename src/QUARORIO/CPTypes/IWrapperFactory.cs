/*
 * Creates ICC and MX property wrappers from XML, and exposes profile lookup and preview color
 * conversion. The TryGet methods report success as a bool and hand the info back through an out
 * parameter. The preview conversions take the same inputs as those in IInteropHFTools but return
 * the paper tint as a System.Drawing.Color.
 */
using System.Drawing;

using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;
using static QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo;

namespace QUARORIO.CPTypes
{
  public interface IWrapperFactory
  {
    IIccProperties CreateICCProperties(string inputXml);

    IMxProperties CreateMXProperties(string inputXml);
    
    OutputParams GetProfileParams(InputParams inParams);

    ProfileCOMInfo CreateProfileCOMInfo();
    
    bool TryGetIccProfileInfo(string profile, out OutputParams.ICCProfileInfo info);
    
    bool TryGetMxProfileInfo(string profile, out OutputParams.MxProfileInfo info);
    
    int ColorConvertPreview(string colorXML, string imgXML, int inputLength, byte[] inArray, int inLength, out byte[] rawConvertedImageData, out Color paperTint);
    
    int ColorConvertPreviewA(string colorXML, string imgXML, int inputLength, byte[] inArray, int inLength, out byte[] rawConvertedImageData, out byte[] rawConvertedAImageData, out Color paperTint);
  }
}
