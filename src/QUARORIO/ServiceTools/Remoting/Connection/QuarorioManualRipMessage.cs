/*
 * Manual rip request. It holds input and output files, a password, temp and font folders, a rip
 * properties string and a page number, each kept as a string.
 */
namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class QuarorioManualRipMessage
    {
        public string inputFileName { get; set; }

        public string password { get; set; }

        public string outputFileName { get; set; }

        public string outputLocation { get; set; }

        public string tempFolder { get; set; }

        public string defaultFontDirectory { get; set; }

        public string ripPropertiesXml { get; set; }

        public string pageNumber { get; set; }
    }
}
