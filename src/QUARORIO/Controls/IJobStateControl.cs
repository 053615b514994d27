using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace QUARORIO.Controls
{
  /// <summary>
  /// Contract for the panel that shows a job log next to its option states.
  /// </summary>
  public interface IJobStateControl
  {
    #region Properties

    //attach log 
    String LogInformation { get; set; }

    //collect job option descriptions
    Collection<IJobStateDescription> JobOptionDescription { get; }

    #region Layout Settings

    //Area where a controller can +/- his size - here we place the log and job option state area
    Int32 JobStateAreaWidth { get; set; }
    /// <summary>
    /// Width of the divider beside the resizable job state area.
    /// </summary>
    Int32 JobStateAreaDelimiterWidth { get; set; }

    //Title font
    String LabelFont { get; set; }

    //Click states customization
    Color UnselectedColor { get; set; }
    /// <summary>
    /// Pairs with UnselectedColor to mark clicked and unclicked entries.
    /// </summary>
    Color SelectedColor { get; set; }

    //Log Setttings
    Font LogFont { get; set; }
    /// <summary>
    /// LogFont and LogColor style the text shown from LogInformation.
    /// </summary>
    Color LogColor { get; set; }
    #endregion

    #endregion
  }
}
