/*
 * Shows application events from the system database in a grid and keeps that grid in step with
 * toolbar filters and live update notifications. A complete list holds every loaded event, while a
 * bound sortable list holds only the events that pass the source, from and to filters, and it is
 * rebuilt whenever the toolbar reports a change. Init(ICPSystem) stores the system, the first load
 * waits for handle creation and then subscribes to update notifications, and Exit removes that
 * subscription. Changes to the lists run under one shared lock, and the selected event is saved
 * before and restored after each change so it stays selected while it is still shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BasicTools.Help;
using BasicTools.Logging;
using QUARORIO.Controls;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.AppEvent;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs;
using QUARORIO.FilterEngine;
using QUARORIO.GUITools.CustomGridView;
using QUARORIO.Localized.Resources.Properties;
using CPTools.ProductInfo.Boundaries;
using CPTools;
using BasicTypes.Binding;

namespace QUARORIO.CP.GUIElements
{
    public class SystemHistoryCenter : QuarorioPersistentUserControl, IOutputTabPage
    {

        #region private instance variables

        private bool _active = true;
        private const string VERDANA_STR = "Verdana";
        private const int COLUMN_MINIMUM_WIDTH = 100;
        private ICPSystem _cpSystem;
        private SystemHistoryCenterToolbar _toolBar;
        /// <summary>
        /// Every event known to this control, unfiltered; it is the source each filter rebuild
        /// reads from.
        /// </summary>
        private readonly List<AppEvent> _appEventsCompleteList = new List<AppEvent>();
        /// <summary>
        /// The grid's data source; it holds only the events of the complete list that pass all
        /// three filters.
        /// </summary>
        private readonly SortableBindingList<AppEvent> _appEventsList = new SortableBindingList<AppEvent>();
        /// <summary>
        /// Shared by clearing, filter changes and update notifications so that none of them changes
        /// the lists while another is running.
        /// </summary>
        private readonly object _updateLockObj = new object();
        /// <summary>
        /// When true, the lower or upper time bound is ignored; the initial values leave the time
        /// range open on both sides.
        /// </summary>
        private bool _isMinFromSelected = true;
        private bool _isMaxToSelected = true;
        private DateTime _from = DateTime.MinValue;
        private DateTime _to = DateTime.Now;
        /// <summary>
        /// Holds the event selected before a rebuild only until RestoreSelection clears it.
        /// </summary>
        private AppEvent _selectedEvent;
        /// <summary>
        /// Null or empty means no source filter.
        /// </summary>
        private string _currentFilterString;
        private IContainer components;
        private QUARORIOCustomTable _quarorioCustomTableAppEvents;
        #endregion

        #region constructor

        /// <summary>
        /// The order matters: InitializeComponent creates the table that Init colours, and
        /// InitControl hooks the column handler before binding the data source.
        /// </summary>
        public SystemHistoryCenter()
        {
            InitializeComponent();
            Init();
            InitControl();
        }

        private void Init()
        {
            _quarorioCustomTableAppEvents.EdgeColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.OutputPanels_EventLogEdge);
        }

        #endregion

        #region public instance methods

        /// <summary>
        /// The initial load is tied to HandleCreated, so it only happens if the handle is created
        /// after this call.
        /// </summary>
        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _toolBar.Init(_cpSystem);

            HandleCreated += SystemHistoryCenter_HandleCreated;
            AppForm.MenuControl.RegisterForExecuteCommand("System.ClearHistoryCenter", ClearHistory);
        }

        /// <summary>
        /// Deletes every application event and empties both lists.
        /// </summary>
        private void ClearHistory(object sender, EventArgs e)
        {
            // The database, the complete list and the bound list are emptied together under the
            // lock, so a concurrent update cannot re-add an event between the steps.
            lock (_updateLockObj)
            {
                _cpSystem.SystemDB.Entities.ApplicationEvents.ClearAll();
                _appEventsCompleteList.Clear();
                _appEventsList.Clear();
            }
        }

        /// <summary>
        /// Runs once: it copies the stored events into both lists, sorts them, starts listening for
        /// updates and then unsubscribes itself.
        /// </summary>
        void SystemHistoryCenter_HandleCreated(object sender, EventArgs e)
        {
            _cpSystem.SystemDB.Entities.ApplicationEvents.Get().ToList().ForEach(x =>
            {
                _appEventsCompleteList.Add(x);
            });
            _appEventsCompleteList.ForEach(x =>
            {
                _appEventsList.Add(x);
            });

            // Sorts by the first column in collection order, which is not necessarily the first
            // column on screen once DisplayIndex has been assigned.
            _quarorioCustomTableAppEvents.Sort(_quarorioCustomTableAppEvents.Columns[0], ListSortDirection.Ascending);
            _quarorioCustomTableAppEvents.Columns[0].SortMode = DataGridViewColumnSortMode.Automatic;

            // Subscribing after the load is safe for events already loaded, because the add branch
            // of the handler skips IDs that are already in the complete list.
            _cpSystem.UpdatesCollector.UpdatesAppEventEvent += UpdatesCollectorOnUpdatesAppEventEvent;

            HandleCreated -= SystemHistoryCenter_HandleCreated;
        }

        #endregion

        #region IOutputtabPage members

        /// <summary>
        /// Only stored here; nothing in this control reads it.
        /// </summary>
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
            }
        }

        public UserControl ToolBar
        {
            get
            {
                return _toolBar;
            }
        }

        /// <summary>
        /// Detaches from update notifications so the collector no longer calls into this control.
        /// </summary>
        public void Exit()
        {
            _cpSystem.UpdatesCollector.UpdatesAppEventEvent -= UpdatesCollectorOnUpdatesAppEventEvent;
        }

        #endregion

        #region private instance methods

        private void InitControl()
        {
            _toolBar = new SystemHistoryCenterToolbar();
            _toolBar.TabStop = false;
            _toolBar.FilterChanged += _toolBar_FilterChanged;
            _toolBar.FromToChanged += _toolBar_FromToChanged;
            Location = new Point(18, 32);
            _quarorioCustomTableAppEvents.Columns.CollectionChanged += Columns_CollectionChanged;
            // With AutoGenerateColumns enabled, binding generates one column per property, and
            // each new column raises Columns_CollectionChanged.
            _quarorioCustomTableAppEvents.DataSource = _appEventsList;
        }

        private void Columns_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            var column = e.Element as DataGridViewTextBoxColumn;
            if (e.Action == CollectionChangeAction.Add && column != null)
            {
                switch (column.DataPropertyName)
                {
                    case "LogTime":
                        {
                            column.Resizable = DataGridViewTriState.True;
                            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                            column.Width = 150;
                            column.ReadOnly = true;
                            column.SortMode = DataGridViewColumnSortMode.Automatic;
                            // The generated header cell is disposed before it is replaced with the
                            // custom header cell.
                            if (column.HeaderCell != null)
                                column.HeaderCell.Dispose();

                            column.HeaderCell = (new CustomGridHeaderCell());
                            column.HeaderText = Resources.Main_System_HistoryCenterTab_DateTimeColumn_Title;
                            column.ToolTipText = column.HeaderText;
                            column.HeaderCell.Style.Font = new Font(VERDANA_STR, 11, FontStyle.Regular, GraphicsUnit.Pixel);
                            column.MinimumWidth = COLUMN_MINIMUM_WIDTH;
                            column.DisplayIndex = 0;
                            break;
                        }
                    case "Source":
                        {
                            column.Resizable = DataGridViewTriState.True;
                            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                            column.Width = 450;
                            column.ReadOnly = true;
                            column.SortMode = DataGridViewColumnSortMode.Automatic;
                            if (column.HeaderCell != null)
                                column.HeaderCell.Dispose();

                            column.HeaderCell = (new CustomGridHeaderCell());
                            column.HeaderText = Resources.Main_System_HistoryCenterTab_SourceColumn_Title;
                            column.ToolTipText = column.HeaderText;
                            column.HeaderCell.Style.Font = new Font(VERDANA_STR, 11, FontStyle.Regular, GraphicsUnit.Pixel);
                            column.MinimumWidth = COLUMN_MINIMUM_WIDTH;
                            column.DisplayIndex = 1;
                            break;
                        }
                    // No width is set here. With a fill weight of 120 against the default of 100,
                    // the three fill columns share the free width in the ratio 100:100:120, each
                    // staying at least 100 pixels wide.
                    case "Message":
                        {
                            column.Resizable = DataGridViewTriState.True;
                            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                            column.ReadOnly = true;
                            column.SortMode = DataGridViewColumnSortMode.Automatic;
                            if (column.HeaderCell != null)
                                column.HeaderCell.Dispose();

                            column.HeaderCell = (new CustomGridHeaderCell());
                            column.HeaderText = Resources.Main_System_HistoryCenterTab_MessageColumn_Title;
                            column.ToolTipText = column.HeaderText;
                            column.FillWeight = 120f;
                            column.HeaderCell.Style.Font = new Font(VERDANA_STR, 11, FontStyle.Regular, GraphicsUnit.Pixel);
                            column.MinimumWidth = COLUMN_MINIMUM_WIDTH;
                            column.DisplayIndex = 2;
                            break;
                        }
                    default:
                        {
                            column.Visible = false;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Stores the toolbar's new range and rebuilds the view; exceptions are logged and do not
        /// reach the toolbar.
        /// </summary>
        private void _toolBar_FromToChanged(object sender, DateTimeFromToEventArgs data)
        {
            lock (_updateLockObj)
            {
                _isMaxToSelected = data.IsMaxToSelected;
                _isMinFromSelected = data.IsMinFromSelected;
                _from = data.From;
                _to = data.To;
                try
                {
                    UpdateFiltering();
                }
                catch (Exception exc)
                {
                    Logging.LogException(exc);
                }
            }
        }

        /// <summary>
        /// Stores the new source text and rebuilds the view under the same lock and logging as a
        /// range change.
        /// </summary>
        private void _toolBar_FilterChanged(string text, FilterType type)
        {
            lock (_updateLockObj)
            {
                _currentFilterString = text;
                try
                {
                    UpdateFiltering();
                }
                catch (Exception exc)
                {
                    Logging.LogException(exc);
                }
            }
        }

        /// <summary>
        /// The selection must be saved before clearing, because the saved row index only makes
        /// sense in the current contents of the list.
        /// </summary>
        private void UpdateFiltering()
        {
            SaveCurrentSelection();

            _appEventsList.Clear();

            ApplyFilters();

            RestoreSelection();
        }

        private void ApplyFilters()
        {
            // Keeps the order of the complete list and adds only the events that pass all three
            // filters.
            _appEventsCompleteList
                .Where(x => CheckFilterSource(x) && CheckFilterFrom(x) && CheckFilterTo(x))
                .ToList()
                .ForEach(x =>
                {
                    _appEventsList.Add(x);
                });
        }

        /// <summary>
        /// Each item's Action is read as bit flags: bit 1 adds the event and bit 2 removes it. If
        /// both bits are set, only the add branch runs.
        /// </summary>
        private void UpdatesCollectorOnUpdatesAppEventEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            lock (_updateLockObj)
            {
                try
                {
                    SaveCurrentSelection();

                    foreach (UpdateItem item in updateIDs)
                    {
                        if ((item.Action & 1u) == 1u)
                        {
                            // An ID that is already present, for example from the initial load, is
                            // not fetched or added again.
                            AppEvent data = _appEventsCompleteList.FirstOrDefault(x => x.Id == item.ID);
                            if (data == null)
                            {
                                // The new event goes into the complete list whether or not it
                                // passes the filters, so a later filter change can still show it.
                                AppEvent newData = _cpSystem.SystemDB.Entities.ApplicationEvents.Get(item.ID);
                                _appEventsCompleteList.Add(newData);

                                if (CheckFilterSource(newData) && CheckFilterFrom(newData) && CheckFilterTo(newData))
                                {
                                    _appEventsList.Add(newData);
                                }
                            }
                        }
                        else if ((item.Action & 2u) == 2u)
                        {
                            // The event is removed from both lists; removing it from the bound
                            // list has no effect if a filter had already excluded it.
                            AppEvent toRemove = _appEventsCompleteList.FirstOrDefault(x => x.Id == item.ID);
                            if (toRemove != null)
                            {
                                _appEventsCompleteList.Remove(toRemove);
                                _appEventsList.Remove(toRemove);
                            }
                        }
                    }

                    RestoreSelection();
                }
                catch (Exception exc)
                {
                    Logging.LogException(exc);
                }
            }
        }

        /// <summary>
        /// The bound is strict: with a limit of 12:00, an event logged at exactly 12:00 is excluded
        /// unless the upper bound is open.
        /// </summary>
        private bool CheckFilterTo(AppEvent eventToAdd)
        {
            return _isMaxToSelected || eventToAdd.LogTime < _to;
        }

        /// <summary>
        /// This bound is also strict: an event logged exactly at the lower limit is excluded unless
        /// the lower bound is open.
        /// </summary>
        private bool CheckFilterFrom(AppEvent eventToAdd)
        {
            return _isMinFromSelected || eventToAdd.LogTime > _from;
        }

        /// <summary>
        /// Compares the whole string ignoring case, not a substring, so "net" does not match a
        /// source named "Network".
        /// </summary>
        private bool CheckFilterSource(AppEvent eventToAdd)
        {
            return string.IsNullOrEmpty(_currentFilterString) || eventToAdd.Source.Equals(_currentFilterString, StringComparison.InvariantCultureIgnoreCase);
        }

        private void SaveCurrentSelection()
        {
            // A value of -1 or lower is treated as no selection. Otherwise the index is used to
            // read the bound list, which relies on grid rows matching that list's order.
            int selection = _quarorioCustomTableAppEvents.GetFirstSelectedRowIndex();
            if (selection > -1)
            {
                _selectedEvent = _appEventsList[selection];
            }
        }

        /// <summary>
        /// If the saved event was filtered out or removed, nothing is reselected; the saved event
        /// is cleared in both cases so it is not reused later.
        /// </summary>
        private void RestoreSelection()
        {
            if (_selectedEvent != null)
            {
                int index = _appEventsList.IndexOf(_selectedEvent);
                if (index > -1)
                {
                    _quarorioCustomTableAppEvents.SelectRow(index);
                }
                _selectedEvent = null;
            }

        }

        /// <summary>
        /// F1 opens context help for this control and is marked as handled; every other key goes to
        /// the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region component designer

        /// <summary>
        /// Disposes the designer container only when called from Dispose(), not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The edge colour set here is replaced by the palette colour in Init, which runs
        /// afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SystemHistoryCenter));
            _quarorioCustomTableAppEvents = new QUARORIOCustomTable();
            SuspendLayout();
            resources.ApplyResources(_quarorioCustomTableAppEvents, "_quarorioCustomTableAppEvents");
            _quarorioCustomTableAppEvents.AutoGenerateColumns = true;
            _quarorioCustomTableAppEvents.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            _quarorioCustomTableAppEvents.BackColor = Color.FromArgb(96, 144, 190);
            _quarorioCustomTableAppEvents.BackgroundColor = Color.White;
            _quarorioCustomTableAppEvents.ColumnHeadersHeight = 24;
            _quarorioCustomTableAppEvents.EdgeColor = Color.FromArgb(181, 203, 224);
            _quarorioCustomTableAppEvents.ForeColor = Color.Black;
            _quarorioCustomTableAppEvents.Name = "_quarorioCustomTableAppEvents";
            _quarorioCustomTableAppEvents.OwnerSortable = true;
            _quarorioCustomTableAppEvents.ResizeLastColumnBeyondRightEdge = false;
            _quarorioCustomTableAppEvents.ShowCellToolTips = false;
            _quarorioCustomTableAppEvents.ShowSortBar = false;
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(_quarorioCustomTableAppEvents);
            Name = "SystemHistoryCenter";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }

        #endregion

    }
}
