/*
 * Describes a source file and one channel in it: original and current paths, page, plane index,
 * offset, channel type and names, spot set, embedded inkbook flag, and raster screen size, angle
 * and unit.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.SpotColors;

namespace QUARORIO.Caching.Interfaces
{

    public interface IFileInfo
    {
        string OrigFilePathName { get; set; }

        string OrigFileType { get; set; }

        string FilePathName { get; set; }

        int PageNumber { get; set; }

        int PlaneIndex { get; set; }

        int OffsetInFile { get; set; }

        ChannelType ChannelType { get; set; }

        string Name { get; set; }

        string ColorName { get; set; }

        string InternalSetName { get; set; }

        SpotDbType SpotSetType { get; set; }

        bool HasEmbeddedXMPInkbook { get; set; }

        /// <summary>
        /// HasRasterParams sits beside RasterSize, RasterAngle and RasterUnit. The interface does
        /// not tie the flag to those values.
        /// </summary>
        bool HasRasterParams { get; set; }

        double RasterSize { get; set; }

        double RasterAngle { get; set; }

        ScreenSizeUnit RasterUnit { get; set; }
    }
}
