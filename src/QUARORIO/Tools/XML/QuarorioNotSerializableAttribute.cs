/*
 * Marks a class as not to be serialized. GuardNonserializeableType throws an ApplicationException
 * naming the type when ReflectionCache reports this attribute on it, with inherit passed as true.
 */
using System;
using QUARORIO.BasicTools.Caches;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Tools.XML
{
  [AttributeUsage(AttributeTargets.Class)]
  public class QUARORIONotSerializableAttribute : QUARORIOAttribute
  {
    public static void GuardNonserializeableType(Type t)
    {
      object[] attr = ReflectionCache.GetCustomAttributes(t, typeof(QUARORIONotSerializableAttribute), true);
      if ((attr != null) && (attr.Length > 0))
      {
        throw new ApplicationException(String.Format("Serialization of type {0} is not supported", t.ToString()));
      }
    }
  }
}
