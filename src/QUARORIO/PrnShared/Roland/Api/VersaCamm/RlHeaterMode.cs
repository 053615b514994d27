/*
 * VersaCamm heater modes; this type is distinct from Roland.Api.RlHeaterMode even though the
 * values match.
 */
namespace QUARORIO.PrnShared.Roland.Api.VersaCamm
{
    public enum RlHeaterMode
    {
        Default = 0,
        Custom  = 1,
        Off     = 2
    }
}
