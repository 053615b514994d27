using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// An OpenColor XML element whose text is a value (an id) and whose "name" attribute carries
    /// the readable name of what the id stands for. Two nodes are equal when value and name are.
    /// </summary>
    public class OpenColorNamedXmlNode<T> : IEquatable<OpenColorNamedXmlNode<T>>
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name;

        [XmlText]
        public T Value;

        public OpenColorNamedXmlNode()
        {
        }

        public OpenColorNamedXmlNode(T value)
        {
            Value = value;
        }

        public bool Equals(OpenColorNamedXmlNode<T> other)
        {
            return other != null && EqualityComparer<T>.Default.Equals(Value, other.Value) && Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as OpenColorNamedXmlNode<T>);
        }

        public override int GetHashCode()
        {
            int hash = EqualityComparer<T>.Default.GetHashCode(Value);
            return Name == null ? hash : hash ^ Name.GetHashCode();
        }
    }
}
