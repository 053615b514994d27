/*
 * Wraps an XmlTextWriter that writes UTF-8 into an in-memory stream and returns the written XML as
 * a string. Write calls pass straight to the base writer. While the writer is open, GetXml flushes
 * and decodes the stream; after Close it returns the text cached at closing.
 */
using System;
using System.Xml;

namespace QUARORIO.Tools.XML
{
	public class XmlTextWriterString
	{
		private			XmlTextWriter		_baseWriter;
		private			System.IO.MemoryStream _memStream= new System.IO.MemoryStream();
		private			bool	_closed=false;
		private			string	_strXml="";

		public	XmlTextWriterString() 
		{
			_baseWriter = new System.Xml.XmlTextWriter(this._memStream, System.Text.Encoding.UTF8);
		}

		public	void	WriteStartDocument()
		{
			_baseWriter.WriteStartDocument();
		}

		public	void	WriteEndDocument()
		{
			_baseWriter.WriteEndDocument();
		}

		public	void	WriteStartElement(string strElement)
		{
			_baseWriter.WriteStartElement(strElement);
		}
		public	void	WriteEndElement()
		{
			_baseWriter.WriteEndElement();
		}

		public	void	WriteElementString(string name, string val)
		{
			_baseWriter.WriteElementString(name, val);
		}
		public	void	WriteRaw(string strXmlNode)
		{
			_baseWriter.WriteRaw(strXmlNode);
		}
		public	void	WriteAttributeString(string name, string val)
		{
			_baseWriter.WriteAttributeString(name, val);
		}

		/// <summary>
		/// Writes the attribute before the text, giving &lt;nameElement
		/// nameAttr="valAttr"&gt;valElement&lt;/nameElement&gt;.
		/// </summary>
		public	void	WriteElementAttributeString(string nameElement, string valElement, string nameAttr, string valAttr)
		{
			_baseWriter.WriteStartElement(nameElement);
			_baseWriter.WriteAttributeString(nameAttr, valAttr);
			_baseWriter.WriteString(valElement);
			_baseWriter.WriteEndElement();
		}

		public	void	Close()
		{
			CloseIntern();
		}

		/// <summary>
		/// Reparsing drops the XML declaration and keeps only the document element.
		/// </summary>
		public	string	GetInnerXML()
		{
			XmlDocument doc= new XmlDocument();
			doc.LoadXml(GetXml());
			return doc.DocumentElement.OuterXml;
		}
		public	string	GetXml()
		{
			if (_closed)
				return _strXml;
			else
				return GetXmlIntern();
		}

		protected	string	GetXmlIntern()
		{
			this._baseWriter.Flush();
			byte[] _ret= new byte[_memStream.Length-3];	// -3: remove UTF8FLAG - String will not start with <?xml
			// GetBuffer can be longer than the written data, so Length limits the copy.
			Array.Copy(_memStream.GetBuffer(), 3, _ret, 0, _memStream.Length - 3);
			
			return new System.Text.UTF8Encoding().GetString(_ret);
		}
		protected	void	CloseIntern()
		{
			if (_closed)
				return;
			// Captures the text before closing the writer, because closing it also closes the
			// stream.
			_strXml=GetXmlIntern();
			_closed=true;
			this._baseWriter.Close();
		}
	}
}
