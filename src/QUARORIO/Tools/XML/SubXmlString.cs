/*
 * Holds an XML fragment as a string and makes XmlSerializer emit it as real nodes instead of
 * escaped text. ReadXml captures the current element's markup verbatim. WriteXml parses the string
 * and writes the children of its root into the caller's element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace QUARORIO.Tools.XML
{
	/// <summary>
	/// This class should be used to embed XML sections in XML documents.
	/// XmlSerializer will write a section of the string as XML nodes instead
	/// of the default behaviour of escaping the section as XML strings.
	/// </summary>
	[global::BasicTools.Logging.Log("Xml")]
	public class SubXmlString : global::BasicTools.TraceBase<SubXmlString>, IXmlSerializable
	{
		#region conversion operators
		public static implicit operator SubXmlString(string subXml)
		{
			if( subXml != null )
				return new SubXmlString( subXml );
			else
				return null;
		}

		public static implicit operator string( SubXmlString subXmlString )
		{
			if( subXmlString != null )
				return subXmlString.SubXml;
			else
				return null;
		}
		#endregion conversion operators

		#region ctor
		/// <summary>
		/// A default instance starts empty rather than null, so it writes nothing.
		/// </summary>
		public SubXmlString()
		{
			// deliver proper instance default values
			_subXml = string.Empty;
		}

		public SubXmlString( string subXml )
		{
			_subXml = subXml;
		}
		#endregion ctor

		#region properties
		public string SubXml
		{
			get
			{
				return _subXml;
			}
			set
			{
				_subXml = value;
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

		public void ReadXml( XmlReader reader )
		{
			// The captured root is the wrapping element itself, and WriteXml drops that root
			// again, so reading and writing round-trip; the reader moves past the element.
			_subXml = reader.ReadOuterXml();
		}

		public void WriteXml( XmlWriter writer )
		{
			if (string.IsNullOrEmpty(_subXml))
				return;

			XmlDocument dummyDoc = null;
			try
			{
				dummyDoc = XmlUtil.GetXmlDocumentFromString(_subXml);
			}
			catch (Exception ex)
			{
				// A string that cannot be parsed is traced and nothing is written.
				this.Trace(ex, "WriteXml");
				return;
			}

			dummyDoc.DocumentElement.WriteContentTo(writer);
		}
		#endregion IXmlSerializable

		#region member fields
		private string _subXml;
		#endregion member fields
	}
}
