/*
 * Declares an enumerable, disposable collection of TxtRecordItem entries that are added by string
 * or byte value, removed by key, and read by key or by index.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace QUARORIO.CP.Zeroconfig.Interfaces
{
  public interface ITxtRecord : System.Collections.IEnumerable, System.IDisposable
  {
    void Add(string key, string value);

    void Add(string key, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] byte[] value);

    void Add(TxtRecordItem item);

    void Remove(string key);

    TxtRecordItem GetItemAt(int index);

    ITxtRecord BaseRecord { get; }

    TxtRecordItem this[string key]
    {
      get;
    }

    int Count
    {
      get;
    }
  }
}
