/*
 * Contract for objects that render themselves as an XML string fragment.
 */
namespace QUARORIO.PrnService.Driver.Api
{
    public interface IXml
    {
        string ToXml();
    }
}
