/*
 * Read-only Roland cutting values for offset, pressure, speed and pass count, plus perforation
 * length, bar length and bar pressure. CustomSettings is an int.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.CPTypes.Printer.Cutting;

namespace QUARORIO.PrnShared.Roland.Api
{
    public interface IRlCpCuttingSettings: IcpCuttingSettings, ICuttingSettings
    {
        int CustomSettings { get; }
        double Offset { get; }
        int Pressure { get; }
        int Speed { get; }
        int CutPasses { get; }
        bool UsePerforation { get; }
        double PerforationCutLenght { get; }
        double PerforationBarLenght { get; }
        int PerforationBarPressure { get; }
    }
}
