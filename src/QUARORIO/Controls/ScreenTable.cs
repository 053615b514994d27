/*
 * Shows a grid of a channel list's screen settings, with one of two column layouts chosen by the
 * Type stored as the ChannelList's DataSource. For IChannel lists, UpdateData copies each channel
 * into a DPGridHelper row, sorts the rows by print order, and binds the grid to that copy.
 * CellValueChanged then uses each row's OrgRow to write edits back to the original channel. For
 * IScreenSetChannel lists, the grid binds straight to ChannelList, and only the angle combo column
 * is editable. Setting ChannelList rebuilds the columns, and setting Enabled to true re-applies
 * the per-layout read-only flags by column index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTools.Controls;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Types;
using QUARORIO.GUITools.CustomGridView;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Shared.Colors;
using QUARORIO.Tools.Attributes;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.Controls
{
	public class ScreenTable : UserControl
	{
		#region helper

		/// <summary>
		/// Flat row model for the dot-proof layout: the grid binds to these copies rather than to
		/// the channels, so edits land here first and are written back in
		/// quarorioCustomTable_CellValueChanged.
		/// </summary>
		internal class DPGridHelper
		{
			private Color _showColor;
			private string _chName;
			private double _frq;
			private ScreenSizeUnit _unit;
			private double _angle;
			private ScreenState _state;
			private Image _img;
			private int _orgRow;
			private int _printOrder;

			#region create

			public DPGridHelper()
			{
			}

			#endregion

			#region properties

			public Color ShowColor
			{
				get { return _showColor; }
				set { _showColor = value; }
			}

			/// <summary>
			/// Returns the text "MXN" or "MXD" when the channel name starts with that prefix in any
			/// letter case, otherwise the ShowColor; e.g. "mxn_2" gives "MXN", "Spot 1" gives its
			/// color. The empty setter means the bound, read-only color column can never change
			/// anything.
			/// </summary>
			public object DisplayColorOrIcon
			{
				get
				{
					object display = _showColor;
					if (_chName.ToLowerInvariant().StartsWith("mxn"))
					{
						display = "MXN";
					}
					else if (_chName.ToLowerInvariant().StartsWith("mxd"))
					{
						display = "MXD";
					}

					return display;
				}
				set { }
			}

			public string ChannelName
			{
				get { return _chName; }
				set { _chName = value; }
			}

			public double ScreenFreq
			{
				get { return _frq; }
				set { _frq = value; }
			}

			public ScreenSizeUnit Unit
			{
				get { return _unit; }
				set { _unit = value; }
			}

			public double ScreenAngle
			{
				get { return _angle; }
				set { _angle = value; }
			}

			public ScreenState ScreenState
			{
				get { return _state; }
				set { _state = value; }
			}

			public Image Image
			{
				get { return _img; }
				set { _img = value; }
			}

			/// <summary>
			/// Index of the source channel in ChannelList before sorting; it is the only link from
			/// a sorted grid row back to its channel.
			/// </summary>
			public int OrgRow
			{
				get { return _orgRow; }
				set { _orgRow = value; }
			}

			public int PrintOrder
			{
				get { return _printOrder; }
				set { _printOrder = value; }
			}
			
			#endregion
		}

		/// <summary>
		/// Orders rows by ascending PrintOrder, with nulls first; equal PrintOrder values compare
		/// as 0, and List.Sort does not keep their input order, so ties may swap.
		/// </summary>
		internal class GridColorComparer : IComparer<ScreenTable.DPGridHelper>
		{
			#region IComparer<DPGridHelper> Members

			int System.Collections.Generic.IComparer<ScreenTable.DPGridHelper>.Compare(ScreenTable.DPGridHelper x, ScreenTable.DPGridHelper y)
			{
				if (x == null && y == null) return 0;
				if (x == null) return -1;
				if (y == null) return 1;

				if (x.PrintOrder > y.PrintOrder) return 1;
				if (x.PrintOrder == y.PrintOrder) return 0;

				return -1;
			}

			#endregion
		}

		#endregion
		#region delegates for eventhandling

		/// <summary>
		/// Raised from the cell-changed handler after any write-back to the channel, passing the
		/// grid as sender.
		/// </summary>
		public delegate void RowChanged(object sender, DataGridViewCellEventArgs e);

		[Category("ControlChanged")]
		public event RowChanged OnRowChanged;

		#endregion
		#region member variables

		#region ModelData - member variables

		private BindingSource _channelList;

		/// <summary>
		/// Combo list used both by the Screened column of the dot-proof layout and by the angle
		/// column of the screen-set layout; SetScreenStateCombo replaces whatever the
		/// ListComboItems setter stored.
		/// </summary>
		private BindingSource _listComboItems;
		/// <summary>
		/// Set only while the dot-proof layout is active; CreateColumns resets it to null, so a
		/// non-null value is how the cell handler knows that rows are DPGridHelper copies.
		/// </summary>
		private BindingSource _tmpSrc;
		/// <summary>
		/// Kept as a field only so that CleanUp can detach its DataSource.
		/// </summary>
		private DataGridViewComboBoxColumn _gridViewComboItemAngle;

		#endregion
		#region Window.Forms Controls

		private IContainer components;
		private QUARORIOCustomTable quarorioCustomTable;

		#endregion
		#region ViewData - member variables and properties

		private GridColorComparer _listSorter;
		/// <summary>
		/// Font captured at construction, used by ShouldSerializeFont and ResetFont as the designer
		/// default.
		/// </summary>
		private readonly Font _defaultFont = null;

		private DataGridViewColor _colorBoxTemplate = null;

		private DataGridViewNumeric _screenFreqTemplate = null;
		private DataGridViewNumeric _screenAngleTemplate = null;

		#endregion
		#endregion
		#region Constructor and Initialize

		public ScreenTable()
		{
			InitializeComponent();

			// Overrides the EdgeColor set in InitializeComponent with the current palette's border
			// color, so this must run after it.
			quarorioCustomTable.EdgeColor = ProductPalette.Current.GetColor(ProductColors.BorderColor2);
			_defaultFont = Font;
			_listSorter = new GridColorComparer();
		}

		private void DisposePrivate()
		{
			_defaultFont.Dispose();
		}

		private void CleanUp()
		{
			if (_gridViewComboItemAngle != null) _gridViewComboItemAngle.DataSource = null;

			if (quarorioCustomTable != null) quarorioCustomTable.DataSource = null;
			if (_tmpSrc != null) _tmpSrc.DataSource = null;

			if (_listComboItems != null) _listComboItems.DataSource = null;

			if (_colorBoxTemplate != null) _colorBoxTemplate.Dispose();

			if (_screenFreqTemplate != null) _screenFreqTemplate.Dispose();
			if (_screenAngleTemplate != null) _screenAngleTemplate.Dispose();
		}

		#endregion
		#region Handler and Callers

		#region Properties of the whole Control

		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
				quarorioCustomTable.Enabled = value;

				// Only enabling re-applies column locks; disabling merely turns the control and
				// grid off. The locks index columns by position, so they must match the order in
				// which the layout methods add columns.
				if (value)
				{
					object dataSource = null;
					if (_channelList != null && _channelList.DataSource != null)
						dataSource = _channelList.DataSource;

					var isScreenSetTable = (Type)dataSource == typeof(IScreenSetChannel);
					//make only angle column editable
					if (isScreenSetTable)
					{
						LockScreenSetColumns();
					}
					else if ((Type)dataSource == typeof(IChannel))
					{
						//  Don't allow locked/unlocked color or MXN.
						LockDotProofColumns();
					}
				}
			}
		}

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
		/// WinForms designer convention: the Font is written to designer code only when it differs
		/// from the font captured at construction.
		/// </summary>
		private bool ShouldSerializeFont()
		{
			return (!Font.Equals(_defaultFont));
		}

		public override void ResetFont()
		{
			Font = _defaultFont;
		}

		public int SelectRow
		{
			get
			{
				return quarorioCustomTable.GetRow();
			}
			set
			{
				quarorioCustomTable.SelectRow(value);
			}
		}

		/// <summary>
		/// Assigning rebuilds all columns, and for IChannel lists it also refills the rows, so the
		/// list must be complete before assignment.
		/// </summary>
		public BindingSource ChannelList
		{
			get
			{
				return _channelList;
			}
			set
			{
				_channelList = value;
				InitGrid();
			}
		}

		public BindingSource ListComboItems
		{
			get
			{
				return _listComboItems;
			}
			set
			{
				_listComboItems = value;
			}
		}

		#endregion
		#region Init

		/// <summary>
		/// Forces manual columns and a fixed header height of 24, overriding the designer's 18,
		/// before the layout is chosen.
		/// </summary>
		private void InitGrid()
		{
			quarorioCustomTable.AutoGenerateColumns = false;
			quarorioCustomTable.ShowSortBar = false;
			object dataSource = null;
			if (_channelList != null && _channelList.DataSource != null)
				dataSource = _channelList.DataSource;

			quarorioCustomTable.ColumnHeadersHeight = 24;
			quarorioCustomTable.OwnerSortable = false;
			CreateColumns(dataSource);
		}

		/// <summary>
		/// Chooses the layout by comparing the DataSource, cast to Type, with the two interfaces;
		/// any other Type leaves the grid with no columns.
		/// </summary>
		private void CreateColumns(object ds)
		{
			quarorioCustomTable.Columns.Clear();
			_tmpSrc = null;
			var isScreenSetTable = (Type)ds == typeof(IScreenSetChannel);
			if (isScreenSetTable)
			{
				InitScreenSetTable();
			}
			else if ((Type)ds == typeof(IChannel))
			{
				InitDotProofTable();
			}
		}

		/// <summary>
		/// Builds seven columns in a fixed order that LockDotProofColumns relies on. The rows are
		/// filled before the columns exist, and the grid is bound last.
		/// </summary>
		private void InitDotProofTable()
		{
			_tmpSrc = new BindingSource();
			_tmpSrc.DataSource = typeof(DPGridHelper);

			UpdateData(); // from ChannelList -> tmpSrc

			//  Color
			DataGridViewTextBoxColumn columnColor = new DataGridViewTextBoxColumn();
			columnColor.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnColor.ReadOnly = true;
			columnColor.SortMode = DataGridViewColumnSortMode.NotSortable;
			columnColor.DataPropertyName = "DisplayColorOrIcon";
			columnColor.HeaderCell = new CustomGridHeaderCell();
			columnColor.HeaderText = "   ";
			columnColor.Width = 23;
			// Any template from a previous build is disposed before it is replaced, since the grid
			// is rebuilt on every ChannelList assignment.
			if (_colorBoxTemplate != null) _colorBoxTemplate.Dispose();

			_colorBoxTemplate = new DataGridViewColor();
			columnColor.CellTemplate = _colorBoxTemplate;

			//  Name
			DataGridViewTextBoxColumn columnName = new DataGridViewTextBoxColumn();
			columnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnName.ReadOnly = true;
			columnName.SortMode = DataGridViewColumnSortMode.NotSortable;
			columnName.DataPropertyName = "ChannelName";
			columnName.HeaderCell = new CustomGridHeaderCell();
			columnName.HeaderText = Resources.ScreenTable_Header_Channel;
			columnName.ToolTipText = columnName.HeaderText;

			//  Frequency
			DataGridViewTextBoxColumn columnFreq = new DataGridViewTextBoxColumn();
			columnFreq.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnFreq.SortMode = DataGridViewColumnSortMode.NotSortable;
			columnFreq.DataPropertyName = "ScreenFreq";
			columnFreq.HeaderCell = new CustomGridHeaderCell();
			columnFreq.HeaderText = Resources.ScreenTable_Header_Frequency;
			columnFreq.ToolTipText = columnFreq.HeaderText;
			columnFreq.DefaultCellStyle.Format = "F";
			if (_screenFreqTemplate != null) _screenFreqTemplate.Dispose();
			_screenFreqTemplate = new DataGridViewNumeric();
			columnFreq.CellTemplate = _screenFreqTemplate;

			//  Unit
			DataGridViewComboBoxColumn columnUnit = new DataGridViewComboBoxColumn();
			columnUnit.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnUnit.Width = 60;
			columnUnit.SortMode = DataGridViewColumnSortMode.NotSortable;
			columnUnit.DataPropertyName = "Unit";
			columnUnit.ReadOnly = true;
			columnUnit.HeaderCell = new CustomGridHeaderCell();
			columnUnit.HeaderText = Resources.ScreenTable_Header_Unit;
			columnUnit.ToolTipText = columnUnit.HeaderText;
			// The combo's items must contain every bound Unit value for the cell to display it;
			// only MM and lpi are offered.
			columnUnit.Items.Add(ScreenSizeUnit.MM);
			columnUnit.Items.Add(ScreenSizeUnit.lpi);

			//  Angle
			DataGridViewTextBoxColumn columnAngle = new DataGridViewTextBoxColumn();
			columnAngle.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnAngle.SortMode = DataGridViewColumnSortMode.NotSortable;
			columnAngle.DataPropertyName = "ScreenAngle";
			columnAngle.HeaderCell = new CustomGridHeaderCell();
			columnAngle.HeaderText = Resources.ScreenTable_Header_Angle;
			columnAngle.ToolTipText = columnAngle.HeaderText;
			columnAngle.DefaultCellStyle.Format = "F";
			if (_screenAngleTemplate != null) _screenAngleTemplate.Dispose();
			_screenAngleTemplate = new DataGridViewNumeric();
			columnAngle.CellTemplate = _screenAngleTemplate;

			//  Screened
			DataGridViewComboBoxColumn columnState = new DataGridViewComboBoxColumn();
			columnState.SortMode = DataGridViewColumnSortMode.NotSortable;
			columnState.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnState.DataPropertyName = "ScreenState";
			columnState.HeaderCell = new CustomGridHeaderCell();
			columnState.HeaderText = Resources.ScreenTable_Header_Screened;
			columnState.ToolTipText = columnState.HeaderText;
			// Must run before DataSource is assigned below, because it creates a new BindingSource
			// that replaces _listComboItems; the ValueMember "ID" holds ScreenState values,
			// matching the helper's ScreenState property.
			SetScreenStateCombo();
			columnState.DataSource = _listComboItems;
			columnState.DisplayMember = "Name";
			columnState.ValueMember = "ID";

			//  Screened status
			DataGridViewImageColumn columnIcon = new DataGridViewImageColumn();
			columnIcon.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnIcon.ReadOnly = true;
			columnIcon.SortMode = DataGridViewColumnSortMode.NotSortable;
			// This replaces the None set a few lines above, so the icon column sizes to its
			// images.
			columnIcon.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			columnIcon.DataPropertyName = "Image";
			columnIcon.HeaderCell = new CustomGridHeaderCell();
			columnIcon.ToolTipText = columnIcon.HeaderText;

			quarorioCustomTable.Columns.Add(columnColor);
			quarorioCustomTable.Columns.Add(columnName);
			quarorioCustomTable.Columns.Add(columnFreq);
			quarorioCustomTable.Columns.Add(columnUnit);
			quarorioCustomTable.Columns.Add(columnAngle);
			quarorioCustomTable.Columns.Add(columnState);
			quarorioCustomTable.Columns.Add(columnIcon);

			// Binding happens after all columns are added, so each column's DataPropertyName is
			// resolved against DPGridHelper.
			quarorioCustomTable.DataSource = _tmpSrc;
		}

		/// <summary>
		/// Leaves frequency, angle and the Screened combo editable; color, name, unit and icon stay
		/// read-only. The indices 0 to 6 follow the add order in InitDotProofTable.
		/// </summary>
		private void LockDotProofColumns()
		{
			//Color
			quarorioCustomTable.Columns[0].ReadOnly = true;

			//Name
			quarorioCustomTable.Columns[1].ReadOnly = true;
			//Frq
			quarorioCustomTable.Columns[2].ReadOnly = false;
			//Unit
			quarorioCustomTable.Columns[3].ReadOnly = true;
			//Angle
			quarorioCustomTable.Columns[4].ReadOnly = false;
			//Information
			quarorioCustomTable.Columns[5].ReadOnly = false;
			//icons
			quarorioCustomTable.Columns[6].ReadOnly = true;
		}

		#endregion
		#region additional methods

		/// <summary>
		/// Builds one ComboItem per ScreenState member, pairing the enum value with a localized
		/// label. It stops early, with an empty list, if the name and value arrays are empty or
		/// differ in length.
		/// </summary>
		private void SetScreenStateCombo()
		{
			_listComboItems = new BindingSource();
			_listComboItems.DataSource = typeof(ComboItem<ScreenState>);

			var names = Enum.GetNames(typeof(ScreenState));
			if (names == null || names.Length == 0) return;

			var values = Enum.GetValues(typeof(ScreenState));
			if (values == null || values.Length != names.Length) return;

			for (int i = 0; i < names.Length; i++)
			{
				ComboItem<ScreenState> item = new ComboItem<ScreenState>((ScreenState)values.GetValue(i), QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(ScreenState), names[i]));
				_listComboItems.Add(item);
			}
		}

		#endregion
		#region Update

		/// <summary>
		/// Requires _tmpSrc to exist, that is, the dot-proof layout must have been built. It
		/// rebuilds every row from ChannelList, then restores the selection by row index rather
		/// than by channel, so after a re-sort the same index may point at another channel.
		/// </summary>
		public void UpdateData()
		{
			int row = SelectRow; // select last row

			_tmpSrc.Clear(); // Remove all before we getting new Data
			List<DPGridHelper> list = new List<DPGridHelper>();
			int _r = 0;
			foreach (IChannel ch in _channelList)
			{
				// A single channel without ScreenInfo stops the refill with the grid already
				// cleared and the control disabled; channels before it are dropped as well,
				// because the list is only added after the loop.
				if (ch.ScreenInfo == null)
				{
					Enabled = false;
					return;
				}

				DPGridHelper h = new DPGridHelper();

				h.ChannelName = ch.ChannelName;
				h.Image = null;
				h.ScreenAngle = ch.ScreenInfo.ScreenAngle;
				h.ScreenFreq = ch.ScreenInfo.ScreenFreq;
				h.ScreenState = ch.ScreenInfo.ScreenType;
				// Warning icon when the channel is unscreened, or when it is a process color whose
				// state is anything but LineArt; for example, a Cyan channel with a non-LineArt
				// state gets the warning.
				if (ch.ScreenInfo.ScreenType == ScreenState.sptNo
					 || IsNonScreenedProcessColor(ch.ScreenInfo.ScreenType, ch.ColorDefinition.ChannelColor))
					h.Image = QUARORIO.CPTools.Controls.Properties.Resources.imgWarning;
				else
					h.Image = QUARORIO.CPTools.Controls.Properties.Resources.Accept_Enabled;

				BraraNexCMYK c = GetColor(ch.ColorDefinition.ColorVal);
				h.ShowColor = BraraNexConverter.ConvertCmyk2Rgb(c);

				h.Unit = ch.ScreenInfo.FreqUnit;
				// Records the position in ChannelList before sorting; the cell handler indexes
				// ChannelList with this value.
				h.OrgRow = _r; ++_r;
				h.PrintOrder = ch.ColorDefinition.PrintOrder;
				list.Add(h);
			}

			// Sorting by PrintOrder is why grid row order and ChannelList order can differ.
			list.Sort(_listSorter);

			foreach (var h in list)
				_tmpSrc.Add(h);

			if (row >= 0)
				SelectRow = row;
		}

		/// <summary>
		/// True for any ChannelType whose enum value lies between Cyan and Black inclusive, unless
		/// the state is LineArt.
		/// </summary>
		private bool IsNonScreenedProcessColor(ScreenState screenState, ChannelType channelType)
		{
			return channelType >= ChannelType.Cyan && channelType <= ChannelType.Black
				&& screenState != ScreenState.LineArt;
		}

		/// <summary>
		/// Collects the four process components from the color values; missing components stay 0,
		/// other channel types are ignored, and a repeated type keeps its last value. For example,
		/// [Cyan 0.4, Black 1.0] gives (0.4, 0, 0, 1.0).
		/// </summary>
		private BraraNexCMYK GetColor(IList<QUARORIO.CPTypes.ColorDefinition.ColorVal> iList)
		{
			double c = 0, m = 0, y = 0, k = 0;
			foreach (QUARORIO.CPTypes.ColorDefinition.ColorVal cv in iList)
				switch (cv.ChType)
				{
					case ChannelType.Cyan: c = cv.ChannelValue; break;
					case ChannelType.Magenta: m = cv.ChannelValue; break;
					case ChannelType.Yellow: y = cv.ChannelValue; break;
					case ChannelType.Black: k = cv.ChannelValue; break;
				}
			return new BraraNexCMYK(c, m, y, k);
		}

		/// <summary>
		/// Binds the grid directly to ChannelList, so the columns read IScreenSetChannel properties
		/// and edits go straight to the channels. The six columns' order is what
		/// LockScreenSetColumns indexes.
		/// </summary>
		private void InitScreenSetTable()
		{
			DataGridViewTextBoxColumn columnColor = new DataGridViewTextBoxColumn();
			columnColor.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnColor.ReadOnly = true;
			columnColor.SortMode = DataGridViewColumnSortMode.NotSortable;
			columnColor.DataPropertyName = "DisplayColorOrIcon";
			columnColor.HeaderCell = new CustomGridHeaderCell();
			columnColor.HeaderText = string.Empty;
			columnColor.Width = 23;
			if (_colorBoxTemplate != null) _colorBoxTemplate.Dispose();

			_colorBoxTemplate = new DataGridViewColor();
			columnColor.CellTemplate = _colorBoxTemplate;

			DataGridViewTextBoxColumn columnName = new DataGridViewTextBoxColumn();
			columnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnName.ReadOnly = true;
			columnName.SortMode = DataGridViewColumnSortMode.NotSortable;
			columnName.DataPropertyName = "ChannelName";
			columnName.HeaderCell = new CustomGridHeaderCell();
			columnName.HeaderText = Resources.ScreenTable_Header_Channel;
			columnName.ToolTipText = columnName.HeaderText;

			DataGridViewTextBoxColumn columnForm = new DataGridViewTextBoxColumn();
			columnForm.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnForm.ReadOnly = true;
			columnForm.SortMode = DataGridViewColumnSortMode.NotSortable;
			columnForm.DataPropertyName = "DotForm";
			columnForm.HeaderCell = new CustomGridHeaderCell();
			columnForm.HeaderText = Resources.ScreenTable_Header_DotForm;
			columnForm.ToolTipText = columnForm.HeaderText;

			DataGridViewTextBoxColumn columnFreq = new DataGridViewTextBoxColumn();
			columnFreq.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnFreq.ReadOnly = true;
			columnFreq.SortMode = DataGridViewColumnSortMode.NotSortable;
			columnFreq.DataPropertyName = "NominalScreenFrequency";
			columnFreq.HeaderCell = new CustomGridHeaderCell();
			columnFreq.HeaderText = Resources.ScreenTable_Header_Frequency;
			columnFreq.ToolTipText = columnFreq.HeaderText;
			columnFreq.DefaultCellStyle.Format = "F";

			DataGridViewComboBoxColumn columnUnit = new DataGridViewComboBoxColumn();
			columnUnit.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			columnUnit.Width = 60;
			columnUnit.SortMode = DataGridViewColumnSortMode.NotSortable;
			columnUnit.DataPropertyName = "Unit";
			columnUnit.ReadOnly = true;
			columnUnit.HeaderCell = new CustomGridHeaderCell();
			columnUnit.HeaderText = Resources.ScreenTable_Header_Unit;
			columnUnit.ToolTipText = columnUnit.HeaderText;
			columnUnit.Items.Add(ScreenSizeUnit.MM);
			columnUnit.Items.Add(ScreenSizeUnit.lpi);

			_gridViewComboItemAngle = new DataGridViewComboBoxColumn();

			_gridViewComboItemAngle.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			_gridViewComboItemAngle.ReadOnly = false;
			_gridViewComboItemAngle.DataPropertyName = "NominalScreenAngle";
			_gridViewComboItemAngle.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
			_gridViewComboItemAngle.HeaderCell = new CustomGridHeaderCell();
			_gridViewComboItemAngle.HeaderText = Resources.ScreenTable_Header_Angle;
			_gridViewComboItemAngle.ToolTipText = _gridViewComboItemAngle.HeaderText;
			_gridViewComboItemAngle.DefaultCellStyle.Format = "F";

			// Takes whatever _listComboItems holds at this point, whether set through
			// ListComboItems or replaced earlier by SetScreenStateCombo; cell values must match
			// its "ID" members to display.
			_gridViewComboItemAngle.DataSource = _listComboItems;
			_gridViewComboItemAngle.DisplayMember = "Name";
			_gridViewComboItemAngle.ValueMember = "ID";

			quarorioCustomTable.Columns.Add(columnColor);
			quarorioCustomTable.Columns.Add(columnName);
			quarorioCustomTable.Columns.Add(columnForm);
			quarorioCustomTable.Columns.Add(columnFreq);
			quarorioCustomTable.Columns.Add(columnUnit);
			quarorioCustomTable.Columns.Add(_gridViewComboItemAngle);

			quarorioCustomTable.DataSource = _channelList;
		}

		/// <summary>
		/// Only the angle column, index 5, stays editable in the screen-set layout.
		/// </summary>
		private void LockScreenSetColumns()
		{
			//Color
			quarorioCustomTable.Columns[0].ReadOnly = true;

			//Name
			quarorioCustomTable.Columns[1].ReadOnly = true;
			//Form
			quarorioCustomTable.Columns[2].ReadOnly = true;
			//Frq
			quarorioCustomTable.Columns[3].ReadOnly = true;
			//Unit
			quarorioCustomTable.Columns[4].ReadOnly = true;
			//Angle
			quarorioCustomTable.Columns[5].ReadOnly = false;
		}

		#endregion
		#region calls

		/// <summary>
		/// Shared by both layouts; only the dot-proof layout needs write-back, because the
		/// screen-set grid edits the channels directly.
		/// </summary>
		private void quarorioCustomTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			quarorioCustomTable.SelectCurentCell(e.RowIndex, e.ColumnIndex);

			if (_tmpSrc != null)
			{
				// e.RowIndex refers to the sorted helper list, so OrgRow is needed to find the
				// matching channel. All four screen fields are copied back, not just the edited
				// one, and the search mode is set to USM on every edit.
				DPGridHelper helper = (DPGridHelper)_tmpSrc[e.RowIndex];
				var ch = (IChannel)_channelList[helper.OrgRow];
				ch.ScreenInfo.ScreenAngle = helper.ScreenAngle;
				ch.ScreenInfo.ScreenType = helper.ScreenState;
				ch.ScreenInfo.ScreenFreq = helper.ScreenFreq;
				ch.ScreenInfo.FreqUnit = helper.Unit;
				ch.ScreenInfo.ModeOfLastSearch = SearchMode.USM;
			}

			if (OnRowChanged != null)
				OnRowChanged(sender, e);
		}

		#endregion
		#endregion

		/// <summary>
		/// CleanUp runs in both dispose paths to detach data sources and dispose the cell
		/// templates; the captured font and designer components are disposed only when disposing is
		/// true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			CleanUp();

			if (disposing)
			{
				DisposePrivate();

				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer-built setup that creates the inner grid, applies resources and wires the
		/// cell-changed handler; the constructor and InitGrid later override its edge color and
		/// header height.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ScreenTable));
			this.quarorioCustomTable = new QUARORIOCustomTable();
			this.SuspendLayout();
			// 
			// quarorioCustomTable
			// 
			resources.ApplyResources(this.quarorioCustomTable, "quarorioCustomTable");
			this.quarorioCustomTable.AutoGenerateColumns = false;
			this.quarorioCustomTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
			this.quarorioCustomTable.BackColor = Color.FromArgb(96, 144, 190);
			this.quarorioCustomTable.BackgroundColor = Color.White;
			this.quarorioCustomTable.ColumnHeadersHeight = 18;
			this.quarorioCustomTable.EdgeColor = Color.FromArgb(181, 203, 224);
			this.quarorioCustomTable.ForeColor = Color.Black;
			this.quarorioCustomTable.Name = "quarorioCustomTable";
			this.quarorioCustomTable.OwnerSortable = false;
			this.quarorioCustomTable.ResizeLastColumnBeyondRightEdge = false;
			this.quarorioCustomTable.ShowCellToolTips = true;
			this.quarorioCustomTable.ShowSortBar = false;
			this.quarorioCustomTable.CellValueChanged += new DataGridViewCellEventHandler(this.quarorioCustomTable_CellValueChanged);
			// 
			// ScreenTable
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.quarorioCustomTable);
			resources.ApplyResources(this, "$this");
			this.Name = "ScreenTable";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
