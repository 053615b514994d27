using System.Xml.Serialization;

namespace CPTools.Controller.LogsProcessing
{
    /// <summary>
    /// The version report of the About dialog (exported as XML): product, versions, the checked
    /// modules and the host environment. One shared instance is filled before each export.
    /// </summary>
    [XmlRoot("VersionInformation")]
    public class VersionInformation
    {
        private static readonly VersionInformation _instance = new VersionInformation();

        public static VersionInformation Instance
        {
            get { return _instance; }
        }

        public string ProductName { get; set; }

        public VersionInformationProductVersion ProductVersion { get; set; }

        public string ProductCopyright { get; set; }

        public string SerialNumber { get; set; }

        [XmlArrayItem("Modul")]
        public Modul[] Modules { get; set; }

        // Set from the start, so the tools are reported even when the module check failed.
        public VersionInformationEnvironment Environment { get; set; } = new VersionInformationEnvironment();
    }

    /// <summary>
    /// Version of the executable and of the setup, and the version date.
    /// </summary>
    public class VersionInformationProductVersion
    {
        public string ExecVersion { get; set; }

        public string SetupVersion { get; set; }

        public string VersionDate { get; set; }
    }

    /// <summary>
    /// The host environment: the checked tools (operating system, network, CPU ...).
    /// </summary>
    public class VersionInformationEnvironment
    {
        [XmlArrayItem("Tool")]
        public Tool[] Tools { get; set; }
    }
}
