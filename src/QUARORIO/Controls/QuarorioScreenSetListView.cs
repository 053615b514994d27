using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// List of the screen set parameters of the channels: one <see cref="ScreenSetParameterItem"/>
    /// a channel with its colour, ruling (format), angle and, optionally, dot shape. The limits
    /// and read-only settings given here apply to every row. Changes of ruling or angle are
    /// reported with this control as the sender.
    /// </summary>
    public class QuarorioScreenSetListView : UserControl
    {
        #region Members

        public const string BEHAVIOR = "Behavior";
        public const string DATA = "Data";
        public const string APPREARANCE = "Appearance";

        private readonly QuarorioListView _screenSetParameterListView;
        private readonly bool _dotShapeVisible;

        private bool _formatReadOnly;
        private bool _angleReadOnly;
        private double _minScreenSize = double.Epsilon;
        private double _maxScreenSize = double.MaxValue;
        private double? _minAngle;
        private double? _maxAngle;

        #endregion

        #region Events

        public event ScreenSetParameterItem.ScreenSetParameterHandler OnAngleChanged;
        public event ScreenSetParameterItem.ScreenSetParameterHandler OnFormatChanged;
        public event ScreenSetParameterItem.ScreenSetParameterHandler OnItemSelected;
        public event ScreenSetParameterItem.ScreenSetParameterHandler OnItemDeselected;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioScreenSetListView"/> class, with
        /// the dot shape column.
        /// </summary>
        public QuarorioScreenSetListView()
            : this(true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioScreenSetListView"/> class.
        /// </summary>
        /// <param name="dotShapeVisible">Whether the rows show the dot shape.</param>
        public QuarorioScreenSetListView(bool dotShapeVisible)
        {
            _dotShapeVisible = dotShapeVisible;

            _screenSetParameterListView = new QuarorioListView();
            _screenSetParameterListView.Dock = DockStyle.Fill;
            _screenSetParameterListView.AlternateItemBackColor = Color.FromArgb(239, 239, 239);
            _screenSetParameterListView.BackColor = Color.FromArgb(181, 203, 224);
            _screenSetParameterListView.DisabledHeaderColor = Color.FromArgb(239, 239, 239);
            _screenSetParameterListView.DividerColor = Color.FromArgb(243, 246, 251);
            _screenSetParameterListView.DividerWidth = 1;
            _screenSetParameterListView.HeaderColor = Color.FromArgb(181, 203, 224);
            _screenSetParameterListView.HeaderHeight = 25;
            _screenSetParameterListView.HeaderTextColor = Color.Black;
            _screenSetParameterListView.ItemBackColor = Color.FromArgb(255, 255, 255);
            _screenSetParameterListView.ShowHeaderToolTips = true;
            _screenSetParameterListView.ShowItemToolTips = false;

            _screenSetParameterListView.AddColumn(QuarorioControlResources.Color, 240);
            _screenSetParameterListView.AddColumn(QuarorioControlResources.Format, 173);
            _screenSetParameterListView.AddColumn(QuarorioControlResources.Angle, 120);
            if (_dotShapeVisible)
                _screenSetParameterListView.AddColumn(QuarorioControlResources.DotShape, 137);
            _screenSetParameterListView.AddColumn(string.Empty, 15);

            Controls.Add(_screenSetParameterListView);
        }

        #endregion

        #region Properties

        [Category(DATA)]
        public int Count
        {
            get { return _screenSetParameterListView.Count; }
        }

        /// <summary>
        /// Gets the data of the selected row, or null.
        /// </summary>
        [Category(DATA)]
        [Browsable(false)]
        public ScreenSetListViewItem CurrentScreenParameterItem
        {
            get
            {
                ScreenSetParameterItem item = _screenSetParameterListView.GetSelectedItem() as ScreenSetParameterItem;
                return item != null ? item.GetData() : null;
            }
        }

        [Category(APPREARANCE)]
        public Color HeaderTextColor
        {
            get { return _screenSetParameterListView.HeaderTextColor; }
            set { _screenSetParameterListView.HeaderTextColor = value; }
        }

        [Category(APPREARANCE)]
        public Font HeaderTextFont
        {
            get { return _screenSetParameterListView.HeaderTextFont; }
            set { _screenSetParameterListView.HeaderTextFont = value; }
        }

        [Category(APPREARANCE)]
        public Color HeaderColor
        {
            get { return _screenSetParameterListView.HeaderColor; }
            set { _screenSetParameterListView.HeaderColor = value; }
        }

        [Category(APPREARANCE)]
        public int HeaderHeight
        {
            get { return _screenSetParameterListView.HeaderHeight; }
            set { _screenSetParameterListView.HeaderHeight = value; }
        }

        [Category(APPREARANCE)]
        public Color DividerColor
        {
            get { return _screenSetParameterListView.DividerColor; }
            set { _screenSetParameterListView.DividerColor = value; }
        }

        [Category(APPREARANCE)]
        public int DividerWidth
        {
            get { return _screenSetParameterListView.DividerWidth; }
            set { _screenSetParameterListView.DividerWidth = value; }
        }

        [Category(APPREARANCE)]
        public Color ItemBackColor
        {
            get { return _screenSetParameterListView.ItemBackColor; }
            set { _screenSetParameterListView.ItemBackColor = value; }
        }

        [Category(APPREARANCE)]
        public Color AlternateItemBackColor
        {
            get { return _screenSetParameterListView.AlternateItemBackColor; }
            set { _screenSetParameterListView.AlternateItemBackColor = value; }
        }

        /// <summary>
        /// Gets or sets whether the ruling of the rows cannot be edited.
        /// </summary>
        [Category(BEHAVIOR)]
        public bool FormatReadOnly
        {
            get { return _formatReadOnly; }
            set
            {
                _formatReadOnly = value;
                foreach (ScreenSetParameterItem item in GetScreenParameterItems())
                    item.FormatReadOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the angle of the rows cannot be edited.
        /// </summary>
        [Category(BEHAVIOR)]
        public bool AngleReadOnly
        {
            get { return _angleReadOnly; }
            set
            {
                _angleReadOnly = value;
                foreach (ScreenSetParameterItem item in GetScreenParameterItems())
                    item.AngleReadOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets the smallest ruling that can be entered.
        /// </summary>
        [Category(BEHAVIOR)]
        public double MinScreenSize
        {
            get { return _minScreenSize; }
            set
            {
                _minScreenSize = value;
                foreach (ScreenSetParameterItem item in GetScreenParameterItems())
                    item.MinFormatValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the largest ruling that can be entered.
        /// </summary>
        [Category(BEHAVIOR)]
        public double MaxScreenSize
        {
            get { return _maxScreenSize; }
            set
            {
                _maxScreenSize = value;
                foreach (ScreenSetParameterItem item in GetScreenParameterItems())
                    item.MaxFormatValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the smallest angle that can be entered; unset, each row keeps its own.
        /// </summary>
        [Category(BEHAVIOR)]
        public double MinAngle
        {
            get { return _minAngle ?? 0; }
            set
            {
                _minAngle = value;
                foreach (ScreenSetParameterItem item in GetScreenParameterItems())
                    item.MinAngleValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the largest angle that can be entered; unset, each row keeps its own.
        /// </summary>
        [Category(BEHAVIOR)]
        public double MaxAngle
        {
            get { return _maxAngle ?? 0; }
            set
            {
                _maxAngle = value;
                foreach (ScreenSetParameterItem item in GetScreenParameterItems())
                    item.MaxAngleValue = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a row for the item, or updates the row with the same Id. A null item is ignored.
        /// </summary>
        public void AddScreenParameterItem(ScreenSetListViewItem iItem)
        {
            if (iItem == null)
                return;

            ScreenSetParameterItem scrParamItem = FindItem(iItem.Id);
            if (scrParamItem != null)
            {
                scrParamItem.SetData(iItem);
                ApplySettings(scrParamItem);
                return;
            }

            scrParamItem = new ScreenSetParameterItem(iItem);
            scrParamItem.DotShapeVisible = _dotShapeVisible;
            ApplySettings(scrParamItem);
            scrParamItem.AngleChangedEvent += ItemAngleChangedEvent;
            scrParamItem.FormatChangedEvent += ItemFormatChangedEvent;
            scrParamItem.ItemClickedEvent += ItemClickedEvent;
            scrParamItem.ItemSelectedEvent += ItemSelectedEvent;
            scrParamItem.ItemDeselectedEvent += ItemDeselectedEvent;
            _screenSetParameterListView.AddItem(scrParamItem);
        }

        /// <summary>
        /// Updates the row with the item's Id; an unknown Id or a null item is ignored.
        /// </summary>
        public void UpdateScreenParameterItem(ScreenSetListViewItem iItem)
        {
            if (iItem == null)
                return;

            ScreenSetParameterItem scrParamItem = FindItem(iItem.Id);
            if (scrParamItem != null)
            {
                scrParamItem.SetData(iItem);
                ApplySettings(scrParamItem);
            }
        }

        /// <summary>
        /// Removes the row with the given Id, if there is one.
        /// </summary>
        public void RemoveScreenParameterItem(Guid iItemId)
        {
            ScreenSetParameterItem scrParamItem = FindItem(iItemId);
            if (scrParamItem == null)
                return;

            scrParamItem.AngleChangedEvent -= ItemAngleChangedEvent;
            scrParamItem.FormatChangedEvent -= ItemFormatChangedEvent;
            scrParamItem.ItemClickedEvent -= ItemClickedEvent;
            scrParamItem.ItemSelectedEvent -= ItemSelectedEvent;
            scrParamItem.ItemDeselectedEvent -= ItemDeselectedEvent;
            _screenSetParameterListView.RemoveItem(scrParamItem);
            scrParamItem.Dispose();
        }

        /// <summary>
        /// The data of the row with the given Id, or null.
        /// </summary>
        public ScreenSetListViewItem GetScreenParameterItem(Guid iItemId)
        {
            ScreenSetParameterItem scrParamItem = FindItem(iItemId);
            return scrParamItem != null ? scrParamItem.GetData() : null;
        }

        /// <summary>
        /// The data of the row at the given index, or null.
        /// </summary>
        public ScreenSetListViewItem GetScreenParameterItem(int iIndex)
        {
            ScreenSetParameterItem scrParamItem = _screenSetParameterListView.GetItem(iIndex) as ScreenSetParameterItem;
            return scrParamItem != null ? scrParamItem.GetData() : null;
        }

        /// <summary>
        /// The index of the row with the given Id; -1 when there is none.
        /// </summary>
        public int GetScreenParameterItemIndex(Guid iItemId)
        {
            ScreenSetParameterItem scrParamItem = FindItem(iItemId);
            return scrParamItem != null ? _screenSetParameterListView.GetItemIndex(scrParamItem) : -1;
        }

        /// <summary>
        /// The rows themselves.
        /// </summary>
        public List<ScreenSetParameterItem> GetScreenParameterItems()
        {
            List<ScreenSetParameterItem> items = new List<ScreenSetParameterItem>();
            foreach (QuarorioListViewItem item in _screenSetParameterListView.GetItems())
            {
                ScreenSetParameterItem scrParamItem = item as ScreenSetParameterItem;
                if (scrParamItem != null)
                    items.Add(scrParamItem);
            }
            return items;
        }

        /// <summary>
        /// Selects the row at the given index; an index without a row changes nothing.
        /// </summary>
        public void SetSelectedItem(int iIndex)
        {
            QuarorioListViewItem item = _screenSetParameterListView.GetItem(iIndex);
            if (item != null)
                _screenSetParameterListView.SetSelectedItem(item);
        }

        private ScreenSetParameterItem FindItem(Guid iId)
        {
            foreach (ScreenSetParameterItem item in GetScreenParameterItems())
            {
                if (item.Id == iId)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Gives a row the limits and read-only settings of the list.
        /// </summary>
        private void ApplySettings(ScreenSetParameterItem item)
        {
            item.FormatReadOnly = _formatReadOnly;
            item.AngleReadOnly = _angleReadOnly;
            item.MinFormatValue = _minScreenSize;
            item.MaxFormatValue = _maxScreenSize;
            if (_minAngle.HasValue)
                item.MinAngleValue = _minAngle.Value;
            if (_maxAngle.HasValue)
                item.MaxAngleValue = _maxAngle.Value;
        }

        #endregion

        #region Event handlers

        private void ItemAngleChangedEvent(object sender, ScreenSetParameterEventArgs e)
        {
            if (OnAngleChanged != null)
                OnAngleChanged(this, e);
        }

        private void ItemFormatChangedEvent(object sender, ScreenSetParameterEventArgs e)
        {
            if (OnFormatChanged != null)
                OnFormatChanged(this, e);
        }

        private void ItemClickedEvent(object sender, MouseEventArgs e)
        {
            OnClick(EventArgs.Empty);
        }

        private void ItemSelectedEvent(object sender, EventArgs e)
        {
            ScreenSetParameterItem item = sender as ScreenSetParameterItem;
            if (OnItemSelected != null && item != null)
                OnItemSelected(this, new ScreenSetParameterEventArgs(item.Id, item.ColourName));
        }

        private void ItemDeselectedEvent(object sender, EventArgs e)
        {
            ScreenSetParameterItem item = sender as ScreenSetParameterItem;
            if (OnItemDeselected != null && item != null)
                OnItemDeselected(this, new ScreenSetParameterEventArgs(item.Id, item.ColourName));
        }

        #endregion
    }
}
