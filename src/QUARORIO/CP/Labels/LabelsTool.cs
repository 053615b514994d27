using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Interfaces.Labels;

namespace QUARORIO.CP.Labels
{
    /// <summary>
    /// This is a thin wrapper over the XML serializer for the concrete Label type.
    /// </summary>
    public class LabelsTool : ILabelsTool
    {
        /// <summary>
        /// De-serializes the given XML-string into a QUARORIO.Caching.JobElements.Label structure.
        /// </summary>
        /// <param name="labelXml">XML-string of a label.</param>
        /// <returns>A QUARORIO.Caching.JobElements.Label structure (at runtime of type QUARORIO.Caching.JobElements.Label).</returns>
        public ILabel GetLabel(string labelXml)
        {
            return global::QUARORIO.Tools.XML.GenericXmlClassSerializer<QUARORIO.Caching.JobElements.Label>.LoadXmlFromString(labelXml);
        }

        /// <summary>
        /// Serializes a given QUARORIO.Caching.JobElements.Label structure into an XML-string.
        /// </summary>
        /// <param name="label">Label object to be serialized. At runtime this parameter has to be a QUARORIO.Caching.JobElements.Label object.</param>
        /// <returns>XML-string of the serialized Label (without XML-declaration data at <see cref="string">beginning</see>).</returns>
        // ReSharper disable once SuspiciousTypeConversion.Global
        public string GetLabelXmlWithoutDeclaration(ILabel label)
        {
            // A label of any other ILabel type turns into null through the as cast, and null is
            // what gets serialized.
            return global::QUARORIO.Tools.XML.GenericXmlClassSerializer<QUARORIO.Caching.JobElements.Label>.SaveXmlToStringWithoutDeclaration(label as QUARORIO.Caching.JobElements.Label);
        }
    }
}
