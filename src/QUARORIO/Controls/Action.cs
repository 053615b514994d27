/*
 * Lists the actions None, Trim, Home and End; None is zero, so it is the default value.
 */
using System;
using System.Windows.Forms;

using QUARORIO.Controls;

namespace QUARORIO.Controls
{
  enum Action
  {
    None = 0,
    Trim = 1,
    Home = 2,
    End = 3
  }
}
