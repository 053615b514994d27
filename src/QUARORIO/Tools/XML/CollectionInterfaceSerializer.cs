using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using BasicTools;
using BasicTools.Logging;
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
    public class CollectionInterfaceSerializer<T, U> : TraceBase<CollectionInterfaceSerializer<T, U>>, IXmlSerializable
        where T : ICollection<U>
    {
        /// <summary>
        /// Null until ReadXml builds a collection or the constructor supplies one; WriteXml writes
        /// nothing while it is null.
        /// </summary>
        private T _node;

        public CollectionInterfaceSerializer() { }

        public CollectionInterfaceSerializer(T node)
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
            // A missing listAssembly attribute is what WriteXml leaves behind for an empty
            // collection, so the read stops here and _node keeps its previous value.
            string listAssemblyNameString = reader.GetAttribute("listAssembly");
            if (string.IsNullOrEmpty(listAssemblyNameString))
            {
                reader.Skip();
                return;
            }
            Assembly listAssembly = Assembly.Load(listAssemblyNameString);

            // try to get listType and make it into a generic type by providing an argument type
            string listTypeString = reader.GetAttribute("listType");
            // The generic type definition name comes from WriteXml, which writes
            // GetGenericTypeDefinition().FullName, so it can be closed below with MakeGenericType.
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
            // the list must be usable as the collection type of this serializer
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
                    // A null item stops the read without consuming the end tag; the items read so
                    // far stay in _node.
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
                // Read errors are only traced and never rethrown, so the caller gets whatever
                // _node holds at that point.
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
            if (_node == null)
                return;

            // fast way out if there is no element at all
            if (_node == null)
                return;
            // The first element is needed both for the empty check and to learn the concrete item
            // type written below.
            IEnumerator<U> enumerator = _node.GetEnumerator();
            if (!enumerator.MoveNext())
                return;

            // The count is written as an attribute, and attributes must come before any child
            // element, so the items are counted before any of them is serialized.
            int count = 0;
            foreach (U item in _node)
                ++count;
            // write out all generic type and assembly data
            writer.WriteAttributeString("listAssembly", Assembly.GetAssembly(_node.GetType()).GetName().Name);
            // find out the type of the member in the generic type we are serializing
            // we expect that all elements in the list are either members of this type or members of 
            // a class that derives from this type
            {
                // Only the first item's runtime type is recorded and used; every later item is
                // serialized with that type's serializer, so a list mixing sibling derived types
                // will fail or lose data.
                Type itemType = enumerator.Current.GetType();
                // GetGenericTypeDefinition throws if the collection type is not generic, so T must
                // be a constructed generic collection such as List<U>.
                writer.WriteAttributeString("listType", _node.GetType().GetGenericTypeDefinition().FullName);
                writer.WriteAttributeString("listArgAssembly", Assembly.GetAssembly(typeof(U)).GetName().Name);
                writer.WriteAttributeString("listArgType", typeof(U).ToString());
                writer.WriteAttributeString("itemAssembly", Assembly.GetAssembly(itemType).GetName().Name);
                writer.WriteAttributeString("itemType", itemType.ToString());
                writer.WriteAttributeString("itemCount", count.ToString());
            }
            // it would be cool if there was a way to get the type of the class members
            // without using its members, but that is not possible and we get an exception in this case
            XmlSerializer serializer = new XmlSerializer(enumerator.Current.GetType());
            foreach (U item in _node)
                serializer.Serialize(writer, item);
        }
    }
}
