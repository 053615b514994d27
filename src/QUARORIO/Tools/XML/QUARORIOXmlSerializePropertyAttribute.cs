using System;
using System.Globalization;
using System.Xml;

using QUARORIO.Tools.Attributes;

namespace QUARORIO.Tools.XML
{
  /// <summary>
  /// Marks a property for XML; NodePath places it under intermediate nodes, NodeName overrides the
  /// element name.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class QUARORIOXmlSerializePropertyAttribute : QUARORIOAttribute
  {

    private string _path = "";
    private string _name = "";
    private bool _subXML;
    private bool _optional;
    private bool _convert;

    public QUARORIOXmlSerializePropertyAttribute()
      : this("")
    {

    }
    public QUARORIOXmlSerializePropertyAttribute(string nodePath)
    {
      if (nodePath == null) return;
      _path = nodePath;
    }

    public string NodePath
    {
      get { return _path; }
      set
      {
        if (value == null)
        {
          _path = "";
          return;
        }
        _path = value;
      }
    }

    public string NodeName
    {
      get { return _name; }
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

    // Allows writing of real xml-tags in xml file.
    // if true, the string representation of value is transformed to a xml-object. The object must consist of valid xml-text
    public bool IsSubXML
    {
      get { return _subXML; }
      set { _subXML = value; }
    }

    // If false, deserialization fails when the value of the property cannot be read.
    // If IsOptional == true such a property is left unchanged.
    public bool IsOptional
    {
      get { return _optional; }
      set { _optional = value; }
    }

    // If true, while deserializing, the setter of a property that contains a reference class will be called even if the reference has not changed.
    // The setter is not called when no XML for the property is present.
    public bool ForceSetterCallForUnchangedReference { set; get; }

    // Properties will be sorted during deserialization by their priority if the priority is not 0
    public Int32 DeserializationOrder { set; get; }

    // If Convert == true, the node is marked with a Convert attribute.
    public bool Convert
    {
      get { return _convert; }
      set { _convert = value; }
    }

    public Boolean IsObjectSerializable(Object value)
    {
      if (null == value)
        return false;
      return this.IsTypeSerializable(value.GetType());
    }

    public Boolean IsTypeSerializable(Type t)
    {
      if (null == t)
        return false;

      // Non-class types always count as serializable; classes need the class marker.
      return false == IsClass(t) || QUARORIOXmlSerializableAttribute.IsTypeSerializable(t);
    }

    public String GetNodeNameForObject(Object value)
    {
      if ("" != _name)
        return _name;

      if (value == null)
        return "";
      return GetNodeNameForType(value.GetType());
    }

    /// <summary>
    /// An explicit NodeName wins; otherwise only the class marker's name is used, and "" lets
    /// callers fall back to the property name.
    /// </summary>
    public String GetNodeNameForType(Type t)
    {
      if ("" != _name)
        return _name;

      if (t == null)
        return "";

      QUARORIOXmlSerializableAttribute attr = QUARORIOXmlSerializableAttribute.GetQUARORIOXmlSerializableForType(t);
      if (attr == null) return "";
      if (attr.NodeName == null) return "";
      return attr.NodeName;
    }

    /// <summary>
    /// Returns "" for class types, unlisted types and conversion failures, so these write as an
    /// empty element.
    /// </summary>
    public static string GetPropertyString(object value, Type t)
    {
      if (value == null || t == null)
      {
        return "";
      }

      if (IsClass(t))
      {// not allowed and will not be called since somebody must have messed up the internal logics
        return "";
      }

      try
      {
        if (t.IsEnum)
        {
          // enums are written as their names
          return value.ToString();
        }

        if (t.Equals(typeof(Double)) || t.Equals(typeof(double))) return XmlConvert.ToString((Double)value);
        if (t.Equals(typeof(Single)) || t.Equals(typeof(float))) return XmlConvert.ToString((Single)value);
        if (t.Equals(typeof(string))) return (string)value;
        // Guids are written in upper case; Guid parsing on reading accepts either case.
        if (t.Equals(typeof(Guid))) return value.ToString().ToUpper();
        if (t.Equals(typeof(Boolean)) || t.Equals(typeof(bool)))
        {
          bool tBool = (bool)value;

          if (tBool)
            return "true";

          return "false";
        }
        // The round-trip "o" pattern keeps seconds, fractions and the kind, so a value reads back
        // unchanged, e.g. 13:45:30.5 returns as 13:45:30.5.
        if (t.Equals(typeof(DateTime))) return ((DateTime)value).ToString("o", DateTimeFormatInfo.InvariantInfo); // "o" round-trip pattern, InvariantInfo - compatible across locales
        if (t.Equals(typeof(Int32)) || t.Equals(typeof(Byte)) || t.Equals(typeof(Int64)) || t.Equals(typeof(UInt32)) || t.Equals(typeof(UInt64)) || t.Equals(typeof(SByte)) || t.Equals(typeof(Int16)) || t.Equals(typeof(UInt16)) || t.Equals(typeof(int)) || t.Equals(typeof(uint)) || t.Equals(typeof(long)) || t.Equals(typeof(ulong)) || t.Equals(typeof(byte)) || t.Equals(typeof(sbyte))) return value.ToString();

      }
      // if there is a FormatException the value couldn't parse, so we ignore it
      // also ArgumentException should not be occur
      catch (FormatException)
      {
        // ignore the field
      }
      catch (ArgumentException)
      {
        // ignore the field
      }
      return "";   // not handled
    }
    /// <summary>
    /// Returns null for unlisted types and parse failures; the caller then fails the read unless
    /// the property is optional.
    /// </summary>
    public static object GetPropertyObject(string text, Type t)
    {
      if (text == null || t == null)
      {
        return null;
      }

      if (IsClass(t))
      {// not allowed and will not be called since somebody must have messed up the internal logics
        return null;
      }

      try
      {
        if (t.IsEnum)
        {
          // Parsing is case-sensitive and matches names as written by ToString; numeric text also
          // parses into the enum.
          return Enum.Parse(t, text); // read as string value
        }

        if (t.Equals(typeof(Double)) || t.Equals(typeof(double))) return XmlConvert.ToDouble(text);
        // Read as double then narrowed to float, matching how floats are written.
        if (t.Equals(typeof(Single)))
          return (Single)XmlConvert.ToDouble(text);
        if (t.Equals(typeof(string))) return text;
        if (t.Equals(typeof(Guid))) return new Guid(text);
        if (t.Equals(typeof(Boolean)) || t.Equals(typeof(bool)))
        {
          // Only "true" in any case or "1" gives true; any other text, including garbage, gives
          // false rather than a failure.
          if ((text.ToLower() == "true") || (text == "1"))
            return true;

          return false;
        }
        if (t.Equals(typeof(DateTime)))
        {
          // "o" round-trip pattern (and the older "g" short pattern), InvariantInfo - compatible across locales
          DateTime result;
          if (!DateTime.TryParse(text, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.RoundtripKind, out result))
          {
            System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", "QUARORIOXmlSerializePropertyAttribute", "GetPropertyObject", "Wrong DateTime string in Xml"));
            return null;
          }
          return result;
        }



        // XmlConvert throws OverflowException for out-of-range values such as 300 for a byte; that
        // exception is not caught here.
        if (t.Equals(typeof(Int32)) || t.Equals(typeof(int))) return XmlConvert.ToInt32(text);
        if (t.Equals(typeof(UInt32)) || t.Equals(typeof(uint))) return XmlConvert.ToUInt32(text);
        if (t.Equals(typeof(Int64)) || t.Equals(typeof(long))) return XmlConvert.ToInt64(text);
        if (t.Equals(typeof(UInt64)) || t.Equals(typeof(ulong))) return XmlConvert.ToUInt64(text);
        if (t.Equals(typeof(Byte)) || t.Equals(typeof(byte))) return XmlConvert.ToByte(text);
        if (t.Equals(typeof(SByte)) || t.Equals(typeof(sbyte))) return XmlConvert.ToSByte(text);
        if (t.Equals(typeof(Int16))) return XmlConvert.ToInt16(text);
        if (t.Equals(typeof(UInt16))) return XmlConvert.ToUInt16(text);

      }
      // if there is a FormatException the value couldn't parse, so we ignore it
      // also ArgumentException should not be occur
      catch (FormatException)
      {
        // ignore the field
      }
      catch (ArgumentException)
      {
        // ignore the field
      }
      // default return null
      return null;   // not handled
    }

  }

}
