/*
 * Offers static pass-throughs to ImageXMPUtilities that read an image's XMP colour definitions or
 * colour sequence, or check whether the XMP defines the print order. Each result and out value
 * comes straight from the utility call.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CacheStructure.Controllers.Helper
{
    [ComVisible(false)]
    internal class ImageXMP
    {
        #region Constants

        public static readonly string XMPDummyNamespaceValue = "http://www.w3.org/2001/XMLSchema-instance";

        #endregion Constants

        public static bool IsPrintOrderDefinedByXmp(ImageXMPUtilities.XMPVendor vendor, string completeColorXmpNode)
        {
            return ImageXMPUtilities.IsPrintOrderDefinedByXMP(vendor, completeColorXmpNode);
        }

        public static IQuarorioResult GetXmpColorDefinition(IImage image, out IDictionary<ImageXMPUtilities.XMPVendor, IDictionary<string, string>> xmpColorDefinitionsByVendorLut, out string completeColorXmpNode)
        {
            // The source description is cast with as, so an image whose description is not an
            // IXMPSourceImageDescription passes null on to the utility.
            return ImageXMPUtilities.GetXmpColorDefinition(image.SourceImageDescription as IXMPSourceImageDescription, out xmpColorDefinitionsByVendorLut, out completeColorXmpNode);
        }

        public static IQuarorioResult GetXmpColorSequence(IImage image, out IDictionary<ImageXMPUtilities.XMPVendor, IDictionary<string, string>> xmpColorDefinitionsByVendorLut, out string completeColorXmpNode)
        {
            return ImageXMPUtilities.GetXmpColorSequence(image, out xmpColorDefinitionsByVendorLut, out completeColorXmpNode);
        }

    }
}
