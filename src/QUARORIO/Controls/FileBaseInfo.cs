using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Controls
{
    /// <summary>
    /// One row of the merge table (MergeTable/MergePage): a source file of the job with its size
    /// and offset in millimetres. The table columns bind to FileName, Width, Height, OffsetX and
    /// OffsetY; Image is the job image the row stands for.
    /// </summary>
    public class FileBaseInfo
    {
        public string FileName { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        public bool ReadOnly { get; set; }

        public IImage Image { get; set; }
    }
}
