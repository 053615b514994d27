/*
 * Like InterfaceSerializer, it writes a value by its runtime type with assembly and type
 * attributes on the caller's element and reads it back from them; failures go to
 * System.Diagnostics.Trace. ReadXml also accepts a caller element whose name differs from the
 * type's name by building a serializer that uses that element name as its root. Such serializers
 * live in a static cache shared by all instances with the same T. IsEmpty reports whether a value
 * is held.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using QUARORIO.Util.Interfaces;
using System.Collections.Concurrent;

namespace QUARORIO.Tools.XML
{
	/// <summary>
	/// This serializer converts from/to XML using the types that are effective at serialization time.
	/// This is different to the variant, because we don't cache the xml content of the node to be
	/// serialized.
	/// </summary> 
	/// 
	/// <typeparam name="T">expected return type upon deserialization</typeparam>
    public class InterfaceSerializerFromPrnShared<T> : IXmlSerializable
    {
        /// <summary>
        /// A static field in a generic class, so each closed T has its own cache. Serializers built
        /// with an XmlRootAttribute are costly and not reused by the framework; Lazy makes
        /// concurrent GetOrAdd calls for one key share a single construction.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Lazy<XmlSerializer>> XmlSerializerCache =  
                new ConcurrentDictionary<string, Lazy<XmlSerializer>>();
		#region conversion operators
		public static implicit operator InterfaceSerializerFromPrnShared<T>( T node )
		{
			if( node != null )
				return new InterfaceSerializerFromPrnShared<T>( node );
			else
				return null;
		}

		public static implicit operator T( InterfaceSerializerFromPrnShared<T> serializer )
		{
			if( serializer != null )
				return serializer.Node;
			else
                return default(T);
		}
		#endregion conversion operators

		#region ctor
		public InterfaceSerializerFromPrnShared() {}

		public InterfaceSerializerFromPrnShared( T node )
		{
			_node = node;
		}
		#endregion ctor

		#region properties
		public T Node
		{
			get
			{
				return _node;
			}
		}
		#endregion properties

		#region IXmlSerializable 
		/// <summary>
		/// As of .NET 2.0 always returns null
		/// </summary>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Restore the instance using type information from the XML content
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			string strAssembly = reader.GetAttribute( "assembly" );
			if (string.IsNullOrEmpty(strAssembly))
			{
				// Without the assembly attribute the element is skipped and Node keeps its value.
				reader.Skip();
				return;
			}

				Assembly activeAssembly = Assembly.Load( strAssembly );
				string typeName = reader.GetAttribute( "type" );
				Type type = activeAssembly.GetType( typeName );
				if ( type == null || !typeof(T).IsAssignableFrom( type ) )
					throw new InvalidOperationException( String.Format( "Type '{0}' cannot be deserialized as '{1}'.", typeName, typeof(T) ) );
				XmlSerializer serializer;
				// An element named like the type's short name fits the default root, for example
				// element Foo for type N.Foo; any other name becomes the root.
				if ( reader.Name == type.Name )
					serializer = new XmlSerializer( type );
				else
				{
					string rootName = reader.Name;
					// For example, assembly A, type N.Foo and element Item give the key
					// A:N.Foo:Item, so each element name gets its own serializer.
					var cacheKey = strAssembly + ":" + type.Namespace + "." + type.Name + ":" + rootName;

					var lazyXmlSerializer = XmlSerializerCache.GetOrAdd(cacheKey, s => new Lazy<XmlSerializer>(() => new XmlSerializer(type, new XmlRootAttribute(rootName))));

					serializer = lazyXmlSerializer.Value;
				}

			_node = (T)serializer.Deserialize( reader );

			if( _node is ISerializeEventProvider )
				((ISerializeEventProvider)_node).AfterDeserialization();
		}
        
		public void WriteXml(XmlWriter writer)
		{
			if( _node == null )
				return;

			if( _node is ISerializeEventProvider )
				((ISerializeEventProvider)_node).BeforeSerialization();

			Type type = _node.GetType();

			XmlDocument doc = new XmlDocument();
			try
			{
				using ( XmlWriter tempWriter = doc.CreateNavigator().AppendChild() )
				{
					XmlSerializer serializer = new XmlSerializer( type );
					serializer.Serialize( tempWriter, _node );
				}
			}
			catch(Exception ex)
			{
				System.Diagnostics.Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "WriteXml", ex.Message));
				// Nothing is written, so the caller's element has no attributes and is skipped on
				// reading.
				return;
			}

			writer.WriteAttributeString( "assembly", type.Assembly.GetName().Name );
			writer.WriteAttributeString( "type", type.ToString() );
			doc.DocumentElement.WriteContentTo(writer);
		}

		#endregion IXmlSerializable

		#region member fields
		private T _node;
		#endregion member fields

		#region properties
		public bool IsEmpty
		{
			get
			{
				// For a non-nullable value-type T this is never true.
				return _node == null;
			}
		}
		#endregion properties
	}

}
