using System;
using System.Collections.Generic;
using System.Xml;
using BasicTools;
using BasicTools.Logging;
using System.Reflection;
using System.Xml.Serialization;

namespace QUARORIO.Tools.XML
{
    /// <summary>
    /// Class _node in space Tools.XML is part of helpers for the serialization of
    /// generic classes can not be serialized by Xml.Serializer
    /// I implemented this generic class to handle the serialization
    /// of generic collections / containers like System.Collections.Generic.List<T>.
    /// </summary>
    [Log("Xml")]
    public class BackwardsCompatibleCollectionInterfaceDeserializer<T, U, S, O, P> : TraceBase<BackwardsCompatibleCollectionInterfaceDeserializer<T, U, S, O, P>>, IXmlSerializable
        where T : ICollection<U>
        where O : IContainer<P>
    {
        /// <summary>
        /// Null until ReadXml builds a collection or the constructor supplies one; WriteXml writes
        /// nothing while it is null.
        /// </summary>
        private T _node;

        public BackwardsCompatibleCollectionInterfaceDeserializer() { }

        public BackwardsCompatibleCollectionInterfaceDeserializer(T node)
        {
            this._node = node;
        }

        public T Node { get { return _node; } }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// read all xml elements starting from the xml node where the reader currently stands
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // A missing listAssembly attribute marks the older format: the whole element is read
            // as an O container, and each P inside it is converted to U through S's constructor.
            string listAssemblyNameString = reader.GetAttribute("listAssembly");
            if (string.IsNullOrEmpty(listAssemblyNameString))
            {
                try
                {
                    XmlSerializer serialzer = new XmlSerializer(typeof(O));
                    O obj = (O)serialzer.Deserialize(reader);
                    // This older-format path always builds a List<U>, so the cast to T fails
                    // unless T can hold a List<U>; the failure is traced by the catch below.
                    ICollection<U> list = new List<U>();
                    _node = (T)list;
                    // S must have a public constructor that takes exactly one P, and S must be
                    // castable to U; without that constructor the list stays empty.
                    ConstructorInfo constructorInfo = typeof(S).GetConstructor(new Type[] { typeof(P) });
                    if (constructorInfo == null)
                        return;
                    foreach (P p in obj.InnerList)
                    {
                        _node.Add((U)constructorInfo.Invoke(new object[] { p }));
                    }
                }
                catch (Exception ex)
                {
                    this.Trace(ex, "ReadXml");
                }
                // The older format never falls through into the newer attribute-based read below.
                return;
            }
            Assembly listAssembly = Assembly.Load(listAssemblyNameString);

            // try to get listType and make it into a generic type by providing an argument type
            string listTypeString = reader.GetAttribute("listType");
            // The generic type definition name written by WriteXml is closed below with
            // MakeGenericType.
            Type listType = listAssembly.GetType(listTypeString);
            if (listType == null)
                return;
            // get the type of the generic argument of the generic list class
            // in this case this is the item that we deserialize
            string listArgAssemblyNameString = reader.GetAttribute("listArgAssembly");
            Assembly listArgAssembly = Assembly.Load(listArgAssemblyNameString);
            string listArgTypeString = reader.GetAttribute("listArgType");
            Type listArgType = listArgAssembly.GetType(listArgTypeString);
            if (listArgType == null)
                return;
            // get the type of the generic argument of the deserialized items
            // this must be a type that derives from the type of the generic argument of the
            // generic list class - list string is generic argument for List<List<string>>
            string itemAssemblyNameString = reader.GetAttribute("itemAssembly");
            Assembly itemAssembly = Assembly.Load(itemAssemblyNameString);
            string itemTypeString = reader.GetAttribute("itemType");
            Type itemType = itemAssembly.GetType(itemTypeString);
            if (itemType == null)
                return;
            // the items must be of the element type of this collection or derive from it
            if (!typeof(U).IsAssignableFrom(itemType))
                return;

            // this is the actual list type that we use for deserializing
            Type actualListType = listType.MakeGenericType(listArgType);
            if (actualListType == null)
                return;
            // the list must be usable as the collection type of this deserializer
            if (!typeof(T).IsAssignableFrom(actualListType))
                return;

            // how many items are in the generic list
            string itemCountString = reader.GetAttribute("itemCount");
            if (string.IsNullOrEmpty(itemCountString))
                return;
            // XmlConvert.ToInt32 throws on text that is not a number; this happens outside the try
            // block, so the exception reaches the caller.
            int itemCount = XmlConvert.ToInt32(itemCountString);

            // we are going to use the default constructor and not something we read from the stream
            // so we get the default constructor info
            ConstructorInfo listCtor = actualListType.GetConstructor(Type.EmptyTypes);
            if (listCtor == null)
                return;
            // this is the Add method for adding new items to the list
            MethodInfo listAddMethod = actualListType.GetMethod("Add");
            if (listAddMethod == null)
                return;
            // create the list instance
            // with the default ctor of the list
            _node = (T)listCtor.Invoke(null);
            if (_node == null)
                return;
            // create the serializer for the items to deserialize
            XmlSerializer itemSerializer = new XmlSerializer(itemType);
            try
            {
                // move to the start element - the first element where the reader currently stands at may or not be the start element
                reader.ReadStartElement();
                // now we walk through all items
                for (int i = 0; i < itemCount; ++i)
                {
                    // get the instance of the items type or a type that is derived from that
                    U item = (U)itemSerializer.Deserialize(reader);
                    // A null item stops the read without consuming the end tag.
                    if (item == null)
                        return;
                    // add the new item to the list using the actual list type
                    listAddMethod.Invoke(_node, new object[] { item });
                }
                // read the last end-tag
                reader.ReadEndElement();
            }
            catch (Exception exception)
            {
                // Read errors are only traced and never rethrown.
                Trace(exception, "ReadXml");
            }
        }

        /// <summary>
        /// writes all elements to the stream
        /// this is the only way to write the content of a class where the
        /// xml element type depends on the types of the class members
        /// f.i. List<XmlElement> - each list element can be any element,
        /// but the type of the elements does not help to serialize, because
        /// it always serializes any type as the same xml type - xml element
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // WriteXml always writes the newer attribute format; the older O container format is
            // only ever read.
            IEnumerable<U> safeNode = _node;
            if (safeNode == null)
                return;

            // fast way out if there is no element at all
            IEnumerator<U> enumerator = safeNode.GetEnumerator();
            if (!enumerator.MoveNext())
                return;

            // Only the first item's runtime type is recorded, and all items are serialized with
            // that type's serializer.
            Type itemType = enumerator.Current.GetType();
            Type listType = _node.GetType();
            // walk all items
            int count = 0;
            foreach (U item in safeNode)
                ++count;
            // write out all generic type and assembly data
            writer.WriteAttributeString("listAssembly", listType.Assembly.GetName().Name);
            // GetGenericTypeDefinition throws if the collection type is not generic.
            writer.WriteAttributeString("listType", listType.GetGenericTypeDefinition().FullName);
            writer.WriteAttributeString("listArgAssembly", typeof(U).Assembly.GetName().Name);
            writer.WriteAttributeString("listArgType", typeof(U).ToString());
            writer.WriteAttributeString("itemAssembly", itemType.Assembly.GetName().Name);
            writer.WriteAttributeString("itemType", itemType.ToString());
            writer.WriteAttributeString("itemCount", count.ToString());
            // it would be cool if there was a way to get the type of the class members
            // without using its members, but that is not possible and we get an exception in this case
            XmlSerializer serializer = new XmlSerializer(itemType);
            foreach (U item in safeNode)
                serializer.Serialize(writer, item);
        }
    }
}
