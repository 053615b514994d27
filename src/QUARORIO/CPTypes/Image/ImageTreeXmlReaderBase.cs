/*
 * Reads the source file path and optional password from an image-tree XML string, keeping the text
 * so it can be parsed again on demand.
 */
using System;
using System.Xml;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CPTypes.Image
{
	public class ImageTreeXmlReaderBase
	{
        private string filename;
		
        public string Filename
		{
			get
			{
				return this.filename;
			}
		}

		public string Password {get; private set;}
		
		public string Xml 
		{ 
			get
			{ 
                return _xml; 
			}
		}

        private string _xml;
		public XmlDataDocument CreateXmlData()
        {
			XmlDataDocument xmlData = new XmlDataDocument();
                xmlData.LoadXml(_xml);
                return xmlData;
		}

		/// <summary>
		/// Null or empty input returns early and keeps any earlier xml, filename and password.
		/// </summary>
		public void Init(string xml)
		{
			if ( string.IsNullOrEmpty (xml))
			{
				return;
			}
            _xml = xml;

			XmlDataDocument xmlData = this.CreateXmlData();
			Init(xmlData);
		}

		/// <summary>
		/// Expects ImageTree/Files with a filepathname child; password is optional and becomes null
		/// when absent.
		/// </summary>
		protected virtual void Init(XmlDataDocument doc)
		{
			XmlNode imageTree = doc.SelectSingleNode("ImageTree/Files");
			this.filename = imageTree["filepathname"].InnerText.Trim();
			var passwordXml = imageTree["password"];
            Password = passwordXml != null ? passwordXml.InnerText : null;
        }
	}
}
