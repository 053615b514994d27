using System.Drawing;
using LROutputManager.Target;

namespace LROutputManager.Interfaces
{
    /// <summary>
    /// Delivers rendered output to its target.
    /// </summary>
    public interface ILRSpooler
    {
        bool DeliverImage(Bitmap image, LRTarget target, bool overwrite, out string errorMessage);

        bool DeliverHtml(string html, LRTarget target, bool overwrite, out string filePath, out string errorMessage);
    }
}
