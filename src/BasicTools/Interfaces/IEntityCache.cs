/*
 * Declares a generic cache keyed by Guid with add, lookup, removal and a NextRound step.
 */
using System;
using System.Runtime.InteropServices;

namespace BasicTools.Interfaces
{
  [ComVisible(false)]
  public interface IEntityCache<T>
  {
    T Get(Guid id);

    void Add(Guid id, T item);

    void Remove(Guid id);

    void NextRound();
  }
}
