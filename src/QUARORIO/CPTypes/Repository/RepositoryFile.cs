using System;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CPTypes.Repository
{
    /// <summary>
    /// Builds the repository package names from the database version and caches their base name
    /// in a static field for the life of the process. After the first success, the database
    /// argument is no longer read. Example: version 5.2.1 gives CP5_Data_5.2.1.zip and
    /// CP5_Data_5.2.1.pkg, and Revision is not used.
    /// </summary>
    public class RepositoryFile
    {
        private static string _repositoryFileNameWithoutExtension = string.Empty;

        public const string PackageFilePassword = "<package-password>";

        public static string GetZipRepositoryFileName(ICPDatabase database)
        {
            return GetRepositoryFileNameWithoutExtension(database) + ".zip";
        }

        public static string GetPkgRepositoryFileName(ICPDatabase database)
        {
            return GetRepositoryFileNameWithoutExtension(database) + ".pkg";
        }

        public static string GetRepositoryFileNameWithoutExtension(ICPDatabase database)
        {
            if (!string.IsNullOrEmpty(_repositoryFileNameWithoutExtension))
            {
                return _repositoryFileNameWithoutExtension;
            }

            try
            {
                Version databaseVersion = database.Entities.DbInfo.DbVersion;
                _repositoryFileNameWithoutExtension = string.Format("CP5_Data_{0}.{1}.{2}",
                    databaseVersion.Major, databaseVersion.Minor, databaseVersion.Build);
            }
            catch (Exception ex)
            {
                // Failure returns an empty string and leaves the cache empty, so the next call
                // tries again.
                global::BasicTools.Logging.Logging.LogException(ex);
                return string.Empty;
            }

            return _repositoryFileNameWithoutExtension;
        }
    }
}
