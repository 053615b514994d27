/*
 * Contract for one tab page: a title paired with the control that holds its content.
 */
using System.Windows.Forms;

namespace QUARORIO.Controls
{
  public interface ITabPage
  {
    #region Interface: QUARORIO.Controls.ITabPage

    Control ContentControl { get; set; }

    string Title { get; set; }

    #endregion
  }
}
