/*
 * Callback signature taking a window handle and an int parameter, returning bool.
 */
using System;

namespace BasicTools
{
  public delegate bool EnumWindowsCallBack(IntPtr hWnd, int lParam);
}
