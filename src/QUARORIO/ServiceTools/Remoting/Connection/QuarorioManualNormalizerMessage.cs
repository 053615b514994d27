/*
 * Manual normalize request. It holds an action tag, input and output file locations, a font folder
 * and two property strings.
 */
namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class QuarorioManualNormalizerMessage
    {
        public ManualNormalizerActions ActionType { get; set; }

        public string inputFileName { get; set; }

        public string outputLocation { get; set; }

        public string outputFileName { get; set; }

        public string defaultFontDirectory { get; set; }

        public string normalizerPropertiesXml { get; set; }

        public string manualNormalizerProperties { get; set; }
    }
}
