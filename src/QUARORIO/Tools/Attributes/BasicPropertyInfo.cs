using System;
using System.ComponentModel;

namespace QUARORIO.Tools.Attributes
{
    /// <summary>
    /// Basic property information about one property: what the property provider found out about
    /// it is set here, reading and writing values is left to the derived class.
    /// </summary>
    public abstract class BasicPropertyInfo : IBasicPropertyInfo
    {
        public string Name { get; set; }

        public Type PropertyType { get; set; }

        public bool HasReferenceType { get; set; }

        public bool HasArrayType { get; set; }

        public bool CanRead { get; set; }

        public bool CanWrite { get; set; }

        public QUARORIODisplayAttribute Display { get; set; }

        public QUARORIOEnumGroupAttribute Group { get; set; }

        public TypeConverterAttribute Converter { get; set; }

        public RefreshPropertiesAttribute RefreshProperties { get; set; }

        public EditorAttribute Editor { get; set; }

        public abstract Attribute[] AllAttributes { get; }

        public abstract object GetValue(object instance);

        public abstract void SetValue(object instance, object value);

        public abstract void SetValue(object instance, object value, object[] index);
    }
}
