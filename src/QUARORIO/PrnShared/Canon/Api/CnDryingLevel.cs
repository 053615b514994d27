/*
 * Four drying levels, ordered from Lower at 0 up to Higher at 3.
 */
namespace QUARORIO.PrnShared.Canon.Api
{
    public enum CnDryingLevel
    {
      Lower = 0,
      Low = 1,
      High = 2,
      Higher = 3
    }

}
