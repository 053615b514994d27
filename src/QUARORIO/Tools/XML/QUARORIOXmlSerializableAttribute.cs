/*
 * Marks classes for a reflection-driven XML round trip and carries the engine that performs it.
 * GetXML turns an object into one element whose children come from its properties marked with
 * QUARORIOXmlSerializePropertyAttribute, recursing into nested marked objects, collections and
 * interface-typed values. FillObject reads XML back into an existing instance, and GetClassObject
 * builds new instances from the "type" attribute that serialization writes. Objects implementing
 * IQuarorioSerializationObserver get Before/After callbacks around each pass. When reading, marked
 * properties are gathered into PropertyItem entries sharing one PropertyContext and sorted by
 * DeserializationOrder when any order is nonzero.
 */
using System;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using QUARORIO.BasicTools.Caches;
using QUARORIO.Tools.Attributes;


namespace QUARORIO.Tools.XML
{
  /// <summary>
  /// Putting this attribute on a class is what makes IsTypeSerializable true for it. NodeName
  /// overrides the element name, and HideClassTypeName drops the "type" attribute. Without that
  /// attribute GetClassObject returns null, so such objects can only be refilled in place, not
  /// created.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class QUARORIOXmlSerializableAttribute : QUARORIOAttribute
  {
    /// <summary>
    /// Kept non-null: the constructor and the setter both map null to "", so callers only compare
    /// it with "".
    /// </summary>
    private string _name = "";

    public QUARORIOXmlSerializableAttribute()
      : this("")
    {
    }

    /// <summary>
    /// A null nodeName leaves the default "", so the type's own name is used later.
    /// </summary>
    public QUARORIOXmlSerializableAttribute(string nodeName)
    {
      if (nodeName == null)
      {
        return;
      }
      _name = nodeName;
    }

    public string NodeName
    {
      get
      {
        return _name;
      }
      set
      {
        if (value == null)
        {
          _name = "";
          return;
        }
        _name = value;
      }
    }

    /// <summary>
    /// Read by GetXmlElement, which writes the "type" attribute only when this is false.
    /// </summary>
    public bool HideClassTypeName
    {
      get;
      set;
    }

    public static QUARORIOXmlSerializableAttribute GetQUARORIOXmlSerializableForObject(object value)
    {
      if (value == null)
      {
        return null;
      }
      return GetQUARORIOXmlSerializableForType(value.GetType());
    }

    /// <summary>
    /// Returns null both when the base lookup finds nothing and when what it finds is not this
    /// attribute class, so callers can treat any non-null result as "marked".
    /// </summary>
    public static QUARORIOXmlSerializableAttribute GetQUARORIOXmlSerializableForType(Type t)
    {
      QUARORIOAttribute attr = QUARORIOAttribute.GetQUARORIOAttributeForType(t, typeof(QUARORIOXmlSerializableAttribute));
      if (attr == null)
      {                                  
        return null;
      }
      if (!(attr is QUARORIOXmlSerializableAttribute))
      {                          
        return null;
      }
      return (QUARORIOXmlSerializableAttribute)attr;
    }

    public static bool IsObjectSerializable(object value)
    {
      QUARORIOXmlSerializableAttribute attr = GetQUARORIOXmlSerializableForObject(value);

      if (attr == null)
      {                                     
        return false;
      }
      return true;
    }

    public static bool IsTypeSerializable(Type t)
    {
      QUARORIOXmlSerializableAttribute attr = GetQUARORIOXmlSerializableForType(t);

      if (attr == null)
      {                                       
        return false;
      }
      return true;
    }

    public static string GetNodeNameForObject(object value)
    {
      if (value == null)
      {
        return "";
      }
      return GetNodeNameForType(value.GetType());
    }

    /// <summary>
    /// Resolution order is a non-empty NodeName on the class attribute, then the short type name.
    /// For example, class Foo marked [QUARORIOXmlSerializable("Bar")] gives "Bar", while Foo marked
    /// without an argument, or not marked, gives "Foo".
    /// </summary>
    public static string GetNodeNameForType(Type t)
    {
      if (t == null)
      {
        return "";
      }

      string nodeName = "";
      if (t.Name != null)
      {
        nodeName = t.Name;
      }

      QUARORIOXmlSerializableAttribute attr = GetQUARORIOXmlSerializableForType(t);

      if (attr == null)
      {                                      
        return nodeName;
      }
      if (attr.NodeName == null)
      {                                      
        return nodeName;
      }
      if (attr.NodeName == "")
      {                                       
        return nodeName;
      }
      return attr.NodeName;
    }

    /// <summary>
    /// Returns "" whenever GetXmlElement yields null. That happens for a null or unmarked value, or
    /// when no marked property produced a node.
    /// </summary>
    public static string GetXML(object value)
    {
      XmlDocument doc = new XmlDocument();

      if (doc == null)
      {
        return "";
      }

      XmlElement docRoot = GetXmlElement(value, doc, null);
      if (docRoot == null)
      {
        return "";
      }
      doc.AppendChild(docRoot);

      if (doc.OuterXml == null)
      {
        return "";
      }
      return doc.OuterXml;
    }

    /// <summary>
    /// Returns false for null or empty input. XmlResolver is set to null so that loading resolves
    /// no external resources. Malformed XML makes LoadXml throw, and the exception is not caught
    /// here.
    /// </summary>
    public static bool FillObject(string sourceXML, object sourceObject)
    {
      if (sourceXML == null || sourceObject == null)
      {                                 
        return false;
      }
      if (sourceXML == "")
      {                         
        return false;
      }

      XmlDocument doc = new XmlDocument();
      if (doc == null)
      {                        
        return false;
      }
      doc.XmlResolver = null;
      doc.LoadXml(sourceXML);
      XmlElement root = doc.DocumentElement;

      return FillObject(root, sourceObject);
    }

    /// <summary>
    /// Fills an instance that already exists, so no "type" attribute is needed: the type comes from
    /// sourceObject, which must not be null because GetType is called on it directly. The given
    /// node is the element whose children are matched to properties.
    /// </summary>
    public static bool FillObject(XmlNode root, object sourceObject)
    {
      Type t = sourceObject.GetType();
      if (t == null)
      {
        return false;
      }
      if (!IsClass(t))
      {
        return false;
      }
      QUARORIONotSerializableAttribute.GuardNonserializeableType(t);

      if (!FillClassObject(root, sourceObject, t))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Recursive core of serialization. A non-empty elementName replaces the computed node name;
    /// nested class-valued properties pass their property node name this way. Collection entries
    /// and interface values pass an empty string, so they keep their own type's name. Returns null
    /// when nothing was serialized.
    /// </summary>
    protected static XmlElement GetXmlElement(object value, XmlDocument doc, string elementName)
    {
      if (value == null || doc == null)
      {                                           
        return null;
      }

      QUARORIOXmlSerializableAttribute classAttr = GetQUARORIOXmlSerializableForObject(value);
      if (classAttr == null)
      {                                                  
        // An unmarked class is handed to GuardNonserializeableType before the method gives up on
        // it.
        QUARORIONotSerializableAttribute.GuardNonserializeableType(value.GetType());
        return null;
      }

      string nodeName = GetNodeNameForObject(value);
      if (nodeName == "")
      {                                                         
        return null;
      }

      if (!String.IsNullOrEmpty(elementName))
      {
        nodeName = elementName;
      }

      // BeforeSerialization runs before the remaining checks. AfterSerialization runs only when an
      // element with members is returned, so an object that produces nothing gets only the Before
      // call.
      if (value is IQuarorioSerializationObserver)
      {
        (value as IQuarorioSerializationObserver).BeforeSerialization();
      }

      Type t = value.GetType();
      if (t == null)
      {                                                          
        return null;
      }
      if (!IsClass(t))
      {                                     
        return null;
      }

      if (String.IsNullOrEmpty(t.Name))
      {
        return null;
      }

      if (String.IsNullOrEmpty(t.Namespace))
      {
        return null;
      }

      // This "Namespace.Name" string carries no assembly name, and GetClassObject later passes it
      // to Type.GetType. Types without a namespace are rejected above, so they never serialize.
      string type = t.Namespace + "." + t.Name;

      bool addedAtLeastOneDataMemeber = false;

      XmlElement self = doc.CreateElement(nodeName);
      if (self == null)
      {
        return null;
      }
      if (!classAttr.HideClassTypeName)
      {
        self.SetAttribute("type", type);
      }


      PropertyInfo[] info = t.GetProperties();
      if (info == null)
      {                                          
        return null;
      }

      int infoCount = info.Length;
      // A type with no public properties returns an empty element at once. This skips both the
      // at-least-one-member rule and AfterSerialization.
      if (infoCount <= 0)
      {                                     
        return self;
      }                 


      for (int ic = 0; ic < infoCount; ic++)
      {
        PropertyInfo i = info[ic];
        if (i == null)
        {                                                
          return null;
        }

        object[] attrs = null;
        // Only readable properties are inspected. A property counts only when exactly one
        // QUARORIOXmlSerializePropertyAttribute is found on it.
        if (i.CanRead)
        {
          attrs = ReflectionCache.GetCustomAttributes(i, typeof(QUARORIOXmlSerializePropertyAttribute), true);
        }

        QUARORIOXmlSerializePropertyAttribute propAttr = null;
        int attrLength = 0;
        if (attrs != null)                      
          attrLength = attrs.Length;

        if (attrLength == 1)
        {
          propAttr = (QUARORIOXmlSerializePropertyAttribute)(attrs[0]);
        }

        // Dispatch on the value. A null value becomes an empty element. A class value is written
        // as either a collection of entries or a nested object. An interface-typed value is
        // written using its runtime type. Anything else is treated as a simple value and turned
        // into text.
        if (propAttr != null)
        {

          List<XmlNode> subNodes = new List<XmlNode>();

          // get the value
          object propertyValue = i.GetValue(value, null);

          // get the type
          Type vt = i.PropertyType;
          if (vt == null)
          {
            return null;
          }

          if (i.Name == null)
          {
            return null;
          }
          if (i.Name == "")
          {
            return null;
          }

          string propertyNodeName = propAttr.GetNodeNameForType(vt);

          if (propertyNodeName == "")
          {
            propertyNodeName = i.Name;
          }

          string nodePath = propAttr.NodePath;





          // create new node
          if (propertyValue == null)
          {
            // A null value still yields an empty element, so the member counts as added. On
            // reading, an element with empty text is skipped unless IsSubXML is set or the
            // declared type satisfies IsString.
            XmlNode subNode = doc.CreateElement(propertyNodeName);
            subNodes.Add(subNode);

          }
          else if (IsClass(vt))
          {
            // Each serializable entry becomes its own element named after the entry's type and is
            // not wrapped in a property element. Entries whose type is not marked are skipped
            // silently.
            if (propertyValue is System.Collections.IEnumerable)
            {
              foreach (object entry in (System.Collections.IEnumerable)propertyValue)
              {
                vt = entry.GetType();
                if (IsTypeSerializable(vt))
                {
                  XmlNode subNode = GetXmlElement(entry, doc, string.Empty);
                  if (subNode != null)
                  {
                    subNodes.Add(subNode);
                  }
                }
              }
            }
            else if (IsTypeSerializable(vt))
            {
              XmlNode subNode = GetXmlElement(propertyValue, doc, propertyNodeName);
              if (subNode != null)
              {
                subNodes.Add(subNode);
              }
            }

          }

          else if (vt.IsInterface)
          {
            vt = propertyValue.GetType();

            if (IsTypeSerializable(vt))
            {
              XmlNode subNode = GetXmlElement(propertyValue, doc, string.Empty);
              if (subNode != null)
              {
                subNodes.Add(subNode);
              }
            }
          }
          else
          {
            XmlNode subNode = null;

            // A plain value becomes an element with text from GetPropertyString, e.g. double 1.5
            // gives "1.5" and true gives "true". With IsSubXML the string is parsed into a
            // fragment instead, so it must be well-formed XML and lands in the parent without a
            // wrapper named after the property.
            if (!propAttr.IsSubXML)
            {
              subNode = doc.CreateElement(propertyNodeName);
              if (subNode != null)
              {
                if (propAttr.Convert)
                {
                  XmlTool.WriteXmlNodeAttribute(subNode, string.Empty, "Convert", "true");
                }
                subNode.InnerText = QUARORIOXmlSerializePropertyAttribute.GetPropertyString(propertyValue, vt);
              }
            }
            else
            {
              subNode = doc.CreateDocumentFragment();
              subNode.InnerXml = QUARORIOXmlSerializePropertyAttribute.GetPropertyString(propertyValue, vt);
            }

            subNodes.Add(subNode);
          }


          // only add if there is any sub node
          if (subNodes.Count > 0)
          {
            addedAtLeastOneDataMemeber = true;

            // With no NodePath the nodes go straight under this element. Otherwise
            // XmlTool.CreateXmlNode is called once per node to get the container along that path.
            if (nodePath == "")
            {
              // append it right away to the parent
              foreach (XmlNode subNode in subNodes)
              {
                self.AppendChild(subNode);
              }
            }
            else
            {
              // create a path
              foreach (XmlNode subNode in subNodes)
              {
                XmlNode subNode2 = XmlTool.CreateXmlNode(self, nodePath);
                if (subNode2 == null)
                {
                  return null;
                }
                subNode2.AppendChild(subNode);
              }
            }
          }
          propertyValue = null;
          vt = null;
          subNodes.Clear();

          propertyNodeName = "";

        }
        i = null;
        attrs = null;
        propAttr = null;
        attrLength = 0;
      }

      // Returning null makes the parent omit this object entirely. At the top level, GetXML then
      // returns "".
      if (!addedAtLeastOneDataMemeber)
      {                           
        return null;
      }

      if (value is IQuarorioSerializationObserver)
      {
        (value as IQuarorioSerializationObserver).AfterSerialization();
      }

      return self;
    }


    /// <summary>
    /// Builds a new object from the node's "type" attribute and returns null on any missing step.
    /// The class must be marked, and it needs a public constructor whose parameter types exactly
    /// match the runtime types of objectParams. With no arguments that means a parameterless
    /// constructor. Every objectParams entry must be non-null because GetType is called on each.
    /// </summary>
    protected static object GetClassObject(XmlNode root, params object[] objectParams)
    {
      if (root == null)
      {
        return null;
      }

      XmlNode type = root.SelectSingleNode("@type");
      if (type == null)
      {                                             
        return null;
      }
      if (type.InnerText == null)
      {                                   
        return null;
      }
      if (type.InnerText == "")
      {                                   
        return null;
      }

      Type t = Type.GetType(type.InnerText);
      if (t == null)
      {                                         
        return null;
      }
      if (!IsClass(t))
      {                              
        return null;
      }

      QUARORIONotSerializableAttribute.GuardNonserializeableType(t);
      if (!IsTypeSerializable(t))
      {
        return null;
      }

      // create args
      int paramsLength = 0;
      if (objectParams != null)
      {
        paramsLength = objectParams.Length;
      }

      Type[] paramTypes = new Type[paramsLength];
      for (int i = 0; i < paramsLength; i++)
      {
        paramTypes[i] = objectParams[i].GetType();
      }

      ConstructorInfo constructor = t.GetConstructor(paramTypes);
      if (constructor == null) return null;

      object retObj = constructor.Invoke(objectParams);
      if (retObj == null)
      {                                      
        return null;
      }

      if (!FillClassObject(root, retObj, t))
      {
        return null;
      }

      return retObj;
    }

    /// <summary>
    /// Fills retObj from the children of root. It stops at the first property that fails, which
    /// leaves the object partly filled and skips AfterDeserialization. A null root, for example
    /// from a missing node, returns false.
    /// </summary>
    protected static bool FillClassObject(XmlNode root, object retObj, Type t)
    {
      if (root == null || retObj == null || t == null)
      {                                               
        return false;
      }

      PropertyContext baseContext = new PropertyContext(root, t, retObj);
      PropertyInfo[] info = ReflectionCache.GetProperties(t);
      if (info == null)
      {                                          
        return false;
      }

      if (retObj is IQuarorioSerializationObserver)
      {
        (retObj as IQuarorioSerializationObserver).BeforeDeserialization();
      }

      List<PropertyItem> items = new List<PropertyItem>(info.Length);

      // Example: orders 0, 5 and -2 sort to -2, 0, 5, so properties left at 0 fall between
      // negative and positive ones. When all orders are 0, declaration order from the property
      // list is kept because no sort runs.
      bool needsSort = false; // if no sort needed do not sort

      // get the QUARORIOXmlSerializePropertyAttribute for each property
      foreach (PropertyInfo i in info)
      {
        if (i == null)
        {
          return false;
        }

        QUARORIOXmlSerializePropertyAttribute propAttr = null;
        object[] attrs = null;
        if (i.CanRead)
        {
          attrs = ReflectionCache.GetCustomAttributes(i, typeof(QUARORIOXmlSerializePropertyAttribute), true);
        }

        int attrLength = 0;
        if (attrs != null) attrLength = attrs.Length;

        if (attrLength == 1)
        {
          propAttr = (QUARORIOXmlSerializePropertyAttribute)(attrs[0]);
        }

        if (propAttr != null)
        {
          if (propAttr.DeserializationOrder != 0)
            needsSort = true;

          items.Add(new PropertyItem(baseContext, i, propAttr));
        }
      }

      // List.Sort is not stable, so properties that share an order value may be processed in any
      // order relative to each other.
      if (needsSort)
      {
        items.Sort();
      }

      foreach (PropertyItem item in items)
      {
        // Every item carries the same baseContext, so all properties read from the same element
        // and write to the same instance.
        bool ok = DeserializeProperty(item.Property, item.PropertyAttribute, item.Context.Root, item.Context.InstanceType, item.Context.Instance);

        if (!ok)
          return false;
      }

      if (retObj is IQuarorioSerializationObserver)
      {
        (retObj as IQuarorioSerializationObserver).AfterDeserialization();
      }

      return true;
    }



    /// <summary>
    /// GetValue is read only for interface, abstract or class types, where the current value
    /// decides between creating a new object and filling the existing one. For interface or
    /// abstract types with a value, the runtime type replaces the declared one for the node-name
    /// lookup and the class handling.
    /// </summary>
    private static bool DeserializeProperty(PropertyInfo prop, QUARORIOXmlSerializePropertyAttribute propAttr, XmlNode root, Type instanceType, object instance)
    {
      Type propType = prop.PropertyType;

      bool isSubXML = propAttr.IsSubXML;
      bool isOptional = propAttr.IsOptional;

      object instanceValue = null;
      // GetValue is expensive so call it only when needed
      if (propType.IsInterface || propType.IsAbstract || IsClass(propType))
      {
        // get the value - is required to check if the instance must be created or not.

        instanceValue = prop.GetValue(instance, null);
      }

      // Object has already an instance - fill it
      if (propType.IsInterface || propType.IsAbstract)
      {
        if (instanceValue != null)
        {
          propType = instanceValue.GetType();
        }
      }



      // An existing collection is refilled entry by entry, each from the node found by that
      // entry's runtime type. Entries are never added or removed. A failed entry stops everything
      // unless the property is optional.
      if (instanceValue != null && IsClass(propType) && instanceValue is System.Collections.IEnumerable)
      {
        // enumeration over a collection of instances is required
        foreach (object enObj in (System.Collections.IEnumerable)instanceValue)
        {
          Type enumObjType = enObj.GetType();
          XmlNode enumNode = GetNodeForPropertyType(root, enumObjType, propAttr, prop.Name);
          if (!FillClassObject(enumNode, enObj, enumObjType))
          {
            if (!isOptional)
            {
              return false;
            }
          }
        }
      }
      else
      {
        // Name can't be null. If null the node cannot be found.
        if (String.IsNullOrEmpty(prop.Name))
        {
          return false;
        }

        // get the XML node; it is null if the node does not exist
        XmlNode propNode = GetNodeForPropertyType(root, propType, propAttr, prop.Name);

        string propertyString = string.Empty;
        string propertyXml = string.Empty;

        if (propNode != null)
        {
          propertyString = propNode.InnerText;
          if (isSubXML)
          {
            propertyXml = propNode.OuterXml;
          }
        }

        // A missing node yields empty text. So a missing int property, for example, falls through
        // and reports success even if it is not optional. For class properties InnerText joins all
        // descendant text, so a nested element whose members all have empty text is also skipped.
        if (propertyString != "" || isSubXML || (propertyString == "" && IsString(propType)))
        {
          if (IsClass(propType))
          {
            if (!IsTypeSerializable(propType))
            {
              return false;
            }

            // With no current value a setter is required; without one, nothing is set and the
            // property still succeeds. A created object of the wrong type is discarded and treated
            // as a failure.
            if (instanceValue == null)
            {
              if (prop.CanWrite)
              {
                object propValue = GetClassObject(propNode);
                if (propValue != null && !propType.IsInstanceOfType(propValue))
                {
                  propValue = null;
                }
                if (propValue == null)
                {
                  if (!isOptional)
                  {
                    return false;
                  }
                }
                else
                {
                  prop.SetValue(instance, propValue, null);
                }
              }
            }
            else  // an instance already exists, so fill it
            {
              // The existing object is refilled in place through its runtime type. The setter runs
              // again only when ForceSetterCallForUnchangedReference asks for it.
              if (!FillClassObject(propNode, instanceValue, instanceValue.GetType()) && !isOptional)
              {
                return false;
              }

              if (propAttr.ForceSetterCallForUnchangedReference && prop.CanWrite)
                prop.SetValue(instance, instanceValue, null);
            }

          }
          else // is simple type
          {
            if (prop.CanWrite)
            {
              object propValue = null;
              // Sub-XML passes OuterXml, including the property's own tag, rather than its text. A
              // value that fails to parse comes back null and fails the property unless it is
              // optional.
              if (isSubXML && (propertyXml != ""))
              {
                propValue = QUARORIOXmlSerializePropertyAttribute.GetPropertyObject(propertyXml, propType);

              }
              else
              {
                propValue = QUARORIOXmlSerializePropertyAttribute.GetPropertyObject(propertyString, propType);
              }

              if (propValue == null)
              {
                if (!isOptional)
                {
                  return false;
                }
              }
              else
              {
                prop.SetValue(instance, propValue, null);
              }

            }
          }
        }
      }

      return true;
    }


    /// <summary>
    /// The lookup path is NodePath and the node name joined with "|". For example, NodePath "Net"
    /// on an int property Port with no NodeName gives "Net|Port", because an unmarked type has no
    /// class node name and the property name fills in.
    /// </summary>
    private static XmlNode GetNodeForPropertyType(XmlNode root, Type propType, QUARORIOXmlSerializePropertyAttribute propAttr, string propName)
    {
      string nodeName = propAttr.GetNodeNameForType(propType);
      if (nodeName == "")
      {
        nodeName = propName;
      }

      string nodePath = propAttr.NodePath;

      if (nodePath != "")
      {
        nodePath = nodePath + "|" + nodeName;
      }
      else
      {
        nodePath = nodeName;
      }

      return XmlTool.GetXmlNode(root, nodePath);
    }

    /// <summary>
    /// Holds the element, type and instance shared by every PropertyItem built in one
    /// FillClassObject call.
    /// </summary>
    public class PropertyContext
    {
      public readonly XmlNode Root;
      public readonly Type InstanceType;
      public readonly object Instance;

      public PropertyContext(XmlNode root, Type instanceType, object instance)
      {
        Root = root;
        InstanceType = instanceType;
        Instance = instance;
      }
    }

    public class PropertyItem : IComparable<PropertyItem>
    {
      public readonly PropertyInfo Property;
      public readonly QUARORIOXmlSerializePropertyAttribute PropertyAttribute;
      public readonly PropertyContext Context;

      public PropertyItem(PropertyContext context, PropertyInfo prop, QUARORIOXmlSerializePropertyAttribute propAttr)
      {
        Property = prop;
        PropertyAttribute = propAttr;
        Context = context;
      }

      /// <summary>
      /// Orders items ascending by DeserializationOrder, with null sorting first. For example,
      /// orders 3 and 10 give -7, so the item with order 3 is deserialized first.
      /// </summary>
      public int CompareTo(PropertyItem other)
      {
        if (other == null)
        {
          return 1;
        }
        return PropertyAttribute.DeserializationOrder - other.PropertyAttribute.DeserializationOrder;
      }
    }
  }
}
