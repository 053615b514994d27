/*
 * Builds XML text in memory: an XmlTextWriter writes UTF-8 into a MemoryStream, the Write methods
 * forward to it, and GetXml decodes what was written so far. Close and Dispose take a final
 * snapshot of the text before closing the writer and stream, so GetXml keeps returning that text
 * afterwards.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace QUARORIO.Tools.XML
{
	/// <summary>
	/// This class is used to create a subtree for XML documents in memory.
	/// </summary>

	public class XmlTextWriterString : IDisposable
	{
		#region ctors
		public XmlTextWriterString()
		{
			// The field initializer has already created _memStream when this runs.
			_baseWriter = new XmlTextWriter(_memStream, Encoding.UTF8);
		}

		~XmlTextWriterString()
		{
			CloseIntern();
		}

		public void Dispose()
		{
			CloseIntern();
			GC.SuppressFinalize(this);
		} 
		#endregion ctors

		public void WriteStartDocument()
		{
			_baseWriter.WriteStartDocument();
		}

		public void WriteEndDocument()
		{
			_baseWriter.WriteEndDocument();
		}

		public void WriteStartElement(string strElement)
		{
			_baseWriter.WriteStartElement(strElement);
		}

		public void WriteEndElement()
		{
			_baseWriter.WriteEndElement();
		}

		public void WriteElementString(string name, string val)
		{
			_baseWriter.WriteElementString(name, val);
		}

		public void WriteRaw(string strXmlNode)
		{
			_baseWriter.WriteRaw(strXmlNode);
		}

		public void WriteNode(XmlNode node)
		{
			// Copies the node with its whole subtree; true also writes default attributes.
			_baseWriter.WriteNode(node.CreateNavigator(), true);
		}

		public void WriteAttributeString(string name, string val)
		{
			_baseWriter.WriteAttributeString(name, val);
		}

		/// <summary>
		/// Produces nameElement with attribute nameAttr set to valAttr and text valElement, with
		/// the text escaped.
		/// </summary>
		public void WriteElementAttributeString(string nameElement, string valElement, string nameAttr, string valAttr)
		{
			_baseWriter.WriteStartElement(nameElement);
			_baseWriter.WriteAttributeString(nameAttr, valAttr);
			_baseWriter.WriteString(valElement);
			_baseWriter.WriteEndElement();
		}

		public void Close()
		{
			CloseIntern();
			GC.SuppressFinalize(this);
		}

		///<summary>
		/// Return the XML content which was read from the underlying stream
		///</summary>
		public string GetXml()
		{
			if (_closed)
				return _strXml;
			else
				return GetXmlIntern();
		}

		public XmlWriter Backend
		{
			get
			{
				return _baseWriter;
			}
		}

		#region Helper
		protected string GetXmlIntern()
		{ 
			_baseWriter.Flush();
			try
			{
				// Flush first pushes buffered output into the stream. GetBuffer may be longer than
				// the data, so Length bounds the read, and the first three bytes are skipped as
				// the UTF-8 byte-order mark. Any failure, such as a stream shorter than three
				// bytes, gives an empty string.
				return Encoding.UTF8.GetString(_memStream.GetBuffer(), 3, (int)(_memStream.Length - 3));
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		protected void CloseIntern()
		{
			// After the first call, further Close, Dispose or finalizer calls do nothing.
			if (_closed)
				return;

			// store temporary
			_strXml = GetXmlIntern();

			// The snapshot above has to be taken while the writer can still flush.
			_baseWriter.Close();
			_memStream.Dispose();
			_closed = true;
		}
		#endregion Helper

		#region member fields
		bool _closed;
		XmlTextWriter _baseWriter;
		MemoryStream _memStream = new MemoryStream();
		string _strXml = string.Empty;
		#endregion member fields
	}
}
