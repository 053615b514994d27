/*
 * Produces a grayscale copy of a bitmap by averaging the three colour bytes of each 32-bit ARGB
 * pixel and keeping its alpha. The source and a new bitmap of the same size are both locked in
 * Format32bppArgb and walked row by row with raw pointers. Both are then unlocked. The source is
 * only read, and the caller gets the new bitmap.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace QUARORIO.Controls.ImageLayout
{
    public static class Helper
    {
        /// <summary>
        /// Converts the specified image to grayscale.
        /// </summary>
        /// <param name="image">Source image.</param>
        /// <returns>Grayscale image.</returns>
        public unsafe static Bitmap ConvertToGrayscale(Bitmap image)
        {
            // A null source gives null back instead of throwing.
            if (image == null)
            {
                return null;
            }

            // Create a new 32-bit bitmap image.
            Bitmap bitmap = new Bitmap(
                image.Width,
                image.Height,
                PixelFormat.Format32bppArgb);

            // Lock bitmap and original image into system memory.
            BitmapData bitmapData = image.LockBits(
                new Rectangle(0, 0, image.Width, image.Height),
                ImageLockMode.ReadOnly,
                PixelFormat.Format32bppArgb);
            BitmapData newData = bitmap.LockBits(
                new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                ImageLockMode.WriteOnly,
                PixelFormat.Format32bppArgb);

            // Process the grayscale conversion.
            byte* scan0 = (byte*)bitmapData.Scan0;
            byte* pNew = (byte*)newData.Scan0;
            for (int y = 0; y < bitmapData.Height; y++)
            {
                for (int x = 0; x < bitmapData.Width; x++)
                {
                    // In Format32bppArgb memory each pixel is stored as blue, green, red, alpha,
                    // so bytes 0 to 2 are the colour channels. The average is unweighted, e.g. (30
                    // + 60 + 90) / 3 = 60.
                    int grayValue =
                        (scan0[0] +
                        scan0[1] +
                        scan0[2]) / 3;

                    pNew[0] = (byte)grayValue;
                    pNew[1] = (byte)grayValue;
                    pNew[2] = (byte)grayValue;
                    // Alpha is copied unchanged, so transparent areas stay transparent.
                    pNew[3] = scan0[3];

                    scan0 += 4;
                    pNew += 4;
                }

                // Moves past any padding at the end of a row. The source stride is used for both
                // pointers, which relies on both locks having the same width and pixel format.
                scan0 += (bitmapData.Stride - bitmapData.Width * 4);
                pNew += (bitmapData.Stride - bitmapData.Width * 4);
            }

            // Copy into the new bitmap.
            bitmap.UnlockBits(newData);
            // The source is unlocked only after the loop, because scan0 points into its locked
            // memory until then.
            image.UnlockBits(bitmapData);

            return bitmap;
        }
    }
}
