using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// Default rip resolution and antialiasing of a printer type, given to new images instead of
    /// the printer model's built-in defaults.
    /// </summary>
    public class RipResParams
    {
        public double Resolution { get; set; }

        public ResolutionUnit ResolutionUnit { get; set; }

        public bool Antialiasing { get; set; }

        public AntialiasFilter AntialiasingFilter { get; set; }

        public int AntialiasingQuality { get; set; }
    }
}
