using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// Texts of the wizard may hold characters written as escape sequences (e.g. "\u0394E" for the
    /// delta E symbol); GetUnicodeString turns every \uXXXX sequence into its character.
    /// </summary>
    internal static class StringHelper
    {
        private static readonly Regex _unicodeEscape = new Regex(@"\\u([0-9A-Fa-f]{4})");

        public static string GetUnicodeString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            return _unicodeEscape.Replace(text, m => ((char)int.Parse(m.Groups[1].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture)).ToString());
        }
    }
}
