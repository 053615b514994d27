using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using BasicTools;
using BasicTools.Logging;

namespace QUARORIO.Util
{
    /// <summary> Path translation utility class </summary>
    [LogAttribute("Translation")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PathTranslate : TraceBase<PathTranslate>, Interfaces.IPathTranslate
    {
        private readonly IDictionary<string, string> _colorProofKeys;
        private readonly IDictionary<string, string> _proofControlKeys;

        /// <summary>Factory method</summary>
        /// <param name="selector">used to receive data</param>
        public static Interfaces.IPathTranslate Create(Db.IDbReadonly selector)
        {
            IDictionary<string, string> DbColorProofKeys;
            { IDictionary<Guid, String> ignore;
              // Only the key-to-value map is kept; the map keyed by Guid is not used.
              Db.DbUtil.ReadAllDetails(selector, null, "CPPathVariable", out DbColorProofKeys, out ignore); }
            IDictionary<string, string> DbControlProofKeys;
            { IDictionary<Guid, String> ignore;
              Db.DbUtil.ReadAllDetails(selector, null, "ProofControlData", out DbControlProofKeys, out ignore); }

            return new PathTranslate(DbColorProofKeys, DbControlProofKeys);
        }

        /// <summary> Constructor </summary>
        /// <param name="colorProofKeys">dictionary of path variables</param>
        /// <param name="proofControlKeys">dictionary of path variables</param>
        public PathTranslate(IDictionary<string, string> colorProofKeys, IDictionary<string, string> proofControlKeys)
        {
            // Both tables are required because the path type chooses between them on every call.
            if ((colorProofKeys == null) || (proofControlKeys == null))
                throw new ArgumentNullException();

            _colorProofKeys = colorProofKeys;
            _proofControlKeys = proofControlKeys;
        }

        /// <summary>Temporary path</summary>
        public string TempPath
        {
            get
            {
                // Creation errors are swallowed, so callers may receive a folder that does not
                // exist.
                var tempPath = Path.Combine(Path.GetTempPath(), "QUARORIO_Temp");

                if (!Directory.Exists(tempPath))
                {
                    try
                    {
                        Directory.CreateDirectory(tempPath);
                    }
                    catch
                    {                        
                    }
                }

                return tempPath;
            }
        }

        public string SystemPath
        {
            get
            {
                var PathResult = String.Empty;
                var PathType = Interfaces.PathType.FileSystem;

                // The result is the input unchanged if "*FileSystem*" has no entry.
                TranslateToAbsolutePath("*FileSystem*", ref PathResult, ref PathType);

                return PathResult;
            }
        }

        public string CombineSystemPath(string fileName)
        {
            var PathResult = String.Empty;
            var PathType = Interfaces.PathType.FileSystem;

            // Path.Combine inserts a backslash, giving "*FileSystem*\name", which the translation
            // strips back to one separator.
            var unixvirtual = Path.Combine("*FileSystem*", fileName);
            TranslateToAbsolutePath(unixvirtual, ref PathResult, ref PathType);

            return PathResult;
        }

        /// <summary>Translate a database path variable into its OS specific path</summary>
        /// <param name="inRelativePath">Relative path (will have a variable that needs translation).</param>
        /// <param name="outAbsolutePath">Absolute path (will not have a variable).</param>
        /// <param name="pathSourceType">Type of source.</param>
        /// <returns><c>true</c> if transation was successful otherwise <c>false</c>.</returns>
        public bool TranslateToAbsolutePath(string inRelativePath, ref string outAbsolutePath, ref Interfaces.PathType pathSourceType)
        {
            // Callers receive the input unchanged on every failure path.
            outAbsolutePath = inRelativePath; // start by assuming the worst

            if (string.IsNullOrEmpty(inRelativePath))
            {
                return false;
            }

            // Does it start with a '*'?
            if (!inRelativePath.StartsWith("*"))
            {
                return false;
            }
            // Does it contain an '*'?
            var SecondStarIndex = inRelativePath.IndexOf("*", 1);
            if (SecondStarIndex == -1)
            {
                return false;
            }
            // Get path variable
            var PathVariable = inRelativePath.Substring(0, SecondStarIndex + 1);
            // Get dictionary entries
            var Dictionary = Equals(pathSourceType, Interfaces.PathType.ClipCommand) ? _proofControlKeys : _colorProofKeys;

            string strAbsReplacement;

            // Get replace string for path variable
            if (!GetAbsoluteReplacement(Dictionary, PathVariable, out strAbsReplacement))
            {
                return false;
            }

            if (string.IsNullOrEmpty(strAbsReplacement))
            {
                return false;
            }

            // Replace path variable by database entry
            var sb = new StringBuilder(strAbsReplacement);
            // The replacement is known to be non-empty here, so indexing the last character is in
            // range; a separator is added so the remainder joins as a path.
            if (sb[sb.Length - 1] != '\\')
            {
                sb.Append("\\");
            }
            SecondStarIndex += 1;
            // append rest
            if (inRelativePath.Length > SecondStarIndex)
            {
                // Skips one leading backslash after the variable so that "*X*\a" and "*X*a" give
                // the same result.
                if (inRelativePath[SecondStarIndex] == '\\')
                {
                    SecondStarIndex += 1;
                }
                if (inRelativePath.Length > SecondStarIndex)
                {
                    sb.Append(inRelativePath.Substring(SecondStarIndex));
                }
            }

            // Clean "\\"
            sb.Replace(@"\\", @"\", 1, sb.Length - 1);

            outAbsolutePath = sb.ToString();

            // The variable name without its stars must parse as a PathType; otherwise the path is
            // still translated but false is returned and the type falls back to FileSystem.
            return GetPathType(PathVariable.Trim(new[] { '*' }), ref pathSourceType);
        }

        /// <summary>Translate an absolute path into a relative path that makes sense to individual machines</summary>
        /// <param name="inAbsolutePath">Absolute path - what you get when translating.</param>
        /// <param name="outRelativePath">Variable relativePath.</param>
        /// <param name="pathDestType">Type of path wanted.</param>
        public bool TranslateToRelativePath(string inAbsolutePath, ref string outRelativePath, ref Interfaces.PathType pathDestType)
        {
            outRelativePath = inAbsolutePath;

            if (string.IsNullOrEmpty(inAbsolutePath))
            {
                return false;
            }

            // A star means the path already holds a variable, so it is not translated again.
            if (inAbsolutePath.IndexOf('*') != -1)
            {
                return false;
            }

            var Dictionary = Equals(pathDestType, Interfaces.PathType.ClipCommand) ? _proofControlKeys : _colorProofKeys;
            return TemplateForTranslateToRelativePath(Dictionary, inAbsolutePath, ref outRelativePath, ref pathDestType);
        }

        /// <summary>Get the proper enum for a type of path</summary>
        /// <param name="strPathType">String path type.</param>
        /// <param name="retPathType">Reference to return the enum.</param>
        /// <returns><c>true</c> if successful, otherwise <c>false</c>.</returns>
        public bool GetPathType(string strPathType, ref Interfaces.PathType retPathType)
        {
            retPathType = Interfaces.PathType.FileSystem;
            if (string.IsNullOrEmpty(strPathType))
            {
                return false;
            }
            try
            {
                var SourceType = typeof(Interfaces.PathType);
                retPathType = (Interfaces.PathType)Enum.Parse(SourceType, strPathType);
            }
            catch (ArgumentException ex)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "GetPathType", ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>Given a string to translate, look into the database</summary>
        /// <param name="dictionary">Dictionary.</param>
        /// <param name="key">Key string for replacement in database.</param>
        /// <param name="replaceString">String to replace the path variable.</param>
        private bool GetAbsoluteReplacement(IDictionary<string, string> dictionary, string key, out string replaceString)
        {
            return dictionary.TryGetValue(key, out replaceString);
        }

        /// <summary>Builds a relative path from the given inputs.</summary>
        /// <param name="dictionary">Dictionary.</param>
        /// <param name="inAbsolutePath">Absolute path.</param>
        /// <param name="outRelativePath">Relative path returned.</param>
        /// <param name="pathDestType">Type of path.</param>
        private bool TemplateForTranslateToRelativePath(IDictionary<string, string> dictionary, string inAbsolutePath, ref string outRelativePath, ref Interfaces.PathType pathDestType)
        {
            var PathVariable = string.Empty;
            var strInsideReplacement = string.Empty;
            var bFound = false;

            foreach (var pair in dictionary)
            {
                // Takes the first entry whose value is a case-insensitive prefix of the path; the
                // order of the dictionary decides when several values match.
                if (!string.IsNullOrEmpty(pair.Value) && string.Compare(inAbsolutePath, 0, pair.Value, 0, pair.Value.Length, true) == 0)
                {
                    PathVariable = pair.Key;
                    strInsideReplacement = pair.Value;
                    bFound = true;
                    break;
                }
            }
            // No match is not a failure: the path is returned as-is with type FileSystem and true.
            if (!bFound)
            {
                Trace(TraceLevels.Verbose, "Unable to find backwards translation in database");
                pathDestType = Interfaces.PathType.FileSystem;
                outRelativePath = inAbsolutePath;
                return true;
            }

            var sb = new StringBuilder(PathVariable);

            // get rest of absolute path
            var pos = strInsideReplacement.Length;
            if (inAbsolutePath.Length > pos)
            {
                // we want a result like 
                // in: c:\smb\DeveloperOne\ColorProofer_Mac
                // out: *checksumm_in*DeveloperOne\Colorproofer_Mac
                // if the replacement for "*checksumm_in*" is "c:\smb\"
                // So make sure to remove the trailing backslash of replacement
                if (strInsideReplacement.EndsWith(@"\"))
                {
                    // Keeps the backslash that the replacement ended with, so the result reads
                    // "*X*\rest" rather than "*X*rest".
                    sb.Append(inAbsolutePath.Substring(pos - 1));
                }
                else
                {
                    sb.Append(inAbsolutePath.Substring(pos));
                }
            }
            outRelativePath = sb.ToString();

            // The result type comes from the variable name, as in TranslateToAbsolutePath.
            return GetPathType(PathVariable.Trim(new[] { '*' }), ref pathDestType);
        }
    }
}
