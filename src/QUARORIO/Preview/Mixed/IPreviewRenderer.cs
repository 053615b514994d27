using System.Drawing;

namespace QUARORIO.Preview.Mixed
{
    /// <summary>
    /// Renders the big preview block by block: ReadBlockEx gives the next block (16 pixel rows)
    /// of the selected area at the given scale, or null when there are no more blocks;
    /// ClearMasterImageBuffer drops the rendered image kept for the next zoom step.
    /// </summary>
    public interface IPreviewRenderer
    {
        Bitmap ReadBlockEx(int topLeftSelectedX, int topLeftSelectedY, int bottomRightSelectedX, double scaleFactor, int blockIndex);

        void ClearMasterImageBuffer();
    }
}
