using System;

namespace BasicTools.Comparers
{
    /// <summary>
    /// Provides methods to compare two strings logically rather than
    /// lexicographically. Logical string comparison is intuitive to
    /// humans and recognizes implicit numbers inside of the string.
    /// </summary>
    public class LogicalStringComparer
    {
        /// <summary>
        /// This is the main API on this class. Emulates the behavior of
        /// the Windows Explorer (file manager). In both Windows 2000 and XP.
        /// </summary>
        public static int Compare(string s1, string s2)
        {
            //
            // Set up variables.
            //
            // - Denote our index into each string.
            int index1 = 0, index2 = 0;
            // - A value to hold a char at the point of the index.
            int char1, char2;
            // - Currently unset.
            int result;

            // If both are null:
            // - Return matching signal.
            if (s1 == null && s2 == null)
                return 0;
            // If s1 is null
            // - And s2 is not, consider null
            //   to be less than non-null.
            if (s1 == null)
                return -1;
            // Reverse of above.
            if (s2 == null)
                return 1;
            // If both are empty.
            // - Return matching signal.
            if (s1.Equals("") && s2.Equals(""))
                return 0;
            // Zero length string is less than non-zero length string.
            if (s1.Equals(""))
                return -1;
            // Reverse of above.
            if (s2.Equals(""))
                return 1;

            // Whether or not the first characters are letters
            // or digits
            bool s1LetterOrDigit = char.IsLetterOrDigit(s1, 0);
            // When exactly one string starts with a letter or digit, that string sorts after the
            // other, before any character is compared.
            bool s2LetterOrDigit = char.IsLetterOrDigit(s2, 0);

            // If s1 only starts with a letter or digit, consider s1
            // to be advanced.
            if (s1LetterOrDigit && !s2LetterOrDigit)
                return 1;
            // Similar statement as above.
            if (!s1LetterOrDigit && s2LetterOrDigit)
                return -1;

            // "Infinite"-loop
            do
            {
                // For the index in this iteration of the "loop"
                // - set whether that character is a number
                bool char1Digit = char.IsDigit(s1, index1);
                bool char2Digit = char.IsDigit(s2, index2);

                // If neither are digits
                if (!char1Digit && !char2Digit)
                {
                    // Position on characters in strings
                    char1 = s1[index1];
                    // Held as ints and cast back to char for the comparisons below.
                    char2 = s2[index2];

                    // Test to see if they're letters:
                    bool char1Letter = char.IsLetter(s1, index1);
                    bool char2Letter = char.IsLetter(s2, index2);

                    // If they're both letters or both not letters.
                    if ((char1Letter && char2Letter) || (!char1Letter && !char2Letter))
                    {
                        // If they're letters
                        if (char1Letter && char2Letter)
                        {
                            // Compare lowercase letters
                            result = char.ToLower((char)char1).CompareTo(char.ToLower((char)char2));
                        }
                        // Characters
                        else
                        {
                            // Compare the characters using the style:
                            // - 'A' < 'a' < 'C' < 'c'
                            result = ((char)char1).CompareTo((char)char2);
                        }
                        
                        // Letters compare case-insensitively; other non-digit characters compare
                        // by ordinal char value.
                        if (result != 0)
                            return result;
                    }
                    else
                    {
                        // If char2 is a letter but char1 is not.
                        if (!char1Letter && char2Letter)
                        {
                            // Mark char2 as being advanced
                            return -1;
                        }
                        // Reverse of above
                        else if (char1Letter && !char2Letter)
                        {
                            return 1;
                        }
                    }
                }
                // Both numbers
                else if (char1Digit && char2Digit)
                {
                    // CompareNum moves both indexes to the last digit of each number, so the ++
                    // below steps past the whole number.
                    result = CompareNum(s1, ref index1, s2, ref index2);
                    
                    if (result != 0)
                        return result;
                }
                // s1 is a number and not s2
                else if (char1Digit)
                {
                    // In an logical sense a number is
                    // less than a non-number.
                    return -1;
                }
                // s2 is a number and not s1
                else if (char2Digit)
                {
                    // Reverse of above.
                    return 1;
                }

                //
                // Advance to next character
                //
                index1++;
                // Numbers of different length can leave the two indexes at different places, so
                // both ends are checked separately.
                index2++;

                // If we've hit the end of s1 and s2 these two
                // Strings must be equal (or indentical).
                if (index1 >= s1.Length && index2 >= s2.Length)
                {
                    return 0;
                }
                // If we've only reached the end of s1 then
                // s1 is shorter, so t must be smaller than s2.
                else if (index1 >= s1.Length)
                {
                    return -1;
                }
                // if we've only reached the end of s2 then
                // s2 is shorter, so therefore s2 must be smaller
                // than s1.
                else if (index2 >= s2.Length)
                {
                    return 1;
                }
            } while (index2 < s2.Length);

            // Reached only if the loop ends without returning; each end-of-string case above
            // already returns.
            return 1;
        }

        /// <summary>
        /// Compares numbers in string s1 (located at i1) and string
        /// s2 (located at i2).
        /// </summary>
        private static int CompareNum(string s1, ref int i1, string s2, ref int i2)
        {
            // Used to store the start and end index of the
            // contiguous numbers in s1.
            int nzStart1 = i1, start1 = i1, end1 = i1;
            // nzStart marks the first non-zero digit, start the first digit, end one past the last
            // digit.
            int nzStart2 = i2, start2 = i2, end2 = i2;

            // Scan the length of the strings to find where the
            // contigous numbers from s1 and s2 end.
            ScanNumEnd(s1, start1, ref end1, ref nzStart1);
            ScanNumEnd(s2, start2, ref end2, ref nzStart2);

            // Move the indexes onto the last digit of each number.
            i1 = end1 - 1;
            i2 = end2 - 1;

            // The length of s1 and s2 in characters.
            int len1 = end1 - nzStart1;
            // Leading zeros are excluded, so "007" has length 1 and equals "7" at this step.
            int len2 = end2 - nzStart2;

            if (len1 < len2)
                return -1;
            else if (len1 > len2)
                return 1;

            // If we made it this far, the lengths of the numbers
            // (not including leading zeros) is the same. Thus iterate
            // through them, performing a compare on each as we go.
            for (int i3 = nzStart1, i4 = nzStart2; i3 <= i1; i3++, i4++)
            {
                // Same digit count, so comparing digit chars in order is the same as comparing the
                // values.
                int result_loc = s1[i3].CompareTo(s2[i4]);

                if (result_loc != 0)
                    return result_loc;
            }

            // If we made it this far, we have equality and we must
            // determine (in so far as we are concerned) which string
            // is "larger". In actuality if we made it this far and do
            // a system test, we'd find they were the same.
            int comparelEnd1 = end1 - start1, comparelEnd2 = end2 - start2;

            // Equal values: the one with more leading zeros sorts first, e.g. "007" before "7".
            if (comparelEnd1 == comparelEnd2)
                return 0;
            else if (comparelEnd1 > comparelEnd2)
                return -1;
            else
                return 1;
        }

        /// <summary>
        /// Given a string, a start position (assumed to be on the
        /// value of a digit). Return the positions of the char representing
        /// the end of the number. Further consider the start of non-zero
        /// values.
        /// </summary>
        private static void ScanNumEnd(string s, int start, ref int end, ref int nzStart)
        {
            // Assume that the non-zero character starting position
            // is that of the start of all the characters.
            nzStart = start;
            // As above.
            end = start;

            // Whether or not were still reading zeros.
            bool countZeros = true;

            // Scan the length of s starting at i start.
            while (char.IsDigit(s, end))
            {
                // If we haven't found a non-zero char.
                if (countZeros)
                {
                    // If this is a zero char.
                    if (s[end].Equals('0'))
                    {
                        // Every leading zero moves the non-zero start; for "000" nzStart ends at
                        // end, giving length 0.
                        nzStart++;
                    }
                    // Otherwise
                    else
                    {
                        // Mark the fact we have now found a non-zero
                        // character.
                        countZeros = false;
                    }
                }

                // Move to the next character or signal we're done.
                end++;
                // Stops at the end of the string, since char.IsDigit would throw there.
                if (end >= s.Length)
                    break;
            }
        }
    }
}
