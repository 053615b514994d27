using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using QUARORIO.Controls;
using QUARORIO.Tools.ControlUtilties;
using ProductPalette = global::CPTools.ProductInfo.Boundaries.ProductPalette;
using ProductColors = QUARORIO.CPTypes.ProductInfo.ProductColors;
using System;

namespace QUARORIO.CP.GUIElements
{
public class GUIElementTabPage : QUARORIOTabPage
{
  private Panel mToolsPanel = null;
  private Padding mMargin = new Padding(18, 15, 18, 12);
  private Padding mToolbarMargin = new Padding(18, 6, 28, 6);
  private QUARORIOToggleImageBtn mCollapseExpandBtn;
  private bool mPaintBorder = true;
  private Pen mBorderPen = new Pen(ProductPalette.Current.GetColor(ProductColors.PTB08));
  private UserControl mToolBar;

  public GUIElementTabPage( IMainTab elem )
  {
    InitializeComponent();

    // With no element or view, the page shows only the tools panel, and the toolbar event is never
    // subscribed.
    if( elem == null || elem.UserControl == null ) return;

    SetToolBar( elem.ToolBar );
    elem.ToolBarChanged += OnToolBarChanged;

    // The view starts below the tools panel, so its bottom edge is added to the top margin. With
    // the designer values (top 0, height 39) the top margin becomes 15 + 39 = 54.
    mMargin.Top += mToolsPanel.Top + mToolsPanel.Height;
    elem.UserControl.Location = new System.Drawing.Point( Left + mMargin.Left, Top + mMargin.Top );
    elem.UserControl.Size = new Size( Width - (mMargin.Left + mMargin.Right), Height - (mMargin.Top + mMargin.Bottom) );
    elem.UserControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    // The handle is made at this size, before the view is added: Mono takes the view's anchor
    // distances again when the handle is made, and OnSizeChanged would make it at the page's
    // final size (page shown before the main window has a handle), so the view never grew.
    CreateHandle();
    Controls.Add( elem.UserControl );
  }

  public bool PaintBorder
  {
    get { return mPaintBorder; }
    set
    {
      mPaintBorder = value;
      Invalidate();
    }
  }

  public bool CollapseExpandBtnActive
  {
    get { return mCollapseExpandBtn.Active; }
    set { mCollapseExpandBtn.Active = value; }
  }

  protected override void Dispose( bool disposing )
  {
    if( disposing )
    {
      mBorderPen.Dispose();
    }
    base.Dispose( disposing );
  }

  private void GUIElementTabPage_Paint( object sender, System.Windows.Forms.PaintEventArgs e )
  {
    if( ! mPaintBorder ) return;

    // The inner rectangle sits one pixel outside the view on every side; the second one is one
    // pixel further out, giving a two-pixel border that never overlaps the view.
    int x = Left + mMargin.Left - 1;
    int y = Top + mMargin.Top - 1;
    int width = Width - (mMargin.Left + mMargin.Right) + 1;
    int height = Height - (mMargin.Top + mMargin.Bottom) + 1;

    e.Graphics.DrawRectangle( mBorderPen, x - 1, y - 1, width + 2, height + 2 );
    e.Graphics.DrawRectangle( mBorderPen, x, y, width, height );
  }

  protected override void OnSizeChanged( EventArgs e )
  {
    // Since this is an overriden method it is called when the Handle is created
    // as a result all statements within that call are made prior to initializing
    // the Main Window (System.Windows.Base.Window) which results in several requests
    // for a window handle to be created.  The result is a crash once we get
    // to WindowsFormsIntegrationHost.Host() which does not find a top level
    // parent handle
    IntPtr handle = this.Handle;
    // Reading Handle forces the window handle to exist, and the base call is queued until the
    // message loop runs, so size handlers see a fully created window.
    this.BeginInvoke( new MethodInvoker( () =>
    {
      base.OnSizeChanged( e );
    } ) );
  }

  private void SetToolBar( UserControl toolbar )
  {
    // Layout is suspended so the old toolbar's removal and the new one's placement cause one
    // layout pass.
    mToolsPanel.SuspendLayout();
    if( mToolBar != null )
      mToolsPanel.Controls.Remove( mToolBar );

    // A null toolbar only removes the current one, and mToolBar keeps the removed reference.
    if( toolbar != null )
    {
      mToolBar = toolbar;
      mToolBar.Location = new Point( mToolsPanel.Left + mToolbarMargin.Left, mToolsPanel.Top + mToolbarMargin.Top );
      mToolBar.Size = new Size( mToolsPanel.Width - (mToolbarMargin.Left + mToolbarMargin.Right), mToolsPanel.Height - (mToolbarMargin.Top + mToolbarMargin.Bottom) );
      mToolBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      QATools.Namer.ApplyTo( mToolBar );

      mToolsPanel.Controls.Add( mToolBar );
    }
    mToolsPanel.ResumeLayout( true );
  }


  private void OnToolBarChanged( object sender, EventArgs e )
  {
    // Only senders that implement IMainTab can provide a toolbar; other senders are ignored.
    if( (sender as IMainTab) == null ) return;
    SetToolBar( (sender as IMainTab).ToolBar );
  }


  #region Component Designer generated code
  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
      this.mToolsPanel = new System.Windows.Forms.Panel();
      this.mCollapseExpandBtn = new QUARORIO.Controls.QUARORIOToggleImageBtn();
      this.mToolsPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // mToolsPanel
      // 
      this.mToolsPanel.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.PTB09);
      this.mToolsPanel.Controls.Add(this.mCollapseExpandBtn);
      this.mToolsPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.mToolsPanel.Location = new System.Drawing.Point(0, 0);
      this.mToolsPanel.Name = "mToolsPanel";
      this.mToolsPanel.Size = new System.Drawing.Size(150, 39);
      this.mToolsPanel.TabIndex = 4;
      // 
      // mCollapseExpandBtn
      // 
      this.mCollapseExpandBtn.Active = true;
      this.mCollapseExpandBtn.ActiveImage = global::QUARORIO.CP.Properties.Resources.info_collapse;
      this.mCollapseExpandBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.mCollapseExpandBtn.BackColor = System.Drawing.Color.Transparent;
      this.mCollapseExpandBtn.InactiveImage = global::QUARORIO.CP.Properties.Resources.info_expand;
      this.mCollapseExpandBtn.Location = new System.Drawing.Point(130, 7);
      this.mCollapseExpandBtn.Name = "mCollapseExpandBtn";
      this.mCollapseExpandBtn.Size = new System.Drawing.Size(20, 39);
      this.mCollapseExpandBtn.TabIndex = 0;
      this.mCollapseExpandBtn.TabStop = false;
      this.mCollapseExpandBtn.Click += new System.EventHandler(this.OnCollapseExpandDetails);
      this.mCollapseExpandBtn.DoubleClick += new System.EventHandler(this.OnCollapseExpandDetails);
      // 
      // GUIElementTabPage
      // 
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.mToolsPanel);
      this.Font = new System.Drawing.Font("Verdana", 8.25F);
      this.Name = "GUIElementTabPage";
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.GUIElementTabPage_Paint);
      this.mToolsPanel.ResumeLayout(false);
      this.ResumeLayout(false);

  }
  #endregion

  private void OnCollapseExpandDetails(object sender, EventArgs e)
    {
        // Click and DoubleClick both call this handler, so the button's current Active state is
        // passed on each time.
        AppForm.Controling.ShowHideDetails(mCollapseExpandBtn.Active);
    }
}
}
