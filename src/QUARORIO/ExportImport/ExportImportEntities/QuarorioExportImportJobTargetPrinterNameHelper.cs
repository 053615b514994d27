using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace QUARORIO.ExportImport.ExportImportEntities
{
    public static class QuarorioExportImportJobTargetPrinterNameHelper
    {
        /// <summary>
        /// Takes a user supplied target printer name. The name can be a Windows wildcard pattern and
        /// the first installed printer on this device that matches this pattern will be returned.
        /// If no match is found an empty string will be returned
        /// </summary>
        /// <param name="importPrinterName">
        /// The user supplied Windows wildcard pattern that matches the desired output printer
        /// </param>
        /// <param name="namesOfAllInstalledPrinters"> 
        /// A list of names of all printers that are installed on this device
        /// </param>
        public static string GetTargetPrinterNameFromInstalledPrinters(string importPrinterName,
            IList<string> namesOfAllInstalledPrinters)
        {
            // A null or empty name never matches, even when printers are installed.
            if (string.IsNullOrEmpty(importPrinterName))
            {
                return string.Empty;
            }

            bool matchStart = false;
            bool matchEnd = false;
            importPrinterName = importPrinterName.Trim();
            // Escaping runs before the wildcard replacement so that the parentheses it inserts
            // stay regex syntax. ? and * are left unescaped so they can be replaced.
            string regEx = AddBackslashBeforeRegexSpecialCharacters(importPrinterName);

            if (importPrinterName.Contains("?") || importPrinterName.Contains("*"))
            {
                if (importPrinterName.StartsWith("?") || importPrinterName.StartsWith("*"))
                {
                    matchStart = true;
                }
                // The Length check keeps a lone "*" or "?" from also getting the end anchor.
                if (importPrinterName.Length > 1 && importPrinterName.EndsWith("?")
                    || importPrinterName.Length > 1 && importPrinterName.EndsWith("*"))
                {
                    matchEnd = true;
                }

                // ? must be replaced before *, because the * replacement itself contains "?<",
                // which would otherwise be rewritten.
                regEx = regEx.Replace("?", "(.)");
                regEx = regEx.Replace("*", "(?<asterix>.*)");
            }

            // Anchors are added only at wildcard ends. A name without wildcards, e.g. "HP",
            // matches any printer containing it, such as "Office HP 1".
            if (matchStart)
            {
                regEx = "^" + regEx;
            }

            if (matchEnd)
            {
                regEx += "$";
            }

            // The default options make matching case sensitive.
            var r = new Regex(regEx);

            // The first match in list order wins. An empty list yields an empty string.
            foreach (var printerName in namesOfAllInstalledPrinters)
            {
                var match = r.Match(printerName);

                if (match.Success)
                {
                    return printerName;
                }
            }

            return string.Empty;
        }

        private static string AddBackslashBeforeRegexSpecialCharacters(string regEx)
        {
            // Backslashes are doubled first, so the backslashes added below are not doubled again.
            regEx = regEx.Replace(@"\", @"\\");
            regEx = regEx.Replace(@"[", @"\[");
            regEx = regEx.Replace(@"^", @"\^");
            regEx = regEx.Replace(@"$", @"\$");
            regEx = regEx.Replace(@".", @"\.");
            regEx = regEx.Replace(@"|", @"\|");
            regEx = regEx.Replace(@"+", @"\+");
            regEx = regEx.Replace(@"(", @"\(");
            regEx = regEx.Replace(@")", @"\)");
            return regEx;
        }
    }
}
