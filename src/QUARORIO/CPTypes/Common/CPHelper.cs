using System;
using System.Linq;

namespace QUARORIO.CPTypes.Common
{
    public static class CPHelper
    {
        /// <summary>
        /// Provides an user friendly mechanism for performing copies of names. 
        /// Given a "Current name" and a "Mask name" this method will provide a new name for the specified "Current name" (without performing any type of validation)
        /// Example: 
        /// "A new name" -->"A new name (2)"
        /// "A new name (3)" ---> "A new name (4)"
        /// </summary>
        /// <param name="strBase">The name from which the copy must be calculate</param>
        /// <param name="strCopyMask">The semantics for a copy of a name. Must be in the format TEXT{0}TEXT. Ex: "Copy of {0}"</param>
        /// <returns>A new name, based on Current name</returns>
        public static string GetCopyOfString(string strBase, string strCopyMask)
        {
            string strNewName = strBase;

            // A mask without {0} leaves the name unchanged.
            int iCopyIndex = strCopyMask.IndexOf("{0}");
            if (iCopyIndex == -1)
                return strBase;

            // The trimmed text before {0} is what marks a name as already being a copy. Example:
            // mask "Copy of {0}" gives "Copy of".
            string strCopyFirstPart = strCopyMask.Substring(0, iCopyIndex);
            strCopyFirstPart = strCopyFirstPart.Trim();

            // Check to see if the base name has already the copy semantics.

            if (strBase.IndexOf(strCopyFirstPart) == -1)
            {
                // {0} receives an empty string and the base name is argument {1}, so the base name
                // appears only where the mask contains {1}.
                strNewName = string.Format(strCopyMask, string.Empty, strBase);
            }
            else
            {
                // Only the first "(" and the first ")" in the name are considered.
                int iLeftBracket = strBase.IndexOf("(");
                if (iLeftBracket == -1)
                {
                    // Inserts at the prefix length. Example: "Copy of X" becomes "Copy of (2) X".
                    strNewName = strNewName.Insert(strCopyFirstPart.Length, " (2)");
                }
                else
                {
                    int iRightBracket = strBase.IndexOf(")");
                    // A name with "(" but no ")" is returned unchanged.
                    if (iRightBracket != -1)
                    {
                        uint index;
                        // Bracket text that parses as an unsigned number is incremented in place.
                        // Example: "Copy of (3) X" becomes "Copy of (4) X". Any other bracket text
                        // falls back to the " (2)" insert.
                        if (UInt32.TryParse(strBase.Substring(iLeftBracket + 1, (iRightBracket - iLeftBracket - 1)), out index))
                        {
                            ++index;
                            strNewName = strBase.Substring(0, iLeftBracket + 1) + index.ToString() + strBase.Substring(iRightBracket, (strBase.Length - iRightBracket));
                        }
                        else
                        {
                            strNewName = strNewName.Insert(strCopyFirstPart.Length, " (2)");
                        }
                    }
                }
            }
            return strNewName;
        }
    }
}
