/*
 * Adds read-only heater and dryer mode and temperature to the Roland paper properties, using the
 * RlHeaterMode from Roland.Api.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.PrnShared.Roland.Api
{
    public interface IRlCpAdvancedPaperWithHeatingProperties : IRlCpAdvancedPaperProperties, IAdvancedPaperWithParent, IAdvancedPaperLegacy
    {
        RlHeaterMode PrintHeaterMode { get; }

        int PrintHeaterTemperatureDegree { get; }

        RlHeaterMode DryerMode { get; }

        int DryerTemperatureDegree { get; }
    }
}
