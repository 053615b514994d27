/*
 * Wraps a value of type T so XmlSerializer writes and reads it by its runtime type rather than by
 * T. WriteXml serializes the value into a scratch XmlDocument, then puts assembly and type
 * attributes on the caller's element and copies the serialized root's children under it. ReadXml
 * reads those attributes back, loads the type and deserializes the element with a serializer built
 * for that type. The implicit conversions let a T property be exposed through the wrapper, and the
 * ISerializeEventProvider hooks run before writing and after reading.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Reflection;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Tools.XML
{
	/// <summary>
	/// This serializer converts from/to XML using the types that are effective at serialization time.
	/// This is different to the variant, because we don't cache the xml content of the node to be
	/// serialized.
	/// </summary> 
	/// 
	/// <typeparam name="T">expected return type upon deserialization</typeparam>
	[global::BasicTools.Logging.Log("Xml")]
	public class InterfaceSerializer<T> : global::BasicTools.TraceBase<InterfaceSerializer<T>>, IXmlSerializable
	{
		#region conversion operators
		/// <summary>
		/// A null value yields no wrapper at all rather than an empty one.
		/// </summary>
		public static implicit operator InterfaceSerializer<T>( T node )
		{
			if( node != null )
				return new InterfaceSerializer<T>( node );
			else
				return null;
		}

		public static implicit operator T( InterfaceSerializer<T> serializer )
		{
			if( serializer != null )
				return serializer.Node;
			else
				return default(T);
		}
		#endregion conversion operators

		#region ctor
		public InterfaceSerializer() {}

		public InterfaceSerializer( T node )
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
		public void ReadXml( XmlReader reader )
		{
			if (reader.NodeType == XmlNodeType.Whitespace)
				reader.MoveToContent();

			string strAssembly = reader.GetAttribute( "assembly" );
			if( string.IsNullOrEmpty(strAssembly) )
			{
				// Without the assembly attribute, as after a failed WriteXml, the whole element is
				// skipped and Node keeps its value.
				reader.Skip();
				return;
			}

			Assembly activeAssembly = Assembly.Load( strAssembly );
			string typeName = reader.GetAttribute( "type" );
			Type type = activeAssembly.GetType( typeName );
			if ( type == null || !typeof(T).IsAssignableFrom( type ) )
				throw new InvalidOperationException( String.Format( "Type '{0}' cannot be deserialized as '{1}'.", typeName, typeof(T) ) );
			XmlSerializer serializer = new XmlSerializer( type );

			// Deserialize treats the current element as the root, so its name must be one that
			// XmlSerializer accepts for type.
			_node = (T) serializer.Deserialize( reader );
			if ( _node is ISerializeEventProvider )
				((ISerializeEventProvider)_node).AfterDeserialization();
		}
        
		public void WriteXml( XmlWriter writer )
		{
			if( _node == null )
				return;

			if( _node is ISerializeEventProvider )
				((ISerializeEventProvider) _node).BeforeSerialization();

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
				// Nothing is written on failure, so reading it back finds no assembly attribute
				// and skips the element.
				this.Trace(ex, "WriteXml");
				return;
			}

			// Attributes must come before any content; only the scratch root's children are
			// copied, not its name or attributes.
			writer.WriteAttributeString( "assembly", type.Assembly.GetName().Name );
			writer.WriteAttributeString( "type", type.ToString() );
			doc.DocumentElement.WriteContentTo( writer );
		}
		#endregion IXmlSerializable

		#region member fields
		private T _node;
		#endregion member fields
	}
}
