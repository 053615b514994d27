/*
 * Builds the image tree for one image file group from processing, RIP, printer, additional element
 * and color management settings, and returns it through rootImage along with a result.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Printer;
using QUARORIO.Types;

namespace QUARORIO.Caching.Interfaces
{
    internal interface IImageTreeBuilder
    {
        IQuarorioResult CreateImageTree(ImageFileGroup imageFileGroupList, ProccessingParamsIDs imageProccessingParameters, IRipProperties ripProperties, PrinterBase.PrinterModelCapabilities printerModel, DefaultAdditionalJobElements defaultAdditionalJobElements, IColorManagement colorManagementSettings, ref IImage rootImage);

        string FileSystemFolder { get; set; }

        bool DefaultOneBitInverted { get; set; }
    }
}
