/*
 * A WinForms control that lists a job's channels in a custom grid, with an optional
 * background-channel panel and a channel-order combo box below it. Init stores the services and
 * builds the grid columns, and UpdateViewFromModel then rebinds the grid to a channel list and
 * rebuilds the color combo context that cells read through IColorComboContextProvider. Cell edits,
 * order-button presses and combo choices go back to the controller through UpdateModelFromView,
 * MoveChannel and SetChannelOrderEnum. Before those calls the selected row is saved by channel
 * name, and the next UpdateViewFromModel reselects it. The _isInitForChannelOrderCombo flag stops
 * code-driven combo changes from reaching the controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.Logging;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Cut;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Properties;
using QUARORIO.CP.Revulytics;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.GUITools.CustomGridView;
using QUARORIO.Localized.Resources;
using IJobTreeAccessor = QUARORIO.Caching.Interfaces.IJobTreeAccessor;
using QUARORIO.Controls;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Channels.Interfaces;

namespace QUARORIO.CP.Channels.View
{
    internal class ChannelViewContainer : UserControl, IChannelsView, IColorComboContextProvider
    {
        #region members

        /// <summary>
        /// True while code fills the combo or sets its selection, so that
        /// comboBoxChannelOrder_SelectedIndexChanged does not report those changes to the
        /// controller as user choices.
        /// </summary>
        private bool _isInitForChannelOrderCombo = false;
        /// <summary>
        /// Set by the table's MouseEnter and MouseLeave handlers. A click on the container clears
        /// the grid selection only while this is false, meaning the pointer is outside the table.
        /// </summary>
        private bool isOnCustomTable = false;
        private ISpotSetTool _spotSetTool = null;
        private ISpotColorPool _spotColorPool = null;
        private IProductInfo _productInfo = null; 
        private ISpotColorCache _spotColorCache = null;
        private IDb3Connector _db3Connector = null;
        private IJobTreeAccessor _jobTreeAccessor = null;
        private IInkColorDomain _printerColorDomain = null;
        private bool _showBackgroundControl = false;
        private string _spotColorGamutFile = null;
        private IList<IChannelTableItem> _destinationChannels = null;
        private IChannelsViewController _channelsViewController = null;
        /// <summary>
        /// The list bound to the grid. Row indexes from grid events are used directly as indexes
        /// into it, so it must stay in the grid's row order.
        /// </summary>
        private IList<IChannelTableItem> _channels = null;
        /// <summary>
        /// Name of the channel that was selected before the model changed. Matching by name instead
        /// of by index lets the selection follow a channel whose position has changed.
        /// RestoreSelection empties it after use.
        /// </summary>
        private string _selectedChannelName = null;
        private CuttingChannelOptions _cuttingChannelOptions;
        /// <summary>
        /// Replaced on every UpdateViewFromModel and exposed only through the explicit
        /// IColorComboContextProvider.Context property.
        /// </summary>
        private ColorComboContext _colorComboContext;
        private BindingSource _channelOrderBindingSource;
        private IOpenColorService _service = null;
        private IRevulytics _revulytics = null;
        private IContainer components = null;
        private BackgroundChannelView m_backgroundChannelControl;
        private QUARORIOCustomTable m_quarorioCustomTable;
        private ComboBox m_comboBoxChannelOrder;
        private Label m_labelChannelOrder;
        #endregion

        #region Constructor

        /// <summary>
        /// Builds the designer controls first, so that the settings below override the designer
        /// values. The combo's binding source is typed to ComboItem&lt;string&gt;, so it starts
        /// empty but already knows its item type.
        /// </summary>
        public ChannelViewContainer()
        {
            InitializeComponent();
            // Replaces the fixed EdgeColor assigned in InitializeComponent with the current
            // product palette color.
            m_quarorioCustomTable.EdgeColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ReviewForeground); 
            _channelOrderBindingSource = new BindingSource();
            _channelOrderBindingSource.DataSource = typeof(ComboItem<string>);  
            m_comboBoxChannelOrder.DataSource= _channelOrderBindingSource;
            m_quarorioCustomTable.MouseEnter += new EventHandler(m_quarorioCustomTable_MouseEnter);
            m_quarorioCustomTable.MouseLeave += new EventHandler(m_quarorioCustomTable_MouseLeave);
            m_quarorioCustomTable.MouseClick += new MouseEventHandler(m_quarorioCustomTable_MouseClick);
            this.MouseClick += new MouseEventHandler(ChannelViewContainer_MouseClick);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Must run before UpdateViewFromModel. It stores the services that later build
        /// ColorComboContext and the background panel; _productInfo is dereferenced there, so it
        /// must not be null. It also builds the grid columns once.
        /// </summary>
        public void Init(IChannelsViewController channelsViewControler, ISpotSetTool spotSetTool, ISpotColorPool spotColorPool, IProductInfo productInfo, 
                         ISpotColorCache spotColorCache, IDb3Connector db3Connector, IJobTreeAccessor jobTreeAccessor, string spotColorGamutFile, IOpenColorService openColorService,
                         IRevulytics revulytics)
        {
            _channelsViewController = channelsViewControler; 
            _spotSetTool = spotSetTool;
            _spotColorPool = spotColorPool;
            _productInfo = productInfo;
            _spotColorCache = spotColorCache;
            _db3Connector = db3Connector;
            _jobTreeAccessor = jobTreeAccessor;
            _spotColorGamutFile = spotColorGamutFile;
            _service = openColorService;
            _revulytics = revulytics;
            // This user setting decides whether CreateColumns adds the print-order column, which
            // shifts the index of every column after it.
            bool withPrintOrder = QUARORIO.CP.Properties.Settings.Default.PrintOrderRow;         
            CreateColumns(withPrintOrder);
        }

        /// <summary>
        /// Refills the combo in a fixed order: the XMP and PDF entries only when their flags are
        /// set, then OpenColor standard and Custom every time. With both flags false the combo
        /// holds two items. Each item gets a new GUID as its key, but other code finds items by
        /// comparing Name with GetUIString4Val.
        /// </summary>
        public void InitOpenColorControls(bool isChannelOrderFromXmp, bool isChannelOrderFromPdf2)
        {
            // Clearing and adding items can change the selected index. The flag keeps those
            // changes from being sent to the controller.
            _isInitForChannelOrderCombo = true;
            m_labelChannelOrder.Visible = true;
            m_comboBoxChannelOrder.Visible = true;
            ClearChannelOrderItems();          
                 
            if(isChannelOrderFromXmp)
            {
                _channelOrderBindingSource.Add(new ComboItem<string>(Guid.NewGuid().ToString(), GetUIString4Val(ChannelOrder.Method.FromXmp)));
            }
            if (isChannelOrderFromPdf2)
            {
                _channelOrderBindingSource.Add(new ComboItem<string>(Guid.NewGuid().ToString(), GetUIString4Val(ChannelOrder.Method.FromPdf2)));
            }
            _channelOrderBindingSource.Add(new ComboItem<string>(Guid.NewGuid().ToString(), GetUIString4Val(ChannelOrder.Method.FromOpenColorProofStandard)));
            _channelOrderBindingSource.Add(new ComboItem<string>(Guid.NewGuid().ToString(), GetUIString4Val(ChannelOrder.Method.Custom)));
            _isInitForChannelOrderCombo = false;
        }

        /// <summary>
        /// Selects the first combo item whose Name equals the localized text for sortMethod, with
        /// the flag raised so the controller is not called back. If nothing matches, the current
        /// selection stays and only a log message is written. For example, Default never matches,
        /// and FromXmp does not match when the combo was filled without the XMP entry.
        /// </summary>
        public void SetChannelOrderSelectedValue(ChannelOrder.Method sortMethod)
        {
            _isInitForChannelOrderCombo = true;
            int count = 0;
            bool found = false;
            foreach (object itemValue in m_comboBoxChannelOrder.Items)
            {
                if (((ComboItem<string>) itemValue).Name == GetUIString4Val(sortMethod))
                {
                    m_comboBoxChannelOrder.SelectedIndex = count;
                    found = true; 
                    break; 
                }
                count++;   
            }
            if(!found)
            {
                Logging.LogMessage("Failed to update channel order combo box.");
            }
            _isInitForChannelOrderCombo = false; 
        }
 
        /// <summary>
        /// Replaces the whole view for a new channel list. Old cell controls are cleaned while the
        /// old rows still exist. The grid is unbound before the color context is rebuilt and
        /// ContextChanged is raised, and it is rebound afterwards, so listeners see the new context
        /// before rows are created again.
        /// </summary>
        public void UpdateViewFromModel(bool disableView, IList<IChannelTableItem> channels, IInkColorDomain printerColorDomain, IList<CPTypes.Interfaces.IBackgroundChannels> bgChannels,
                                         IList<ISpotSetItem> availableJobSpotSets, CuttingChannelOptions cuttingChannelOptions, bool showBackgroundControl,  StandardDetail stdDetail)
        {
            CleanOldControls();
            _channels = channels;
            _printerColorDomain = printerColorDomain;
            m_backgroundChannelControl.BackgroundChannelsForImages= bgChannels;
            m_backgroundChannelControl.PrinterInkColorDomain = _printerColorDomain; 
            _destinationChannels = channels;
            m_quarorioCustomTable.DataSource = null;
            _cuttingChannelOptions = cuttingChannelOptions;
            _showBackgroundControl = showBackgroundControl; 
            // Reads _showBackgroundControl, which was set just above, to show or hide the panel
            // and to move the channel-order label and combo.
            InitBackgroundControl(); 
            m_quarorioCustomTable.Enabled = !disableView;
          
            _colorComboContext = new ColorComboContext(_productInfo.ProductIcon, _printerColorDomain, _spotColorCache, _productInfo, _spotColorPool,
                                                        _spotSetTool, _db3Connector, _spotColorGamutFile, availableJobSpotSets, _cuttingChannelOptions, stdDetail, _service);
            if(ContextChanged != null)
            {
                 ContextChanged(this, EventArgs.Empty); 
            }
            m_quarorioCustomTable.DataSource = _channels;

           
            // When the view is enabled, every column built on a color or gradation combo cell is
            // set to read-only, whatever its earlier state.
            if(!disableView)
            {
                foreach (DataGridViewColumn dataGridViewColumn in m_quarorioCustomTable.Columns)
                {
                    if (dataGridViewColumn.CellTemplate != null)
                    {
                        if ((dataGridViewColumn.CellTemplate as ChannelViewGradationComboBoxCell) != null || (dataGridViewColumn.CellTemplate as ChannelViewColorComboBoxCell) != null)
                        {
                            dataGridViewColumn.ReadOnly = true;
                        }
                    }
                } 
            }
            // A null or empty list has no row to move, so the order buttons are disabled. With
            // rows present, EnableButtons sets their state when a row is selected.
            if(null == _channels || _channels.Count == 0)
            {
                m_quarorioCustomTable.EnableOrderPositionButtons(false); 
            }
            // A failure while reselecting is only logged, so the update still counts as finished
            // and the grid stays bound.
            try
            {
                RestoreSelection();
            }
            catch(Exception ex)
            {
                Logging.Log(ex); 
            }
        }

        /// <summary>
        /// Lets every cell that implements ICleanOldControls release the controls it created before
        /// the rows are replaced. Any exception is logged and the update goes on.
        /// </summary>
        private void CleanOldControls()
        {
            try
            {
                foreach (DataGridViewRow dataGridViewRow in m_quarorioCustomTable.Rows)
                {
                    foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                    {
                        if (cell is ICleanOldControls)
                        {
                           ((ICleanOldControls)cell).CleanOldControls(); 
                        }
                    }
                }
             }
            catch(Exception ex)
            {
                Logging.Log(ex);
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Raised by UpdateViewFromModel after _colorComboContext is replaced and before the grid
        /// is rebound. Nothing raises it when no handler is attached.
        /// </summary>
        public event EventHandler ContextChanged;

        #endregion

        #region IColorComboContextProvider Members

        /// <summary>
        /// Returns null until the first UpdateViewFromModel has built a context.
        /// </summary>
        ColorComboContext IColorComboContextProvider.Context
        {
            get
            { 
                return _colorComboContext;
            }
        }

        #endregion
        #region private members

        /// <summary>
        /// Remove all items from combo box
        /// </summary>
        void ClearChannelOrderItems()
        {
            _channelOrderBindingSource.Clear();
        }
 
        /// <summary>
        /// Init the background control
        /// </summary>
        private void InitBackgroundControl()
        {
            // When the panel is shown, it is initialized only if all seven stored dependencies are
            // non-null; otherwise its earlier visibility is kept. In both cases the label goes 10
            // px below the panel's bottom edge, and the combo 15 px lower. Example: panel at Y 0
            // with height 70 puts the label at Y 80 and the combo at Y 95. When the panel is
            // hidden, the label and combo move up to the panel's top.
            if (_showBackgroundControl)
            {
                if (null != _spotSetTool && null != _spotColorPool && null != _productInfo && null != _spotColorCache && null != _db3Connector && null != _jobTreeAccessor && null != _spotColorGamutFile)
                {
                    m_backgroundChannelControl.Init(_spotSetTool, _spotColorPool, _productInfo, _spotColorCache, _db3Connector, _jobTreeAccessor, _spotColorGamutFile);
                    m_backgroundChannelControl.Visible = true;
 
                    // Clears any job constraint from an earlier update before the panel's
                    // visibility and enabled flags are set.
                    m_backgroundChannelControl.JobConstraint = null;
                    m_backgroundChannelControl.SetVisibility(true, true, true, false, false);
                    m_backgroundChannelControl.SetAbility(true, true, true, false, false);
                }
                m_labelChannelOrder.Location = new Point(14, m_backgroundChannelControl.Location.Y + m_backgroundChannelControl.Height + 10);
                m_comboBoxChannelOrder.Location = new Point(18, m_backgroundChannelControl.Location.Y + 15 + m_backgroundChannelControl.Height + 10);
            }
            else
            {
                m_labelChannelOrder.Location = new Point(14, m_backgroundChannelControl.Location.Y);
                m_comboBoxChannelOrder.Location = new Point(18, m_backgroundChannelControl.Location.Y + 15);
                m_backgroundChannelControl.Visible = false;
            }
        }

        /// <summary>
        /// Rebuilds the columns in a fixed order: enable, optional PO, name, calibrated image,
        /// invert, color definition and gradation. Order matters because CellValueChanged tests raw
        /// column indexes. With PO, enable is 0 and color definition is 5. Without PO, color
        /// definition is 4 and gradation is 5.
        /// </summary>
        private void CreateColumns(bool withPrintOrder)
        {
            m_quarorioCustomTable.Columns.Clear();
            DataGridViewCheckBoxColumn enableColumn = new DataGridViewCheckBoxColumn();
            enableColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            enableColumn.Resizable = DataGridViewTriState.True;
#pragma warning disable DS5014
            // DataPropertyName binds the column to the bound item's property of that name. The
            // designer turns off AutoGenerateColumns, so these are the only columns the grid
            // shows.
            enableColumn.DataPropertyName = "Enable";
#pragma warning restore
            ChannelViewEnableCell chvCheckBox = new ChannelViewEnableCell();
            enableColumn.CellTemplate = chvCheckBox;
            enableColumn.HeaderCell = new CustomGridHeaderCell();
            enableColumn.HeaderText = string.Empty;
            enableColumn.ToolTipText = Localized.Resources.Properties.Resources.JobImageDlg_ChannelsControl_CBColumnEnable_ToolTip;
            m_quarorioCustomTable.Columns.Add(enableColumn);
            if(withPrintOrder)
            {
                // Textbox shows PrintOrder
                DataGridViewTextBoxColumn pOCol = new DataGridViewTextBoxColumn();
                pOCol.ReadOnly = true;
                pOCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                pOCol.Resizable = DataGridViewTriState.True;
                pOCol.SortMode = DataGridViewColumnSortMode.NotSortable;
#pragma warning disable DS5014
                pOCol.DataPropertyName = "PrintOrder";
#pragma warning restore
                pOCol.HeaderCell = new CustomGridHeaderCell();
                pOCol.HeaderText = "PO";
                pOCol.ToolTipText = pOCol.HeaderText;
                m_quarorioCustomTable.Columns.Add(pOCol);
            }
            // Textbox shows Spotcolor Name
            DataGridViewTextBoxColumn nameColumn = new DataGridViewTextBoxColumn();
            nameColumn.ReadOnly = true;
            // The name and color-definition columns both use Fill with a 200 px minimum, so they
            // share the remaining width. The gradation column has a fixed size with a 130 px
            // minimum.
            nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            nameColumn.MinimumWidth = 200;
            nameColumn.Resizable = DataGridViewTriState.True;
            nameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
#pragma warning disable DS5014
            nameColumn.DataPropertyName = "ChannelDisplayName";
#pragma warning restore
            nameColumn.HeaderCell = new CustomGridHeaderCell();
            nameColumn.HeaderText = Localized.Resources.Properties.Resources.JobImageDlg_ChannelsControl_CBColumnChannelName_HeaderText;
            nameColumn.ToolTipText = nameColumn.HeaderText;
            m_quarorioCustomTable.Columns.Add(nameColumn);
 
            // Image of channel
            DataGridViewImageColumn imgColumn = new DataGridViewImageColumn(false);
            imgColumn.HeaderCell = new CustomGridHeaderCell();
            imgColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            imgColumn.Resizable = DataGridViewTriState.True;
            imgColumn.HeaderText = Localized.Resources.Properties.Resources.JobImageDlg_ChannelsControl_CBColumnCaliCol_HeaderText;
#pragma warning disable DS5014
            imgColumn.DataPropertyName = "CalibratedImage";
#pragma warning restore
            imgColumn.ReadOnly = true;
            imgColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            imgColumn.ToolTipText = Localized.Resources.Properties.Resources.JobImageDlg_ChannelsControl_CBColumnCaliCol_ToolTip;
            m_quarorioCustomTable.Columns.Add(imgColumn);

            // CheckBox for invert
            DataGridViewCheckBoxColumn invertColumn = new DataGridViewCheckBoxColumn();
            invertColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
#pragma warning disable DS5014
            invertColumn.DataPropertyName = "Invert";
#pragma warning restore            
            ChannelViewInvertCell invertCell = new ChannelViewInvertCell();
            invertColumn.CellTemplate = invertCell;
            invertColumn.Resizable = DataGridViewTriState.True;
            invertColumn.HeaderCell = new CustomGridHeaderCell();
            invertColumn.HeaderText = Localized.Resources.Properties.Resources.JobImageDlg_ChannelsControl_CBColumnInvert_HeaderText;
            invertColumn.ToolTipText = invertColumn.HeaderText;
            m_quarorioCustomTable.Columns.Add(invertColumn);
 
            DataGridViewTextBoxColumn typeColumn = new DataGridViewTextBoxColumn();
            typeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            typeColumn.Resizable = DataGridViewTriState.True;
            typeColumn.MinimumWidth = 200;
            typeColumn.ReadOnly = true;
            typeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
#pragma warning disable DS5014
            typeColumn.DataPropertyName = "ColorDef";
#pragma warning restore
            ChannelViewColorComboBoxCell colorDefCell = new ChannelViewColorComboBoxCell();
            typeColumn.CellTemplate = colorDefCell;           
            typeColumn.HeaderCell = new CustomGridHeaderCell();
            typeColumn.HeaderText = Localized.Resources.Properties.Resources.JobImageDlg_ChannelsControl_CBColumnColorName_HeaderText;
            typeColumn.ToolTipText = typeColumn.HeaderText;
            m_quarorioCustomTable.Columns.Add(typeColumn);

            DataGridViewTextBoxColumn gradationColumn = new DataGridViewTextBoxColumn();
            gradationColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            gradationColumn.MinimumWidth = 130; 
            gradationColumn.Resizable = DataGridViewTriState.True;
            gradationColumn.ReadOnly = true;
            gradationColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
#pragma warning disable DS5014
            gradationColumn.DataPropertyName = "Gradation";
#pragma warning restore
            ChannelViewGradationComboBoxCell gradationCell = new ChannelViewGradationComboBoxCell();
            gradationColumn.CellTemplate = gradationCell;            
            gradationColumn.HeaderCell = new CustomGridHeaderCell();
            gradationColumn.HeaderText = Localized.Resources.Properties.Resources.JobImageDlg_ChannelsControl_CBColumnGradation_HeaderText;
            gradationColumn.ToolTipText = gradationColumn.HeaderText;
            m_quarorioCustomTable.Columns.Add(gradationColumn);
        }

        /// <summary>
        /// Uses the selected row's SortPossibilities to enable the order-position buttons, then
        /// refreshes their state. Nothing happens if the list is null or empty, or if rowIndex is
        /// past its end.
        /// </summary>
        private void EnableButtons(int rowIndex)
        {
            if (null != _channels && _channels.Count > 0 && _channels.Count > rowIndex)
            {
                IChannelTableItem item = _channels[rowIndex];
                m_quarorioCustomTable.EnableOrderPositionButtons(item.SortPossibilities);
                m_quarorioCustomTable.RefreshButtonsState();
            }
        }

        /// <summary>
        /// Gives the localized combo text for a method. This text is the only link between combo
        /// entries and enum values, both when selecting an entry and when reading one back. Default
        /// returns the literal "Default", and any value not listed returns an empty string.
        /// </summary>
        public static string GetUIString4Val(ChannelOrder.Method val)
        {
            string sReturn = string.Empty;

            switch (val)
            {  
                case ChannelOrder.Method.Custom:
                    sReturn = QUARORIO.Localized.Resources.Properties.Resources.ChannelOrder_Custom;
                    break;
                case ChannelOrder.Method.FromOpenColorProofStandard:
                    sReturn = QUARORIO.Localized.Resources.Properties.Resources.ChannelOrder_FromOpenColorStandard;
                    break;
                case ChannelOrder.Method.FromXmp:
                    sReturn = QUARORIO.Localized.Resources.Properties.Resources.ChannelOrder_FromXmpFile;
                    break;
                case ChannelOrder.Method.FromPdf2:
                    sReturn = QUARORIO.Localized.Resources.Properties.Resources.ChannelOrder_FromPdfFile;
                    break;
                case ChannelOrder.Method.Default:
                    sReturn = "Default";
                    break;
            }

            return sReturn;
        }

        /// <summary>
        /// Finds the grid's first selected row index in _channels and stores that item's channel
        /// name. If the index matches no position, the name stays empty and the next
        /// RestoreSelection clears the selection.
        /// </summary>
        private void SaveSelectedItem()
        {
            _selectedChannelName = string.Empty; 
            int selectedIndex = m_quarorioCustomTable.GetFirstSelectedRowIndex();
            
            int count = 0;
            foreach (IChannelTableItem item in _channels)
            {
                if (count == selectedIndex)
                {
                    _selectedChannelName = item.Channel.ChannelName;
                    break;
                }
                count++;
            }
        }

        /// <summary>
        /// Finds the position of the saved channel name in the new list and selects that row;
        /// otherwise it clears the selection. Example: a channel saved at row 2 that has moved to
        /// row 1 is found at count 1, so row 1 is selected. The name is then reset so a later
        /// update does not reuse it.
        /// </summary>
        private void RestoreSelection()
        {
            bool found = false;
            int restored = 0; 
            if (!string.IsNullOrEmpty(_selectedChannelName))
            {
                foreach (IChannelTableItem item in _channels)
                {
                    if (item.Channel.ChannelName == _selectedChannelName)
                    {
                        found = true;
                        break;
                    }
                    restored ++;
                }
            }
            if (found)
            {
                m_quarorioCustomTable.SelectRow(restored);
            }
            else
            {
                m_quarorioCustomTable.ClearSelection();
            }

            _selectedChannelName = string.Empty;
        }

        /// <summary>
        /// Programmatic fills and selections set the flag first, so only user choices reach the
        /// controller.
        /// </summary>
        private void comboBoxChannelOrder_SelectedIndexChanged(object sender, EventArgs e)
        { 
            if (!_isInitForChannelOrderCombo)
            {
                SetChannelOrderEnum();
            }
        }

        /// <summary>
        /// Turns the selected item's Name back into a method by comparing it with each localized
        /// text. A name that matches none falls back to FromOpenColorProofStandard. If nothing is
        /// selected, the controller is not called.
        /// </summary>
        private void SetChannelOrderEnum()
        {     
            if (null != m_comboBoxChannelOrder.SelectedItem)
            {
                ChannelOrder.Method method = ChannelOrder.Method.FromOpenColorProofStandard; 
                if (((ComboItem<string>) m_comboBoxChannelOrder.SelectedItem).Name == GetUIString4Val(ChannelOrder.Method.FromOpenColorProofStandard))
                {
                    method = ChannelOrder.Method.FromOpenColorProofStandard;
                }
                else if (((ComboItem<string>)m_comboBoxChannelOrder.SelectedItem).Name == GetUIString4Val(ChannelOrder.Method.Custom))
                {
                    method = ChannelOrder.Method.Custom;
                }
                else if (((ComboItem<string>)m_comboBoxChannelOrder.SelectedItem).Name == GetUIString4Val(ChannelOrder.Method.FromXmp))
                {
                    method = ChannelOrder.Method.FromXmp;
                }
                else if (((ComboItem<string>)m_comboBoxChannelOrder.SelectedItem).Name == GetUIString4Val(ChannelOrder.Method.FromPdf2))
                {
                    method = ChannelOrder.Method.FromPdf2;
                }
                  
                _channelsViewController.SetChannelOrderEnum(method); 
            }

        }

        /// <summary>
        /// Clears the selection when the click lands below the last row. That point is estimated as
        /// header height plus row count times the first row's height, so all rows are treated as
        /// equally high. Example: a 24 px header and 5 rows of 22 px clear the selection for Y
        /// above 134.
        /// </summary>
        private void m_quarorioCustomTable_MouseClick(object sender, MouseEventArgs e)
        {
            var y = e.Y;
            if (m_quarorioCustomTable.Rows.Count > 0 && y > (m_quarorioCustomTable.Rows[0].Height * m_quarorioCustomTable.Rows.Count) + m_quarorioCustomTable.ColumnHeadersHeight)
            {
                m_quarorioCustomTable.ClearSelection();
            }
        }

        /// <summary>
        /// A click on the container's own surface, outside the table, clears the grid selection.
        /// </summary>
        private void ChannelViewContainer_MouseClick(object sender, MouseEventArgs e)
        {
            if (!isOnCustomTable)
            {
                m_quarorioCustomTable.ClearSelection();
            }
        }

        private void m_quarorioCustomTable_MouseLeave(object sender, EventArgs e)
        {
            isOnCustomTable = false;
        }

        private void m_quarorioCustomTable_MouseEnter(object sender, EventArgs e)
        {
            isOnCustomTable = true;
        }

        #endregion

        /// <summary>
        /// Saves the selected channel name when a background channel is enabled or disabled, so a
        /// later UpdateViewFromModel can select it again.
        /// </summary>
        private void m_backgroundChannelControl_BackgroundChannelEnableChanged(object sender, EventArgs e)
        {
            SaveSelectedItem();
        }

        /// <summary>
        /// Reacts only when a row's Selected state changes and the row is now selected. The order
        /// buttons then follow that row's sort options.
        /// </summary>
        private void m_quarorioCustomTable_RowStateChangedEvent(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (e.Row != null && e.Row.Selected)
            {
                if (e.StateChanged == DataGridViewElementStates.Selected)
                {
                    EnableButtons(e.Row.Index);
                }
            }
        }

        /// <summary>
        /// Scans the whole list, not just the edited row. It collects every multi-ICC channel and
        /// every item flagged as color- or channel-changed. If none are flagged, nothing happens.
        /// Otherwise a tracking event is sent, the selection is saved, and both lists go to the
        /// controller.
        /// </summary>
        private void m_quarorioCustomTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            IList<IChannelTableItem>     changedChannels    = new List<IChannelTableItem>();
            IList<IChannelTableItem>     multiICCChannels    = new List<IChannelTableItem>();
            foreach (var channelItem in _channels)
            {
                // ColorDef is dereferenced for every item, so each bound item must have one.
                if (channelItem.ColorDef.IsMultiICC)
                {
                    multiICCChannels.Add(channelItem); 
                }
            }

            foreach (IChannelTableItem channelItem in _channels)
            {
                if (channelItem.IsColorChanged || channelItem.IsChannelChanged)
                {
                    changedChannels.Add(channelItem);
                }
            }
            if (changedChannels.Count > 0)
            {
                try
                {
                    //update tracking data
                    var channelChanged = new ChannelChanged();
                    {
                        // The tracking payload describes only the first changed item, even when
                        // several are flagged.
                        channelChanged.Enable = changedChannels[0].Enable;                        
                        channelChanged.ColorName = changedChannels[0].ColorDisplayName;
                        // Raw column indexes from CreateColumns: 0 is always the enable column,
                        // and 5 is the color definition column only when the PO column exists.
                        if (e.ColumnIndex == 0)
                        {
                            channelChanged.IsEnabledChanged = true;
                        }
                        if (e.ColumnIndex == 5)
                        {
                            channelChanged.IsColorChanged = true;
                        }
                    }

                    _revulytics.TrackEvent(EventGroup.View, EventName.ChannelChanged, channelChanged);
                }
                catch (Exception ex)
                {
                    // A tracking failure is logged and does not stop the model update below.
                    Logging.LogException(ex);
                }
                SaveSelectedItem();
                _channelsViewController.UpdateModelFromView(changedChannels, multiICCChannels);
            }
        }

        /// <summary>
        /// Event payload passed to TrackEvent. Its public fields carry which kind of change
        /// happened, plus the first changed item's enable state and color name.
        /// </summary>
        protected class ChannelChanged
        {
            public bool IsColorChanged;
            public bool IsEnabledChanged;
            public bool Enable;
            public string ColorName;
        }

        /// <summary>
        /// Sends the pressed row's channel to the controller as a one-element list. e.RowIndex is
        /// used directly as an index into _channels. The selection is saved first so the next
        /// update can select the moved channel by name.
        /// </summary>
        private void m_quarorioCustomTable_OrderPositionButtonPressedEvent(object sender, QUARORIOCustomTablePosButtonEventArgs e)
        {
            List<QUARORIO.Caching.Interfaces.IChannel> channels = new List<QUARORIO.Caching.Interfaces.IChannel>();
            channels.Add(_channels[e.RowIndex].Channel);
            SaveSelectedItem();
            _channelsViewController.MoveChannel(e,channels); 
        }

        /// <summary>
        /// Disposes the designer component container only on an explicit dispose, then lets the
        /// base control dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It creates the four child controls, applies their resources and wires
        /// the combo, background-panel and table events to the handlers above. The EdgeColor set
        /// here is overwritten by the constructor, and columns are created later by CreateColumns.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChannelViewContainer));
            m_comboBoxChannelOrder = new ComboBox();
            m_labelChannelOrder = new Label();
            m_backgroundChannelControl = new BackgroundChannelView();
            m_quarorioCustomTable = new QUARORIOCustomTable();
            this.SuspendLayout();
            // 
            // m_comboBoxChannelOrder
            // 
            resources.ApplyResources(m_comboBoxChannelOrder, "_comboBoxChannelOrder");
            m_comboBoxChannelOrder.DropDownStyle = ComboBoxStyle.DropDownList;
            m_comboBoxChannelOrder.FormattingEnabled = true;
            m_comboBoxChannelOrder.Name = "_comboBoxChannelOrder";
            m_comboBoxChannelOrder.SelectedIndexChanged += new EventHandler(comboBoxChannelOrder_SelectedIndexChanged);
            // 
            // m_labelChannelOrder
            // 
            resources.ApplyResources(m_labelChannelOrder, "_labelChannelOrder");
            m_labelChannelOrder.Name = "_labelChannelOrder";
            // 
            // m_backgroundChannelControl
            // 
            resources.ApplyResources(m_backgroundChannelControl, "_backgroundChannelControl");
            m_backgroundChannelControl.BackColor = Color.Transparent;
            m_backgroundChannelControl.BackgroundChannelsForImages = null;
            m_backgroundChannelControl.MaximumSize = new Size(550, 70);
            m_backgroundChannelControl.Name = "_backgroundChannelControl";
            m_backgroundChannelControl.BackgroundChannelEnableChanged += new EventHandler(m_backgroundChannelControl_BackgroundChannelEnableChanged);
            // 
            // m_quarorioCustomTable
            // 
            resources.ApplyResources(m_quarorioCustomTable, "_quarorioCustomTable");
            m_quarorioCustomTable.AutoGenerateColumns = false;
            m_quarorioCustomTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            m_quarorioCustomTable.BackColor = Color.FromArgb(96, 144, 190);
            m_quarorioCustomTable.BackgroundColor = Color.White;
            m_quarorioCustomTable.ColumnHeadersHeight = 24;
            m_quarorioCustomTable.EdgeColor = Color.FromArgb(181, 203, 224);
            m_quarorioCustomTable.ForeColor = Color.Black;
            m_quarorioCustomTable.Name = "_quarorioCustomTable";
            m_quarorioCustomTable.OwnerSortable = true;
            m_quarorioCustomTable.ResizeLastColumnBeyondRightEdge = false;
            m_quarorioCustomTable.ShowCellToolTips = true;
            m_quarorioCustomTable.ShowSortBar = true;
            m_quarorioCustomTable.TabStop = false;
            m_quarorioCustomTable.OrderPositionButtonPressedEvent += new EventHandler<QUARORIOCustomTablePosButtonEventArgs>(m_quarorioCustomTable_OrderPositionButtonPressedEvent);
            m_quarorioCustomTable.RowStateChangedEvent += new DataGridViewRowStateChangedEventHandler(m_quarorioCustomTable_RowStateChangedEvent);
            m_quarorioCustomTable.CellValueChanged += new DataGridViewCellEventHandler(m_quarorioCustomTable_CellValueChanged);
            // 
            // ChannelViewContainer
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(m_labelChannelOrder);
            this.Controls.Add(m_comboBoxChannelOrder);
            this.Controls.Add(m_backgroundChannelControl);
            this.Controls.Add(m_quarorioCustomTable);
            this.DoubleBuffered = true;
            this.Name = "ChannelViewContainer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
