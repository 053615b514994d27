/*
 * Read-only access to system-wide default settings: several folder paths, an on/off toggle and the
 * default color difference metric for spot colors.
 */
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.Db
{
    public interface ICurrentSystemDefaults 
    {
        string RipTempFolder { get; }
        string InstallPath { get; }
        string ProofControlOutputPath { get; }
        bool SubSpaceEngineToggle { get; }
        ColorDifferenceMetric DefaultSpotColorColorMetric { get; }
    }
}
