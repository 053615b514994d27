/*
 * Holds the name and type constants of one method signature: SetValue returns bool and takes a
 * PropertyInfo "prop", an object "obj", an object "value" and an object array "index". Keeping
 * them here lets callers build or match that signature from one place.
 */
using System;
using System.Reflection;
using QUARORIO;
using QUARORIO.BasicTools;
using QUARORIO.BasicTools.Caches;
using System.CodeDom;

namespace QUARORIO.BasicTools.Caches
{
    #region CodedomAccessProxy
    internal static class CodedomIAccessProxy
    {
        #region Constants
        public const string MethodName      = "SetValue";
        public const string Par1PropertyName = "prop";
        public const string Par2ObjectName  = "obj";
        public const string Par3ValueName   = "value";
        public const string Par4IndexName   = "index";
        #endregion

        /// <summary>
        /// Each type below pairs with the name constant in the same position.
        /// </summary>
        public static readonly Type ReturnType = typeof(bool);
        public static readonly Type Par1PropertyType = typeof(PropertyInfo);
        public static readonly Type Par2ObjectType = typeof(object);
        public static readonly Type Par3ValueType = typeof(object);
        public static readonly Type Par4IndexType = typeof(object[]);
    }
    #endregion
}
