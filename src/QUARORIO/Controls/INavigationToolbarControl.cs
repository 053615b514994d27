using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;

using QUARORIO.Controls;

namespace QUARORIO.Controls
{
  #region INavigationToolbarControl implementation

  #region Interface declarations for XML serialization

  /// <summary>
  /// Contract for a titled toolbar inside the navigation bar; each colour and font comes as an
  /// active and an idle pair.
  /// </summary>
  public interface INavigationToolbarControl
  {
    //Properties
    bool IsActive { get; set; }								//Flag, tells if the toolbar is active or not
    int Width { get; set; }									//Width of the control
    int Height { get; set; }								//Height
    int Top { get; set; }									//Distance from the top of the panel where the controls are added
    int Left { get; set; }									//Distance from the left of the panel where the controls are added
    Color BackActiveColor { get; set; }						//Backcolor of the toolbar when it is active
    Color BackIdleColor { get; set; }						//Backcolor of the toolbar when it is inactive
    /// <summary>
    /// The four ButtonList margins frame the area where SetButtons lays out the buttons.
    /// </summary>
    int ButtonListTop { get; set; }							//Distance from the upper border of the toolbar to the add the buttons under
    int ButtonListBottom { get; set; }						//Distance from the lower border of the toolbar to add the buttons under
    int ButtonListLeft { get; set; }						//Distance between the left border of the panel and the left border of the buttons
    int ButtonListRight { get; set; }						//Distance between the right border of the panel and the right border of the buttons
    /// <summary>
    /// When true, the buttons share one width and/or height.
    /// </summary>
    bool StickButtons { get; set; }							//Flag, tells if the buttons have all the same width and/or height or if they are independent.
    int ShadowWidth { get; set; }							//Width of the shadow to draw on the lower border	
    /// <summary>
    /// When true, a frame drawn in the active or idle frame colour is added around the buttons.
    /// </summary>
    bool OuterFrame { get; set; }						    //Flag, to set automatic addition of a frame around the buttons
    Color OuterFrameActiveColor { get; set; }				//The color ot the frame when the toolbar is active
    Color OuterFrameIdleColor { get; set; }					//The color ot the frame when the toolbar is inactive
    string Title { get; set; }								//The title to add to the toolbar; special appearance
    Font TitleActiveFont { get; set; }						//The font to use for the title text when th etoolbar is active
    Font TitleIdleFont { get; set; }						//The font to use for the title text when th etoolbar is inactive
    Color TitleActiveColor { get; set; }					//The color to use for the title text when th etoolbar is active
    Color TitleIdleColor { get; set; }						//The color to use for the title text when th etoolbar is inactive
    /// <summary>
    /// Measured from the toolbar's upper border.
    /// </summary>
    int TitleDistTop { get; set; }							//Distance between the upper border of the toolbar and the title.

    //Methods
    void SetButtons();										//Public method, to rearange the buttons according to their propeties.
  }

  #endregion

  #endregion
}
