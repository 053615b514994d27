using System;
using System.Reflection;

namespace QUARORIO.Tools.Attributes
{
    /// <summary>
    /// Infrastructure class providing type specific information.
    /// </summary>
    class BasicTypeInfoReflection : IBasicTypeInfo
    {
        /// <summary>
        /// Type this info is for.
        /// </summary>
        private readonly Type _type;
        /// <summary>
        /// Method for the dynamic label.
        /// </summary>
        private readonly MethodInfo _label;
        /// <summary>
        /// Attribute to create a label, also if none is needed as the EditorLabeGroup would get a sensible label then this is still used to determine if a sensible key is available.
        /// </summary>
        private readonly QUARORIOLabelAttribute _labelAttribute;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type the info is for.</param>
        public BasicTypeInfoReflection(Type type)
        {
            _type = type;
            // The label attribute is looked up once per instance; when it is absent, _label stays
            // null and no reflection on the label source is done.
            _labelAttribute = (QUARORIOLabelAttribute)QUARORIOAttribute.GetQUARORIOAttributeForType(type, typeof(QUARORIOLabelAttribute));
            if (_labelAttribute != null)    // only look for properties if it has the label attribute
            {
                // The label source must be a member returning string; if no match is found, _label
                // stays null and GetDynamicLabel yields an empty string.
                _label = AccessorTools.ReflectSignatur(type, _labelAttribute.ParentLabelSource, typeof(string));
            }
        }

        /// <summary>
        /// Retrieves the static label.
        /// </summary>
        /// <param name="instance">Not needed in this implementation</param>
        /// <returns>None null string value, empty if no value is provided.</returns>
        public string GetStaticLabel(object instance)
        {
            // The instance is ignored; the label depends only on the type given to the
            // constructor.
            return QUARORIOLabelAttribute.GetLabelForType(_type);
        }

        /// <summary>
        /// Retrieves the dynamic label based an on object instance.
        /// </summary>
        /// <param name="instance">object giving scope to the method</param>
        /// <returns>None null string value, empty if no value is provided.</returns>
        public string GetDynamicLabel(object instance)
        {
            // A null result, including when no label method was found, is turned into an empty
            // string so callers never see null.
            return AccessorTools.InvokeSignatur1(instance, _label) ?? String.Empty;
        }
    }
}
