/*
 * Wraps an IPrinterModelPersistentState in a serializable holder, so the interface value can
 * round-trip through an XML fragment using the shared serialization Helper. Serialize wraps the
 * object and turns the holder into text. Deserialize rebuilds the holder and returns its Node. The
 * parameterless constructor lets the serializer create the holder when reading.
 */
namespace QUARORIO.PrnService.Driver.Common
{
    using CPTypes.Printer;
    using Tools.XML;

    #region InterfaceSerializerOfIInterface<INodeAccessor>
    /// <summary>
    /// InterfaceSerializer for IPrinterModelPersistentState
    /// </summary>
    [System.Serializable]
    public class InterfaceSerializerOfIPrinterModelPersistentState
        : InterfaceSerializerFromPrnShared<IPrinterModelPersistentState>
    {
        #region constructors
        /// <summary>
        /// default serialize-c'tor
        /// </summary>
        public InterfaceSerializerOfIPrinterModelPersistentState() : base() { }
        /// <summary>
        /// full c'tor
        /// </summary>
        /// <param name="node"></param>
        public InterfaceSerializerOfIPrinterModelPersistentState(IPrinterModelPersistentState node)
            : base(node) { }
        #endregion

        #region static methods
        /// <summary>
        /// Deserialize
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static IPrinterModelPersistentState Deserialize(string xml)
        {
            InterfaceSerializerOfIPrinterModelPersistentState deserializer;
            deserializer = PrnShared.Common.Serialization.Helper.XmlFragment2Object<InterfaceSerializerOfIPrinterModelPersistentState>(xml);

            // A missing holder yields null instead of an exception, so callers must check the
            // returned value.
            if (deserializer != null)
                return deserializer.Node;
            return null;
        }

        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string Serialize(IPrinterModelPersistentState obj)
        {
            return PrnShared.Common.Serialization.Helper.Object2XmlFragment(new InterfaceSerializerOfIPrinterModelPersistentState(obj));
        }
        #endregion
    }
    #endregion
}
