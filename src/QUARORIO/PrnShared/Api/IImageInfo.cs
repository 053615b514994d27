/*
 * Describes an image by its width, height, bits per pixel and channel count.
 */
namespace QUARORIO.PrnShared.Api
{
  public interface IImageInfo
  {
    int Width { get; }

    int BitsPerPixel { get; }

    int Channels { get; }


    int Height { get; }
  }
}
