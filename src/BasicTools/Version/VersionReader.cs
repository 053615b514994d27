using System;

namespace BasicTools.Version
{
    /// <summary>
    /// The version of the running product, taken from the main program's assembly (which the RIP
    /// service and DbSetup build on, with the same version), and whether a database fits it.
    /// System.Version is written out in full because inside namespace BasicTools.Version the bare
    /// name Version resolves to the namespace.
    /// </summary>
    public class VersionReader
    {
        private readonly System.Version _productVersion;

        public VersionReader()
        {
            _productVersion = typeof(VersionReader).Assembly.GetName().Version ?? new System.Version(0, 0, 0, 0);
        }

        /// <summary>
        /// product.version.release.build of the running program
        /// </summary>
        public System.Version ProductVersion
        {
            get { return _productVersion; }
        }

        public string ProductVersionStr
        {
            get { return _productVersion.ToString(); }
        }

        /// <summary>
        /// The release the running program belongs to, without its build number
        /// ("product.version.release"); patches of one release share it.
        /// </summary>
        public string BaseLineVersionStr
        {
            get
            {
                return string.Format("{0}.{1}.{2}", _productVersion.Major, _productVersion.Minor,
                    Math.Max(_productVersion.Build, 0));
            }
        }

        /// <summary>
        /// True when the database was made for the release of the running program (same product,
        /// version and release; the build may differ); false for another release or no version.
        /// </summary>
        public bool IsDatabaseValid(System.Version databaseVersion)
        {
            if (databaseVersion == null)
                return false;
            return databaseVersion.Major == _productVersion.Major
                && databaseVersion.Minor == _productVersion.Minor
                && Math.Max(databaseVersion.Build, 0) == Math.Max(_productVersion.Build, 0);
        }
    }
}
