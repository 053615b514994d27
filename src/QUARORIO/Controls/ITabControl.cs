/*
 * Contract for a tab control: pages are added either from a title plus a content control or as a
 * ready QuarorioTabPage, the selection is read or set by index or by page, and the Selected event
 * reports the page and its index.
 */
namespace QUARORIO.Controls
{
  public interface ITabControl
  {
    /// <summary>
    /// Raised through QuarorioTabControlEventHandler, which hands over both the page and its index.
    /// </summary>
    event QuarorioTabControlEventHandler Selected;

    int SelectedIndex { get; set; }

    ITabPage SelectedTab { get; set; }

    #region Appearance Settings

    System.Drawing.Color BorderColor { get; set; }

    System.Drawing.Color BorderDisabledColor { get; set; }

    System.Drawing.Color HeaderColor { get; set; }

    System.Drawing.Color HeaderSelectedColor { get; set; }

    System.Drawing.Color HeaderDisabledColor { get; set; }

    System.Drawing.Color HeaderTextColor { get; set; }

    System.Drawing.Font HeaderTextFont { get; set; }

    System.Drawing.Color HeaderDisabledTextColor { get; set; }

    System.Drawing.Color BackColor { get; set; }

    /// <summary>
    /// Left and right arrow images, each paired with a variant for the disabled state.
    /// </summary>
    System.Drawing.Image GoLeftImage { get; set; }

    System.Drawing.Image GoLeftImageDisabled { get; set; }

    System.Drawing.Image GoRightImage { get; set; }

    System.Drawing.Image GoRightImageDisabled { get; set; }

    #endregion

    #region Size Settings

    int HeaderItemHeight { get; set; }

    #endregion

    void AddNewTab(string title, System.Windows.Forms.Control contentControl);

    void AddNewTab(QuarorioTabPage page);
  }
}
