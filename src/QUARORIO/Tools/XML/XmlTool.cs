/*
 * Static helpers read, create, write and delete nodes and attributes of a System.Xml DOM tree,
 * using simple paths whose segments are element names separated by '|' (and also by '/' for
 * GetXmlNode and CreateXmlNode). Readers go through GetXmlNode, which walks first-matching
 * children, and then turn InnerText into a string, boolean, integer or double, falling back to a
 * caller-supplied default. Writers look a node up first and, when it is absent, build the missing
 * chain of elements through CreateXmlNode; the "Always" variants instead append a fresh last
 * element on every call. A second group wraps XPath selection and fragment insertion, and relies
 * on GetDocument so that an XmlDocument can also serve as the parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace QUARORIO.Tools.XML
{
	public static class XmlTool
	{
		#region XmlNode/XmlPath

		/// <summary>
		/// Retrieves the given node's path
		/// </summary>
		/// <param name="node">node</param>
		/// <returns>node's path</returns>
		public static string GetNodePath(XmlNode node)
		{
			// Builds the path recursively from the top down and stops at a node without a parent.
			// A document has no parent, so it yields an empty string and the document element
			// contributes only its name. For <a><b><c/></b></a>, passing c gives "a|b|c", which
			// GetXmlNode resolves back to c from the document node.
			if ( node == null || node.ParentNode == null )
				return string.Empty;

			string parentPath = GetNodePath(node.ParentNode); 
			if( ! string.IsNullOrEmpty(parentPath) )
				return parentPath + '|' + node.Name;

			return node.Name;
		}

		/// <summary>
		/// Walks one level per segment and takes the first child whose Name equals the segment
		/// exactly, case and prefix included, so later siblings with the same name are never
		/// reached. A null or empty path returns the root itself. An empty segment, as in "a||b" or
		/// with a trailing separator, makes the whole lookup return null. Example: "a/b" finds the
		/// root's first a child, then that a's first b child.
		/// </summary>
		public static XmlNode GetXmlNode( this XmlNode xmlRoot, string xmlPath ) {
			if ( xmlRoot == null )
				return null;

			if ( string.IsNullOrEmpty( xmlPath ) )
				return xmlRoot;

			string[] xmlPathNodes = xmlPath.Split( new char[] {'|', '/'} );
			if ( xmlPathNodes == null )
			{
				return null;
			}

			int pathNodeCount = xmlPathNodes.Length;
			if( pathNodeCount == 0 )
			{
				return null;
			}

			XmlNode resultNode = xmlRoot;
			foreach ( string pathElement in xmlPathNodes )
			{
				if ( string.IsNullOrEmpty(pathElement) ) 
					return null;

				XmlNode foundNode = null;
				using ( XmlNodeList childNodes = resultNode.ChildNodes ) {
					foreach ( XmlNode node in childNodes ) {
						if ( node.Name == pathElement ) {
							foundNode = node;
							break;
						}
					}
				}

				if ( foundNode == null ) 
					return null;

				resultNode = foundNode;
			}

			return resultNode;
		}

		/// <summary>
		/// Returns the found node's markup including its own tag, or an empty string when the path
		/// does not resolve.
		/// </summary>
		public static String GetXmlNodeString( this XmlNode xmlRoot, string xmlPath )
		{
			XmlNode pNode = GetXmlNode( xmlRoot,xmlPath );
			string resString = "";
			if( pNode != null )
				resString = pNode.OuterXml;

			return resString;
		}

		/// <summary>
		/// The document is taken from xmlRoot, so xmlRoot must not be null here.
		/// </summary>
		public static XmlNode CreateXmlNode( XmlNode xmlRoot, string xmlPath ) {
			return CreateXmlNode( xmlRoot.OwnerDocument, xmlRoot, xmlPath );
		}

		/// <summary>
		/// Walks the path with one "child::" XPath step per segment, reuses the first existing
		/// child and appends a new element for each missing one, then returns the deepest node.
		/// Each segment is used both in an XPath expression and as an element name, so segments
		/// should be plain names. Example: on a root holding &lt;a/&gt;, the path "a|b" keeps that
		/// a, appends b under it and returns b. An empty segment returns null, but elements created
		/// before it stay in the tree.
		/// </summary>
		public static XmlNode CreateXmlNode( XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath )
		{
			if( xmlDoc != null && xmlRoot != null && xmlPath != null )
			{  
				if( xmlPath.Length > 0 )
				{
					string[] xmlPathNodes = xmlPath.Split( new char[] {'|', '/'} );
					if( xmlPathNodes != null )
					{
						int pathNodeCount = xmlPathNodes.Length;
						if( pathNodeCount > 0 )
						{
							string lpszSelect;

							XmlNode currentNode = xmlRoot;
							XmlNode selectedNode;
							XmlNode tempNode;

							for( int i = 0; i < pathNodeCount; i++ ) 
							{
								if( xmlPathNodes[ i ] != null ) 
								{
									if( xmlPathNodes[ i ].Length > 0 ) 
									{
										lpszSelect = "child::";
										lpszSelect += xmlPathNodes[ i ];

										selectedNode = currentNode.SelectSingleNode( lpszSelect );

										if( selectedNode == null ) 
										{
											tempNode = xmlDoc.CreateElement( xmlPathNodes[ i ] );
											if( tempNode != null ) 
											{
												selectedNode = currentNode.AppendChild( tempNode );
												if( selectedNode == null ) 
												{
													return null;													
												}
											}
											else
											{
												return null;	
											}
										}


										currentNode = selectedNode;
									}
									else
									{
										return null;
									}		
								}
								else
								{
									return null;
								}																
							}

							return currentNode;
						}
						else
						{
							return null;	
						}
					}
					else
					{
						return null;	
					}
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;	
			}
		}

		/// <summary>
		/// xmlRoot is dereferenced for its document before any check, so it must not be null.
		/// </summary>
		public static XmlNode CreateXmlNodeAlways( this XmlNode xmlRoot, string xmlPath ) {
			return CreateXmlNodeAlways( xmlRoot.OwnerDocument, xmlRoot, xmlPath );
		}

		/// <summary>
		/// Splits only on '|'. Each segment except the last is looked up with "descendant::", so it
		/// matches the first element of that name at any depth, not just among direct children. The
		/// last segment is never looked up and is always appended as a new child. Calling this
		/// twice with "list|item" therefore yields one list with two item children, and the second
		/// call returns the newer item.
		/// </summary>
		public static XmlNode CreateXmlNodeAlways( XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath )
		{
			if( xmlDoc != null && xmlRoot != null && xmlPath != null )
			{
				if( xmlPath.Length > 0 )
				{
					string[] xmlPathNodes = xmlPath.Split( new char[] {'|'} );
					if( xmlPathNodes != null )
					{
						int pathNodeCount = xmlPathNodes.Length;
						if( pathNodeCount > 0 )
						{
							string lpszSelect;

							XmlNode currentNode = xmlRoot;
							XmlNode selectedNode;
							XmlNode tempNode;

							for( int i = 0; i < pathNodeCount; i++ )
							{
								if( xmlPathNodes[ i ] != null )
								{
									if( xmlPathNodes[ i ].Length > 0 )
									{
										lpszSelect = "descendant::";
										lpszSelect += xmlPathNodes[ i ];

										if( i == pathNodeCount - 1 )
										{
											selectedNode = null;
										}
										else
										{
											selectedNode = currentNode.SelectSingleNode( lpszSelect );
										}

										if( selectedNode == null )
										{
											tempNode = xmlDoc.CreateElement( xmlPathNodes[ i ] );
											if( tempNode != null )
											{
												selectedNode = currentNode.AppendChild( tempNode );
												if( selectedNode == null ) 
												{
													return null;													
												}
											}
											else
											{
												return null;	
											}
										}

										currentNode = selectedNode;
									}
									else
									{
										return null;
									}									
								}
								else
								{
									return null;
								}									
							}

							return currentNode;
						}
						else
						{
							return null;	
						}
					}
					else
					{
						return null;	
					}
				}
				else
				{
					return null;	
				}
			}
			else
			{
				return null;	
			}
		}

		/// <summary>
		/// Parses strXml as a fragment owned by xmlRoot's document and appends its content, which
		/// may hold several top-level nodes. Only an exact empty string is rejected up front.
		/// </summary>
		public static XmlNode AppendXmlNode( XmlNode xmlRoot, string strXml ) {
			if ( xmlRoot == null || strXml == "" ) 
				return null;

			XmlDocumentFragment node = xmlRoot.OwnerDocument.CreateDocumentFragment();
			node.InnerXml = strXml;

			return AppendXmlNode( xmlRoot, node );
		}

		/// <summary>
		/// If the node already belongs to xmlRoot's document, it is appended itself, which moves it
		/// away from any former parent. Otherwise a deep copy is imported and appended, and the
		/// original is left untouched.
		/// </summary>
		public static XmlNode AppendXmlNode( XmlNode xmlRoot, XmlNode nodeToAdd )
		{
			if( xmlRoot == null || nodeToAdd == null )
				return null;

			XmlNode retNode = null;
			if ( xmlRoot.OwnerDocument == nodeToAdd.OwnerDocument ) {
				retNode = xmlRoot.AppendChild( nodeToAdd );
			} else {
				retNode = xmlRoot.AppendChild( xmlRoot.OwnerDocument.ImportNode( nodeToAdd, true ) );
			}
			return retNode;
		}			

		/// <summary>
		/// Returns the concatenated text of the found node and all its descendants. It returns an
		/// empty string when the path does not resolve, so a missing node and an empty node read
		/// the same.
		/// </summary>
		public static string ReadXmlNode( this XmlNode xmlRoot, string xmlPath )
		{
			string strValue = string.Empty;

			XmlNode pNode = GetXmlNode( xmlRoot, xmlPath );
			if( pNode != null )
			{
				if( pNode.InnerText != null )
				{
					strValue = pNode.InnerText;
				}
			}

			return strValue;
		}

		/// <summary>
		/// An empty path reads the attribute from xmlRoot itself, and a null path has the same
		/// effect through GetXmlNode. A missing node or attribute yields an empty string.
		/// </summary>
		public static string ReadXmlNodeAttribute( XmlNode xmlRoot, string xmlPath, string attributeName )
		{
			string strValue = "";

			XmlNode pNode = xmlRoot;

			if( xmlPath != string.Empty )
				pNode = GetXmlNode( xmlRoot,xmlPath );

			if ( pNode != null )
			{
				XmlNode attributeNode = pNode.Attributes.GetNamedItem( attributeName );
				if ( attributeNode != null && attributeNode is XmlAttribute )
				{
					strValue = ((XmlAttribute) attributeNode).Value;
				}
			}
                        
			return strValue;
		}

		///<summary>
		/// Read a boolean attribute. A value starting with "false" or equal to "0" yields false,
		/// any other non-empty value yields true, an empty value yields defValue.
		///</summary>
		public static bool ReadXmlNodeAttributeBool( XmlNode xmlRoot, string xmlPath, string attributeName, bool defValue )
		{
			bool result = defValue;
			string strValue = ReadXmlNodeAttribute( xmlRoot, xmlPath, attributeName );

			if ( strValue != string.Empty )
			{
				// Up to five characters are compared case-insensitively, so "FALSE" and "falsely"
				// both give false, while "no" or "off" give true.
				if ( string.Compare( strValue, 0, "false", 0, 5, true ) == 0 || strValue == "0" )
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Only direct children are scanned, with exact Name matches, and they are returned in
		/// document order; a node without children gives an empty list.
		/// </summary>
		public static ArrayList ReadNodeArray(XmlNode xmlRoot, string name)
		{
			ArrayList arr = new ArrayList();

			if( xmlRoot.HasChildNodes )
				for( int j = 0; j < xmlRoot.ChildNodes.Count; j++ )
					if ( xmlRoot.ChildNodes[j].Name == name )
					{
						arr.Add( xmlRoot.ChildNodes[j] );
					}
				

			return arr;
		}

		public static List<string> ReadXmlNodeArray( XmlNode xmlRoot, string name )
		{
 			List<string> arr = new List<string>();
			
			if ( xmlRoot.HasChildNodes )
				for ( int j = 0; j < xmlRoot.ChildNodes.Count; j++ )
					if ( xmlRoot.ChildNodes[j].Name == name )
					{
						arr.Add( xmlRoot.ChildNodes[j].InnerText );
					}
				
			return arr;
		}

		/// <summary>
		/// Each match contributes its InnerXml, the markup inside the element without its own tags;
		/// for example, &lt;v&gt;&lt;x/&gt;&lt;/v&gt; contributes "&lt;x /&gt;".
		/// </summary>
		public static List<string> ReadXmlNodeArrayXml( XmlNode xmlRoot, string name ){
 			List<string> arr = new List<string>();
			if ( xmlRoot.HasChildNodes )
				for ( int j = 0; j < xmlRoot.ChildNodes.Count; j++ )
					if ( xmlRoot.ChildNodes[j].Name == name )
					{
						arr.Add( xmlRoot.ChildNodes[j].InnerXml);
					}
				
			return arr;
		}
				
		/// <summary>
		/// The text is mapped case-insensitively: a value whose first five characters are "false"
		/// gives false, and exactly "true" gives true. Anything else is parsed as a base-10
		/// integer, where zero means false and any other number means true. A missing node, empty
		/// text or non-numeric text returns defValue, so "2" gives true and "yes" gives defValue. A
		/// number outside the Int32 range raises an OverflowException that is not caught here.
		/// </summary>
		public static bool ReadXmlNodeBool( this XmlNode xmlRoot, string xmlPath, bool defValue )
		{
			string strValue = ReadXmlNode( xmlRoot,xmlPath );
			if( strValue == null )
			{
				return defValue;
			}
			else
			{
				if( strValue.Length > 0 )
				{
					bool bResult = defValue;

					try
					{      
						if ( string.Compare( strValue, 0, "false", 0, 5, true ) == 0 )
						{
							bResult = false;
						}
						else if( string.Compare( strValue, 0, "true", 0, 5, true ) == 0 )
						{
							bResult = true;
						}
						else
						{
							bResult = Convert.ToBoolean( Convert.ToInt32( strValue, 10 ) );
						}
					}
					catch( FormatException ) 
					{
						bResult = defValue;
					}

					return bResult;
				}
				else
				{
					return defValue;
				}
			}
		}

		/// <summary>
		/// Parses the text as a signed base-10 integer. Missing, empty or non-numeric text returns
		/// defValue, while values beyond the Int32 range throw an OverflowException to the caller.
		/// </summary>
		public static int ReadXmlNodeInt( this XmlNode xmlRoot, string xmlPath, int defValue )
		{
			string strValue = ReadXmlNode( xmlRoot, xmlPath );
			if( strValue == null )
			{
				return defValue;
			}
			else
			{
				if( strValue.Length > 0 )
				{
					int iRes = defValue;

					try {     
						if( strValue != "" ) {
							iRes = Convert.ToInt32( strValue, 10 );
						}
					}
					catch( FormatException ) {
						iRes = defValue;
					}
                                        
					return iRes;
				}
				else
				{
					return defValue;
				}
			}
		}

		public static Double ReadXmlNodeDouble( this XmlNode xmlRoot, string xmlPath, double defValue )
		{
			string strValue = ReadXmlNode( xmlRoot, xmlPath );
			if( strValue == null )
			{
				return defValue;
			}
			else
			{
				if( strValue.Length > 0 )
				{
					Double dRes = defValue;

					try
					{     
						if( strValue != "" )
						{
							dRes = XmlConvert.ToDouble( strValue );
						}
					}
					catch( FormatException )
					{
						dRes = defValue;
					}
                                        
					return dRes;
				}
				else
				{
					return defValue;
				}
			}
		}

		/// <summary>
		/// The value goes into a freshly appended last element created by CreateXmlNodeAlways, so
		/// repeated calls with the same path add sibling elements instead of overwriting. A null
		/// value is stored as empty text, and xmlRoot must not be null because its document is read
		/// first.
		/// </summary>
		public static bool WriteXmlNodeAlways( XmlNode xmlRoot, string xmlPath, string xmlValue )
		{
			string strValue = "";
			if( xmlValue != null )
			{
				strValue = xmlValue;
			}

			XmlNode pNode = CreateXmlNodeAlways( xmlRoot.OwnerDocument, xmlRoot, xmlPath );
			if( pNode == null )
			{
				return false;
			}

			if( pNode.InnerText == null )
			{
				return false;
			}

			pNode.InnerText = strValue;

			return true;
		}

		/// <summary>
		/// xmlRoot must not be null because its document is read first.
		/// </summary>
		public static bool WriteXmlNode( this XmlNode xmlRoot, string xmlPath, string xmlValue ) {
			return WriteXmlNode( xmlRoot.OwnerDocument, xmlRoot, xmlPath, xmlValue );
		}

		/// <summary>
		/// Write into a node of an existing document
		/// </summary>
		public static bool WriteXmlNode( XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath, string xmlValue )
		{
			string strValue = "";
			if( xmlValue != null )
			{
				strValue = xmlValue;
			}

			// The first node the path resolves to is reused, and missing elements are built only
			// when lookup fails, so repeated writes overwrite a single node. Assigning InnerText
			// replaces all child content, nested elements included, with one text node. For
			// example, writing "5" to "cfg|size" twice leaves a single <size>5</size> under cfg.
			XmlNode pNode = GetXmlNode( xmlRoot, xmlPath );
			if( pNode == null ) 
			{ 
				pNode = CreateXmlNode( xmlDoc, xmlRoot, xmlPath );
				if( pNode == null )
				{
					return false;
				}	
			}

			if ( pNode.InnerText == null )
			{
				return false;
			}

			pNode.InnerText = strValue;

			return true;
		}

		 
		public static bool WriteXmlNodeBool( XmlNode xmlRoot, string xmlPath, bool xmlValue ) {
			return WriteXmlNodeBool( xmlRoot.OwnerDocument, xmlRoot, xmlPath, xmlValue );
		}

		 
		/// <summary>
		/// Stores the flag as "1" or "0", which ReadXmlNodeBool maps back through its integer
		/// branch.
		/// </summary>
		public static bool WriteXmlNodeBool( XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath, bool xmlValue )
		{
			// convert the boolean into a string
			return WriteXmlNode( xmlDoc, xmlRoot, xmlPath, Convert.ToInt32(xmlValue).ToString() );
		}


		/// <summary>
		/// Splits only on '|'. Every segment except the last is matched with "descendant::", so it
		/// may lie at any depth below the previous one, while the last must be a direct child of
		/// that node, and only its first match is removed. A target that is not found still returns
		/// true, but an empty or unmatched intermediate segment returns false. Example: "a|b"
		/// removes the first b child of the first a found anywhere under xmlRoot.
		/// </summary>
		public static bool DeleteXmlNode( XmlNode xmlRoot, string xmlPath )
		{
			if( xmlRoot == null || xmlPath == null )
			{
				return false;
			}
			else
			{
				if( xmlPath.Length <= 0 )
				{
					return false;
				}
				else
				{		
					string[] xmlPathNodes = xmlPath.Split( new char[] {'|'} );
					if( xmlPathNodes == null )
					{
						return false;
					}
					else
					{
						int pathNodeCount = xmlPathNodes.Length;
						if( pathNodeCount <= 0 )
						{
							return false;
						}
						else
						{
							XmlNode currentNode = xmlRoot;
							XmlNode selectedNode;
							string lpszSelect;

							if( pathNodeCount > 1 )
							{
								for( int i = 0; i < pathNodeCount - 1; i++ )
								{
									if( xmlPathNodes[ i ] == null )
									{
										return false;
									}
									else
									{
										if( xmlPathNodes[ i ].Length <= 0 )
										{
											return false;
										}
										else
										{
											lpszSelect = "descendant::";
											lpszSelect += xmlPathNodes[ i ];

											selectedNode = currentNode.SelectSingleNode( lpszSelect );

											if( selectedNode == null )
											{
												return false;
											}
											else
											{
												currentNode = selectedNode;
											}
										}
									}
								}
							}

							if( currentNode == null )
							{
								return false;
							}
							else
							{
								lpszSelect = "child::";
								lpszSelect += xmlPathNodes[ pathNodeCount - 1 ];

								selectedNode = currentNode.SelectSingleNode( lpszSelect );

								if( selectedNode == null )
								{
									return true;
								}
								else
								{
									currentNode.RemoveChild( selectedNode );

									return true;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// An empty path targets xmlRoot itself; otherwise the node is looked up and, if absent,
		/// built with CreateXmlNode. An existing attribute gets its value replaced; otherwise a new
		/// attribute is created from xmlRoot's document and appended.
		/// </summary>
		public static bool WriteXmlNodeAttribute( XmlNode xmlRoot, string xmlPath, string attributeName, string attributeValue )
		{
			XmlNode node = xmlRoot;

			if( xmlPath != string.Empty )
			{
				node = GetXmlNode( xmlRoot, xmlPath );
				if ( node == null )
					node = CreateXmlNode( xmlRoot.OwnerDocument, xmlRoot, xmlPath );
			}

			if( node == null )
				return false;

			XmlNode attNode = node.Attributes.GetNamedItem(attributeName);
			if( attNode != null && attNode is XmlAttribute )
			{
				((XmlAttribute)attNode).Value = attributeValue;
			}
			else
			{
				XmlAttribute xmlatt = xmlRoot.OwnerDocument.CreateAttribute(attributeName);
				xmlatt.Value = attributeValue;
				node.Attributes.Append( xmlatt );
			}

			return true;
		}

		#region ExtractSubXml
		/// <summary>
		/// Builds a document from mainXml through XmlUtil and resolves nodeName relative to the
		/// document element, so the path must not include the root's own name. Example: for
		/// "&lt;r&gt;&lt;a&gt;&lt;b/&gt;&lt;/a&gt;&lt;/r&gt;" and "a|b", subXml becomes "&lt;b
		/// /&gt;" and the result is true. Only XmlException is caught, traced and reported as
		/// false, and subXml stays empty on every false result.
		/// </summary>
		public static bool ExtractSubXml(string mainXml, string nodeName, out string subXml)
		{
			subXml = string.Empty;

			if (string.IsNullOrEmpty(mainXml) || string.IsNullOrEmpty(nodeName))
				return false;

			try
			{
				XmlDocument xdoc = XmlUtil.GetXmlDocumentFromString(mainXml);

				XmlNode node = XmlTool.GetXmlNode(xdoc.DocumentElement, nodeName);

				if (node == null)
					return false;

				subXml = node.OuterXml;
			}
			catch (System.Xml.XmlException ex)
			{
				System.Diagnostics.Trace.TraceError(String.Format("{0}: {1}: {2}", "XmlTool", "ExtractSubXml", ex.Message));
				return false;
			}

			return true;
		}

		#endregion ExtractSubXml
		#endregion XmlNode/XmlPath

		#region Node/XPATH interaction
		/// <summary>
		/// Select a single node as the first of the nodes matched by the xpath.
		/// Note that the xpath is relative. As a consequence, this method will not find the expected node
		/// if it is the direct parent of the XmlDocument node.
		///  
		/// In that particular case call SelectSinlgeNode directly.
		/// </summary>
		/// <param name="from">The path is rooted relatively from.</param>
		public static XmlNode SelectSingleNode(XmlNode from, string xpath)
		{
			// Runs the full XPath selection and returns the first match in document order. When
			// nothing matches it returns null, because the list indexer yields null past the end.
			using (XmlNodeList nodes = from.SelectNodes(xpath))
			{
				if (nodes == null)
					return null;

				return nodes[0];
			}
		}

		/// <summary>
		/// The name is evaluated as an XPath relative to parent and also passed to CreateElement,
		/// so creation needs a plain element name. A missing node is appended as the parent's last
		/// child.
		/// </summary>
		public static XmlNode SelectOrCreateSubnode(XmlNode parent, string name)
		{
			XmlNode result = XmlTool.SelectSingleNode(parent, name);
			if (result == null)
			{
				result = GetDocument(parent).CreateElement(name);
				parent.AppendChild(result);
			}
			return result;
		}

		/// <summary>
		/// Adds a fragment given as string to the provided xml node.
		/// </summary>
		public static void AddXmlFragment(XmlNode nodePaper, string content)
		{
			// The parsed fragment's children are moved into nodePaper after its existing children,
			// in their original order.
			XmlDocumentFragment fragment = GetDocument(nodePaper).CreateDocumentFragment();
			fragment.InnerXml = content;
			nodePaper.AppendChild(fragment);
		}

		/// <summary>
		/// Returns the owning document, or the node itself if it is the document.
		/// </summary>
		private static XmlDocument GetDocument(XmlNode parent)
		{
			XmlDocument doc = parent.OwnerDocument;
			// A document's OwnerDocument is null, so the node itself is cast and returned in that
			// case; any other node without an owner yields null.
			if (doc == null && parent.NodeType == XmlNodeType.Document)
				doc = (XmlDocument)parent;
			return doc;
		}
		#endregion
	}
}
