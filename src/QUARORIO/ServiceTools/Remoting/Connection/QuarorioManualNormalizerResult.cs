/*
 * Outcome of one normalize job. Create builds the result of a finished job, CreateFailed builds
 * one for an error, and CreateResultXml writes either as an XML fragment. The input file name is
 * kept on the object but is not written to the XML.
 */
using System.Text;
using System.Xml;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class QuarorioManualNormalizerResult
    {
        public static QuarorioManualNormalizerResult Create(string inputFileName, bool success, string currentOutputPath, int numberOfCopies)
        {
            return new QuarorioManualNormalizerResult
            {
                CurrentInputFileName = inputFileName,
                CurrentSuccess = success,
                CurrentOutputPath = currentOutputPath,
                NumberOfCopies = numberOfCopies
            };
        }

        /// <summary>
        /// NumberOfCopies stays 0 and CurrentOutputPath stays null. Example: CreateFailed("a.pdf",
        /// "bad") yields Success false, ErrorMessage bad, NumberOfCopies 0 and no OutputFile
        /// element.
        /// </summary>
        public static QuarorioManualNormalizerResult CreateFailed(string inputFileName, string errorMessage)
        {
            return new QuarorioManualNormalizerResult
            {
                CurrentInputFileName = inputFileName,
                CurrentSuccess = false,
                CurrentErrorMessage = errorMessage
            };
        }

        public string CreateResultXml()
        {
            StringBuilder resultBuilder = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(resultBuilder))
            {
                writer.WriteStartElement("NormalizierResult");
                // XmlConvert writes lowercase "true" or "false".
                writer.WriteElementString("Success", XmlConvert.ToString(CurrentSuccess));
                writer.WriteElementString("ErrorMessage", CurrentErrorMessage);

                // OutputFile appears only when a path is set, so failed results never contain it.
                if (!string.IsNullOrEmpty(CurrentOutputPath))
                {
                    writer.WriteElementString("OutputFile", CurrentOutputPath);
                }

                // NumberOfCopies is written for every result, including failed ones.
                writer.WriteElementString("NumberOfCopies", XmlConvert.ToString(NumberOfCopies));
                writer.WriteEndElement();
            }

            // The builder is read after the using block, whose Dispose flushes the writer into it.
            return (resultBuilder.ToString());
        }

        public string CurrentInputFileName { get; set; }

        public bool CurrentSuccess { get; set; }

        public string CurrentErrorMessage { get; set; }

        public string CurrentOutputPath { get; set; }

        public int NumberOfCopies { get; set; }
    }
}
