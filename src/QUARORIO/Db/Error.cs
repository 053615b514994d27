/*
 * Holds one error message and converts it to and from an Error element with a Message child.
 */
using System;
using System.Xml;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db
{
	public class Error
	{
	    private String errorMessage = string.Empty;

        public Error() { }
        public Error(string message) { errorMessage = message; }

	    public String ErrorMessage
	    {
	        get { return errorMessage; }
	        set { errorMessage = value; }
	    }

		/// <summary>
		/// Clears the message before parsing, so malformed XML leaves it empty and returns false;
		/// only XmlException is caught.
		/// </summary>
		public bool SetXml(String errorXml)
		{
			Reset();
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(errorXml);
				errorMessage = XmlTool.ReadXmlNode(doc.DocumentElement, "Message");
			}
			catch (XmlException)
			{ return false; }
			return true;
		}

		public String GetXml()
		{
			// An empty message yields an empty string rather than an empty Error element. Passing
			// that string back to SetXml fails to load and gives false.
			if (string.IsNullOrEmpty(errorMessage))
				return string.Empty;

		    var xmlStr = new XmlTextWriterString();
			xmlStr.WriteStartDocument();
			xmlStr.WriteStartElement("Error");
			xmlStr.WriteElementString("Message", errorMessage);
			xmlStr.WriteEndElement();
			xmlStr.WriteEndDocument();

		    return xmlStr.GetXml();
		}

		public void Reset()
		{
			errorMessage = string.Empty;
		}
	};
}
