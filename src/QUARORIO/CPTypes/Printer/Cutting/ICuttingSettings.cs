/*
 * Holds the chosen blade, its name and a preference flag, and can take values from another
 * instance through CopyFrom.
 */
using static QUARORIO.CPTypes.Printer.Cutting.Blades;

namespace QUARORIO.CPTypes.Printer.Cutting
{
    public interface ICuttingSettings
    {
        BladeType CurrentBlade { get; set; }

        string CurrentBladeName { get; set; }

        bool IsPreference { get; set; }

        void CopyFrom(ICuttingSettings settings);
    }
}
