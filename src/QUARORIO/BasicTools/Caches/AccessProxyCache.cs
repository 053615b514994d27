/*
 * Declares a proxy that sets property values, with an optional index, and a holder reporting the
 * proxy's target type, assembly, type name, instance and any creation failure.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;


namespace QUARORIO.BasicTools.Caches
{
  public interface IAccessProxy
  {
    bool SetValue(PropertyInfo prop, object obj, object value, object[] index);
  }

  public interface IProxyHolder
  {
    Type TargetType{ get; }
    Assembly ProxyAssembly{ get; }
    string ProxyTypeName{ get; }
    IAccessProxy ProxyInstance{ get; }
    Exception CreationFailureCausedBy{ get; }
    bool HasValidProxy{ get; }
  }
}
