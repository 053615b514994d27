/*
 * Holds one drying setup: fan and limit switches, active time, time limit, level, fan position and
 * air time.
 */
namespace QUARORIO.PrnShared.Canon.Api
{
    public interface ICnDrying
    {
        bool ActiveFan { get; set; }
        bool UseLimit { get; set; }
        int ActiveTime { get; set; }
        int ActiveTimeLimit { get; set; }
        CnDryingLevel Level { get; set; }
        CnDryingPosition FanPosition { get; set; }
        int AirTime { get; set; }
    }
}
