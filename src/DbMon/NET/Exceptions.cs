/*
 * Declares the callback that receives a process id and its debug output text.
 */
using System;
using System.Runtime.InteropServices;

namespace DbMon.NET
{
  [Serializable]
  [ComVisible(false)]
  public delegate void OnOutputDebugStringHandler (int pid, string text);
}
