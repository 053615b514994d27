/*
 * Lists the measure actions of the wizard set in CaliWizard, one row per action, in a grid that
 * paints its own header and rows and carries its own vertical scroll bar. Assigning MeasureActions
 * rebuilds the columns from the wizard's PreLinNeeded mode and profile type, fills a row per
 * action with its error values, colors each value against the current thresholds and scrolls to
 * the last row. A separate bar, either a VScrollBar or an ActionGridViewScrollBar as
 * UseActionGridScrollBar chooses, sits at child control index 2 and moves
 * FirstDisplayedScrollingRowIndex. Row selection and SelectedMeasureAction are kept in step both
 * ways, and each change is raised through OnSelectedMeasureActionChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.States;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.Dialogs.CaliWizard
{
  /// <summary>
  /// Turns off the built-in scroll bars and painting and lays out rows at a fixed 20 pixels under a
  /// 22 pixel header, so every height and scroll calculation below relies on those two numbers.
  /// </summary>
  public class ActionGridView : DataGridView, IActionGrid
  {
    #region Members
    /// <summary>
    /// ICaliWizard Property - [CLSCompliant(false)]
    /// </summary>
    private ICaliWizard _caliWizard;
    /// <summary>
    /// Collection<IMeasureAction> Property - [CLSCompliant(false)]
    /// </summary>
    Collection<IMeasureAction> _measureActions;
    /// <summary>
    /// IMeasureAction Property - [CLSCompliant(false)]
    /// </summary>
    IMeasureAction _selectedMeasureAction;
    /// <summary>
    /// Set when SetScrollBar builds a VScrollBar and null whenever the other kind is built or no
    /// bar is needed, so at most one of the two bar fields is non-null.
    /// </summary>
    VScrollBar _verticalScrollBar;
    /// <summary>
    /// The ActionGridViewScrollBar counterpart of _verticalScrollBar, built only while
    /// _useActionGridScrollBar is true.
    /// </summary>
    ActionGridViewScrollBar _actionGridScrollBar;
    /// <summary>
    /// Read only when SetScrollBar builds a new bar and when the wheel or selection handlers cast
    /// Controls[2], so it should be set before rows are added or the cast type will not match the
    /// bar in place.
    /// </summary>
    bool _useActionGridScrollBar;
    /// <summary>
    /// True while the mouse is over the VScrollBar or a button is held on the
    /// ActionGridViewScrollBar; this class only writes it and exposes it through ScrollBarSelected.
    /// </summary>
    bool _scrollBarSelected;
    int _scrollPosition;
    /// <summary>
    /// While true, SelectionChanged leaves the selected action, the bar position and the event
    /// untouched.
    /// </summary>
    bool _resizing;
    /// <summary>
    /// Used with Invoke so SetScrollBar and SetScrollBarMaxValue can re-run themselves on the
    /// control's UI thread.
    /// </summary>
    delegate void SetScrollBarDelegate();
    delegate void SetScrollBarMaxValueDelegate();
    #endregion

    #region Public
    /// <summary>
    /// ICaliWizard Property
    /// </summary>
    [CLSCompliant(false)]
    public ICaliWizard CaliWizard { get { return _caliWizard; } set { _caliWizard = value; } }

    public bool ScrollBarSelected { get { return _scrollBarSelected; } set { _scrollBarSelected = value; } }
    public bool UseActionGridScrollBar { get { return _useActionGridScrollBar; } set { _useActionGridScrollBar = value; } }
    #endregion Public

    #region Properites
    /// <summary>
    /// IMeasureAction Property
    /// </summary>
    [CLSCompliant(false)]
    public IMeasureAction SelectedMeasureAction
    {
      // Returns the cached field, which SelectionChanged also overwrites when the user picks a
      // row.
      get { return _selectedMeasureAction; }
      set
      {
        _selectedMeasureAction = value;

        // Selecting the matching row raises SelectionChanged, which reads the action back from the
        // selected row and raises the event once, and the next line raises it a second time.
        SetSelectedMeasureActionRow();
        FireOnSelectedMeasureActionChanged();
      }
    }
    /// <summary>
    /// Collection<IMeasureAction> Property
    /// </summary>
    [CLSCompliant(false)]
    public Collection<IMeasureAction> MeasureActions
    {
      get { return _measureActions; }
      set
      {
        // A null collection is accepted: GenerateRows then builds the columns but adds no rows.
        _measureActions = value;
        GenerateRows();
        // Runs after the rows exist so the newly built bar is pushed to its maximum, leaving the
        // newest actions in view.
        SetScrollBarMaxValue();
      }
    }
    #endregion

    #region Public Constructor
    /// <summary>
    /// ActionGridView c'tor.
    /// </summary>
    public ActionGridView()
    {
      // Runs while the handle does not exist yet and before CaliWizard can be assigned, so the
      // first column layout is the one used for a null wizard.
      InitData();
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// InitData method
    /// </summary> 
    private void InitData()
    {
      // The scroll fields are reset after the grid setup, so any bar reference set while the empty
      // collection was assigned is dropped here.
      InitActionGridView();
      _resizing = false;
      _scrollBarSelected = false;
      _verticalScrollBar = null;
      _actionGridScrollBar = null;
    }

    /// <summary>
    /// InitActionGridView method
    /// </summary> 
    private void InitActionGridView()
    {
      // Assigning through the property runs GenerateRows on an empty list, so columns exist from
      // the start; with _caliWizard still null SetColumns builds Iteration, both delta E, both
      // delta L and Result columns.
      MeasureActions = new Collection<IMeasureAction>();
      this.RowHeadersVisible = false;
      this.BorderStyle = BorderStyle.None;
      this.CellBorderStyle = DataGridViewCellBorderStyle.None;
      // The built-in bars are hidden; scrolling is done only through the bar added at Controls[2].
      this.ScrollBars = ScrollBars.None;
      this.AutoSize = false;
      this.AllowUserToAddRows = false;
      this.AllowUserToDeleteRows = false;
      this.AllowUserToOrderColumns = false;
      this.AllowUserToResizeRows = false;
      this.MultiSelect = false;
      this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      // Cells are never edited by the user; all values come from CreateCells.
      this.EditMode = DataGridViewEditMode.EditProgrammatically;
      this.BackgroundColor = QuarorioCaliWizardConstants.ActionGridViewEvenRowsColor;
      this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      // 596 is the sum of the column minimum widths set in SetColumns for the six-column layout
      // (88 + 4 × 100 + 108), and 22 leaves room for the header alone.
      this.MinimumSize = new Size(596, 22);
      this.SetStyle(
          ControlStyles.UserPaint |
          ControlStyles.AllPaintingInWmPaint |
          ControlStyles.DoubleBuffer,
          true);

      // The grid listens to its own event so any handler that raises it with another action also
      // updates the cached selection.
      this.OnSelectedMeasureActionChanged += new System.EventHandler<SelectedMeasureActionChangedEventArgs>(ActionGridView_OnSelectedMeasureActionChanged);
      this.ColumnWidthChanged += new DataGridViewColumnEventHandler(ActionGridView_ColumnWidthChanged);
      this.SelectionChanged += new EventHandler(ActionGridView_SelectionChanged);
      this.CellMouseEnter += new DataGridViewCellEventHandler(ActionGridView_CellMouseEnter);
      this.CellMouseLeave += new DataGridViewCellEventHandler(ActionGridView_CellMouseLeave);
      this.MouseWheel += new MouseEventHandler(ActionGridView_MouseWheel);
      this.SizeChanged += new EventHandler(ActionGridView_SizeChanged);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The base class is not called, so everything shown, including the header, comes from
    /// PaintActionGridView.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      PaintActionGridView(e);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// PaintActionGridView method
    /// </summary>
    /// <param name="e">PaintEventArgs Parameter</param>
    private void PaintActionGridView(PaintEventArgs e)
    {
      // The whole clip area is first filled with the even-row color so areas not covered by a
      // displayed row keep the background color.
      System.Drawing.Brush backgroundBrush = new SolidBrush(QuarorioCaliWizardConstants.ActionGridViewEvenRowsColor);
      Graphics graphics = e.Graphics;
      Rectangle clipingRectangle = e.ClipRectangle;
      int index = 0;
      int columnX = 0;
      // Rows start under the 22 pixel header and step down 20 pixels each, matching the heights
      // set in InitActionGridView and SetCellStyle.
      int rowY = 22;
      graphics.FillRectangle(backgroundBrush, clipingRectangle);

      foreach (DataGridViewColumn column in Columns)
      {
        // Headers are laid left to right by accumulating column widths; each column's header cell
        // must be an ActionGridHeaderCell as installed by SetColumns, or the cast throws.
        Rectangle headerRectangle = new Rectangle(columnX, 0, column.Width, 22);
        ((ActionGridHeaderCell)column.HeaderCell).PaintHeaderCell(graphics, headerRectangle, column.HeaderCell.Value);
        index++;
        columnX += column.Width;
      }

      // Displayed rows are passed their absolute row index; for example, with the view scrolled to
      // row 5 the first painted row gets index 5, the next 6, and so on.
      index = FirstDisplayedScrollingRowIndex;
      foreach (ActionGridRow row in Rows)
      {
        if (row.Displayed)
        {
          Rectangle rowRectangle = new Rectangle(0, rowY, this.Width, 20);
          row.PaintRow(graphics, clipingRectangle, rowRectangle, index, row.State, false, false);
          rowY += 20;
          index++;
        }
      }
      index = 0;
      // The brush is created on every paint and disposed here at the end.
      backgroundBrush.Dispose();
    }

    private void ActionGridView_SizeChanged(object sender, EventArgs e)
    {
      // The bar is rebuilt for the new height because its size and Maximum depend on it, then the
      // whole grid is repainted.
      ResetScrollBar();
      this.Invalidate();
    }
    private void ResetScrollBar()
    {
      SetScrollBar();
      // Keeps the current first visible row so the rebuilt bar starts at the same place; -1 means
      // no row is visible and the bar keeps its default value.
      _scrollPosition = FirstDisplayedScrollingRowIndex;
      if (_verticalScrollBar != null && FirstDisplayedScrollingRowIndex > -1)
      {
        _verticalScrollBar.Value = _scrollPosition;
      }
      else if (_actionGridScrollBar != null && FirstDisplayedScrollingRowIndex > -1)
      {
        _actionGridScrollBar.Value = _scrollPosition;
      }
    }
    private void ActionGridView_MouseWheel(object sender, MouseEventArgs e)
    {
       // One wheel notch is 120 units, so rolling one notch up gives 1 and scrolls up one row, and
       // two notches down give -2 and move the bar down two rows.
       int mouseWheelValue = (e.Delta / 120);
       DecreseScrollBarValue(mouseWheelValue);
    }
    private void DecreseScrollBarValue(int value)
    {
      // Index 2 is the bar this class adds after the grid's own two scroll bar controls, so a
      // count of two or fewer means no custom bar exists.
      if (this.Controls.Count > 2)
      {
        if (_useActionGridScrollBar)
        {
          ActionGridViewScrollBar actionGridScrollBar = this.Controls[2] as ActionGridViewScrollBar;
          actionGridScrollBar.Value-= value;
        }
        else
        {
          VScrollBar verticalScrollbar = this.Controls[2] as VScrollBar;
          int result = verticalScrollbar.Value - value;
          // Values outside Minimum..Maximum are dropped, so a wheel step past either end does
          // nothing instead of moving partly.
          if (result <= verticalScrollbar.Maximum && result >= verticalScrollbar.Minimum)
            verticalScrollbar.Value = result;
        }
      }
    }

    #region Event Delegates

    private void bar_ValueChanged(object sender, EventArgs e)
    {
      // The VScrollBar value is taken as a row index and becomes the first visible row.
      FirstDisplayedScrollingRowIndex = _verticalScrollBar.Value;
      Invalidate();
    }

    private void ActionGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
    {
      SetMouseOverProperty(e, false);
    }

    private void SetMouseOverProperty(DataGridViewCellEventArgs e, bool mouseOver)
    {
      // Header cells report a row index of -1 and are ignored.
      if (e.RowIndex >= 0)
      {
        ActionGridRow row = Rows[e.RowIndex] as ActionGridRow;
        if (mouseOver)
        {
          Point mousePosition = this.PointToClient(Cursor.Position);
          // A strip 18 pixels wide at the right edge, below the header, where the custom bar lies;
          // a row does not get the hover state while the pointer is over it.
          Rectangle rowRectangle = new Rectangle(this.Width - 18, 22, 18, this.Height);
          bool contains = rowRectangle.Contains(mousePosition);
          // Repaints only when the hover state actually changes, so moving between cells of the
          // same row does not repaint.
          if ((row != null) && (!row.MouseOver) && (!contains))
          {
            row.MouseOver = true;
            this.Invalidate();
          }
        }
        else if ((row != null) && (row.MouseOver))
        {
          row.MouseOver = false;
          this.Invalidate();
        }
      }
    }
    private void ActionGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
    {
      SetMouseOverProperty(e, true);
    }

    private void ActionGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
    {
      // The custom bar is repainted when a column width changes.
      if (this.Controls.Count > 2)
      {
        this.Controls[2].Refresh();
      }
    }

    private void ActionGridView_SelectionChanged(object sender, EventArgs e)
    {
      if (!_resizing)
      {
        if (SelectedRows.Count > 0)
        {
          // With MultiSelect off there is at most one selected row, so the first entry is the one
          // the user picked.
          _selectedMeasureAction = ((ActionGridRow)Rows[SelectedRows[0].Index]).MeasureAction;
        }
        else
        {
          _selectedMeasureAction = null;
        }

        // After a selection moves the view, the bar is set to the new first visible row so thumb
        // and content stay aligned; the cast type follows _useActionGridScrollBar.
        if (this.Controls.Count > 2)
        {
          if (FirstDisplayedScrollingRowIndex > -1)
          {
            if (_useActionGridScrollBar)
            {
              ActionGridViewScrollBar actionScrollBar = this.Controls[2] as ActionGridViewScrollBar;
              actionScrollBar.Value = FirstDisplayedScrollingRowIndex;
              actionScrollBar.Refresh();
            }
            else
            {
              VScrollBar verticalScrollBar = this.Controls[2] as VScrollBar;
              verticalScrollBar.Value = FirstDisplayedScrollingRowIndex;
              verticalScrollBar.Refresh();
            }
          }
        }

        // Raised for user and code-driven selection changes alike, including rows selected by
        // RefreshMeasureActions.
        FireOnSelectedMeasureActionChanged();
      }
    }

    private void ActionGridView_OnSelectedMeasureActionChanged(object sender, SelectedMeasureActionChangedEventArgs e)
    {
      // Copies the action carried by the event into the cache.
      _selectedMeasureAction = e.SelectedMeasureAction;
    }
    private void bar_ValueChanged(object sender, ValueChangedEventArgs e)
    {
      // The ActionGridViewScrollBar reports its position through its own event arguments, which
      // are used as the first visible row index.
      FirstDisplayedScrollingRowIndex = e.ScrollPosition;
      Trace.WriteLine(e.ScrollPosition);
      Invalidate();
    }

    /// <summary>
    /// The custom bar counts as selected from mouse down to mouse up, while the VScrollBar counts
    /// as selected from enter to leave.
    /// </summary>
    private void _actionGridScrollBar_MouseUp(object sender, MouseEventArgs e)
    {
      _scrollBarSelected = false;
    }
    private void _actionGridScrollBar_MouseDown(object sender, MouseEventArgs e)
    {
      _scrollBarSelected = true;
    }
    private void _verticalScrollBar_MouseLeave(object sender, EventArgs e)
    {
      _scrollBarSelected = false;
    }
    private void _verticalScrollBar_MouseEnter(object sender, EventArgs e)
    {
      _scrollBarSelected = true;
    }
    #endregion

    public void DeleteRow(int iIndex)
    {
      // An index outside 0..Rows.Count-1 is ignored instead of throwing.
      if ((iIndex >= 0) && (iIndex < Rows.Count))
      {
        Rows.RemoveAt(iIndex);
      }
    }

    private void GenerateRows()
    {
      try
      {
        // Columns are rebuilt first because their set depends on the current wizard state, and the
        // cells made next must match them one to one.
        SetColumns();

        if (_measureActions != null)
        {
          ActionGridRow newRow;
          foreach (IMeasureAction action in _measureActions)
          {
            newRow = new ActionGridRow();
            // Fixed at 20 so the row math in PaintActionGridView and SetScrollBar holds.
            newRow.Height = 20;
            GenerateCellsForRow(newRow, action);
            SetCellStyle(newRow);
            SetCellColors(newRow);
            Rows.Add(newRow);
            // Set after Add so rows have no divider line and stay 20 pixels apart.
            newRow.DividerHeight = 0;
          }

        }
        // Decides from the new row count whether a bar is needed and builds or removes it.
        SetScrollBar();
      }
      catch (Exception ex)
      {
        // The error is traced with the class and method name and then rethrown unchanged.
        Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "GenerateRows", ex.Message));
        throw;
      }
    }

    private void GenerateCellsForRow(ActionGridRow row, IMeasureAction action)
    {
      // Values that are not found stay NaN, so a row can still be built when an action has no
      // error for a column.
      double averageDeltaError = double.NaN;
      double maxDeltaError = double.NaN;
      double averageDeltaLuminance = double.NaN;
      double maxDeltaLuminance = double.NaN;
      double averageDeltaLightness = double.NaN;
      double maxDeltaLightness = double.NaN;

      try
      {
        row.MeasureAction = action;

        // In the pre-linearization loop the row shows only the average and maximum white lightness
        // deltas, matching the two delta L columns SetColumns adds in that mode.
        if (_caliWizard != null && _caliWizard.PreLinNeeded == PreLinType.preLinLoop)
        {
          if (_caliWizard != null && _caliWizard.MeasureStep != null &&  _caliWizard.MeasureStep.Profile != null)
          {
            // A value is read only when its key is both listed in ErrorIDs and present in
            // ErrorValues.
            if (action.MeasureState.ErrorIDs.Contains("CaliWizardAverageLightnessWhiteDeltaErrorKey") &&
               action.MeasureState.ErrorValues.ContainsKey("CaliWizardAverageLightnessWhiteDeltaErrorKey"))
            {
              averageDeltaLightness = action.MeasureState.ErrorValues["CaliWizardAverageLightnessWhiteDeltaErrorKey"];
            }

            if (action.MeasureState.ErrorIDs.Contains("CaliWizardMaxLightnessWhiteDeltaErrorKey") &&
              action.MeasureState.ErrorValues.ContainsKey("CaliWizardMaxLightnessWhiteDeltaErrorKey"))
            {
              maxDeltaLightness = action.MeasureState.ErrorValues["CaliWizardMaxLightnessWhiteDeltaErrorKey"];
            }

            row.CreateCells(this, action.Index, averageDeltaLightness, maxDeltaLightness);
          }
        }
        else if (_caliWizard != null && _caliWizard.MeasureStep != null && _caliWizard.MeasureStep.Profile != null)
        {
          // Outside the loop the average and maximum delta E are read when the action has any
          // error values; a key in ErrorIDs is read from ErrorValues directly.
          if(action.MeasureState!=null && action.MeasureState.ErrorValues.Count>0)
          {
            if( action.MeasureState.ErrorIDs.Contains("CaliWizardAverageDeltaErrorKey"))
            {
              averageDeltaError = action.MeasureState.ErrorValues["CaliWizardAverageDeltaErrorKey"];
            }

            if (action.MeasureState.ErrorIDs.Contains("CaliWizardMaxDeltaErrorKey"))
            {
              maxDeltaError = action.MeasureState.ErrorValues["CaliWizardMaxDeltaErrorKey"];
            }
          }
          // Tracks whether the six-value overload was used, so every other case falls back to the
          // four-value layout below.
          bool cellsCreated = false;
          //Changes For Accuracy
          if (!row.MeasureAction.MeasureStep.IsPreLinStep)
          {
            //Changed for Accuracy
            if (_caliWizard.MeasureStep.Profile.Type == ProfileType.Display || _caliWizard.MeasureStep.Profile.Type == ProfileType.DisplayMultiple)
            {
              if (action.MeasureState != null && action.MeasureState.ErrorValues.Count > 0)
              {
                if (action.MeasureState.ErrorIDs.Contains("CaliWizardAverageLuminanceDeltaErrorKey"))
                {
                  averageDeltaLuminance = action.MeasureState.ErrorValues["CaliWizardAverageLuminanceDeltaErrorKey"];
                }

                if (action.MeasureState.ErrorIDs.Contains("CaliWizardMaxLuminanceDeltaErrorKey"))
                {
                  maxDeltaLuminance = action.MeasureState.ErrorValues["CaliWizardMaxLuminanceDeltaErrorKey"];
                }
              }
              // Display and DisplayMultiple profiles on a step that is not a pre-linearization
              // step add the luminance deltas, matching the extra delta L columns SetColumns adds
              // for the same profile types; both places must change together.
              row.CreateCells(this, action.Index, averageDeltaError, maxDeltaError, averageDeltaLuminance, maxDeltaLuminance);
              cellsCreated = true;
            }
          }
          if (!cellsCreated)
            row.CreateCells(this, action.Index, averageDeltaError, maxDeltaError);
        }

        // Every cell created above is centered, whichever layout was used.
        foreach(DataGridViewCell cell in row.Cells)
        {
          cell.Style.Alignment=DataGridViewContentAlignment.MiddleCenter;
        }
      }
      catch (Exception ex)
      {
        Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "GenerateCellsForRow", ex.Message));
        throw;
      }
    }
    
    private void SetSelectedRow(IMeasureAction action)
    {
      // Rows are matched by reference; with MultiSelect off, selecting the match clears the
      // previous selection.
      if (action != null)
      {
        foreach (ActionGridRow row in Rows)
        {
          if (row.MeasureAction == action)
          {
            row.Selected = true;
          }
        }
      }
      else
      {
        // A null action clears the selection on every row.
        foreach (ActionGridRow row in Rows)
        {
          row.Selected = false;
        }
      }
    }
    private void SetSelectedMeasureActionRow()
    {
      SetSelectedRow(_selectedMeasureAction);
    }

    private void SetScrollBar()
    {
      if (this.InvokeRequired)
      {
        SetScrollBarDelegate setScrollBarDelegate = new SetScrollBarDelegate(SetScrollBar);
        this.Invoke(setScrollBarDelegate);
      }
      else
      {
        // For example, 10 rows with a 22 pixel header need 222 pixels; a grid 150 pixels high
        // needs a bar, one 230 pixels high does not.
        double totalRowHeight = Rows.Count * 20 + ColumnHeadersHeight;
        if (Rows.Count > 0 && this.Height < totalRowHeight)
        {
          // A new bar object is made every time; the Init methods remove whatever bar sat at index
          // 2 before adding it.
          if (_useActionGridScrollBar)
          {
            _actionGridScrollBar = new ActionGridViewScrollBar();
            InitActionGridScrollBar();
            _actionGridScrollBar.Invalidate();
            _verticalScrollBar = null;
          }
          else
          {
            _verticalScrollBar = new VScrollBar();
            InitVerticalScrollBar();
            _verticalScrollBar.Invalidate();
            _actionGridScrollBar = null;
          }
        }
        else
        {
          // When there are no rows or all rows fit, the custom bar is removed and the fields are
          // cleared, so ResetScrollBar and SetScrollBarMaxValue no longer write to it.
          if (this.Controls.Count > 2)
          {
            this.Controls.RemoveAt(2);
          }
          _verticalScrollBar = null;
          _actionGridScrollBar = null;
        }
      }
    }
    private void InitVerticalScrollBar()
    {
      // The bar is placed 18 pixels wide at the right edge, from the bottom of the header to the
      // bottom of the grid.
      int scrollBarX = this.Width - 18;
      int scrollBarY = this.ColumnHeadersHeight;
      _verticalScrollBar.Location = new System.Drawing.Point(scrollBarX, scrollBarY);
      _verticalScrollBar.Size = new System.Drawing.Size(18, this.Height - ColumnHeadersHeight);

      // Counts the rows hidden below the visible area using integer division: 10 rows in a 150
      // pixel grid give (200 - 128) / 20 = 3.
      int max = (Rows.Count * 20 - (Height - this.ColumnHeadersHeight)) / 20;
      // With the example above Maximum is 5; with LargeChange 2 the thumb can reach value 4.
      _verticalScrollBar.Maximum = max + 2;
      _verticalScrollBar.Minimum = 0;
      _verticalScrollBar.LargeChange = 2;
      _verticalScrollBar.SmallChange = 1;
      // Anchored to the right, top and bottom so the bar follows the grid when it is resized.
      _verticalScrollBar.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right);

      // Removes the previous custom bar at index 2 so only one bar is present and the new one
      // takes its place.
      if (this.Controls.Count > 2)
      {
        this.Controls.RemoveAt(2);
      }
      this.Controls.Add(_verticalScrollBar);
      // Handlers are attached to the fresh bar each time, since the previous bar object is
      // discarded.
      _verticalScrollBar.ValueChanged += new EventHandler(bar_ValueChanged);
      _verticalScrollBar.MouseEnter += new EventHandler(_verticalScrollBar_MouseEnter);
      _verticalScrollBar.MouseLeave += new EventHandler(_verticalScrollBar_MouseLeave);

    }
    private void InitActionGridScrollBar()
    {
      int scrollBarX = this.Width - 18;
      int scrollBarY = this.ColumnHeadersHeight;
      _actionGridScrollBar.Location = new System.Drawing.Point(scrollBarX, scrollBarY);
      _actionGridScrollBar.Size = new System.Drawing.Size(18, this.Height - ColumnHeadersHeight);

      // Same hidden-row count as for the VScrollBar, but Maximum is one higher than that count
      // instead of two.
      int max = (Rows.Count * 20 - (Height - this.ColumnHeadersHeight)) / 20;
      _actionGridScrollBar.Maximum = max + 1;
      _actionGridScrollBar.Minimum = 0;
      _actionGridScrollBar.LargeChange = 2;
      _actionGridScrollBar.SmallChange = 1;
      _actionGridScrollBar.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right);

      if (this.Controls.Count > 2)
      {
        this.Controls.RemoveAt(2);
      }
      this.Controls.Add(_actionGridScrollBar);
      // This bar raises its own ValueChanged with ValueChangedEventArgs, handled by the second
      // bar_ValueChanged overload.
      _actionGridScrollBar.ValueChanged += new EventHandler<ValueChangedEventArgs>(bar_ValueChanged);
      _actionGridScrollBar.MouseDown += new MouseEventHandler(_actionGridScrollBar_MouseDown);
      _actionGridScrollBar.MouseUp += new MouseEventHandler(_actionGridScrollBar_MouseUp);

    }

    private void SetScrollBarMaxValue()
    {
      if (this.InvokeRequired)
      {
        SetScrollBarMaxValueDelegate setScrollBarMaxValueDelegate = new SetScrollBarMaxValueDelegate(SetScrollBarMaxValue);
        this.Invoke(setScrollBarMaxValueDelegate);
      }
      else
      {
        // Setting Value to Maximum raises ValueChanged, which scrolls the grid to its end; with no
        // bar nothing happens.
        if (_verticalScrollBar != null)
          _verticalScrollBar.Value = _verticalScrollBar.Maximum;
        else if (_actionGridScrollBar != null)
          _actionGridScrollBar.Value = _actionGridScrollBar.Maximum;
      }
    }

    public void RefreshMeasureActions()
    {
      // Adds rows only for actions not yet shown, compared by reference; rows whose action has
      // left the collection stay in the grid.
      foreach (IMeasureAction action in _measureActions)
      {
        bool actionExists = false;
        foreach (ActionGridRow row in Rows)
        {
          if (row.MeasureAction == action)
          {
            actionExists = true;
          }
        }
        // New rows are built the same way as in GenerateRows, using the columns already in place.
        if (!actionExists)
        {
          ActionGridRow newRow = new ActionGridRow();
          GenerateCellsForRow(newRow, action);
          SetCellStyle(newRow);
          SetCellColors(newRow);
          Rows.Add(newRow);
          // Selecting the new row raises SelectionChanged, so each appended action becomes
          // SelectedMeasureAction in turn and the last one added ends up selected.
          newRow.Selected = true;
        }

      }

      // The bar is rebuilt for the larger row count and then moved to its end so the new rows are
      // visible.
      SetScrollBar();
      SetScrollBarMaxValue();
    }
    public static void SetCellStyle(DataGridViewRow row)
    {
      if (row != null)
      {
        // Same fixed row height as in GenerateRows, which the paint and scroll calculations
        // assume.
        row.Height = 20;
        row.DefaultCellStyle.SelectionForeColor = QuarorioCaliWizardConstants.ActionGridViewIterationValueColor;
        row.DefaultCellStyle.Font = QuarorioCaliWizardConstants.ActionGridViewValueRowFont;
        // Values show two decimals, for example 1.234 as 1.23, while the first cell, the iteration
        // number, shows as a whole number.
        row.DefaultCellStyle.Format="0.00";
        row.Cells[0].Style.Format="0";
      }
    }
    private void SetCellColors(ActionGridRow row)
    {
      try
      {
        // Starts at 1 because cell 0 holds the iteration number; values are colored by position in
        // the order ErrorValues enumerates them.
        int cellIndex = 1;
        // Rows without a state or error values keep their default colors.
        if (row.MeasureAction.MeasureState == null || row.MeasureAction.MeasureState.ErrorValues == null)
          return;
        foreach (KeyValuePair<string, double> keyValuePair in row.MeasureAction.MeasureState.ErrorValues)
        {
          // Despite its name, true means the value is within its limit and gets the valid color.
          bool thresholdExceeded = true;
          foreach (string errorKey in row.MeasureAction.MeasureState.ErrorIDs)
          {
            // A value is checked only when its key is listed in ErrorIDs and the wizard has a
            // profile; for DisplayAccuracy profiles the two luminance keys are never checked and
            // show as valid.
            if (errorKey.Equals(keyValuePair.Key) && _caliWizard!=null && _caliWizard.MeasureStep!=null && _caliWizard.MeasureStep.Profile != null)
            {
              //Changed for Acuuracy
              if ((_caliWizard.MeasureStep.Profile.Type != ProfileType.DisplayAccuracy)
                || (errorKey != "CaliWizardAverageLuminanceDeltaErrorKey"
                  && errorKey != "CaliWizardMaxLuminanceDeltaErrorKey"))
              {
                if (!row.MeasureAction.MeasureStep.IsPreLinStep)
                {
                  // Main steps are compared with Condition thresholds, strictly greater: a value
                  // of 2.5 against a threshold of 2.0 is out of limit, while 2.0 is within it; a
                  // key with no threshold counts as within limit.
                  if (row.MeasureAction.MeasureState.ErrorValues.ContainsKey(errorKey) && _caliWizard.Condition.CurrentThresholds.ContainsKey(errorKey) && row.MeasureAction.MeasureState.ErrorValues[errorKey] > _caliWizard.Condition.CurrentThresholds[errorKey])
                  {
                    thresholdExceeded = false;
                    break;
                  }
                }
                else
                {
                  // Pre-linearization steps use the PrelinCondition thresholds instead, with the
                  // same strict comparison.
                  if (row.MeasureAction.MeasureState.ErrorValues.ContainsKey(errorKey) && _caliWizard.PrelinCondition.CurrentThresholds.ContainsKey(errorKey) && row.MeasureAction.MeasureState.ErrorValues[errorKey] > _caliWizard.PrelinCondition.CurrentThresholds[errorKey])
                  {
                    thresholdExceeded = false;
                    break;
                  }
                }
              }
            }
          }
          // Extra error values beyond the row's cells are skipped, so a row is never indexed past
          // its last cell.
          if (cellIndex < row.Cells.Count)
          {
            if (thresholdExceeded)
            {
              row.Cells[cellIndex].Style.SelectionForeColor = QuarorioCaliWizardConstants.ActionGridViewValidValueColor;
              row.Cells[cellIndex].Style.ForeColor = QuarorioCaliWizardConstants.ActionGridViewValidValueColor;
            }
            else
            {
              row.Cells[cellIndex].Style.SelectionForeColor = QuarorioCaliWizardConstants.ActionGridViewInvalidValueColor;
              row.Cells[cellIndex].Style.ForeColor = QuarorioCaliWizardConstants.ActionGridViewInvalidValueColor;
              // One value out of limit marks the whole row as not OK; nothing here sets it back to
              // true.
              row.CalibrationOk = false;
            }
            cellIndex++;
          }
        }
      }
      catch (Exception ex)
      {
        Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "SetCellColors", ex.Message));
        throw;
      }
    }

    private void SetColumns()
    {
      try
      {
        // The columns are rebuilt from scratch on every call, so their layout always reflects the
        // wizard state at that moment.
        this.Columns.Clear();
        this.ColumnHeadersHeight = 22;
        this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        int index = 0;
        index = Columns.Add(StringHelper.GetUnicodeString(QuarorioCaliWizardResources.ActionGridView_IterationColumn), QuarorioCaliWizardResources.ActionGridView_IterationColumn);
        // Each header shows the converted resource text while the column name is the raw resource
        // value.
        this.Columns[index].MinimumWidth = 88;

        // The pre-linearization loop replaces the delta E pair with the lightness pair, matching
        // the values GenerateCellsForRow reads in that mode.
        if (_caliWizard != null && _caliWizard.PreLinNeeded == PreLinType.preLinLoop)
        {
          index = Columns.Add(StringHelper.GetUnicodeString(QuarorioCaliWizardResources.ActionGridView_AverageDeLColumn), QuarorioCaliWizardResources.ActionGridView_AverageDeLColumn);
          this.Columns[index].MinimumWidth = 100;

          index = Columns.Add(StringHelper.GetUnicodeString(QuarorioCaliWizardResources.ActionGridView_MaxDeLColumn), QuarorioCaliWizardResources.ActionGridView_MaxDeLColumn);
          this.Columns[index].MinimumWidth = 100;
        }
        else
        {
          index = Columns.Add(StringHelper.GetUnicodeString(QuarorioCaliWizardResources.ActionGridView_AverageDeEColumn), QuarorioCaliWizardResources.ActionGridView_AverageDeEColumn);
          this.Columns[index].MinimumWidth = 100;

          index = Columns.Add(StringHelper.GetUnicodeString(QuarorioCaliWizardResources.ActionGridView_MaxDeEColumn), QuarorioCaliWizardResources.ActionGridView_MaxDeEColumn);
          this.Columns[index].MinimumWidth = 100;
        }

        // A second pair of delta L columns is added for Display and DisplayMultiple profiles on a
        // step that is not a pre-linearization step; without a wizard or profile the delta L pair
        // is added as well.
        if (_caliWizard != null && _caliWizard.MeasureStep != null && _caliWizard.MeasureStep.Profile != null)
        {
          //Chnaged For Accuracy
          if (!(_caliWizard.MeasureStep.IsPreLinStep) && (_caliWizard.MeasureStep.Profile.Type == ProfileType.Display || _caliWizard.MeasureStep.Profile.Type == ProfileType.DisplayMultiple))
          {
            index = Columns.Add(StringHelper.GetUnicodeString(QuarorioCaliWizardResources.ActionGridView_AverageDeLColumn), QuarorioCaliWizardResources.ActionGridView_AverageDeLColumn);
            this.Columns[index].MinimumWidth = 100;

            index = Columns.Add(StringHelper.GetUnicodeString(QuarorioCaliWizardResources.ActionGridView_MaxDeLColumn), QuarorioCaliWizardResources.ActionGridView_MaxDeLColumn);
            this.Columns[index].MinimumWidth = 100;
          }
          
        }
        else
        {
          index = Columns.Add(StringHelper.GetUnicodeString(QuarorioCaliWizardResources.ActionGridView_AverageDeLColumn), QuarorioCaliWizardResources.ActionGridView_AverageDeLColumn);
          this.Columns[index].MinimumWidth = 100;

          index = Columns.Add(StringHelper.GetUnicodeString(QuarorioCaliWizardResources.ActionGridView_MaxDeLColumn), QuarorioCaliWizardResources.ActionGridView_MaxDeLColumn);
          this.Columns[index].MinimumWidth = 100;
        }

        // The Result column is always last, after the value columns that SetCellColors colors by
        // position.
        index = Columns.Add(StringHelper.GetUnicodeString(QuarorioCaliWizardResources.ActionGridView_ResultColumn), QuarorioCaliWizardResources.ActionGridView_ResultColumn);
        this.Columns[index].MinimumWidth = 108;
        this.Columns[index].SortMode = DataGridViewColumnSortMode.NotSortable;

        foreach (DataGridViewColumn column in Columns)
        {
          // Every header is replaced with ActionGridHeaderCell because PaintActionGridView casts
          // each header cell to that type.
          column.HeaderCell = new ActionGridHeaderCell();
        }
      }
      catch (Exception ex)
      {
        Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "SetColumns", ex.Message));
        throw;
      }
    }

    #endregion 

    #region Events

    /// <summary>
    /// Raised with the current SelectedMeasureAction whenever the property is set or the selected
    /// row changes.
    /// </summary>
    public event EventHandler<SelectedMeasureActionChangedEventArgs> OnSelectedMeasureActionChanged;
    private void FireOnSelectedMeasureActionChanged()
    {
      // Nothing is raised when no handler is attached; the grid's own handler from
      // InitActionGridView is always attached.
      if (OnSelectedMeasureActionChanged != null)
        OnSelectedMeasureActionChanged(this, new SelectedMeasureActionChangedEventArgs(_selectedMeasureAction));
    }

    #endregion
  }
}
