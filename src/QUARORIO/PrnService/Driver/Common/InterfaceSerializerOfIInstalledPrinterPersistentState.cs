/*
 * Wraps an IInstalledPrinterPersistentState in a serializable holder, so the interface value can
 * be written to and read back from an XML fragment through the shared serialization Helper.
 * Serialize wraps the object and converts the holder. Deserialize rebuilds the holder and hands
 * back its Node. The parameterless constructor is the one the serializer uses to create the
 * holder.
 */
namespace QUARORIO.PrnService.Driver.Common
{
    using CPTypes.Printer;
    using Tools.XML;

    #region InterfaceSerializerOfIInterface<INodeAccessor>
    /// <summary>
    /// InterfaceSerializer for IInstalledPrinterPersistentState
    /// </summary>
    [System.Serializable]
    public class InterfaceSerializerOfIInstalledPrinterPersistentState
        : InterfaceSerializerFromPrnShared<IInstalledPrinterPersistentState>
    {
        #region constructors
        /// <summary>
        /// default serialize-c'tor
        /// </summary>
        public InterfaceSerializerOfIInstalledPrinterPersistentState() : base() { }
        /// <summary>
        /// full c'tor
        /// </summary>
        /// <param name="node"></param>
        public InterfaceSerializerOfIInstalledPrinterPersistentState(IInstalledPrinterPersistentState node)
            : base(node) { }
        #endregion

        #region static methods
        /// <summary>
        /// Deserialize
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static IInstalledPrinterPersistentState Deserialize(string xml)
        {
            InterfaceSerializerOfIInstalledPrinterPersistentState deserializer;
            deserializer = PrnShared.Common.Serialization.Helper.XmlFragment2Object<InterfaceSerializerOfIInstalledPrinterPersistentState>(xml);

            // When the Helper returns no holder, the result is null rather than an exception, so
            // callers have to check it.
            if (deserializer != null)
                return deserializer.Node;
            return null;
        }

        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string Serialize(IInstalledPrinterPersistentState obj)
        {
            return PrnShared.Common.Serialization.Helper.Object2XmlFragment(new InterfaceSerializerOfIInstalledPrinterPersistentState(obj));
        }
        #endregion
    }
    #endregion
}
