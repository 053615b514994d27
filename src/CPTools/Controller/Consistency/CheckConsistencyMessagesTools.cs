/*
 * Fills a format string with arguments, shortening each path-like argument to its file name first.
 * An argument is shortened only if it has no invalid path characters and has an extension.
 */
using System;
using System.IO;
using System.Linq;
using BasicTools.Logging;

namespace CPTools.Controller.Consistency
{
    public class CheckConsistencyMessagesTools
    {
        public static string GetShortMessage(string f, string p1)
        {
            try
            {
                // Example: "C:\jobs\a.tif" becomes "a.tif", while "no profile" stays unchanged.
                if (!Array.Exists(Path.GetInvalidPathChars(), c => p1.Contains(c))
                    && Path.HasExtension(p1)) p1 = Path.GetFileName(p1);
            }
            catch (Exception e)
            {
                // A null p1 throws inside Contains. The error is logged, and the unchanged value
                // is still formatted.
                Logging.LogException(e);
            }

            return string.Format(f, p1);
        }


        public static string GetShortMessage(string f, string p1, string p2)
        {
            try
            {
                // If p1's check throws, p2's check is skipped and p2 stays unshortened.
                if (!Array.Exists(Path.GetInvalidPathChars(), c => p1.Contains(c))
                    && Path.HasExtension(p1)) p1 = Path.GetFileName(p1);

                if (!Array.Exists(Path.GetInvalidPathChars(), c => p2.Contains(c))
                    && Path.HasExtension(p2)) p2 = Path.GetFileName(p2);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }

            return string.Format(f, p1, p2);
        }
    }
}
