/*
 * Orders strings naturally: runs of digits compare by numeric value, letters compare ignoring
 * case, and other characters compare by character code. CompareStrings walks both strings in step
 * and hands each pair of digit runs to CompareNum. CompareNum uses ScanNumEnd to find where each
 * run ends and where its first non-zero digit is. Both comparer interfaces forward to
 * CompareStrings, so the class can sort generic and non-generic collections.
 */
namespace QUARORIO.BasicTools.Util
{
    using System;
    using System.Collections.Generic;

    public class StringLogicalComparer : IComparer<string>, System.Collections.IComparer
    {

    /// <summary>
    /// Before scanning, null sorts before everything, then the empty string, then strings whose
    /// first character is neither letter nor digit. For example, with "file2" and "file10" the
    /// letters "file" match, then the runs 2 and 10 have 1 and 2 significant digits, so the result
    /// is -1.
    /// </summary>
    public static int CompareStrings(string s1, string s2)
    {
        if ((s1 == null)&&(s2 == null))
                { return 0; }
        if (s1 == null) { return -1; }
        if (s2 == null) { return 1; }
        if ((s1.Equals(string.Empty))&&(s2.Equals(string.Empty)))
                 { return 0; }
         if (s1.Equals(string.Empty)) { return -1; }
        if (s2.Equals(string.Empty)) { return 1; }
        bool v1 = Char.IsLetterOrDigit(s1,0);
        bool v2 = Char.IsLetterOrDigit(s2,0);
        if (v1 && !v2)
        {
                return 1;
        }
        if (!v1 & v2)
        {
                return -1;
        }
        int i1 = 0, i2 = 0; // current index of s1, s2
        int result=0;
        // scan strings
        while (true)
        {
            bool c1 = Char.IsDigit(s1,i1);
            bool c2 = Char.IsDigit(s2,i2);
            if (!c1 && !c2) //Compare non-digit sequences
            {
                bool letter1 = Char.IsLetter(s1, i1);
                bool letter2 = Char.IsLetter(s2, i2);
                // A letter always sorts after a non-letter symbol at the same position.
                if ((letter1 & letter2) || (!letter1 && !letter2))
                {
                    if (letter1 & letter2)
                    {
                        result = Char.ToLower(s1[i1]).CompareTo(Char.ToLower(s2[i2]));
                    }
                    else
                    {
                        result = s1[i1].CompareTo(s2[i2]);
                    }

                    if (result != 0)
                    {
                        return result;
                    }
                }
                else if (!letter1 & letter2)
                {
                    return -1;
                }
                else if (letter1 && !letter2)
                {
                    return 1;
                }
            }
            else if (c1 && c2)
            {
                // CompareNum leaves each index on the last digit of its run, so the shared
                // increment below moves both indexes past their numbers even when the runs differ
                // in length.
                result = CompareNum(s1, ref i1, s2, ref i2);
                if (result != 0)
                    return result;
            }
            else if (c1)
                {
                    return -1;
                }
            else if (c2)
                {
                    return 1;
                }
            i1++; i2++;
            // The string that runs out first sorts earlier, so "ab" precedes "abc". The break
            // covers the case where only s2 ended, which returns 1.
            if ((i1 >= s1.Length) && (i2 >= s2.Length))
            {
                return 0;
            }
            else if (i1 >= s1.Length)
            {
                return -1;
            }
            else if (i2 >= s2.Length)
            {
                break;
            }
        }
        return 1;
    }
    /// <summary>
    /// Compares first by the count of significant digits, then digit by digit, and only when those
    /// match by total run length, where more leading zeros sorts first. For "007" against "7" the
    /// digits match and the lengths are 3 and 1, so the result is -1.
    /// </summary>
    private static int CompareNum(string s1, ref int i1, string s2, ref int i2)
    {
            int nzStart1 = i1, nzStart2 = i2; // nzStart - start of non-zero digits
            int end1 = i1, end2 = i2;         // end - position after the last digit
            ScanNumEnd(s1, i1, ref end1, ref nzStart1);
            ScanNumEnd(s2, i2, ref end2, ref nzStart2);
            int start1 = i1; i1 = end1 - 1;
            int start2 = i2; i2 = end2 - 1;   // back up to last digit
            int nzLength1 = end1 - nzStart1, nzLength2 = end2 - nzStart2;
            if (nzLength1 < nzLength2)
                return -1;
            else if (nzLength1 > nzLength2)
                return 1;
            // compare number length
            for (int j1 = nzStart1, j2 = nzStart2; j1 <= i1; j1++, j2++)
            {
                int r = s1[j1].CompareTo(s2[j2]);
                if (r != 0)
                    return r;
            }
            // compare numbers
            int l1 = end1 - start1, l2 = end2 - start2;
            if (l1 == l2)
                return 0;
            return l1 > l2 ? -1 : 1;                 // not sure compare numbers of different length makes sense for version numbers
                                                            // comparison, but lets do it
    }

    /// <summary>
    /// Leaves end just after the digit run starting at start, and nzStart on its first non-zero
    /// digit. A run of only zeros such as "000" leaves nzStart equal to end, so its significant
    /// length is 0.
    /// </summary>
    private static void ScanNumEnd(string s, int start, ref int end, ref int nzStart)
    {
            nzStart = start;
            end = start;
            bool counting = true;
            do
            {
                if (counting)
                {
                    if (s[end].Equals('0'))
                    {
                        nzStart++;
                    }
                    else
                    {
                        counting = false;
                    }
                }
                end++;
                if (end >= s.Length)
                {
                    break;
                }
            }
            while (Char.IsDigit(s, end));
    }

        int System.Collections.IComparer.Compare(object x, object y)
        {
            // The as cast turns any non-string argument into null, which then sorts like null.
            return CompareStrings(x as string, y as string);
        }

        int IComparer<string>.Compare(string x, string y)
        {
            return CompareStrings(x, y);
        }
    }
}
