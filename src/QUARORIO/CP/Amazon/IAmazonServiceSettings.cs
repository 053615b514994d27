using System;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// The cloud settings as the program outside the cloud code sees them.
    /// </summary>
    public interface IAmazonServiceSettings
    {
        /// <summary>
        /// Raised after a setting changed and was saved.
        /// </summary>
        event EventHandler Changed;

        string GetInformationString();

        bool Enabled { get; }

        WebPortalMode Stage { get; }

        bool ProdEnv { get; }

        string AmazonProfileBucket { get; }

        /// <summary>
        /// Address of the XML that names the latest patch (SetupInfo/PatchInfo/Version).
        /// </summary>
        string PatchInfoURL { get; }

        /// <summary>
        /// Version of the running program, comparable with the patch version.
        /// </summary>
        string CurrentCPVersion { get; }
    }
}
