/*
 * Read-only heater and dryer settings for Mutoh paper, plus two enums that each take Default as 0.
 * This MutohHeaterMode is a separate type from the one in Mutoh.Capabilities, so converting
 * between them needs a cast.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.PrnShared.Mutoh.Api
{
    public interface IMutohCpAdvancedPaperProperties: IAdvancedPaperWithParent, IAdvancedPaperLegacy
    {
        /// <summary>
        /// The mode comes with a separate integer temperature, one pair for the print heater and
        /// one for the dryer.
        /// </summary>
        MutohHeaterMode PrintHeaterMode { get; }

        int PrintHeaterTemperatureDegree { get; }

        MutohHeaterMode DryerMode { get; }

        int DryerTemperatureDegree { get; }
    }

    public enum MutohDryingFeedEnum
    {
        Default = 0,
        On      = 1,
        Off     = 2
    }

    public enum MutohHeaterMode
    {
        Default = 0,
        Custom  = 1,
        Off     = 2
    }
}
