/*
 * Declares a metadata layer for editing object properties. A provider returns type labels and
 * property descriptors for an object. For each descriptor it also returns accessors for allowed
 * values, descriptions, dynamic read-only state, defaults, and minimum, maximum and step values.
 * Descriptors carry display, grouping, converter, editor and refresh attributes beside plain get
 * and set. Builders receive a default provider and return a provider, and instance providers list
 * instances of a type by name.
 */
using System;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;


namespace QUARORIO.Tools.Attributes
{
  /// <summary>
  /// Each Has flag pairs with a Get method that takes the target instance, so answers can differ
  /// between objects of the same type.
  /// </summary>
  public interface IPropertyRelatedAccessors
  {
    bool HasAllowedValueList{get;}
    QUARORIOPropertyItemCollection GetAllowedValueList(object instance);
    bool HasShortDescription{get;}
    string GetShortDescription(object instance);
    bool HasDynamicReadOnly{get;}
    bool GetDynamicReadOnly(object instance);
    bool HasInactivePropertyCheckedValue{get;}
    bool GetInactivePropertyCheckedValue(object instance);
    void SetInactivePropertyCheckedValue(object instance, bool value);

    bool HasDefaultValue { get; }
    string GetDefaultValue(object instance);

    /// <summary>
    /// Limits and step come back as strings, not in the property's own type, so callers convert
    /// them before comparing.
    /// </summary>
    bool HasMinimumValue { get; }
    string GetMinimumValue(object instance);
    bool HasMaximumValue { get; }
    string GetMaximumValue(object instance);
    bool HasIncrementStep { get; }
    string GetIncrementStep(object instance);
  }

  [Serializable]
  public delegate void PropertyChangedEvent(object sender, EventArgs e);
  [Serializable]
  public delegate QUARORIOPropertyItemCollection PropertySourceDelegate(object target, PropertyInfo property);

  public interface IBasicPropertyInfo 
  {
    string Name{get;}
    System.Type PropertyType{get;}
    
    bool HasReferenceType{get;}
    bool HasArrayType{get;}
    bool CanRead{get;}
    bool CanWrite{get;}
    
    QUARORIODisplayAttribute Display{get;}
    QUARORIOEnumGroupAttribute Group{get;}
    TypeConverterAttribute Converter{get;}

    RefreshPropertiesAttribute RefreshProperties{get;}
    EditorAttribute Editor{get;}
    Attribute[] AllAttributes{get;}
    
    object GetValue(object instance);
    void SetValue(object instance, object value);
    /// <summary>
    /// The overload with an index array serves indexed properties, matching the index argument of
    /// PropertyInfo.SetValue.
    /// </summary>
    void SetValue(object instance, object value, object[] index);
  }

  public interface IBasicTypeInfo
  {
    string GetStaticLabel(object instance);
    string GetDynamicLabel(object instance);
  }

  public interface IPropertyProvider
  {
    IBasicTypeInfo GetTypeInfoFor(object obj);
    IList<IBasicPropertyInfo> GetPropertyInfoFor(object obj);
    bool IsPropertyExist (object obj, string propertyName);

    IPropertyRelatedAccessors GetRelatedAccessors(object obj, IBasicPropertyInfo propInfo);
  }

  public interface IPropertyProviderBuilder
  {
    IPropertyProvider GetPropertyProvider(IPropertyProvider defaultProvider);
  }

  public interface IPropertyInstanceProvider
  {
    Type InstanceType{get;}
    List<object> GetPropertyInstances(string name);
    object GetDefaultPropertyInstance();
  }
}
