/*
 * Lets views set and read one shared preview image.
 */
using System.Drawing;

namespace QUARORIO.CP.GUIElements
{
    public interface ISharedPreviewAccess
    {
        void SetPreviewBMP(Image src);

        Image GetPreviewBMP();
    }
}
