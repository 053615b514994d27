/*
 * A user control that shows the entries of a bound list as a five-column grid: file name, width
 * and height, which are read-only, and X and Y offsets, which can be edited. Assigning FileList
 * rebuilds the columns and binds the inner QUARORIOCustomTable. The events, Enabled and
 * SelectedRow pass straight through to that table. The offset columns use DataGridViewNumeric cell
 * templates held in fields, so they can be disposed when the columns are rebuilt or the control is
 * disposed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;
using QUARORIO.GUITools;

namespace QUARORIO.Controls
{
	/// <summary>
	/// table listing the files to merge with their size and editable offsets
	/// </summary>
	public class MergeTable : UserControl
	{
		#region Fields
		/// <summary>
		/// The bound list; assigning a non-null value triggers InitGrid.
		/// </summary>
		private BindingSource _fileList;
    /// <summary>
    /// Kept so the template can be disposed before it is replaced in CreateColumns, and again in
    /// CleanUp.
    /// </summary>
    private DataGridViewNumeric _offsetXColCellTemplate;
    private DataGridViewNumeric _offsetYColCellTemplate;
    /// <summary>
    /// Baseline for ShouldSerializeFont and ResetFont; disposed in DisposePrivate.
    /// </summary>
    private readonly Font _defaultFont;
    private System.ComponentModel.IContainer components;
    private QUARORIOCustomTable quarorioCustomTable;
		#endregion

		#region Constructors
		/// <summary>
		/// constructor
		/// </summary>
		public MergeTable()
		{
			InitializeComponent();

      // Read after InitializeComponent, so it holds whatever font the control has once designer
      // setup has run.
      _defaultFont = Font;
		}

    /// <summary>
    /// Runs from Dispose whatever the disposing flag is; it unbinds the grid from the list first,
    /// then disposes both offset templates.
    /// </summary>
    private void CleanUp()
    {
      if (quarorioCustomTable != null)
      {
        quarorioCustomTable.DataSource = null;
      }

      if (_offsetXColCellTemplate != null)
      {
        _offsetXColCellTemplate.Dispose();
      }
      if (_offsetYColCellTemplate != null)
      {
        _offsetYColCellTemplate.Dispose();
      }
    }

    private void DisposePrivate()
    {
      // Reached only when Dispose is called with disposing true.
      _defaultFont.Dispose();
    }
		#endregion

    public override Font Font
    {
      get
      {
        return base.Font;
      }
      set
      {
        base.Font = value;
      }
    }

    /// <summary>
    /// WinForms finds ShouldSerialize&lt;Property&gt; by reflection; the designer writes Font only
    /// when it differs from the font captured at construction.
    /// </summary>
    private bool ShouldSerializeFont()
    {
      return !base.Font.Equals(_defaultFont);
    }

    public override void ResetFont()
    {
      base.Font = _defaultFont;
    }


    /// <summary>
    /// Hides the Enabled property to define a cell Read Only Status as well
    /// </summary>
    public new bool Enabled
    {
        get
        {
            return base.Enabled;
        }
        set
        {
            base.Enabled = value;
            // The inner grid is enabled or disabled along with this control.
            quarorioCustomTable.Enabled = value;

            // Before FileList has built the columns, there are fewer than three, so indexing them
            // would throw; the setter then stops after updating the enabled state.
            if (quarorioCustomTable.Columns.Count < 3)
            {
                return;
            }

            // The FileName, Width, Height cells should be always Read-Only.
            // Only OffsetX and OffsetY can be Edited
            quarorioCustomTable.Columns[0].ReadOnly = true;
            quarorioCustomTable.Columns[1].ReadOnly = true;
            quarorioCustomTable.Columns[2].ReadOnly = true;
        }
    }

		#region Events
		[Category("ControlChanged")]
		public event DataGridViewRowStateChangedEventHandler RowStateChangedEvent
		{ 
			// Handlers are attached to the inner table, not stored here, so removing a handler
			// must go through the same path.
			add
			{
				quarorioCustomTable.RowStateChangedEvent += value;
			}
			remove 
			{
				quarorioCustomTable.RowStateChangedEvent -= value;
			}
		}

		[Category("ControlChanged")]
		public event DataGridViewCellEventHandler CellValueChanged
		{
			add
			{
				quarorioCustomTable.CellValueChanged += value;
			}
			remove
			{
				quarorioCustomTable.CellValueChanged -= value;
			}
		}

		#endregion
		
		#region Public Properties
		public int SelectedRow
		{
			// Selection is read from and written to the inner table; this control keeps no copy.
			get { return quarorioCustomTable.GetRow(); } 
			set { quarorioCustomTable.SelectRow(value);}
		}

    public BindingSource FileList
    {
      get { return _fileList; }
      set
      {
        _fileList = value;

        // Assigning null stores the null but leaves the existing columns and data source on the
        // grid.
        if (_fileList != null)
        {
          InitGrid();
        }
      }
    }
        
    #endregion

    #region Implementation

    private void InitGrid()
    {
      // Turning off auto-generation before binding makes the grid map data only through the
      // DataPropertyName of the five columns below.
      quarorioCustomTable.AutoGenerateColumns = false;
      quarorioCustomTable.ShowSortBar = false;
      // Overrides the header height of 18 set in InitializeComponent.
      quarorioCustomTable.ColumnHeadersHeight = 24;
      quarorioCustomTable.OwnerSortable = false;

      CreateColumns();

      // The columns are created before the data source is set, so binding fills the columns that
      // already exist.
      quarorioCustomTable.DataSource = _fileList;
      quarorioCustomTable.RefreshData();
    }

    private void CreateColumns()
    {
      // Clearing keeps repeated FileList assignments from stacking duplicate column sets.
      quarorioCustomTable.Columns.Clear();

      DataGridViewTextBoxColumn fileNameColumn = new DataGridViewTextBoxColumn();
      fileNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      fileNameColumn.ReadOnly = true;
      fileNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      // Must match a property name on the list items; otherwise the column's cells stay empty.
      fileNameColumn.DataPropertyName = "FileName";
      fileNameColumn.HeaderCell = new GUITools.CustomGridView.CustomGridHeaderCell();
      fileNameColumn.HeaderText = QUARORIO.Localized.Resources.Properties.Resources.MergeTable_FileNameCol;
      fileNameColumn.Width = 50;

      DataGridViewTextBoxColumn widthColumn = new DataGridViewTextBoxColumn();
      widthColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      widthColumn.ReadOnly = true;
      widthColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      widthColumn.DataPropertyName = "Width";
      widthColumn.HeaderCell = new GUITools.CustomGridView.CustomGridHeaderCell();
      widthColumn.HeaderText = QUARORIO.Localized.Resources.Properties.Resources.MergeTable_WidthCol;
      widthColumn.Width = 70;
      // "F" is fixed-point with the culture's default decimals, e.g. 12.5 shows as "12.50" under
      // en-US; it affects only numeric values.
      widthColumn.DefaultCellStyle.Format = "F";

      DataGridViewTextBoxColumn heightColumn = new DataGridViewTextBoxColumn();
      heightColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      heightColumn.ReadOnly = true;
      heightColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      heightColumn.DataPropertyName = "Height";
      heightColumn.HeaderCell = new GUITools.CustomGridView.CustomGridHeaderCell();
      heightColumn.HeaderText = QUARORIO.Localized.Resources.Properties.Resources.MergeTable_HeightCol;
      heightColumn.Width = 70;
      heightColumn.DefaultCellStyle.Format = "F";

      DataGridViewTextBoxColumn offsetXColumn = new DataGridViewTextBoxColumn();
      offsetXColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      offsetXColumn.ReadOnly = false;
      offsetXColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      offsetXColumn.DataPropertyName = "OffsetX";
      offsetXColumn.HeaderCell = new GUITools.CustomGridView.CustomGridHeaderCell();
      offsetXColumn.HeaderText = QUARORIO.Localized.Resources.Properties.Resources.MergeTable_OffsetXCol;
      offsetXColumn.Width = 70;
      offsetXColumn.DefaultCellStyle.Format = "F";
      // The template from a previous build is disposed before a new one replaces it.
      if (_offsetXColCellTemplate != null)
      {
        _offsetXColCellTemplate.Dispose();
      }
      _offsetXColCellTemplate = new DataGridViewNumeric();
      offsetXColumn.CellTemplate = _offsetXColCellTemplate;


      DataGridViewTextBoxColumn offsetYColumn = new DataGridViewTextBoxColumn();
      offsetYColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      offsetYColumn.ReadOnly = false;
      offsetYColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      offsetYColumn.DataPropertyName = "OffsetY";
      offsetYColumn.HeaderCell = new GUITools.CustomGridView.CustomGridHeaderCell();
      offsetYColumn.HeaderText = QUARORIO.Localized.Resources.Properties.Resources.MergeTable_OffsetYCol;
      offsetYColumn.Width = 70;
      offsetYColumn.DefaultCellStyle.Format = "F";
      if (_offsetYColCellTemplate != null)
      {
        _offsetYColCellTemplate.Dispose();
      }
      _offsetYColCellTemplate = new DataGridViewNumeric();
      offsetYColumn.CellTemplate = _offsetYColCellTemplate;

      // The order of the Add calls fixes indices 0 to 4, and the Enabled setter depends on indices
      // 0 to 2 being FileName, Width and Height.
      quarorioCustomTable.Columns.Add(fileNameColumn);
      quarorioCustomTable.Columns.Add(widthColumn);
      quarorioCustomTable.Columns.Add(heightColumn);
      quarorioCustomTable.Columns.Add(offsetXColumn);
      quarorioCustomTable.Columns.Add(offsetYColumn);
    }

    public void UpdateData()
    {
    }
    #endregion

    #region Designer Code

    protected override void Dispose(bool disposing)
    {
      // CleanUp comes before the disposing check, so the grid is unbound and the templates are
      // released on both dispose paths.
      CleanUp();

      if (disposing)
      {
        DisposePrivate();

        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// Designer setup creates the inner table and applies layout from the control's resources
    /// before the font is captured.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MergeTable));
      this.quarorioCustomTable = new QUARORIO.Controls.QUARORIOCustomTable();
      this.SuspendLayout();
      // 
      // quarorioCustomTable
      // 
      resources.ApplyResources(this.quarorioCustomTable, "quarorioCustomTable");
      this.quarorioCustomTable.AutoGenerateColumns = false;
      this.quarorioCustomTable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(144)))), ((int)(((byte)(190)))));
      this.quarorioCustomTable.ColumnHeadersHeight = 18;
      this.quarorioCustomTable.Name = "quarorioCustomTable";
      this.quarorioCustomTable.OwnerSortable = false;
      this.quarorioCustomTable.ShowCellToolTips = true;
      this.quarorioCustomTable.ShowSortBar = false;
      // 
      // MergeTable
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.quarorioCustomTable);
      resources.ApplyResources(this, "$this");
      this.Name = "MergeTable";
      this.ResumeLayout(false);

    }
    #endregion
  }
}
