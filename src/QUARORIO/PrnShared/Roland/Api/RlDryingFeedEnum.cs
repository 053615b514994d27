/*
 * Roland drying feed choices; Default is 0, so it is the default value.
 */
namespace QUARORIO.PrnShared.Roland.Api
{
    public enum RlDryingFeedEnum
    {
        Default = 0,
        On = 1,
        Off = 2
    }
}
