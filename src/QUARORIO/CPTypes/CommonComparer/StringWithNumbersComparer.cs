/*
 * Compares strings so that runs of digits inside them are ordered by numeric value rather than
 * character by character, so "item2" sorts before "item10". Each string is split at its digit
 * runs, and the text pieces and the numbers are compared in turn, position by position. Any
 * exception is traced, and the pair is then reported as equal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;


namespace QUARORIO.CPTypes.CommonComparer
{
    [Guid( "8599FDE8-9019-4f40-9A19-AA04920292B5" )]
        public class StringWithNumbersComparer : IComparer<string>
        {
            #region IComparer<> Members

            /// <summary>
            /// Matches each maximal run of decimal digits. The same pattern collects the numbers
            /// and splits out the text between them.
            /// </summary>
            private Regex r = new Regex(@"\d+");

            public int Compare(string x, string y)
            {
                try
                {
                    var allMatchedNumbersX = r.Matches(x,0);
                    var allMatchedNumbersY = r.Matches(y,0);

                    // If either string has no digits, this falls back to plain string comparison,
                    // so "abc" and "abc1" compare as ordinary strings.
                    if (allMatchedNumbersX.Count == 0 || allMatchedNumbersY.Count == 0)
                    {
                        return x.CompareTo(y);
                    }

                    // Split drops the digit runs and keeps the text around them, so "a1b22" yields
                    // "a", "b" and "". There is always one more piece than there are numbers.
                    var splittedX = r.Split(x);    
                    var splittedY = r.Split(y);

                    for (int i = 0; i < splittedX.Length; i++)
                    {
                        // If X still has text pieces after all of Y's pieces matched, X sorts
                        // first.
                        if (i >= splittedY.Length)
                            return -1;

                        var onlyNonNumericsComparison = splittedX[i].CompareTo(splittedY[i]);

                        if (onlyNonNumericsComparison != 0)
                            return onlyNonNumericsComparison;

                        // Once either string runs out of numbers, the string with more numbers
                        // sorts later, and equal counts give 0. Trace for "item2" against
                        // "item10": the pieces "item" are equal, then 2 against 10 returns a
                        // negative result before this point is reached.
                        if (i >= allMatchedNumbersX.Count || i >= allMatchedNumbersY.Count)
                        {
                            return allMatchedNumbersX.Count.CompareTo(allMatchedNumbersY.Count);
                        }

                        try
                        {
                            // A digit run too long for Int32 makes Parse throw. The error is
                            // traced, and the loop moves on to the next piece as if the two
                            // numbers were equal.
                            var x1 = int.Parse(allMatchedNumbersX[i].ToString());
                            var x2 = int.Parse(allMatchedNumbersY[i].ToString());

                            var compare = x1.CompareTo(x2);

                            if (compare != 0)
                            {
                                return compare;
                            }

                        }
                        catch (Exception ex)
                        {

                            Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "Compare", "Error compareing " + x + " with " + y + ": " + ex.Message));
                        }
                    }

                    if (splittedY.Length > splittedX.Length)
                        return 1;

                }
                catch (Exception ex)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "Compare", "Error compareing " + x + " with " + y + ": " + ex.Message));
                }

                // This is reached after a caught exception, for example when an argument is null,
                // so the failed comparison counts as equal.
                return 0;
            }

            #endregion
        }
}
