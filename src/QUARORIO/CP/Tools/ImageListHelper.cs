/*
 * Loads bitmaps from the embedded manifest resources of the calling assembly into a WinForms
 * ImageList. The public methods capture their caller with GetCallingAssembly and pass it to the
 * private AddImage, which opens the resource stream and builds a Bitmap from it.
 */
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace QUARORIO.CP.Tools
{
    public class ImageListHelper
    {
        /// <summary>
        /// NoInlining keeps this method as a real stack frame, so GetCallingAssembly reports the
        /// assembly that called it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool AddImage(string path, ImageList list)
        {
            return AddImage(path, list, System.Reflection.Assembly.GetCallingAssembly());
        }

        /// <summary>
        /// Adds images to the image list
        /// </summary>
        /// <param name="paths">list of paths</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool AddImages(string[] paths, ImageList list)
        {
            // Stops at the first missing resource and returns false. Images added before it stay
            // in the list.
            System.Reflection.Assembly caller = System.Reflection.Assembly.GetCallingAssembly();

            for (int i = 0; i < paths.Length; i++)
            {
                if (!AddImage(paths[i], list, caller))
                    return false;
            }

            return true;
        }

        private static bool AddImage(string path, ImageList list, System.Reflection.Assembly asm)
        {
            // The path must be the full manifest resource name. An unknown name yields null, and
            // the method returns false.
            Stream st = asm.GetManifestResourceStream(path);

            if (st == null)
                return false;

            list.Images.Add(new Bitmap(st));

            return true;
        }
    }
}
