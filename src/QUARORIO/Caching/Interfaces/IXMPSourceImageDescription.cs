/*
 * Adds a settable XMP string to the source image description.
 */
namespace QUARORIO.Caching.Interfaces
{
    public interface IXMPSourceImageDescription : ISourceImageDescription
    {
        string XMP { get; set; }
    }
}
