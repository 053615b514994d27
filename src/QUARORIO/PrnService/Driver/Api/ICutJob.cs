/*
 * Contract for a cut job that serializes itself to a byte array through ToRdgl.
 */
namespace QUARORIO.PrnService.Driver.Api
{
    public interface ICutJob
    {
        byte[] ToRdgl();
    }
}
