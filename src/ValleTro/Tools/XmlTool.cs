using System;
using System.Xml;

namespace ValleTro.Tools 
{
	/// <summary>
	/// Implements XML standard functions
	/// </summary>
	public class XmlTool
	{
		/// <summary>
		/// Constructor of XmlTool
		/// </summary>
		public XmlTool()
		{
		}

		/// <summary>
		/// Get an XmlNode with a XPath, for example xmlNode.SelectSingleNode("MeasureSes/MeasurementType|MeasurementType[MeasurementTypeID = \"3\"]");
		/// </summary>
		/// <param name="strRoot">XmlNode of Root</param>
		/// <param name="strPath">XPath</param>
		/// <returns></returns>
		public static XmlNode GetXmlNode(XmlNode xmlRoot, string xmlPath) 
		{
			// Each '|'-separated segment is evaluated as "descendant::" plus the segment, starting
			// from the node found for the previous one. A step therefore matches at any depth and
			// takes the first match in document order. For example,
			// "MeasureSes/MeasurementType|MeasurementTypeID" finds the first MeasurementType child
			// of a MeasureSes anywhere below the root, then the first MeasurementTypeID anywhere
			// inside it.
			if (xmlRoot == null || xmlPath == null)
			{
				return null;
			}

			if (xmlPath.Length <= 0)
			{
				return null;
			}

			string[] arr = xmlPath.Split('|');
			if (arr == null)
			{
				return null;
			}

			int arr_len = arr.Length;
			if (arr_len <= 0)
			{
				return null;
			}

			XmlNode nodeAktuell;
			XmlNode nodeVorher = xmlRoot;

			string sAktuell;
			for(int i=0; i<arr_len; i++)
			{
				if (arr[i] == null)
				{
					// error
					return null;
				}

				// An empty segment, as in "a||b" or a trailing '|', makes the whole lookup fail.
				if (arr[i].Length <= 0)
				{
					// error
					return null;
				}

				// set current xml path
				sAktuell = "descendant::";
				sAktuell += arr[i];

				// get current node
				nodeAktuell = nodeVorher.SelectSingleNode(sAktuell);
				if (nodeAktuell == null)
				{
					// node not found
					return null;
				}

				nodeVorher = nodeAktuell;
			}

			// return the result node
			return nodeVorher;
		}

		/// <summary>
		/// Get an XmlNode with a XPath, for example GetXmlNode(xmlDoc, @"MeasureSes/MeasurementType", @"MeasurementTypeID", "3");
		/// </summary>
		/// <param name="xmlRoot">XmlNode of Root</param>
		/// <param name="xmlPath">XPath</param>
		/// <param name="xmlID">ID or the key to find</param>
		/// <param name="xmlValue">Value or the key to find</param>
		/// <returns></returns>
		public static XmlNode GetXmlNode(XmlNode xmlRoot, string xmlPath, string xmlID, string xmlValue) 
		{
			if (xmlRoot == null || xmlPath == null || xmlID == null || xmlValue == null)
			{
				return null;
			}

			if (xmlPath.Length <= 0 || xmlID.Length <= 0)
			{
				return null;
			}

			string[] arr = xmlPath.Split('|');
			if (arr == null)
			{
				return null;
			}

			int arr_len = arr.Length;
			if (arr_len <= 0)
			{
				return null;
			}


			XmlNode nodeAktuell;
			XmlNode nodeVorher = xmlRoot;

			// return the complete xml path
			// is needed for node creation
			if (arr_len > 1)
			{
				string sAktuell;
				for (int i=0; i<arr_len-1; i++)
				{
					if (arr[i] == null)
					{
						// error
						return null;
					}

					if (arr[i].Length <= 0)
					{
						// error
						return null;
					}

					// set current xml path
					sAktuell = "descendant::";
					sAktuell += arr[i];

					// get current node
					nodeAktuell = nodeVorher.SelectSingleNode(sAktuell);
					if (nodeAktuell == null)
					{
						// node not found
						return null;
					}

					nodeVorher = nodeAktuell;
				}
			}

			if (nodeVorher == null)
			{
				// error
				return null;
			}

			string sValue;

			// the last node has a value
			sValue = "descendant::";
			// The last segment gets the predicate [xmlID = "xmlValue"]; an empty xmlValue only
			// tests that an xmlID child exists. For example, ("MeasureSes/MeasurementType",
			// "MeasurementTypeID", "3") evaluates
			// descendant::MeasureSes/MeasurementType[MeasurementTypeID = "3"]. xmlID goes in
			// unquoted and must itself be valid XPath.
			sValue += arr[arr_len-1];
			sValue += "[";
			sValue += xmlID;
			if (xmlValue.Length > 0)
			{
				sValue += " = ";
				sValue += QuoteXPathLiteral(xmlValue);
			}
			sValue += "]";

			nodeAktuell = nodeVorher.SelectSingleNode(sValue);

			// return the result node
			return nodeAktuell;
		}

		/// <summary>
		/// Creates a full XPath if no XmlNode exists. 
		/// If the path already exists, the last(current) node will be returned.
		/// for example CreateXmlNode(xmlDoc, xmlDoc, "MeasureSes/MeasurementType");
		/// </summary>
		/// <param name="xmlDoc">XmlDocument</param>
		/// <param name="xmlRoot">XmlNode of Root</param>
		/// <param name="xmlPath">XPath</param>
		/// <returns></returns>
		public static XmlNode CreateXmlNode(XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath) 
		{
			if (xmlDoc == null || xmlRoot == null || xmlPath == null)
			{
				return null;
			}

			if (xmlPath.Length <= 0)
			{
				return null;
			}

			string[] arr = xmlPath.Split('|');
			if (arr == null)
			{
				return null;
			}

			int arr_len = arr.Length;
			if (arr_len <= 0)
			{
				return null;
			}


			string sAktuell;
			XmlNode nodeAktuell;
			XmlNode nodeVorher = xmlRoot;
			
			XmlElement xmlElement;

			// generate the complete xmlPath
			for(int i=0; i<arr_len; i++)
			{
				if (arr[i] == null)
				{
					// error
					return null;
				}

				if (arr[i].Length <= 0)
				{
					// error
					return null;
				}

				// set current xml path
				sAktuell = "descendant::";
				sAktuell += arr[i];

				// get current node
				nodeAktuell = nodeVorher.SelectSingleNode(sAktuell);
				// An existing element anywhere below is reused, but a missing one is appended as a
				// direct child named by the segment. Segments that may be created must therefore
				// be plain element names, since CreateElement rejects names containing '/' or '['.
				if (nodeAktuell == null)
				{
					// node not found, so create it
					xmlElement = xmlDoc.CreateElement(arr[i]);
					if (xmlElement == null)
					{
						return null;
					}

					nodeAktuell = nodeVorher.AppendChild(xmlElement);
					if (nodeAktuell == null)	
					{
						return null;
					}
				}

				// set current node to node before ...
				nodeVorher = nodeAktuell;
			}

			// return the result node
			return nodeVorher;
		}

		/// <summary>
		/// Creates a complete XPath with its IDs if no XmlNode exists. 
		/// If the path already exists, it will be returned.
		/// for example CreateXmlNode(xmlDoc, xmlDoc, @"MeasureSes/MeasurementType", @"MeasurementTypeID", "3");
		/// </summary>
		/// <param name="xmlDoc">XmlDocument</param>
		/// <param name="xmlRoot">XmlNode of Root</param>
		/// <param name="xmlPath">XPath</param>
		/// <param name="xmlID">ID or the key to find or to write</param>
		/// <param name="xmlValue">Value or the key to find or to write</param>
		/// <returns></returns>
		public static XmlNode CreateXmlNode(XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath, string xmlID, string xmlValue) 
		{
			if (xmlDoc == null || xmlRoot == null || xmlPath == null || xmlID == null || xmlValue == null)
			{
				return null;
			}

			if (xmlPath.Length <= 0 || xmlID.Length <= 0)
			{
				return null;
			}

			string[] arr = xmlPath.Split('|');
			if (arr == null)
			{
				return null;
			}

			int arr_len = arr.Length;
			if (arr_len <= 0)
			{
				return null;
			}


			string sAktuell;
			XmlNode nodeAktuell;
			XmlNode nodeVorher = xmlRoot;

			// return the complete xml path
			// is needed for node creation
			if (arr_len > 1)
			{
				for (int i=0; i<arr_len-1; i++)
				{
					if (arr[i] == null)
					{
						// error
						return null;
					}

					if (arr[i].Length <= 0)
					{
						// error
						return null;
					}

					// set current xml path
					sAktuell = "descendant::";
					sAktuell += arr[i];

					// get current node
					nodeAktuell = nodeVorher.SelectSingleNode(sAktuell);
					if (nodeAktuell == null)
					{
						// node not found, so create it
						XmlElement xmlElement = xmlDoc.CreateElement(arr[i]);
						if (xmlElement == null)
						{
							return null;
						}

						nodeAktuell = nodeVorher.AppendChild(xmlElement);
						if (nodeAktuell == null)
						{
							return null;
						}
					}

					nodeVorher = nodeAktuell;
				}
			}

			if (nodeVorher == null)
			{
				// error
				return null;
			}

			string sValue;

			// the last node has a value
			sValue = "descendant::";
			sValue += arr[arr_len-1];
			sValue += "[";
			sValue += xmlID;
			if (xmlValue.Length > 0)
			{
				sValue += " = ";
				sValue += QuoteXPathLiteral(xmlValue);
			}
			sValue += "]";

			// Same lookup as GetXmlNode with an ID; a new element is built only when it finds
			// nothing.
			nodeAktuell = nodeVorher.SelectSingleNode(sValue);
			if (nodeAktuell != null)
			{
				// node has been found so return it
				return nodeAktuell;
			}
			
			// write the last node
			// create the node itself
			XmlElement lastElement = xmlDoc.CreateElement(arr[arr_len-1]);
			if (lastElement == null)
			{
				return null;
			}

			nodeAktuell = nodeVorher.AppendChild(lastElement);
			if (lastElement == null)
			{
				return null;
			}

			// create the id of the node
			XmlElement idElement = xmlDoc.CreateElement(xmlID);
			if (idElement == null)
			{
				return null;
			}

			if (idElement.InnerText == null)
			{
				return null;
			}
			// This builds, for example,
			// <MeasurementType><MeasurementTypeID>3</MeasurementTypeID></MeasurementType> under
			// the last parent, which the lookup above finds on the next call. An empty xmlValue
			// gives an empty ID element.
			idElement.InnerText = xmlValue;

			if (nodeAktuell.AppendChild(idElement) == null)
			{
				return null;
			}
			
			// set the result
			return nodeAktuell;
		}

		// builds an XPath string literal that may contain quotes
		private static string QuoteXPathLiteral(string value)
		{
			// XPath 1.0 literals have no escape character, so the value is wrapped in whichever
			// quote it lacks. With both kinds present, it is split around each double quote and
			// joined with concat. For example, a"b'c becomes concat("a", '"', "b'c").
			if (value.IndexOf('"') < 0)
			{
				return "\"" + value + "\"";
			}
			if (value.IndexOf('\'') < 0)
			{
				return "'" + value + "'";
			}
			return "concat(\"" + value.Replace("\"", "\", '\"', \"") + "\")";
		}


		/// <summary>
		/// Reads an XmlNode with a XPath, for example string xx = GetXmlNode(xmlDoc, @"MeasureSes/MeasurementType|MeasurementType[MeasurementTypeID = ""3""]");
		/// </summary>
		/// <param name="xmlRoot">XmlNode of Root</param>
		/// <param name="xmlPath">XPath</param>
		/// <returns></returns>
		public static string ReadXmlNode(XmlNode xmlRoot, string xmlPath) 
		{
			// A missing node and empty text both return "".
			string sReturn = "";

			XmlNode xmlKey = GetXmlNode(xmlRoot, xmlPath);
			if (xmlKey != null)
			{
				if (xmlKey.InnerText != null)
				{
					sReturn = xmlKey.InnerText;
				}
			}

			// Return the result string
			return sReturn;
		}

		/// <summary>
		/// Reads an XML boolean node, for example bool xx = ReadXmlNodeBool(xmlDoc, "XmlNode/wav", true);
		/// </summary>
		/// <param name="xmlRoot">XmlNode of Root</param>
		/// <param name="xmlPath">XPath</param>
		/// <param name="defValue">Default value if the key doesn't exist</param>
		/// <returns></returns>
		public static Boolean ReadXmlNodeBool(XmlNode xmlRoot, string xmlPath, bool defValue) 
		{
			string sRetVal = ReadXmlNode(xmlRoot, xmlPath);
			if (sRetVal == null)
			{
				return defValue;
			}

			if (sRetVal.Length <= 0)
			{
				return defValue;
			}


			// set default value
			bool bRet = defValue;

			try 
			{
				if (sRetVal != "")
				{
					// Booleans are stored as integers, and WriteXmlNodeBool writes "1" or "0". "0"
					// is false and any other integer, such as "2", is true. Text like "true" is
					// not a number and gives defValue.
					bRet = Convert.ToBoolean(Convert.ToInt32(sRetVal, 10));
				}
			}
			catch (System.FormatException)
			{
				bRet = (bool) defValue;
			}

			// Return the result bool
			return bRet;
		}

		/// <summary>
		///Reads an XML Int node, for example int xx = ReadXmlNodeInt(xmlDoc, "XmlNode/wav", 2);
		/// </summary>
		/// <param name="xmlRoot">XmlNode of Root</param>
		/// <param name="xmlPath">XPath</param>
		/// <param name="defValue">Default value if the key doesn't exist</param>
		/// <returns></returns>
		public static int ReadXmlNodeInt(XmlNode xmlRoot, string xmlPath, int defValue) 
		{
			string sRetVal = ReadXmlNode(xmlRoot, xmlPath);
			if (sRetVal == null)
			{
				return defValue;
			}

			if (sRetVal.Length <= 0)
			{
				return defValue;
			}


			// set default value
			int iRet = defValue;

			try 
			{
				if (sRetVal != "")
				{
					// Non-numeric text gives defValue.
					iRet = Convert.ToInt32(sRetVal, 10);
				}
			}
			catch (System.FormatException)
			{
				iRet = (int) defValue;
			}

			// Return the result int
			return iRet;
		}

		/// <summary>
		/// Writes an XML String node, for example bool xx = WriteXmlNode(xmlDoc, xmlDoc, @"XmlNode/wav", "xx.wav");
		/// </summary>
		/// <param name="xmlDoc">XmlDocument</param>
		/// <param name="xmlRoot">XmlNode of Root</param>
		/// <param name="xmlPath">XPath</param>
		/// <param name="defValue">The datas to write</param>
		/// <returns></returns>
		public static Boolean WriteXmlNode(XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath, string xmlValue) 
		{
			string sValue = "";
			if (xmlValue != null)
			{
				sValue = xmlValue;
			}

			// read a possible existing value
			XmlNode xmlKey = GetXmlNode(xmlRoot, xmlPath);
			if (xmlKey == null)
			{
				// node doesn't exist, so create it
				xmlKey = CreateXmlNode(xmlDoc, xmlRoot, xmlPath);
				if (xmlKey == null)
				{
					return false;
				}
			}

			if (xmlKey.InnerText == null)
			{
				return false;
			}

			// Setting InnerText replaces all child nodes of the target with one text node. A null
			// value writes "".
			xmlKey.InnerText = sValue;
			return true;
		}

		/// <summary>
		/// Writes an XML boolean node, for example bool xx = WriteXmlNode(xmlDoc, xmlDoc, @"XmlNode/wav", "xx.wav");
		/// </summary>
		/// <param name="xmlDoc">XmlDocument</param>
		/// <param name="xmlRoot">XmlNode of Root</param>
		/// <param name="xmlPath">XPath</param>
		/// <param name="defValue">The datas to write</param>
		/// <returns></returns>
		public static Boolean WriteXmlNodeBool(XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath, bool xmlValue) 
		{
			// write into XML
			return WriteXmlNode(xmlDoc, xmlRoot, xmlPath, Convert.ToInt32(xmlValue).ToString());
		}

		/// <summary>
		/// Writes an XML int node, for example bool xx = WriteXmlNode(xmlDoc, xmlDoc, @"XmlNode/wav", 2);
		/// </summary>
		/// <param name="xmlDoc">XmlDocument</param>
		/// <param name="xmlRoot">XmlNode of Root</param>
		/// <param name="xmlPath">XPath</param>
		/// <param name="defValue">The datas to write</param>
		/// <returns></returns>
		public static Boolean WriteXmlNodeInt(XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath, int xmlValue) 
		{
			// write into XML
			return WriteXmlNode(xmlDoc, xmlRoot, xmlPath, xmlValue.ToString());
		}


		/// <summary>
		/// Deletes an XML node, for example bool xx = DeleteXmlNode(xmlDoc, @"XmlNode/wav");
		/// </summary>
		/// <param name="strRoot">XmlNode of Root</param>
		/// <param name="strPath">XPath</param>
		/// <returns></returns>
		public static Boolean DeleteXmlNode(XmlNode xmlRoot, string xmlPath) 
		{
			if (xmlRoot == null || xmlPath == null)
			{
				return false;
			}

			if (xmlPath.Length <= 0)
			{
				return false;
			}

			string[] arr = xmlPath.Split('|');
			if (arr == null)
			{
				return false;
			}

			int arr_len = arr.Length;
			if (arr_len <= 0)
			{
				return false;
			}


			XmlNode nodeAktuell;
			XmlNode nodeVorher = xmlRoot;

			// return the complete xml path
			// is needed for node creation
			if (arr_len > 1)
			{
				string sAktuell;
				for (int i=0; i<arr_len-1; i++)
				{
					if (arr[i] == null)
					{
						// error
						return false;
					}

					if (arr[i].Length <= 0)
					{
						// error
						return false;
					}

					// set current xml path
					sAktuell = "descendant::";
					sAktuell += arr[i];

					// get current node
					nodeAktuell = nodeVorher.SelectSingleNode(sAktuell);
					if (nodeAktuell == null)
					{
						// node not found
						return false;
					}

					nodeVorher = nodeAktuell;
				}
			}

			if (nodeVorher == null)
			{
				// error
				return false;
			}

			string sValue;

			// the last node has a value
			sValue = "descendant::";
			sValue += arr[arr_len-1];

			// The node found may lie at any depth, so it is removed from its own parent. A
			// missing node counts as already deleted.
			nodeAktuell = nodeVorher.SelectSingleNode(sValue);
			if (nodeAktuell == null)
			{
				// node doesn't exist
				return true;
			}
			
			// remove the child node
			nodeAktuell.ParentNode.RemoveChild(nodeAktuell);

			return true;
		}
	}
}
