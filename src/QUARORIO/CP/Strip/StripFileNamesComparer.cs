/*
 * Orders strip file names. Names with cyan, magenta, yellow or black, checked case-insensitively,
 * come first in that order. All other names compare logically on the part before the last
 * underscore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BasicTools.Comparers;

namespace QUARORIO.CP.Strip
{
    public class StripFileNamesComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            var prio1 = GetPriorityOfFileName(x);
            var prio2 = GetPriorityOfFileName(y);

            // If either name has a color, the higher priority sorts first, e.g. cyan (4) before a
            // plain name (0). Two names with the same color compare as equal.
            if (prio1 > 0 || prio2 > 0)
                return prio2.CompareTo(prio1);

            // Both names need an underscore here; LastIndexOf returns -1 otherwise and Substring
            // throws.
            return LogicalStringComparer.Compare(x.Substring(0, x.LastIndexOf('_')), y.Substring(0, y.LastIndexOf('_')));
        }

        private int GetPriorityOfFileName(string fileName)
        {
            // The first match wins, so "cyan_black" gets 4.
            if (fileName.ToLowerInvariant().Contains(@"cyan"))
                return 4;
            if (fileName.ToLowerInvariant().Contains(@"magenta"))
                return 3;
            if (fileName.ToLowerInvariant().Contains(@"yellow"))
                return 2;
            if (fileName.ToLowerInvariant().Contains(@"black"))
                return 1;
            return 0;
        }
    }

}
