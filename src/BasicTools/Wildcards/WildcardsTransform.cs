using System;
using System.Linq;

namespace BasicTools.Wildcards
{
    /// <summary>
    /// This class implements wildcard translation functionality. It enable the translation of any sample 
    /// text to an alias regarding defined wildcard input and alias.
    /// </summary>
    public static class WildcardsTransform
    {
        /// <summary>
        /// Standard wildcard transformation in or out
        /// </summary>
        /// <param name="wildCardInput">the actual in wildcard text</param>
        /// <param name="wildCardAlias">the actual out alias text</param>
        /// <param name="sample">the actual sample text</param>
        /// <param name="wildCardOutput">the resulting alias or if not linked the input sample text</param>
        /// <returns>true if wildcards are linked and the sample fits to a linked alias text</returns>
        public static bool DoWildCardTransformation(string wildCardInput, string wildCardAlias, string sample, out string wildCardOutput)
        {
            // The output defaults to the sample, so every false return hands the sample back
            // unchanged.
            wildCardOutput = sample;

            // Only the alias is null-checked. wildCardInput and sample must be non-null.
            if (wildCardAlias == null)
                return false;

            // There must not be more than one * in input or more than one in alias
            if (wildCardInput.Count(c => c == '*') > 1 || wildCardAlias.Count(c => c == '*') > 1)
                return false;
            
            // There must no be a * in alias if there isn't one in input
            if (!wildCardInput.Contains("*") && wildCardAlias.Contains("*"))
                return false;


            // .............. Input has *, Alias doesn't
            //
            // The sample must fit to the wildcard, Return alias
            if (wildCardInput.Contains('*') && !wildCardAlias.Contains('*'))
            {
                // The text before and after the single star, e.g. "ab*cd" gives "ab" and "cd";
                // "ab*" gives an empty end, which every sample ends with.
                string inStart = wildCardInput.Substring(0, wildCardInput.IndexOf('*'));
                string inEnd = wildCardInput.Substring(wildCardInput.IndexOf('*') + 1, wildCardInput.Length - wildCardInput.IndexOf('*') - 1);

                // There is no length check here, so prefix and suffix may overlap: "ab*ba" accepts
                // "aba".
                if (sample.StartsWith(inStart, StringComparison.InvariantCultureIgnoreCase) &&
                    sample.EndsWith(inEnd, StringComparison.InvariantCultureIgnoreCase))
                {
                    wildCardOutput = wildCardAlias;
                    return true;
                }
            }

            
            // ................ Input has * and Alias has *
            // 
            // The sample must fit to the * in input, in this case return 
            // alias with * replaced by the sample in the * position
            if (wildCardInput.Contains('*') && wildCardAlias.Contains('*'))
            {
                // Get input wildcard values
                string inStart = wildCardInput.Substring(0, wildCardInput.IndexOf('*'));
                string inEnd = wildCardInput.Substring(wildCardInput.IndexOf('*') + 1, wildCardInput.Length - wildCardInput.IndexOf('*') - 1);

                // The length check keeps the middle Substring length from going negative when
                // prefix and suffix would overlap.
                if (sample.Length >= inStart.Length + inEnd.Length &&
                    sample.StartsWith(inStart, StringComparison.InvariantCultureIgnoreCase) &&
                    sample.EndsWith(inEnd, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Get output wildcard values
                    string outStart = wildCardAlias.Substring(0, wildCardAlias.IndexOf('*'));
                    // Input "in_*.txt", alias "out_*.csv", sample "IN_a.TXT" gives middle "a" and
                    // output "out_a.csv". The middle keeps the sample's case.
                    string middle = sample.Substring(inStart.Length, sample.Length - inEnd.Length - inStart.Length);
                    string outEnd = wildCardAlias.Substring(wildCardAlias.IndexOf('*') + 1, wildCardAlias.Length - wildCardAlias.IndexOf('*') - 1);

                    wildCardOutput = outStart + middle + outEnd;
                    return true;
                }       
            }

            // .............. Input doesn't have *
            // 
            // The sample must fit to the wildcard, return alias

            if (string.Equals(wildCardInput.Trim(), sample.Trim(), StringComparison.InvariantCultureIgnoreCase))
            {
                wildCardOutput = wildCardAlias;
                return true;
            }

            return false;
        }
    }
}
