using System;
using System.Text;
using System.Diagnostics;

using QUARORIO.Caching.Globals;

namespace QUARORIO.Caching.Utilities
{
    /// <summary>
    /// Helpers for image names taken from Windows paths and for "type|name" channel strings.
    /// </summary>
    internal class StringExtraction
    {
        /// <summary>
        /// Extracts an image name from an Path + filename string which contains a Windows slash.
        /// If string has more then 128 chars, string will be cutuated and the rest is '...'
        /// Result will be concatenated with '+'
        /// Returns null if no paths are given and an empty string if none of the paths yields a name.
        /// </summary>
        /// <returns>Image name from path.</returns>
        static public string ExtractImageName(string[] filepathnames)
        {
            System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ("ExtractImageName()"));

            if (filepathnames == null)
            {
                return null;
            }

            StringBuilder imagenames = new StringBuilder();
            string concatenation = " + ";
            int concatenationmaxcharcount = 128;
            bool atleastONE = false;


            foreach (string filepathname in filepathnames)
            {
                string iname = GetImageName(filepathname, true);
                if (string.IsNullOrEmpty(iname) == false)
                {
                    atleastONE = true;
                    // The separator " + " is appended after every name; the trailing one is
                    // removed after the loop.
                    imagenames = new StringBuilder(imagenames + iname + concatenation);
                }
            }

              // Returning here also keeps the Remove below from running on an empty builder.
              if (!atleastONE)
                return string.Empty;

            imagenames = imagenames.Remove(imagenames.Length - concatenation.Length, concatenation.Length);
            // Truncation happens only when more than one path is given. Example: a 200-character
            // joined result becomes its first 128 characters plus "...", 131 in all.
            if (filepathnames.Length > 1)
            {
                if (imagenames.Length > concatenationmaxcharcount)
                {
                    imagenames = new StringBuilder(imagenames.Remove(concatenationmaxcharcount, imagenames.Length - concatenationmaxcharcount) + "...");
                }
            }

            return imagenames.ToString();
        }

        /// <summary>
        /// Extracts an image name from an Path + filename string which contains a Windows slash.
        /// Example: "C:\temp\image1.tif" will be truncate to "image1.tif"
        /// </summary>
        /// <param name="filepathname">Windows filename in the following format "C:\temp\image1.tif".</param>
        /// <param name="withExtension">Includes image extension in the returning image name.</param>
        /// <returns>Image name from path.</returns>
        static public string GetImageName(string filepathname, bool withExtension)
        {
            System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ("GetImageName()"));

            // Only backslashes split the path, so a path using forward slashes comes back whole. A
            // null path throws, and Split never returns an empty array.
            string[] fileparts = filepathname.Split('\\');
            if (fileparts == null || fileparts.Length == 0)
            {
                return null;
            }

            string imagename = fileparts[fileparts.Length - 1];

            if (withExtension == false)
            {
                // Keeps the text before the first dot. Example: "a.b.tif" gives "a".
                string[] nameparts = imagename.Split('.');
                if (nameparts.Length != 0)
                {
                    imagename = nameparts[0];
                }
            }

            return imagename;
        }

        /// <summary>
        /// Extracts channel type and color definition from beginning till first '|' and copies the rest of the string to colorName parameter.
        /// </summary>
        static public bool ExtractChannelTypeAndColorName(string srcStr, ref string channelType, ref string colorName)
        {
            System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ("ExtractChannelTypeAndColorName()"));

            string tmpsrcStr = (string)srcStr.Clone();
            // A "|" at position 0 counts as no separator, so the whole string becomes channelType.
            int spotPos = tmpsrcStr.IndexOf("|");
            if (spotPos > 0)
            {
                colorName = (string)tmpsrcStr.Substring(spotPos + 1).Clone();
                channelType = tmpsrcStr.Remove(spotPos);
            }
            else
            {
                channelType = tmpsrcStr;
                colorName = "";
            }
            // Always returns true; a null srcStr throws instead.
            return true;
        }
    }
}
