/*
 * Adds a string Diameter to the read-write Roland paper properties.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.PrnShared.Roland.Api
{
    public interface IRlMOCpAdvancedPaper : IRlCpAdvancedPaperProperties, IAdvancedPaperWithParent, IAdvancedPaperLegacy
    {
        string Diameter { get; }
    }
}
