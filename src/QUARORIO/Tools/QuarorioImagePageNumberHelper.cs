/*
 * Increments every run of digits in a page-number string, for example turning a range like "3~7"
 * into "4~8". IncrementPageNumber checks the input, and a regex replacement then rewrites it, its
 * callback adding one to each match.
 */
using System;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Reflection;


namespace QUARORIO.Tools
{
    public class QuarorioImagePageNumberHelper
    {
        #region static RegExp patterns and methods

        const string REGEX_PATTERN_DECIMALANDTILDA_ENTIRETEXT = "^\\d+~{1}\\d+$";
        const string REGEX_PATTERN_ONLYDECIMAL_ENTIRETEXT = "^\\d+$";
        const string REGEX_PATTERN_ONLYDECIMAL = "\\d+";



        public static string IncrementPageNumber(string pageNumberString)
        {
            string incrementedPageNumber = string.Empty;


            // The second pattern is not anchored, so any string containing at least one digit is
            // accepted, and "p9" becomes "p10". A string with no digits is logged and an empty
            // string is returned.
            if (Regex.IsMatch(pageNumberString, REGEX_PATTERN_DECIMALANDTILDA_ENTIRETEXT) ||
                     Regex.IsMatch(pageNumberString, REGEX_PATTERN_ONLYDECIMAL))
            {
                incrementedPageNumber = ParsePageNumbersMatches(pageNumberString, REGEX_PATTERN_ONLYDECIMAL);
            }
            else
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", (typeof(QuarorioImagePageNumberHelper)).Name, MethodBase.GetCurrentMethod().Name ,"Page number is not in a valid page number format."));
            }

 

            return incrementedPageNumber;
        } 

        private static string ParsePageNumbersMatches(string input, string pattern)
        {
            return Regex.Replace(input, pattern,

                                (match) =>
                                {
                                    string incrementedPageNumberString = match.Value;

                                    try
                                    {
                                        // A digit run too large for int makes int.Parse throw. The
                                        // error is logged and that run is returned unchanged,
                                        // while other runs are still incremented.
                                        int incrementedPageNumber = int.Parse(match.Value);
                                        incrementedPageNumber++;

                                        incrementedPageNumberString = incrementedPageNumber.ToString();
                                    }
                                    catch (Exception ex)
                                    {
                                        Trace.TraceError(string.Format("{0}: {1}: {2}", (typeof(QuarorioImagePageNumberHelper)).Name, "ParsePageNumbersMatches", "Page number parse error: " + ex.Message));
                                    }

                                    return incrementedPageNumberString;

                                });
        }

        #endregion
    }
}
