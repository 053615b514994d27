/*
 * Extension method that deletes the backing file of a temporary profile, but only when the file
 * exists. Null, non-temporary and file-less profiles are ignored.
 */
using BasicTools.Logging;
using System;
using System.IO;

namespace QUARORIO.Shared.Measurement
{
    public static class ProfileUtil
    {
        public static void DeleteTemporary(
            this IProfile m_Profile,
            string traceCategory = "Generic")
        {
            if (m_Profile == null || !m_Profile.IsTemporary) { return; }

            string fileName = m_Profile.FileName;
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) { return; }

            GenericTrace.StaticTrace(traceCategory, TraceLevels.Verbose, "Delete: " + fileName);

            try
            {
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                // A failed delete is traced under the given category and is not rethrown.
                GenericTrace.StaticTrace(traceCategory, ex, "Dispose");
            }
        }
    }
}
