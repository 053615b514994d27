// Stand-in for the raster engine's COM interop (QUARORIO.CPInterop.RasterLib): the native
// rasterizer that turns calibrated page data into printer dots. The native engine is not present
// here; this stand-in keeps what the drivers configure (raster type, channels, bit depth,
// gradation XML, line width) on a plain object that is handed on as the "COM object".
using System;

namespace QUARORIO.CPInterop.RasterLib
{
    /// <summary>Screening methods the rasterizer offers.</summary>
    public enum RasterType
    {
        Contone,
        AM,
        Stochastic,
        Device,
        DoubleB,
        DoubleT,
        contone2D,
        halftoneDotProof,
        rtIntToInt,
        RASTER_EMITTER,
        RASTER_EMITTER_EP_DPU,
        RASTER_EMITTER_EP_DPU4k,
        RASTER_SPLITDITHERING,
        RasterTypeMergedRandomContone,
        RasterTypeMergedRandomDotproof,
    }

    /// <summary>Creates a rasterizer of one raster type for a channel count and output bit depth.</summary>
    public class RasterLib
    {
        private readonly Container4IRaster _raster;

        public RasterLib(RasterType rasterType, int channels, int outputBitDepth)
        {
            _raster = new Container4IRaster(new RasterObject(rasterType, channels, outputBitDepth));
        }

        public Container4IRaster Raster
        {
            get { return _raster; }
        }
    }

    /// <summary>What the stand-in rasterizer holds; it is what ComObject hands on.</summary>
    public class RasterObject
    {
        public RasterObject(RasterType rasterType, int channels, int outputBitDepth)
        {
            RasterType = rasterType;
            Channels = channels;
            OutputBitDepth = outputBitDepth;
        }

        public RasterType RasterType { get; private set; }
        public int Channels { get; private set; }
        public int OutputBitDepth { get; private set; }
        public string GradationXml { get; internal set; }
        public uint PixelPerLine { get; internal set; }
    }

    /// <summary>Managed holder of one rasterizer.</summary>
    public class Container4IRaster
    {
        private readonly RasterObject _raster;

        public Container4IRaster(RasterObject raster)
        {
            _raster = raster;
        }

        public object ComObject
        {
            get { return _raster; }
        }

        public void InitRaster(string gradationXml)
        {
            _raster.GradationXml = gradationXml;
        }

        public void SetGradationNull()
        {
            _raster.GradationXml = null;
        }

        public void SetPixelPerLine(uint pixelPerLine)
        {
            _raster.PixelPerLine = pixelPerLine;
        }
    }
}
