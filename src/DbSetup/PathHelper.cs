/*
 * Replaces the extension of a path ending in sdf, dbb, db or dbl, and otherwise appends one, so
 * "data" with ".sdf" becomes "data.sdf".
 */
using System.IO;

namespace DbSetup
{
	class PathHelper
	{
		public static string ChangeExtension(string path, string extension)
		{
			if (string.IsNullOrEmpty(path)) return string.Empty;

			string sResult = 
            (HasRelevantExtension(path)) ? 
            Path.ChangeExtension(path, extension) : path + "." + extension.Replace(".", string.Empty);
			return sResult;
		}

		static private bool HasRelevantExtension(string path)
		{
			// Tests the raw string end, so "mydb" also counts.
			return (path.EndsWith("sdf") || path.EndsWith("dbb") || path.EndsWith("db") || path.EndsWith("dbl"));
		}
	}
}
