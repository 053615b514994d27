/*
 * Job group codes by printer series; Series300S and Series4x0S share 144.
 */
namespace QUARORIO.PrnService.Driver.CanoniPF
{
    public enum CanonJobGroupId : short
    {
        None = 0,
        Series300S = 144,
        Series400 = 122,
        Series4x0S = 144
    }
}
