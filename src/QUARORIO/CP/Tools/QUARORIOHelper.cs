/*
 * String and image helpers. GetCopyOfString builds the name of a copy from a format mask.
 * CombineImageStatus overlays a status bitmap onto the bottom-right of another bitmap.
 * MakeShortPath shortens a long path by replacing its middle folders with an ellipsis.
 */
using System;
using System.Drawing;

namespace QUARORIO.CP.Tools
{
    public class QUARORIOHelper
    {
        /// <summary>
        /// The mask needs {0} and {1}, and the trimmed text before {0} is the copy prefix. Example
        /// with mask "Copy{0} of {1}": Logo becomes Copy of Logo, then Copy (2) of Logo, then Copy
        /// (3) of Logo.
        /// </summary>
        public static string GetCopyOfString(string strBase, string strCopyMask)
        {
            string strOut = strBase;

            int nPos = strCopyMask.IndexOf("{0}");
            
            if (nPos == -1)
                return strOut;

            string strTemp = strCopyMask.Substring(0, nPos);

            strTemp = strTemp.Trim();

            if (strBase.IndexOf(strTemp) == -1)
            {
                strOut = string.Format(strCopyMask, string.Empty, strBase);
            }
            else
            {
                // Insertion at the prefix length assumes the prefix starts the string. The first
                // parenthesis decides between adding (2) and incrementing the existing number.
                int beginPos = strBase.IndexOf("(");

                if (beginPos == -1)
                {
                    strOut = strOut.Insert(strTemp.Length, " (2)");
                }
                else
                {
                    int endPos = strBase.IndexOf(")");

                    if (endPos != -1)
                    {
                        // Throws if the text between the first ( and ) is not an unsigned number,
                        // as in Copy of Logo (old).
                        uint no = Convert.ToUInt32(strBase.Substring(beginPos + 1, endPos - beginPos - 1));
                        no++;
                        strOut = strBase.Substring(0, beginPos + 1) + no.ToString() +
                                 strBase.Substring(endPos, strBase.Length - endPos);
                    }
                }
            }

            return strOut;
        }

        /// <summary>
        /// Copies each status pixel with non-zero alpha into the bottom-right corner of the source
        /// image. Partial alpha replaces the pixel rather than blending. Returns false for a null
        /// image or a status image larger in either dimension.
        /// </summary>
        public static bool CombineImageStatus(Bitmap sourceImg, Bitmap statusImg)
        {
            if (sourceImg == null || statusImg == null)
                return false;

            if (statusImg.Width > sourceImg.Width ||
                statusImg.Height > sourceImg.Height)
                return false;

            int x_offset = sourceImg.Width - statusImg.Width;
            int y_offset = sourceImg.Height - statusImg.Height;

            for (int ix = 0; ix < statusImg.Width; ix++)
            {
                for (int jx = 0; jx < statusImg.Height; jx++)
                {
                    Color clr = statusImg.GetPixel(ix, jx);

                    if (clr.A != 0)
                        sourceImg.SetPixel(ix + x_offset, jx + y_offset, clr);
                }
            }

            return true;
        }

        /// <summary>
        /// Paths shorter than charNumber are returned unchanged. Otherwise the part up to the first
        /// backslash at or after index 4 is kept, followed by the last segment. Example:
        /// C:\Data\Projects\Old\file.txt gives C:\Data\... \file.txt.
        /// </summary>
        public static string MakeShortPath(string inputPath, int charNumber)
        {
            if (inputPath.Length < charNumber)
                return inputPath;

            int end_pos = inputPath.IndexOf(@"\", 4);
            string startpath = inputPath.Substring(0, end_pos + 1) + @"... \";

            int start_pos = inputPath.LastIndexOf(@"\", inputPath.Length - 2);
            return startpath + inputPath.Substring(start_pos + 1);
        }

        /// <summary>
        /// Uses a default limit of 46 characters.
        /// </summary>
        public static string MakeShortPath(string inputPath)
        {
            return MakeShortPath(inputPath, 46);
        }
    }
}
