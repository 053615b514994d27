using System;
using System.Xml;
using System.Collections;

namespace QUARORIO.Tools.XML
{
  /// <summary>
  /// 
  /// XMLTool 工具集合.
  /// 有关 XmlXPath 的用法参照 http://www.w3school.com.cn/xpath/index.asp
  /// 网站 w3school XPath 语法教程
  /// 
  /// </summary>
  public class XmlTool
  {
		/// <summary>构造函数</summary>
		public XmlTool()
		{
		}

		/// <summary>
		/// 依路径取得XmlNode / Get an xmlnode based on a the path.
		/// </summary>
		/// <param name="xmlRoot">XML 根节点 Sample is "doc" element</param>
		/// <param name="xmlPath">节点路径 Path of the node from the root.sample = "method|Nature"</param>
		/// <returns>找不到返回 null / null if no node is found.</returns>
		public static XmlNode GetXmlNode( XmlNode xmlRoot, string xmlPath)
		{
      if (xmlRoot == null)
      {
        return null;
      }
      if (string.IsNullOrEmpty(xmlPath))
		  {
        // A null or empty path returns the start node itself, so callers can address the root with
        // "".
        return xmlRoot;
      }
		
			string[] xmlNDName = xmlPath.Split( '|' );
			if( xmlNDName == null ) 
			{
				return null;
			}
			int xmlLength = xmlNDName.Length;
			if( xmlLength <= 0 )  
			{
				return null;
			}
			XmlNode xmlNode = xmlRoot;
			XmlNode xmlNodeTmp;
			string strTmp;
      //取得节点
      for( int n = 0; n < xmlLength; ++n )
      {
        if( xmlNDName[n] == null ) 
        {
          return null;
        }
        // An empty segment, e.g. from "a||b" or a trailing '|', fails the whole lookup instead of
        // being skipped.
        if( xmlNDName[n].Length <= 0 ) 
        {
          return null;
        }
				//循环取子节点
        strTmp = "child::";
        strTmp += xmlNDName[n];
        // Each segment is wrapped as "child::name", so only direct children are matched, one level
        // per segment; a segment may itself be any XPath step, such as "item[2]".
        xmlNodeTmp = xmlNode.SelectSingleNode( strTmp );
        if( xmlNodeTmp == null )
        {
          return null;
        }
        xmlNode = xmlNodeTmp;
      }

      return xmlNode;
    }

		/// <summary>
		/// 依路径取得XmlNode
		/// 
		/// </summary>
		/// <param name="xmlRoot">XML 根节点</param>
		/// <param name="xmlPath">节点路径</param>
		/// <returns>找不到返回空字符串</returns>
		public static string GetXmlNodeString( XmlNode xmlRoot, string xmlPath)
		{
			// Returns the node's OuterXml, tags included, not InnerXml; an empty string means "not
			// found".
			XmlNode xmlNode = GetXmlNode( xmlRoot, xmlPath );
			string strInnerXml = "";
			if( xmlNode != null ) 
			{
				strInnerXml = xmlNode.OuterXml;
			}
			return strInnerXml;
		}
		
		/// <summary>
		/// Finds a node by the last path segment plus a predicate. With xmlValue "" the predicate
		/// is just [xmlID], which matches any node having that child; otherwise it is [xmlID =
		/// "xmlValue"].
		/// </summary>
		public static XmlNode GetXmlNode( XmlNode xmlRoot, string xmlPath, 
      string xmlID, string xmlValue)
		{
      if( (xmlRoot == null) ||
        (xmlPath == null) ||
        (xmlID == null) ||
        (xmlValue == null) )
      {
        return null;
      }
      if( (xmlPath.Length <= 0) || 
        (xmlID.Length <= 0) )
      {
        return null;
      }
			
			string[] xmlNDName = xmlPath.Split( '|' );
			if( xmlNDName == null ) 
			{
				return null;
			}
			int xmlLength = xmlNDName.Length;
			if( xmlLength <= 0 ) 
			{
				return null;
			}
			XmlNode xmlNode = xmlRoot;
			XmlNode xmlNodeTmp;
			string strTmp;
      //取得节点列表 最后一个节点的前一个
      if( xmlLength > 1 )
      {
        for( int n = 0; n < xmlLength - 1; ++n )
        {
          if( xmlNDName[n] == null ) 
          {
            return null;
          }
          if( xmlNDName[n].Length <= 0 ) 
          {
            return null;
          }
          // Unlike GetXmlNode, this uses "descendant::", so every segment is found at any depth
          // below the previous one, and the first match in document order wins.
          strTmp = "descendant::";
          strTmp += xmlNDName[n];
          xmlNodeTmp = xmlNode.SelectSingleNode( strTmp );
          if( xmlNodeTmp == null )
          {
            return null;
          }
          xmlNode = xmlNodeTmp;
        }
      }
			
      if( xmlNode == null ) 
      {
        return null;
      }
			
			//取得符合名称ID和具有指定属性值的节点;
			strTmp = "descendant::";
			strTmp += xmlNDName[xmlLength - 1];	//取得最后一个节点
			strTmp += "[";
			strTmp +=  xmlID;
			if (xmlValue.Length > 0) 
			{
				// xmlValue is placed between double quotes unescaped, so a value containing '"'
				// makes the XPath invalid and SelectSingleNode throws.
				strTmp +=  " = \"";
			  strTmp +=  xmlValue;
			  strTmp +=  "\"";
			}
			strTmp +=  "]";
			xmlNodeTmp = xmlNode.SelectSingleNode( strTmp );
			return xmlNodeTmp;
		}

		/// <summary>
		/// 在指定的路径中创建xmlnode / Creaet an xmlnode in the specified path.
		/// </summary>
		/// <param name="xmlRoot">XML 根节点 Sample is "doc" element</param>
		/// <param name="xmlPath">节点路径 Path of the node from the root.sample = "method|Nature"</param>
		/// <returns>返回创建好的XmlNode or null</returns>
		public static XmlNode CreateXmlNode( XmlNode xmlRoot, string xmlPath)
		{
      // xmlRoot must not be null here; its OwnerDocument is read before any null check. If xmlRoot
      // is itself an XmlDocument, OwnerDocument is null and the overload returns null.
      return XmlTool.CreateXmlNode( xmlRoot.OwnerDocument, xmlRoot, xmlPath );
		}

		/// <summary>
		/// Walks the path and creates every missing segment, reusing existing ones; existing
		/// segments are searched with "descendant::", so a same-named node deeper in the tree can
		/// be reused instead of a direct child.
		/// </summary>
		public static XmlNode CreateXmlNode( XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath)
		{
			if( (xmlDoc == null) || 
				(xmlRoot == null) ||
				(xmlPath == null) )
			{
				return null;
			}
			if( xmlPath.Length <= 0 ) 
			{
				return null;
			}
			
			string[] xmlNDName = xmlPath.Split( '|' );
			if( xmlNDName == null ) 
			{
				return null;
			}
			int xmlLength = xmlNDName.Length;
			if( xmlLength <= 0 ) 
			{
				return null;
			}
			XmlNode xmlNode = xmlRoot;
			XmlNode xmlNodeTmp;
			string strTmp;
			//取得节点列表
			for( int n = 0; n < xmlLength; ++n )
			{
				if( xmlNDName[n] == null ) 
				{
					return null;
				}
				if( xmlNDName[n].Length <= 0 ) 
				{
					return null;
				}
				//循环取子节点
				strTmp = "descendant::";
				strTmp += xmlNDName[n];
				xmlNodeTmp = xmlNode.SelectSingleNode( strTmp );
				if( xmlNodeTmp == null )
				{
					// CreateElement throws XmlException for a segment that is not a valid element
					// name, such as one holding a predicate.
					XmlElement newNode = xmlDoc.CreateElement( xmlNDName[n] );
					if( newNode == null ) 
					{
						return null;
					}
					// New elements are appended last, after any existing children.
					xmlNodeTmp = xmlNode.AppendChild( newNode );
					if(xmlNodeTmp == null )
					{
						return null;
					}
				}
				xmlNode = xmlNodeTmp;
      }

			return xmlNode;
		}

		/// <summary>
		/// 在指定的路径中创建xmlnode / Create an xmlnode with the given names and values in the specified path.
		/// </summary>
		/// <param name="xmlDoc">XML 文档 owner document.</param>
		/// <param name="xmlRoot">XML 根节点 Sample is "doc" element</param>
		/// <param name="xmlPath">节点路径 Path of the node from the root.sample = "method|Nature"</param>
		/// <param name="xmlID"> 节点名 name of the node.</param>
		/// <param name="xmlValue">值 value of the node.</param>
		/// <returns>返回创建好的XmlNode or null</returns>
		public static XmlNode CreateXmlNode( XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath, 
			string xmlID,				string xmlValue)
		{
			if( (xmlDoc == null) || 
				(xmlRoot == null) ||
				(xmlPath == null) ||
				(xmlID == null) ||
				(xmlValue == null) )
			{
				return null;
			}
			if( (xmlPath.Length <= 0) || 
				(xmlID.Length <= 0) )
			{
				return null;
			}
			
			string[] xmlNDName = xmlPath.Split( '|' );
      if( xmlNDName == null ) 
      {
        return null;
      }
      int xmlLength = xmlNDName.Length;
      if( xmlLength <= 0 ) 
      {
        return null;
      }
			XmlNode xmlNode = xmlRoot;
			XmlNode xmlNodeTmp;
			string strTmp;
			//取得节点列表 最后一个节点的前一个
			if( xmlLength > 1 )
			{
				for( int n = 0; n < xmlLength - 1; ++n )
				{
					if( xmlNDName[n] == null ) 
					{
						return null;
					}
					if( xmlNDName[n].Length <= 0 ) 
					{
						return null;
					}
					strTmp = "descendant::";
					strTmp += xmlNDName[n];
					xmlNodeTmp = xmlNode.SelectSingleNode( strTmp );
					if( xmlNodeTmp == null )
					{
						XmlElement newNode = xmlDoc.CreateElement( xmlNDName[n] );
						if( newNode == null ) 
						{
							return null;
						}
						xmlNodeTmp = xmlNode.AppendChild( newNode );
						if(xmlNodeTmp == null )
						{
							return null;
						}
					}
					xmlNode = xmlNodeTmp;
				}//end for
			}

      if( xmlNode == null ) 
      {
        return null;
      }
			
			//取得符合名称ID和具有指定属性值的节点;
			strTmp = "descendant::";
			strTmp += xmlNDName[xmlLength - 1];	//取得最后一个节点
			strTmp += "[";
			strTmp +=  xmlID;
			if (xmlValue.Length > 0) 
			{
				strTmp +=  " = \"";
			  strTmp +=  xmlValue;
			  strTmp +=  "\"";
			}
			strTmp +=  "]";
			xmlNodeTmp = xmlNode.SelectSingleNode( strTmp );
			
			//已存在符合的节点, 直接返回
			if( xmlNodeTmp != null ) 
			{
				return xmlNodeTmp;
			}

			//创建节点
			XmlElement newNodeTmp = xmlDoc.CreateElement( xmlNDName[xmlLength - 1] );	//取得最后一个节点来创建
			if( newNodeTmp == null ) 
			{
				return null;
			}
			xmlNodeTmp = xmlNode.AppendChild( newNodeTmp );
			if( newNodeTmp == null )
			{
				return null;
			}
			//属性
			newNodeTmp = xmlDoc.CreateElement( xmlID );	//取得节点属性名称
			if( newNodeTmp == null ) 
			{
				return null;
			}
			if( newNodeTmp.InnerText == null ) 
			{
				return null;
			}
			newNodeTmp.InnerText = xmlValue;
			if( xmlNodeTmp.AppendChild( newNodeTmp ) == null )
			{
				return null;
			}
			return xmlNodeTmp;
		}		

		/// <summary>
		/// 在指定的路径中创建xmlnode / Creaet an xmlnode in the specified path.
		/// </summary>
		/// <param name="xmlRoot">XML 根节点 Sample is "doc" element</param>
		/// <param name="xmlPath">节点路径 Path of the node from the root.sample = "method|Nature"</param>
		/// <returns>返回创建好的XmlNode or null</returns>
		public static XmlNode CreateXmlNodeAlways( XmlNode xmlRoot, string xmlPath)
		{
			// Like CreateXmlNode, but the last segment is always appended as a new element even if
			// one already exists, so repeated calls add siblings.
			return XmlTool.CreateXmlNodeAlways( xmlRoot.OwnerDocument, xmlRoot, xmlPath );
		}
		public static XmlNode CreateXmlNodeAlways( XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath)
		{
			if( (xmlDoc == null) || (xmlRoot == null) || (xmlPath == null) )
			{
				return null;
			}
			if( xmlPath.Length <= 0 ) 
			{
				return null;
			}
			
			string[] xmlNDName = xmlPath.Split( '|' );
			if( xmlNDName == null ) 
			{
				return null;
			}
			int xmlLength = xmlNDName.Length;
			if( xmlLength <= 0 ) 
			{
				return null;
			}
			XmlNode xmlNode = xmlRoot;
			XmlNode xmlNodeTmp;
			string strTmp;
			//取得节点列表
			for( int n = 0; n < xmlLength; ++n )
			{
				if( xmlNDName[n] == null ) 
				{
					return null;
				}
				if( xmlNDName[n].Length <= 0 ) 
				{
					return null;
				}
				//循环取子节点
				strTmp = "descendant::";
				strTmp += xmlNDName[n];
				// Forcing null skips the lookup for the final segment only; intermediate segments
				// are still reused.
				if ( n == (xmlLength - 1) ) 
				{
					xmlNodeTmp = null;
				} 
				else 
				{
				  xmlNodeTmp = xmlNode.SelectSingleNode( strTmp );
				}
				if( xmlNodeTmp == null )
				{
					XmlElement newNode = xmlDoc.CreateElement( xmlNDName[n] );
					if( newNode == null ) 
					{
						return null;
					}
					xmlNodeTmp = xmlNode.AppendChild( newNode );
					if(xmlNodeTmp == null )
					{
						return null;
					}
				}
				xmlNode = xmlNodeTmp;
			}

			return xmlNode;
		}

		// 把传入的xml添加到数末端
		public static XmlNode AppendXmlNode( XmlNode xmlRoot, string strXml )
		{
			// A null strXml is not caught here; assigning null InnerXml yields an empty fragment.
			// Malformed text throws XmlException from InnerXml.
			if( (xmlRoot == null) || (strXml == "") )
			{
				return null;
			}

			XmlDocumentFragment docFrag = xmlRoot.OwnerDocument.CreateDocumentFragment();
			// The fragment is created in xmlRoot's document, so the overload below takes the
			// same-document branch and appends all of the fragment's children.
			docFrag.InnerXml = strXml;
			return XmlTool.AppendXmlNode( xmlRoot, docFrag );
		}
		// 把节点添加到树末端
		public static XmlNode AppendXmlNode( XmlNode xmlRoot, XmlNode nodeToAdd )
		{
			if( (xmlRoot == null) || (nodeToAdd == null) )
			{
				return null;
			}
			XmlNode appendedNode = null;
			// A node from another document must be deep-imported first, because AppendChild throws
			// for a foreign node.
			if( xmlRoot.OwnerDocument == nodeToAdd.OwnerDocument ) 
			{
				appendedNode = xmlRoot.AppendChild( nodeToAdd );
			}
			else 
			{
				appendedNode = xmlRoot.AppendChild( xmlRoot.OwnerDocument.ImportNode(nodeToAdd, true) );
			}
			return appendedNode;
		}

    /// <summary>
    /// 读取一个节点 / Read a node.
    /// </summary>
    /// <param name="xmlRoot">xml 根节点 root of xml doc.</param>
    /// <param name="xmlPath">路径 path from the root. sample "method|Nature"</param>
    /// <returns>读取到的节点内容 null or "".</returns>
    public static string ReadXmlNode( XmlNode xmlRoot, string xmlPath)
    {
			string strRet = "";
      XmlNode xmlNode = XmlTool.GetXmlNode( xmlRoot, xmlPath );
			if( xmlNode != null ) 
			{
				// Missing node gives "", so callers cannot tell an absent node from an empty one.
				if( xmlNode.InnerText != null ) 
				{
					strRet = xmlNode.InnerText;
				}
			}
			return strRet;
    }

		/// <summary>
		/// 添加日期：2005年5月20日 
		/// 读取一个节点的属性 / Read a node's attribute.
		/// </summary>
		/// <param name="xmlRoot">xml 根节点 root of xml doc.</param>
		/// <param name="xmlPath">路径 path from the root. sample "method|Nature"</param>
		/// <param name="attributeName">属性名称</param>
		/// <returns>读取到的节点内容 null or "".</returns>
		public static string ReadXmlNodeAttribute( XmlNode xmlRoot, string xmlPath, string attributeName )
		{
			string strRet = "";
			XmlNode xmlNode =  xmlRoot;
			// Only string.Empty means "the root itself"; a null path also reaches GetXmlNode,
			// which returns the root as well.
			if( xmlPath != string.Empty )
				xmlNode = XmlTool.GetXmlNode( xmlRoot, xmlPath );
			if( xmlNode != null ) 
			{
				// Attributes is null for nodes that are not elements, such as text or the
				// document, which would throw here.
				XmlNode newNode = xmlNode.Attributes.GetNamedItem( attributeName );
				if( newNode != null && newNode is XmlAttribute ) 
				{
					strRet = ((XmlAttribute)newNode).Value;
				}
			}
			return strRet;
		}

		/// <summary>
		/// 添加日期：2005年5月20日 
		/// 读取一个节点的属性 / Read a node's attribute.
		/// </summary>
		/// <param name="xmlRoot">xml 根节点 root of xml doc.</param>
		/// <param name="xmlPath">路径 path from the root. sample "method|Nature"</param>
		/// <param name="attributeName">属性名称</param>
		/// <returns>读取到的节点内容 值 null or "".</returns>
		public static bool ReadXmlNodeAttributeBool( XmlNode xmlRoot, string xmlPath, string attributeName, bool defValue )
		{
			bool bRet = defValue;
			string strAttr = XmlTool.ReadXmlNodeAttribute( xmlRoot, xmlPath, attributeName );
			if( strAttr != string.Empty ) 
			{
				// Only a leading "false" (case-insensitive, first five characters) or exactly "0"
				// reads as false; any other non-empty text, e.g. "no", reads as true.
				if(string.Compare(strAttr, 0, "false", 0, 5, true) == 0 || strAttr == "0")
				{	
					bRet = false;
				}
				else
				{
					bRet =  true;
				}
			}
			return bRet;		
		}

    /// <summary>
    /// 读取父节点下所有相同名字的API参数 / Read the apiparams of the same name above the node.
    /// </summary>
    /// <param name="xmlRoot">父节点 the parent node</param>
    /// <param name="name">名字 the name of node</param>
    /// <returns>ArrayList</returns>
    public static ArrayList ReadXmlNodeArray(XmlNode xmlRoot, string name )
    {
      ArrayList arr = new ArrayList(); 
      // Only direct children are checked; names are compared exactly, including any prefix.
      if( xmlRoot.HasChildNodes )
      {
        for( int n = 0; n < xmlRoot.ChildNodes.Count; ++n )
        {
          if( xmlRoot.ChildNodes[n].Name == name )
          {
            arr.Add( xmlRoot.ChildNodes[n].InnerText );
          }
        }
      }
      return arr;
    }

    /// <summary>
    /// 读取父节点下所有相同名字的XML片断 
    /// </summary>
    /// <param name="xmlRoot">父节点</param>
    /// <param name="name">名字</param>
    /// <returns>ArrayList</returns>
    public static ArrayList ReadXmlNodeArrayXml(XmlNode xmlRoot, string name)
    {
      ArrayList arr = new ArrayList();
      if (xmlRoot.HasChildNodes)
      {
        for (int n = 0; n < xmlRoot.ChildNodes.Count; ++n)
        {
          if (xmlRoot.ChildNodes[n].Name == name)
          {
            arr.Add(xmlRoot.ChildNodes[n].InnerXml);
          }
        }
      }
      return arr;
    }

    /// <summary>
    /// 读取一个节点 / Read a node.
    /// </summary>
    /// <param name="xmlRoot">xml 根节点 root of xml doc.</param>
    /// <param name="xmlPath">路径 path from the root. sample "method|Nature"</param>
    /// <returns>读取到的节点值 null or "".</returns>
    public static bool ReadXmlNodeBool( XmlNode xmlRoot, string xmlPath, bool defValue)
    {
      string strTmp = XmlTool.ReadXmlNode( xmlRoot, xmlPath );
      if( strTmp == null )
      {
        return defValue;
      }
      if( strTmp.Length <= 0 ) 
      {
        return defValue;
      }
      bool bRet = defValue;
      try 
      {
				// The prefix compare means "FALSEx" reads false and "TRUE" reads true; any other
				// text must parse as an int, where 0 is false and any non-zero is true, e.g. "2".
				if(string.Compare(strTmp, 0, "false", 0, 5, true) == 0)
				{	
					bRet = false;
				}
				else if(string.Compare(strTmp, 0, "true", 0, 5, true) == 0)
				{	
					bRet =  true;
				}
				else
				{
					// An out-of-range number throws OverflowException, which is not caught; only
					// FormatException falls back to defValue.
					bRet =  System.Convert.ToBoolean( System.Convert.ToInt32( strTmp, 10 ) );
				}
      }
      catch( FormatException )
      {
        bRet = defValue;
      }
			return bRet;
    }

    /// <summary>
    /// 读取一个节点 / Read a node.
    /// </summary>
    /// <param name="xmlRoot">xml 根节点 root of xml doc.</param>
    /// <param name="xmlPath">路径 path from the root. sample "method|Nature"</param>
    /// <returns>读取到的节点值 null or "".</returns>
    public static int ReadXmlNodeInt( XmlNode xmlRoot, string xmlPath, int defValue)
    {
      string strTmp = XmlTool.ReadXmlNode( xmlRoot, xmlPath );
      if( strTmp == null )
      {
        return defValue;
      }
      if( strTmp.Length <= 0 ) 
      {
        return defValue;
      }
      int iRet = defValue;
      try 
      {
        if( strTmp != "" ) 
        {
          // Only FormatException is caught; a value past the int range, e.g. "3000000000", throws
          // OverflowException to the caller.
          iRet = System.Convert.ToInt32( strTmp, 10 );
        }
      }
      catch( FormatException )
      {
        iRet = defValue;
      }
			return iRet;
    }

		public static double ReadXmlNodeDouble( XmlNode xmlRoot, string xmlPath, double defValue)
    {
      string strTmp = XmlTool.ReadXmlNode( xmlRoot, xmlPath );
      if( strTmp == null )
      {
        return defValue;
      }
      if( strTmp.Length <= 0 ) 
      {
        return defValue;
      }
      double dRet = defValue;
      try 
      {
        if( strTmp != "" ) 
        {
          // XmlConvert parses culture-independently, with '.' as the decimal point, and also takes
          // "INF" and "-INF".
          dRet = System.Xml.XmlConvert.ToDouble( strTmp );
        }
      }
      catch( FormatException )
      {
        dRet = defValue;
      }
			return dRet;
    }

		/// <summary>
		/// 添加日期：2005年5月20日 
		/// 添加节点属性值 
		/// </summary>
		/// <param name="xmlRoot">根节点</param>
		/// <param name="xmlPath">节点路径</param>
		/// <param name="attributeName">属性名称</param>
		/// <param name="attributeValue">属性值</param>
		/// <returns>返回是否成功</returns>
		/// 
		public static bool WriteXmlNodeAttribute( XmlNode xmlRoot, string xmlPath, string attributeName, string attributeValue )
		{
			XmlNode xmlNode =  xmlRoot;
			if( xmlPath != string.Empty )
			{
				xmlNode = XmlTool.GetXmlNode( xmlRoot, xmlPath );
				// A missing node is created along the path, so writing an attribute can add
				// elements.
				if( xmlNode == null )
				{
					xmlNode = XmlTool.CreateXmlNode( xmlRoot.OwnerDocument, xmlRoot, xmlPath );
				}
			}
			if( xmlNode == null )
			{
				return false;
			}
			XmlNode newNode = xmlNode.Attributes.GetNamedItem( attributeName );
			if( newNode != null && newNode is XmlAttribute ) 
			{
				((XmlAttribute)newNode).Value = attributeValue;
			}else
			{
				// The attribute is created from xmlRoot's OwnerDocument, which is null when
				// xmlRoot is an XmlDocument, causing an exception.
				XmlAttribute newAttr = xmlRoot.OwnerDocument.CreateAttribute(attributeName);
				newAttr.Value = attributeValue;
				xmlNode.Attributes.Append( newAttr );
			}

			return true;
		}

		/// <summary>
		/// 添加节点值 / Write the value in of the node.
		/// 如果节点不存在就创建节点 / if the node does not exsit, then create it.
		/// </summary>
		/// <param name="xmlRoot">根节点 root of doc.</param>
		/// <param name="xmlPath">节点路径 path from the root.line = "method|Nature"</param>
		/// <param name="xmlValue">增加的值 value of the node.</param>
		/// <returns>true or false</returns>
		public static bool WriteXmlNodeAlways( XmlNode xmlRoot, string xmlPath, string xmlValue )
		{
			string strTmp = "";
			if( xmlValue != null ) 
			{
				strTmp = xmlValue;
			}
			// Always appends a fresh final element (see CreateXmlNodeAlways), so each call adds
			// one more node rather than overwriting.
			XmlNode xmlNode = XmlTool.CreateXmlNodeAlways( xmlRoot.OwnerDocument, xmlRoot, xmlPath );
			if( xmlNode == null )
			{
				return false;
			}
			if( xmlNode.InnerText == null )
			{
				return false;
			}
			// Setting InnerText replaces all child nodes with a single text node, discarding any
			// child elements.
			xmlNode.InnerText = strTmp;
			return true;
		}

    /// <summary>
    /// 添加节点值 / Write the value in of the node.
    /// 如果节点不存在就创建节点 / if the node does not exsit, then create it.
    /// </summary>
    /// <param name="xmlRoot">根节点 root of doc.</param>
    /// <param name="xmlPath">节点路径 path from the root.line = "method|Nature"</param>
    /// <param name="xmlValue">增加的值 value of the node.</param>
    /// <returns>true or false</returns>
    public static bool WriteXmlNode( XmlNode xmlRoot, string xmlPath, string xmlValue )
    {
      return XmlTool.WriteXmlNode( xmlRoot.OwnerDocument, xmlRoot, xmlPath, xmlValue );
    }
		public static bool WriteXmlNode( XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath, string xmlValue )
    {
      string strTmp = "";
      if( xmlValue != null ) 
      {
				strTmp = xmlValue;
      }
      // Overwrites the existing node if found; otherwise creates the path. Lookup and creation
      // both use child steps, so they resolve to the same node.
      XmlNode xmlNode = XmlTool.GetXmlNode( xmlRoot, xmlPath );
      if( xmlNode == null )
      {
        xmlNode = XmlTool.CreateXmlChildPath( xmlDoc, xmlRoot, xmlPath );
        if( xmlNode == null )
        {
          return false;
        }
      }
			if( xmlNode.InnerText == null )
			{
				return false;
			}
      xmlNode.InnerText = strTmp;
      return true;
    }

    private static XmlNode CreateXmlChildPath( XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath )
    {
      if( xmlDoc == null )
      {
        return null;
      }
      XmlNode xmlNode = xmlRoot;
      foreach( string name in xmlPath.Split( '|' ) )
      {
        if( name.Length <= 0 )
        {
          return null;
        }
        XmlNode xmlNodeTmp = XmlTool.GetXmlNode( xmlNode, name );
        if( xmlNodeTmp == null )
        {
          xmlNodeTmp = xmlNode.AppendChild( xmlDoc.CreateElement( name ) );
        }
        xmlNode = xmlNodeTmp;
      }
      return xmlNode;
    }

		/// <summary>
		/// 向node里加入布尔值 / add bool value in of the node.
		/// </summary>
		/// <param name="xmlRoot">根节点 root of doc.</param>
		/// <param name="xmlPath">节点路径 path from the root.line = "method|Nature"</param>
		/// <param name="xmlValue">增加的值 value of the node.</param>
		/// <returns>true or false</returns>
		public static bool WriteXmlNodeBool(XmlNode xmlRoot, string xmlPath, bool xmlValue)
		{
      return XmlTool.WriteXmlNodeBool( xmlRoot.OwnerDocument, xmlRoot, xmlPath, xmlValue );
		}
		/// <summary>
		/// 向node里加入布尔值 / add bool value in of the node.
		/// </summary>
		/// <param name="xmlRoot">根节点 root of doc.</param>
		/// <param name="xmlPath">节点路径 path from the root.line = "method|Nature"</param>
		/// <param name="xmlValue">增加的值 value of the node.</param>
		/// <returns>true or false</returns>
		public static bool WriteXmlNodeBool(XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath, bool xmlValue)
		{
      // Booleans are stored as "1" or "0", which ReadXmlNodeBool reads back through the integer
      // branch.
      string strTmp = System.Convert.ToInt32( xmlValue ).ToString();
      return XmlTool.WriteXmlNode( xmlDoc, xmlRoot, xmlPath, strTmp );
		}

    /// <summary>
    /// 向node里加入整数值 / add int value in of the node.
    /// </summary>
    /// <param name="xmlRoot">根节点 root of doc.</param>
    /// <param name="xmlPath">节点路径 path from the root.line = "method|Nature"</param>
    /// <param name="xmlValue">增加的值 value of the node.</param>
    /// <returns>true or false</returns>
    public static bool WriteXmlNodeInt(XmlNode xmlRoot, string xmlPath, int xmlValue)
    {
      return XmlTool.WriteXmlNodeInt( xmlRoot.OwnerDocument, xmlRoot, xmlPath, xmlValue );
    }
    /// <summary>
    /// 向node里加入整数值 / add int value in of the node.
    /// </summary>
    /// <param name="xmlRoot">根节点 root of doc.</param>
    /// <param name="xmlPath">节点路径 path from the root.line = "method|Nature"</param>
    /// <param name="xmlValue">增加的值 value of the node.</param>
    /// <returns>true or false</returns>
    public static bool WriteXmlNodeInt( XmlDocument xmlDoc, XmlNode xmlRoot, string xmlPath, int xmlValue)
    {
			// int.ToString uses the current culture; the reader parses it with Convert.ToInt32
			// again.
			return XmlTool.WriteXmlNode( xmlDoc, xmlRoot, xmlPath, xmlValue.ToString() );
    }

    /// <summary>
    /// 删除节点/ Delete a node.
    /// </summary>
    /// <param name="xmlRoot">xml根节点 root of doc.</param>
    /// <param name="xmlPath">path path from the root.line = "method|Nature"</param>
    /// <returns>true or false.</returns>
    public static bool DeleteXmlNode( XmlNode xmlRoot, string xmlPath)
    {
      if( (xmlRoot == null) || (xmlPath == null) )
      {
        return false;
      }
      if( xmlPath.Length <= 0 ) 
      {
        return false;
      }
			
      string[] xmlNDName = xmlPath.Split( '|' );
      if( xmlNDName == null ) 
      {
        return false;
      }
      int xmlLength = xmlNDName.Length;
      if( xmlLength <= 0 ) 
      {
        return false;
      }
      XmlNode xmlNode = xmlRoot;
      XmlNode xmlNodeTmp;
      string strTmp;
      //取得节点列表 最后一个节点的前一个
      if( xmlLength > 1 )
      {
				for( int n = 0; n < xmlLength - 1; ++n )
				{
					if( xmlNDName[n] == null ) 
					{
						return false;
					}
					if( xmlNDName[n].Length <= 0 ) 
					{
						return false;
					}
					strTmp = "descendant::";
					strTmp += xmlNDName[n];
					xmlNodeTmp = xmlNode.SelectSingleNode( strTmp );
					if( xmlNodeTmp == null )
					{
						return false;
					}
					xmlNode = xmlNodeTmp;
				}
      }
			
      if( xmlNode == null ) 
      {
        return false;
      }

			//取得要删除的节点;
			strTmp = "descendant::";
			// Only the first matching descendant is removed, from its own parent, which may lie
			// deeper than xmlNode.
			strTmp += xmlNDName[xmlLength - 1];	//取得最后一个节点
			xmlNodeTmp = xmlNode.SelectSingleNode( strTmp );
			if( xmlNodeTmp == null )
			{
				// A missing target counts as success, so delete is idempotent; a missing parent
				// segment returns false.
				return true;
			}
			xmlNodeTmp.ParentNode.RemoveChild( xmlNodeTmp );
			return true;
    }

		/// <summary>
		/// 计算节点数量
		/// </summary>
		/// <param name="currNode"></param>
		/// <param name="nodeName">计算节点的名称</param>
		/// <returns>计算节点有多少个 </returns>
		public static int CountSiblings( XmlNode currNode, string nodeName )
		{
			int iCount = 0;

			// Counts currNode and the siblings after it only while names stay equal; it stops at
			// the first differently named node, including whitespace or comment nodes.
			for ( ; currNode != null && currNode.Name == nodeName; currNode = currNode.NextSibling)
			{
				++iCount;
			}	
			return iCount;
		}

		/// <summary>
		/// 插取指定的子xml
		/// </summary>
		/// <param name="mainXml"></param>
		/// <param name="nodeName"></param><param name="subXml"></param>
		/// <returns></returns>
		public static bool ExtractSubXml( string mainXml, string nodeName, out string subXml)
		{
			subXml = string.Empty;
			if( string.IsNullOrEmpty(mainXml) || string.IsNullOrEmpty(nodeName))
			{
				return false;
			}

			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(mainXml);
				// nodeName is a pipe path resolved from the document element, which is itself not
				// matched by the first segment.
				XmlNode root = XmlTool.GetXmlNode(doc.DocumentElement, nodeName);
				if( root == null)
				{
					return false;
				}
				subXml = root.OuterXml;
			}
			catch(XmlException)
			{
				return false;
			}
			
			return true;
		}

		public static bool ExtractMultipleSubXml( string mainXml, string nodeName, string subHeader, out string subXml)
		{
			subXml = string.Empty;
			if( string.IsNullOrEmpty(mainXml) || string.IsNullOrEmpty(nodeName))
			{
				return false;
			}

			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(mainXml);
				XmlNode root = XmlTool.GetXmlNode(doc.DocumentElement, nodeName);
				if( root == null)
				{
					return false;
				}

				XmlTextWriterString transWriter = new XmlTextWriterString();
				transWriter.WriteStartDocument();
				transWriter.WriteStartElement(subHeader);

				// Collects the found node and its immediately following siblings of the same name;
				// any other node in between ends the run.
				string rootName = root.Name;
				for(;root != null && root.Name == rootName;root = root.NextSibling)
				{
					// OuterXml is written raw, unescaped, inside the subHeader element.
					transWriter.WriteRaw(root.OuterXml);
				}

				transWriter.WriteEndElement();
				transWriter.WriteEndDocument();

				// GetInnerXML reparses the output and returns only the root element, dropping the
				// XML declaration.
				subXml = transWriter.GetInnerXML();
			}
			catch(XmlException)
			{
				return false;
			}
			
			return true;
		}
  }
}
