using System.Windows.Forms;
using System.Drawing;
using QUARORIO.CP.GUIElements;
using ProductPalette = global::CPTools.ProductInfo.Boundaries.ProductPalette;
using ProductColors = QUARORIO.CPTypes.ProductInfo.ProductColors;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Controls;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.CP.GUIElements
{
public class GUIWorking : UserControl, IMainTab
{
  public virtual event System.EventHandler<System.EventArgs> ToolBarChanged;

  private const string GUI_WORKING_STR = "GUIWorking";

  protected UserControl mTabPage = null;
  public UserControl TabPage
  {
    get { return mTabPage; }
    set { mTabPage = value; }
  }

  protected UserControl mToolBar = null;
  public UserControl ToolBar
  {
    get { return mToolBar; }
  }

  /// <summary> 
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.Container components = null;

  public GUIWorking()
  {
    //
    // Required for Windows Form Designer support
    //
    InitializeComponent();
  }

  public UserControl UserControl
  {
    // The view is this control, so hosts place the control itself.
    get { return this; }
  }

  protected override void Dispose( bool disposing )
  {
    if( disposing )
    {
      // This view owns its toolbar and tab page and disposes them with itself; the checks let an
      // already disposed one, or the tab page that is disposing this view as its child, be skipped.
      if( mToolBar != null && ! mToolBar.IsDisposed ) mToolBar.Dispose();
      if( mTabPage != null && ! mTabPage.IsDisposed && ! mTabPage.Disposing ) mTabPage.Dispose();

      if( components != null )
        components.Dispose();
    }
    base.Dispose( disposing );
  }

  /// <summary>
  /// Calling this more than once is harmless, because Dispose runs only while the control is still
  /// undisposed.
  /// </summary>
  public virtual void CleanUp()
  {
    if( ! this.IsDisposed )
      this.Dispose();
  }

  #region Component Designer generated code
  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
      this.SuspendLayout();
      // 
      // GUIWorking
      // 
      this.BackColor = System.Drawing.Color.White;
      this.Name = GUI_WORKING_STR;
      this.ResumeLayout(false);

  }
  #endregion

  #region IMainTab members

  public virtual void Activate()
  {
  }

  #endregion
}
}
