using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QUARORIO.Interfaces.QuarorioResult
{
  /// <summary>
  /// This is the basic interface for the QUARORIO Result Statement concept. It is implemented by the 
  /// QuarorioBasicResult class and serves as the interface type of all collected results.
  /// </summary>
  [ComVisible(false)]
  public interface IQuarorioResult : IComparable<IQuarorioResult>, IEquatable<IQuarorioResult>
  {
    string UserMessage { get;set;}

    IQuarorioResultCategory ResultCategory { get; }

    IQuarorioResultType Type { get; }

    /// <summary>
    /// Results nest, so a single result can head a whole tree of results.
    /// </summary>
    IList<IQuarorioResult> NestedResults { get; }

    bool Succeeded { get; }

    bool IsTrace { get; }

    bool IsWarning { get; }

    bool IsError { get; }
    
    IQuarorioResultArgs Result { get; set; }
  }

  [ComVisible(false)]
  public interface IQuarorioContextResult : IQuarorioResult
  {
    Object Context { get; set; }
  }
}
