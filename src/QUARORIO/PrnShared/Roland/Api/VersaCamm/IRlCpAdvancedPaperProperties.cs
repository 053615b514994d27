/*
 * Adds heater settings on top of Roland.Api.IRlCpAdvancedPaperProperties, which shares this
 * interface's name and so has to be qualified. Inside this namespace, RlHeaterMode resolves to
 * VersaCamm.RlHeaterMode.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.PrnShared.Roland.Api.VersaCamm
{
    public interface IRlCpAdvancedPaperProperties: Roland.Api.IRlCpAdvancedPaperProperties, IAdvancedPaperWithParent, IAdvancedPaperLegacy
    {
        RlHeaterMode PrintHeaterMode { get; }

        int PrintHeaterTemperatureDegree { get; }

        RlHeaterMode DryerMode { get; }

        int DryerTemperatureDegree { get; }
    }
}
