/*
 * Declares the tab control event delegate, which passes the tab page and its index, and a two-way
 * cursor direction enum.
 */
using System.Windows.Forms;

using QUARORIO.Controls;

namespace QUARORIO.Controls
{
  public delegate void QuarorioTabControlEventHandler(object sender, QuarorioTabPage tab, int index);

  enum CursorMovementDirection
  {
    LeftToRight = 0,
    RightToLeft = 1
  }
}
