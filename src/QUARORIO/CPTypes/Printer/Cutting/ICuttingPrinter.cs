/*
 * Marks a printer that carries a cutting settings serializer, which callers can both read and
 * replace.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using static QUARORIO.CPTypes.Printer.Cutting.Blades;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.Printer.Cutting
{
    public interface ICuttingPrinter
    {
        ICuttingSettingsSerializer CuttingDescriptor { get; set; }
    }
}
