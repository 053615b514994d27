using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;

using QUARORIO.Controls;

namespace QUARORIO.Controls
{
  #region INavigationBarControl implementation

  #region Interface declarations for XML serialization

  /// <summary>
  /// Contract for the navigation bar holding the toolbars; properties are in pixels unless they are
  /// colours.
  /// </summary>
  public interface INavigationBarControl
  {
    //Properties
    Int32 Width { get; set; }								//Width of the navigation bar
    Int32 Height { get; set; }								//Height
    Int32 Left { get; set; }								//Distance to the left edge of the screen
    Int32 Top { get; set; }									//Distance to the top edge of the screen
    Int32 DistanceTop { get; set; }							//Distance from the upper edge of the panel to the first button
    Int32 DistanceMiddle { get; set; }						//Distance from a button to the next one
    Color BackColor { get; set; }							//Backcolor of the panel
    /// <summary>
    /// Keep this apart from the toolbars' current width, because it is the value restored when a
    /// resize is dropped.
    /// </summary>
    Int32 ToolbarWidth { get; set; }						//The INITAL width of the toolbars when the menu is closed.
    //This width is saved here, the Parent control of the navigation bar 
    //can resize the navigation bar (e.g. change the width of the toolbar), 
    //but sometimes the resizing should be abandoned and the default size
    //ahs to be restored.

    //Methods
    void SetToolbars();
  }

  #endregion

  #endregion
}
