/*
 * Converts IQuarorioResult trees to and from XML through a mirror class that XmlSerializer can
 * handle. GetResultXml builds the mirror recursively with From and serializes it without a
 * declaration or namespace attributes. GetResult deserializes such text and rebuilds a
 * QuarorioResult tree with ToResult. Both report failures as an error result instead of throwing,
 * leaving the out value empty or null.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.Interfaces.QuarorioResult;

namespace QUARORIO.Tools.QuarorioResult
{
    /// <summary>
    /// A result as it is stored as XML (e.g. in the job protocol): an OperationResult element with
    /// UserMessage, Category, Type (and Detail), ResultObject and its nested results as
    /// OperationResult children.
    /// </summary>
    [ComVisible(false)]
    [Serializable]
    [XmlRoot("OperationResult")]
    public class OperationResult
    {
        /// <summary>
        /// Built once and shared by both directions; an XmlSerializer's Serialize and Deserialize
        /// may be called from several threads.
        /// </summary>
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(OperationResult));

        public string UserMessage { get; set; }

        public string Category { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// the detail of a detailed result type
        /// </summary>
        public int Detail { get; set; }

        /// <summary>
        /// XmlSerializer writes Detail only while DetailSpecified is true and sets it to true when
        /// a Detail element is read, so a detail of 0 can be told apart from no detail.
        /// </summary>
        [XmlIgnore]
        public bool DetailSpecified { get; set; }

        /// <summary>
        /// the text of the result's arguments
        /// </summary>
        public string ResultObject { get; set; }

        /// <summary>
        /// Nested results are written as repeated OperationResult children directly inside the
        /// parent, without a wrapping element; null writes none.
        /// </summary>
        [XmlElement("OperationResult")]
        public OperationResult[] NestedResults { get; set; }

        /// <summary>
        /// writes the result with its nested results as XML
        /// </summary>
        public static IQuarorioResult GetResultXml(IQuarorioResult result, out string resultXml)
        {
            // On failure the caller gets an empty string together with the error result.
            resultXml = string.Empty;
            try
            {
                StringBuilder text = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(text, settings))
                {
                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    // Mapping an empty prefix to an empty namespace stops the serializer from
                    // adding xsi and xsd declarations to the root.
                    namespaces.Add(string.Empty, string.Empty);
                    s_serializer.Serialize(writer, From(result), namespaces);
                }
                resultXml = text.ToString();
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// reads a result with its nested results from the XML that GetResultXml wrote
        /// </summary>
        public static IQuarorioResult GetResult(string xml, out IQuarorioResult result)
        {
            // On failure the out result stays null.
            result = null;
            try
            {
                OperationResult stored;
                using (StringReader reader = new StringReader(xml))
                {
                    stored = (OperationResult)s_serializer.Deserialize(reader);
                }
                result = stored.ToResult();
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        private static OperationResult From(IQuarorioResult result)
        {
            OperationResult stored = new OperationResult();
            stored.UserMessage = result.UserMessage;
            // The serializer leaves a null string out of the XML, so a missing category or type
            // gives no element.
            stored.Category = result.ResultCategory != null ? result.ResultCategory.Category : null;
            if (result.Type != null)
            {
                stored.Type = result.Type.Type;
                // Only detailed types carry a detail; for all others DetailSpecified stays false.
                IQuarorioDetailedResultType detailed = result.Type as IQuarorioDetailedResultType;
                if (detailed != null)
                {
                    stored.Detail = detailed.Detail;
                    stored.DetailSpecified = true;
                }
            }
            if (result.Result != null && result.Result.ResultArgs != null)
                stored.ResultObject = result.Result.ResultArgs.ToString();
            // An empty list is left null so no child elements are written.
            if (result.NestedResults != null && result.NestedResults.Count > 0)
            {
                stored.NestedResults = new OperationResult[result.NestedResults.Count];
                for (int i = 0; i < result.NestedResults.Count; i++)
                    stored.NestedResults[i] = From(result.NestedResults[i]);
            }
            return stored;
        }

        private IQuarorioResult ToResult()
        {
            // A stored Detail gives a detailed type, otherwise a plain ResultType; both
            // constructors get UserMessage along with Type.
            IQuarorioResultType type = DetailSpecified
                ? new QuarorioDetailedResultType(Type, UserMessage, Detail)
                : new ResultType(Type, UserMessage);
            QuarorioResult result = new QuarorioResult(GetCategory(Category), type);
            result.UserMessage = UserMessage;
            if (NestedResults != null)
            {
                foreach (OperationResult nested in NestedResults)
                    result.NestedResults.Add(nested.ToResult());
            }
            return result;
        }

        /// <summary>
        /// The category text is matched against the known categories; null or unknown text gives
        /// Unspecified.
        /// </summary>
        private static IQuarorioResultCategory GetCategory(string category)
        {
            IQuarorioResultCategory[] known =
            {
                QuarorioResultCategory.Success, QuarorioResultCategory.Error, QuarorioResultCategory.Warning,
                QuarorioResultCategory.Trace, QuarorioResultCategory.Unspecified
            };
            foreach (IQuarorioResultCategory item in known)
            {
                if (item.Category == category)
                    return item;
            }
            return QuarorioResultCategory.Unspecified;
        }
    }
}
