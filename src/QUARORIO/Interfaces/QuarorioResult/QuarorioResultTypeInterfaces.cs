/*
 * Declares the parts of a result: a category name, a comparable type with a user message, an
 * optional integer detail, and arguments that format a user message from a format string.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Interfaces.QuarorioResult
{
  [ComVisible(false)]
  public interface IQuarorioResultCategory
  {
    string Category { get; }
  }

  [ComVisible(false)]
  public interface IQuarorioResultType : IComparable
  {
    string UserMessage { get; }
    string Type { get; }
  }

  public interface IQuarorioDetailedResultType : IQuarorioResultType, IComparable
  {
    Int32 Detail { get; }
  }

  [ComVisible(false)]
  public interface IQuarorioResultArgs
  {
    object ResultArgs { get; }
    string FormatUserMessage(string formatString);
  }
}
