/*
 * Picks the rule detail of a smart hotfolder rule set that applies to one image and turns that
 * detail's proof rule into a proof standard or profile name. ApplyRules walks the details in
 * priority order, strips wildcards from the rule values, and asks ImageMatches whether the image
 * fits. The first detail that fits ends the search, and FindProofObject resolves its proof value.
 * In SearchProofStandard mode that value is looked up against the database's standard names
 * through ProofMatches. Only the injected database accessor is kept as state, so the class holds
 * nothing between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.SmartHotfolder;
using QUARORIO.Db;

namespace CPTools.Pools
{
    /// <summary>
    /// Applies the rules of a smart hotfolder rule set to an image: the rule details are tried by
    /// priority; the first whose image rule matches the image's file name (or, for InFolder, the
    /// folder below the hotfolder the image lies in) decides. Its proof rule then picks the first
    /// proof standard of the database whose name fits (search type SearchProofStandard), or names
    /// the profile itself (SearchCustomProfile). Wildcards (* and ?) in rule values are dropped
    /// before matching; comparisons ignore case.
    /// </summary>
    public class SmartHotfolderRuleSetApplier : ISmartHotfolderRuleSetApplier
    {
        private static readonly char[] Wildcards = { '*', '?' };

        private readonly IDbCommon _db;

        public SmartHotfolderRuleSetApplier(IDbCommon db)
        {
            _db = db;
        }

        /// <summary>
        /// All four results are returned through out parameters; callers read usedDetail being null
        /// as "no detail matched".
        /// </summary>
        public void ApplyRules(SmartHotfolderRuleEntity ruleset,
                               string hfPath,
                               string pathToImage,
                               out string firstMatch,
                               out SmartHotfolderRuleDetailsEntity usedDetail,
                               out string imageRuleValueWithoutWildchards,
                               out string proofRuleValueWithoutWildchards)
        {
            // The outputs are reset first so that every return path, including the early one for a
            // null rule set, leaves them defined.
            firstMatch = string.Empty;
            usedDetail = null;
            imageRuleValueWithoutWildchards = string.Empty;
            proofRuleValueWithoutWildchards = string.Empty;
            if (ruleset == null)
                return;

            // The extension is dropped and a null path becomes empty, so "Job_A.tif" is matched as
            // "Job_A".
            string fileName = Path.GetFileNameWithoutExtension(pathToImage ?? string.Empty);
            // OrderBy is stable, so details with equal Priority keep their list order, and lower
            // numbers are tried first.
            foreach (SmartHotfolderRuleDetailsEntity detail in ruleset.RuleMappingDetails.OrderBy(d => d.Priority))
            {
                string imageValue = RemoveWildcards(detail.ImageRuleValue);
                if (!ImageMatches(detail.ImageRuleType, imageValue, fileName, hfPath, pathToImage))
                    continue;

                // The first fitting detail wins and later details are never checked; usedDetail is
                // set even when no proof object is found.
                usedDetail = detail;
                imageRuleValueWithoutWildchards = imageValue;
                proofRuleValueWithoutWildchards = RemoveWildcards(detail.ProofRuleValue);
                firstMatch = FindProofObject(ruleset.SearchType, detail.ProofRuleType, proofRuleValueWithoutWildchards);
                return;
            }
        }

        private static string RemoveWildcards(string value)
        {
            // Splitting on both wildcard characters and joining the pieces removes every
            // occurrence, so "*Job?A" becomes "JobA".
            return string.Join(string.Empty, (value ?? string.Empty).Split(Wildcards));
        }

        private static bool ImageMatches(SmartHotfolderRuleSearchMatchImage type, string value, string fileName, string hfPath, string pathToImage)
        {
            switch (type)
            {
                case SmartHotfolderRuleSearchMatchImage.BeginsWith:
                    return fileName.StartsWith(value, StringComparison.OrdinalIgnoreCase);
                case SmartHotfolderRuleSearchMatchImage.EndsWith:
                    return fileName.EndsWith(value, StringComparison.OrdinalIgnoreCase);
                case SmartHotfolderRuleSearchMatchImage.Contains:
                    return fileName.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
                case SmartHotfolderRuleSearchMatchImage.InFolder:
                    // InFolder compares the image's directory rather than its name; an image path
                    // with no directory part falls back to the hotfolder path.
                    string folder = Path.GetDirectoryName(pathToImage ?? string.Empty);
                    if (string.IsNullOrEmpty(folder) && !string.IsNullOrEmpty(hfPath))
                        folder = hfPath;
                    // With hfPath "C:\hot" and value "sub", the expected folder is "C:\hot\sub",
                    // which matches an image at "C:\hot\sub\a.tif".
                    string expected = string.IsNullOrEmpty(hfPath) ? value : Path.Combine(hfPath, value);
                    // The second test accepts any folder whose last segment equals the value, so
                    // "C:\other\sub\a.tif" also matches. Relative paths are resolved by
                    // GetFullPath before the comparison.
                    return string.Equals(Path.GetFullPath(NormalizeFolder(folder ?? string.Empty)), Path.GetFullPath(NormalizeFolder(expected)), StringComparison.OrdinalIgnoreCase)
                        || string.Equals(Path.GetFileName(NormalizeFolder(folder ?? string.Empty)), value, StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }

        private static string NormalizeFolder(string folder)
        {
            // Trailing separators are trimmed so that "C:\hot\sub\" compares equal to "C:\hot\sub"
            // and GetFileName yields "sub" rather than an empty string.
            return folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        private static bool ProofMatches(SmartHotfolderRuleSearchMatchProof type, string value, string candidate)
        {
            switch (type)
            {
                case SmartHotfolderRuleSearchMatchProof.BeginsWith:
                    return candidate.StartsWith(value, StringComparison.OrdinalIgnoreCase);
                case SmartHotfolderRuleSearchMatchProof.EndsWith:
                    return candidate.EndsWith(value, StringComparison.OrdinalIgnoreCase);
                case SmartHotfolderRuleSearchMatchProof.Contains:
                    return candidate.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
                case SmartHotfolderRuleSearchMatchProof.Equals:
                    return string.Equals(candidate, value, StringComparison.OrdinalIgnoreCase);
            }

            // Any proof match type not listed above never matches a candidate.
            return false;
        }

        private string FindProofObject(SmartHotfolderRuleSearchType searchType, SmartHotfolderRuleSearchMatchProof proofType, string proofValue)
        {
            // For every other search type the proof value is itself the result and proofType is
            // not used.
            if (searchType != SmartHotfolderRuleSearchType.SearchProofStandard)
                return proofValue;

            // The standard names are fetched from the database on every call, once per image that
            // matches a rule.
            Dictionary<Guid, string> standards = _db.GetStandardNamesForJobCreation();
            if (standards == null)
                return string.Empty;

            // Empty names are skipped and the rest are sorted case-insensitively, so when several
            // standards fit, the alphabetically first wins. For example, BeginsWith "ISO" picks
            // "ISO Coated" over "ISO Uncoated". No fit gives an empty string.
            return standards.Values.Where(name => !string.IsNullOrEmpty(name))
                                   .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
                                   .FirstOrDefault(name => ProofMatches(proofType, proofValue, name)) ?? string.Empty;
        }
    }
}
