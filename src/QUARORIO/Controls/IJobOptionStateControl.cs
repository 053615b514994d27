using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace QUARORIO.Controls
{
  /// <summary>
  /// Contract for the panel that lists job options with their selected and unselected colours.
  /// </summary>
  public interface IJobOptionStateControl
  {
    #region Properties

    //collect job option descriptions
    Collection<IJobStateDescription> JobDescription { get; }

    #region Layout Settings

    //Whole area customization
    Int32 Width { get; set; }
    /// <summary>
    /// Width and Height size the whole option area.
    /// </summary>
    Int32 Height { get; set; }

    //Click states customization
    Color SelectedState { get; set; }
    Color UnselectedState { get; set; }

    #endregion

    #endregion
  }
}
