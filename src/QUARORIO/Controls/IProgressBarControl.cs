/*
 * Contract for a progress bar whose range and current position are doubles (Minimum, Maximum,
 * Value), plus its border and block colors.
 */
using System.Drawing;

namespace QUARORIO.Controls
{
  public interface IProgressBarControl
  {
    #region Interface: QUARORIO.Controls.IProgressBarControl

    double Minimum { get; set; }
    double Maximum { get; set; }
    double Value { get; set; }
    Color BorderColor { get; set; }
    Color BlocksColor { get; set; }

    #endregion
  }
}
