/*
 * Loads the XML string through the generic XML serializer and returns the result as an IAsyncItem,
 * or null when the loaded object is not one.
 */
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Asynchronous
{
    public class AsyncItemFactory
    {
        public static IAsyncItem CreateAsyncItemFromXml(string inXml)
        {
            object loaded = GenericXmlTypeClassSerializer.LoadXmlFromString(inXml);
            return loaded as IAsyncItem;
        }
    }
}
