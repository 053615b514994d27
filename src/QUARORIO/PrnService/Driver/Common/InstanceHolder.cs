/*
 * Keeps at most one disposable instance and hands it out as long as it matches the requested type.
 * When the holder is empty or holds another type, a new instance is created through Activator.
 * RealeaseInstance disposes the instance and empties the holder.
 */
namespace QUARORIO.PrnService.Driver.Common {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.ExceptionServices;
  using System.Runtime.InteropServices.ComTypes;
  using QUARORIO.PrnService.Driver.Common;
    
    
  public class InstanceHolder<TInstance>
    where TInstance : class, IDisposable
  {
      
    private TInstance _instance;
      
    public InstanceHolder()
    {
      _instance = default(TInstance);
    }
    
    public TInstance GetInstance(Type requestedType)
    {
      // IsInstanceOfType returns false for null, so evaluating both sides with | cannot throw on
      // an empty holder.
      if ((_instance == null) | (!requestedType.IsInstanceOfType(_instance))) {
        object newInstance = System.Activator.CreateInstance(requestedType);
        _instance = ((TInstance)(newInstance));
      }
      return _instance;
    }
    
    public TInstance GetInstance(Type requestedType, params object[] args)
    {
      // The arguments are used only on creation; if the holder already has that type, it returns
      // the instance unchanged.
      if ((_instance == null) | (!requestedType.IsInstanceOfType(_instance))) {
        object newInstance = System.Activator.CreateInstance(requestedType, args);
        _instance = ((TInstance)(newInstance));
      }
      return _instance;
    }
    
    public void RealeaseInstance()
    {
      if (_instance != null) {
        IDisposable managed = ((IDisposable)(_instance));
        if (managed != null) {
          managed.Dispose();
        }
        _instance = default(TInstance);
      }
    }
  }
}
