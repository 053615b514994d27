/*
 * Roland heater modes; Default is 0, so it is default(RlHeaterMode).
 */
namespace QUARORIO.PrnShared.Roland.Api
{
    public enum RlHeaterMode
    {
        Default = 0,
        Custom  = 1,
        Off     = 2
    }
}
