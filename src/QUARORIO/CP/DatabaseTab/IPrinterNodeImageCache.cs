/*
 * Declares lookup of a System.Drawing Image by printer image name.
 */
using System.Drawing;

namespace QUARORIO.CP.DatabaseTab
{
    public interface IPrinterNodeImageCache
    {
        Image GetImageForPrinterImageName(string name);
    }
}
