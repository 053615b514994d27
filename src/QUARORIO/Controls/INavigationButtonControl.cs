using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;

using QUARORIO.Controls;

namespace QUARORIO.Controls
{
  #region INavigationButtonControl implementation

  #region Interface declarations for XML serialization

  /// <summary>
  /// Contract for one navigation button; it has separate fonts, colours and gradients for the up,
  /// active and mouse-over states.
  /// </summary>
  public interface INavigationButtonControl
  {
    //Properties
    bool IsActive { get; set; }				        //Flags, if this button is the actibe one
    int Width { get; set; }					        //Width of the control 
    int Height { get; set; }				        //Height 
    int Top { get; set; }					        //Distance from the top of the panel where the controls are added
    int Left { get; set; }					        //Distance from the left of the panel where the controls are added
    Bitmap Picture { get; set; }			        //Bitmap to show. The relative position to the button can be changed.	
    Point PictureLocation { get; set; }		        //With respect to the upper left corner of the button
    /// <summary>
    /// Declared but marked unused, so setting it has no stated effect.
    /// </summary>
    QuarorioControlConstants.Centering PictureCentering { get; set; }	        //With respect to the button. Not in use yet.
    string ButtonText { get; set; }			        //Text to show. The relative position to the button can be changed.
    /// <summary>
    /// Marked unused; the state fonts below carry the drawn styles.
    /// </summary>
    Font TextFont { get; set; }				        //Font to use; text is bold. Not in use yet.
    Font TextUpFont { get; set; }			        //Font to use when the mouse-up event occurs. 
    Font TextActiveFont { get; set; }		        //Font to use when the control is active.
    Font TextOverFont { get; set; }			        //Font to use when the mouse-over event occurs.
    /// <summary>
    /// Marked unused, like TextFont.
    /// </summary>
    Color TextColor { get; set; }						//Backcolor for some of the state-specific backcolors. Not in use yet. 
    Color TextUpColor { get; set; }					//Color to use when the mouse-up event occurs.
    Color TextActiveColor { get; set; }				//Color to use when the control is active.
    Color TextOverColor { get; set; }					//Color to use when the mouse-over event occurs.
    Point TextLocation { get; set; }		        //With respect to the upper left corner of the button.
    QuarorioControlConstants.Centering TextCentering { get; set; }		//With respect to the top left corner of the button. Not in use yet.
    string Tooltip { get; set; }			        //Text for the tooltip
    /// <summary>
    /// The control shown when this button is clicked.
    /// </summary>
    System.Windows.Forms.UserControl Content { get; set; }				//The control to show when this control is clicked
    /// <summary>
    /// Getter only; the button owns this tooltip and Tooltip sets its text.
    /// </summary>
    System.Windows.Forms.ToolTip TooltipControl { get; }				//The tooltip to show when mouse-over event occurs
    Color EdgeColorTop { get; set; }				    //Color for the upper border of the control
    Color EdgeColorBottom { get; set; }					//Color for the lower border of the control
    /// <summary>
    /// Each state has a First and Second colour pair; First is the upper or left end of the
    /// gradient.
    /// </summary>
    Color OpacityColorUpFirst { get; set; }			    //Upper or left color of the mouse-up opacity color rectangle
    Color OpacityColorUpSecond { get; set; }			//Lower or right color
    Color OpacityColorActiveFirst { get; set; }		    //Upper or left color of the active opacity color rectangle
    Color OpacityColorActiveSecond { get; set; }		//Lower or right color
    Color OpacityColorOverFirst { get; set; }			//Upper or left color of the mouse-over opacity color rectangle
    Color OpacityColorOverSecond { get; set; }		    //Lower or right color
    /// <summary>
    /// A fraction from 0 (no rectangle) to 1 (full width); for example 0.5 fills half.
    /// </summary>
    double OpacityWidth { get; set; }				    //Width of the opacity color rectangle; between 0 (none) and 1(full)
    int ShadowWidth { get; set; }					    //Width of hthe shadow in pixels
    Color ShadowOpacColor { get; set; }					//Color of the shadow
    /// <summary>
    /// Inverse meaning: true fills the upper right corner with the bar's back colour, false shows
    /// the shadow there.
    /// </summary>
    bool ShadowUpperRightFill { get; set; }				//Flag, controlling if the backcolor of the navigation bar is used
    //to fill the upper right corner or if the shadow should be shown there.
    //It is the INVERSE Flag!
  }

  #endregion

  #endregion
}
