/*
 * A user control that shows image screen-set parameters as rows in a single inner
 * QuarorioListView, one ImageScreenSetParameterItem per ImageScreenSetListViewItem, each keyed by
 * a Guid. Callers add, update, remove and read rows by id or index, and every id lookup goes
 * through FindItem, a linear scan of the list. When a row is added the control subscribes to its
 * six events, and it detaches them when the row is removed; row changes are re-raised as this
 * control's events with the control as sender. The warning and ok images are held here and pushed
 * to each row by UpdateItem, and the control disposes the images it replaces or still holds at
 * disposal. Appearance and behaviour properties pass straight through to the inner list view.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls.Properties;

namespace QUARORIO.Controls
{
    public partial class QuarorioImageScreenSetListView : UserControl
    {

        #region Members
        /// <summary>
        /// Category names used by the Category attributes below to group these properties in the
        /// designer's property grid.
        /// </summary>
        public const string BEHAVIOR = "Behavior";
        public const string DATA = "Data";
        public const string APPREARANCE = "Appearance";

        /// <summary>
        /// Images handed to every row by UpdateItem. This control owns them: a replaced image is
        /// disposed in its setter, and the current ones are disposed in DisposePrivate.
        /// </summary>
        private System.Drawing.Image _warningImage;
        private System.Drawing.Image _okImage;

        /// <summary>
        /// Row that was selected when the control was last disabled, so OnEnabledChanged can select
        /// it again on enable; it is null if nothing was selected then.
        /// </summary>
        private QuarorioListViewItem _lastSelectedItem;

        /// <summary>
        /// Holds no state of its own; it reads and writes the inner list view's ReadOnlyMode.
        /// </summary>
        public bool ReadOnly
        {
            get { return _imageSetParameterListView.ReadOnlyMode; } 
            set { _imageSetParameterListView.ReadOnlyMode = value; } 
        }

        /// <summary>
        /// The menu is stored on the inner list view rather than on the base UserControl, so
        /// right-clicks over the rows use it.
        /// </summary>
        [Category(BEHAVIOR)]
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return _imageSetParameterListView.ContextMenuStrip; }
            set { _imageSetParameterListView.ContextMenuStrip = value; }
        }

        [Category(DATA)]
        public ImageScreenSetListViewItem CurrentScreenParameterItem
        {
            get
            {
                ImageScreenSetListViewItem screenParamData = null;

                // Rows enter the list only through AddScreenParameterItem, which creates this
                // type, so the cast holds; with no selection the getter returns null.
                ImageScreenSetParameterItem screenSetParamItem = (ImageScreenSetParameterItem)_imageSetParameterListView.GetSelectedItem();

                if (screenSetParamItem != null)
                    screenParamData = screenSetParamItem.GetData();

                return screenParamData;
            }
        }

        [Category(DATA)]
        public int Count
        {
            get { return _imageSetParameterListView.Count; }
        }

        [Category(APPREARANCE)]
        public Color HeaderTextColor
        {
            get { return _imageSetParameterListView.HeaderTextColor; }
            set { _imageSetParameterListView.HeaderTextColor = value; }
        }

        /// <summary>
        /// Only moves input focus to this control; it does not invalidate or repaint any row
        /// itself.
        /// </summary>
        public void ForceUpdate()
        {
            this.Focus();
        }

        [Category(APPREARANCE)]
        public System.Drawing.Font HeaderTextFont
        {
            get { return _imageSetParameterListView.HeaderTextFont; }
            set { _imageSetParameterListView.HeaderTextFont = value; }
        }
        /// <summary>
        /// WinForms finds ShouldSerializeX and ResetX by name for property X; these forward to the
        /// inner list view so the designer knows whether to write the font into designer code and
        /// can offer Reset.
        /// </summary>
        bool ShouldSerializeHeaderTextFont()
        {
            return _imageSetParameterListView.ShouldSerializeHeaderTextFont();
        }

        void ResetHeaderTextFont()
        {
            _imageSetParameterListView.ResetHeaderTextFont();
        }

        [Category(APPREARANCE)]
        public Color HeaderColor
        {
            get { return _imageSetParameterListView.HeaderColor; }
            set { _imageSetParameterListView.HeaderColor = value; }
        }

        [Category(APPREARANCE)]
        public int HeaderHeight
        {
            get { return _imageSetParameterListView.HeaderHeight; }
            set { _imageSetParameterListView.HeaderHeight = value; }
        }

        [Category(APPREARANCE)]
        public Color DividerColor
        {
            get { return _imageSetParameterListView.DividerColor; }
            set { _imageSetParameterListView.DividerColor = value; }
        }

        [Category(APPREARANCE)]
        public int DividerWidth
        {
            get { return _imageSetParameterListView.DividerWidth; }
            set { _imageSetParameterListView.DividerWidth = value; }
        }

        [Category(APPREARANCE)]
        public Color ItemBackColor
        {
            get { return _imageSetParameterListView.ItemBackColor; }
            set { _imageSetParameterListView.ItemBackColor = value; }
        }

        [Category(APPREARANCE)]
        public Color ItemHighlightBackColor
        {
            get { return _imageSetParameterListView.HighlightItemBackColor; }
            set 
            {
                _imageSetParameterListView.HighlightItemBackColor = value;
            }
        }

        /// <summary>
        /// Named after this control's ItemHighlightBackColor, not the inner HighlightItemBackColor,
        /// because the designer matches these helpers to the property by name.
        /// </summary>
        public bool ShouldSerializeItemHighlightBackColor()
        {
            return _imageSetParameterListView.ShouldSerializeHighlightItemBackColor();
        }

        public void ResetItemHighlightBackColor()
        {
            _imageSetParameterListView.ResetHighlightItemBackColor();
        }

        [Category(APPREARANCE)]
        public Color AlternateItemBackColor
        {
            get { return _imageSetParameterListView.AlternateItemBackColor; }
            set { _imageSetParameterListView.AlternateItemBackColor = value; }
        }

        [Category(APPREARANCE)]
        public System.Drawing.Image WarningImage
        {
            get { return _warningImage; }
            set
            {
                // Setting the same instance again does nothing, so an image in use is never
                // disposed. Otherwise every row gets the new image through UpdateUI before the old
                // one is disposed, so no row is left drawing with a disposed image. Setting null
                // also clears the image on every row.
                Image oldImage = _warningImage;

                if (oldImage != value)
                {
                    _warningImage = value;
                    UpdateUI();

                    if (oldImage != null)
                        oldImage.Dispose();
                }
            }
        }

        [Category(APPREARANCE)]
        public System.Drawing.Image OkImage
        {
            get { return _okImage; }
            set
            {
                Image oldImage = _okImage;

                // Same order as WarningImage: store the new image, push it to all rows, then
                // dispose the old one.
                if (oldImage != value)
                {
                    _okImage = value;
                    UpdateUI();

                    if (oldImage != null)
                        oldImage.Dispose();
                }
            }
        }
        #endregion

    #region Methods
       
        /// <summary>
        /// Re-raised from row events with this control as sender. Angle, format and screening
        /// handlers pass the row's own args through, while the selection handlers build new args
        /// from the row's Id and ColourName.
        /// </summary>
        public event ScreenSetParameterItem.ScreenSetParameterHandler OnAngleChanged;
        public event ScreenSetParameterItem.ScreenSetParameterHandler OnFormatChanged;
        public event ScreenSetParameterItem.ScreenSetParameterHandler OnScreenStateChanged;
        public event ScreenSetParameterItem.ScreenSetParameterHandler OnItemSelected;
        public event ScreenSetParameterItem.ScreenSetParameterHandler OnItemDeselected;

        public QuarorioImageScreenSetListView()
        {
            // InitializeComponent must run first, because Initialise adds columns to the list view
            // it creates.
            InitializeComponent();

            Initialise();
        }

        /// <summary>
        /// Called from Dispose(true). It disposes whichever images are held at that point, either
        /// those set in Initialise or the last ones assigned through the properties.
        /// </summary>
        void DisposePrivate()
        {
            if(_okImage != null)
                _okImage.Dispose();

            if(_warningImage != null)
                _warningImage.Dispose();
        }

        /// <summary>
        /// A null item is ignored. If a row with the same Id already exists, no second row is made
        /// and the existing row takes the new data through SetData. Any exception is traced with
        /// the class and method name and then rethrown.
        /// </summary>
        public void AddScreenParameterItem(ImageScreenSetListViewItem iItem)
        {
            try
            {
                if (iItem != null)
                {
                    ImageScreenSetParameterItem scrParamItem = FindItem(iItem.Id);

                    if (scrParamItem == null)
                    {
                        scrParamItem = new ImageScreenSetParameterItem(iItem);

                        if (scrParamItem != null)
                        {
                            // These six subscriptions are undone one for one in
                            // RemoveScreenParameterItem, so a removed row keeps no reference back
                            // to this control.
                            scrParamItem.AngleChangedEvent += ItemAngleChangedEvent;
                            scrParamItem.FormatChangedEvent += ItemFormatChangedEvent;
                            scrParamItem.ScreenedChangedEvent += ItemScreenedChangedEvent;
                            scrParamItem.ItemClickedEvent += lItem_ItemClickedEvent;
                            scrParamItem.ItemSelectedEvent += ItemSelectedEvent;
                            scrParamItem.ItemDeselectedEvent += ItemDeselectedEvent;

                            // The images are set before the row joins the list, so it is drawn
                            // with the current images from the start.
                            UpdateItem(scrParamItem);
                            _imageSetParameterListView.AddItem(scrParamItem);
                        }
                    }
                    else
                    {
                        scrParamItem.SetData(iItem);
                    }
                }
            }
            catch (System.Exception exn)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "AddScreenParameterItem", exn.Message));
                throw;
            }
        }

        /// <summary>
        /// A mouse click on any row raises this control's Click, so Click subscribers see row
        /// clicks. The mouse arguments are dropped.
        /// </summary>
        private void lItem_ItemClickedEvent(object sender, MouseEventArgs e)
        {            
            OnClick(new EventArgs());
        }
        
        /// <summary>
        /// Unlike AddScreenParameterItem, an unknown id is ignored and no row is created.
        /// </summary>
        public void UpdateScreenParameterItem(ImageScreenSetListViewItem iItem)
        {
            try
            {
                if (iItem != null)
                {
                    ImageScreenSetParameterItem scrParamItem = FindItem(iItem.Id);
                    if (scrParamItem != null)
                    {
                        scrParamItem.SetData(iItem);
                    }
                }
            }
            catch (System.Exception exn)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "UpdateScreenParameterItem", exn.Message));
                throw;
            }
        }

        /// <summary>
        /// An unknown id does nothing. Otherwise the row's handlers are detached, the row is taken
        /// out of the list, and only then is it disposed.
        /// </summary>
        public void RemoveScreenParameterItem(System.Guid iItemId)
        {
            ImageScreenSetParameterItem scrParamItem = FindItem(iItemId);
            if (scrParamItem != null)
            {
                scrParamItem.AngleChangedEvent -= ItemAngleChangedEvent;
                scrParamItem.FormatChangedEvent -= ItemFormatChangedEvent;
                scrParamItem.ScreenedChangedEvent -= ItemScreenedChangedEvent;
                scrParamItem.ItemClickedEvent -= lItem_ItemClickedEvent;
                scrParamItem.ItemSelectedEvent -= ItemSelectedEvent;
                scrParamItem.ItemDeselectedEvent -= ItemDeselectedEvent;

                _imageSetParameterListView.RemoveItem(scrParamItem);

                scrParamItem.Dispose();
            }
        }

        public void ClearAllScreenParameterItems()
        {
            // Always removes the row at index 0 and reads Count again on each pass, because each
            // removal shifts the remaining rows down. For example, with three rows the loop runs
            // three times as Count goes 3, 2, 1, 0.
            while (Count > 0)
            {
                ImageScreenSetListViewItem item = GetScreenParameterItem(0);
                RemoveScreenParameterItem(item.Id);
            }
        }

        public ImageScreenSetListViewItem GetScreenParameterItem(System.Guid iItemId)
        {
            ImageScreenSetListViewItem scrParamData = null;

            ImageScreenSetParameterItem scrParamItem = FindItem(iItemId);
            if (scrParamItem != null)
            {
                scrParamData = scrParamItem.GetData();
            }

            return scrParamData;
        }

        public int GetScreenParameterItemIndex(System.Guid iItemId)
        {
            // Stays -1 when no row has the given id.
            int itemIndex = -1;

            ImageScreenSetParameterItem scrParamItem = FindItem(iItemId);
            if (scrParamItem != null)
            {
                itemIndex = _imageSetParameterListView.GetItemIndex(scrParamItem);
            }

            return itemIndex;
        }

        public ImageScreenSetListViewItem GetScreenParameterItem(int iIndex)
        {
            ImageScreenSetListViewItem scrParamData = null;

            // Reads by position rather than by id; if the list returns no row there, the method
            // returns null.
            ImageScreenSetParameterItem scrParamItem = (ImageScreenSetParameterItem)_imageSetParameterListView.GetItem(iIndex);
            if (scrParamItem != null)
            {
                scrParamData = scrParamItem.GetData();
            }

            return scrParamData;
        }

        public void SetSelectedItem(int iIndex)
        {
            ImageScreenSetParameterItem scrParamItem = (ImageScreenSetParameterItem)_imageSetParameterListView.GetItem(iIndex);

            if (scrParamItem != null)
            {
                _imageSetParameterListView.SetSelectedItem(scrParamItem);
            }
        }

        /// <summary>
        /// Each row's focus rectangle follows its own IsSelected flag, so unselected rows lose any
        /// rectangle left from an earlier selection.
        /// </summary>
        public void SetFocusRectToSelectedItem()
        {
            foreach(QuarorioListViewItem item in _imageSetParameterListView.GetItems() )
            {
                ImageScreenSetParameterItem scrParamItem = item as ImageScreenSetParameterItem;

                if(scrParamItem != null)
                {
                    if(scrParamItem.IsSelected)
                    {
                        scrParamItem.DrawFocusRect = true;
                    }
                    else
                    {
                        scrParamItem.DrawFocusRect = false;
                    }
                }
            }
        }

        public void RemoveFocusRectFromAllItems()
        {
            foreach(QuarorioListViewItem item in _imageSetParameterListView.GetItems())
            {
                ImageScreenSetParameterItem scrParamItem = item as ImageScreenSetParameterItem;

                if(scrParamItem != null)
                {
                    scrParamItem.DrawFocusRect = false;
                }
            }
        }

        /// <summary>
        /// Invalidate followed by Update repaints the selected row at once instead of waiting for
        /// the next paint message.
        /// </summary>
        public void RefreshCurrentItem()
        {
            QuarorioListViewItem currentItem = _imageSetParameterListView.GetSelectedItem();

            if (currentItem != null)
            {
                currentItem.Invalidate();
                currentItem.Update();
            }
        }

        #endregion

        #region Callbacks & Event Handlers

        /// <summary>
        /// Adds the five columns in display order with their pixel widths; the last one has no
        /// title and is 15 pixels wide. The starting images come from the resources.
        /// </summary>
        protected void Initialise()
        {
            _imageSetParameterListView.AddColumn(QuarorioControlResources.Color, 240);
            _imageSetParameterListView.AddColumn(QuarorioControlResources.Format, 173);
            _imageSetParameterListView.AddColumn(QuarorioControlResources.Angle, 120);
            _imageSetParameterListView.AddColumn("Screening", 137);
            _imageSetParameterListView.AddColumn(string.Empty, 15);

            _warningImage = Resources.imgWarning;
            _okImage = Resources.Accept_Disabled;
        }

        /// <summary>
        /// The base call comes first so EnabledChanged subscribers run before the selection
        /// changes. On disable the current selection is remembered and deselected; on enable that
        /// same row is selected again.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            if(!Enabled)
            {
                _lastSelectedItem = _imageSetParameterListView.GetSelectedItem();
                _imageSetParameterListView.SetDeselectedItem(_lastSelectedItem);
            }
            else
            {
                _imageSetParameterListView.SetSelectedItem(_lastSelectedItem);
            }
        }

        private void UpdateUI()
        {
            try
            {
                // Walks the rows by index so each one receives the images currently held by this
                // control.
                for (int itemIndex = 0; itemIndex < _imageSetParameterListView.Count; itemIndex++)
                {
                    ImageScreenSetParameterItem scrItem = (ImageScreenSetParameterItem)_imageSetParameterListView.GetItem(itemIndex);

                    if (scrItem != null)
                    {
                        UpdateItem(scrItem);
                    }
                }
            }
            catch (System.Exception exn)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "UpdateUI", exn.Message));
                throw;
            }
        }

        /// <summary>
        /// Linear search by Guid that returns the first match, or null if there is none. Add,
        /// Update, Remove, both id getters and the index lookup all go through it, so their cost
        /// grows with the number of rows.
        /// </summary>
        ImageScreenSetParameterItem FindItem(System.Guid iId)
        {
            ImageScreenSetParameterItem scrParamItem = null;

            for (int itemIndex = 0; itemIndex < _imageSetParameterListView.Count; itemIndex++)
            {
                ImageScreenSetParameterItem scrItem = (ImageScreenSetParameterItem)_imageSetParameterListView.GetItem(itemIndex);

                if (scrItem.Id == iId)
                {
                    scrParamItem = scrItem;
                    break;
                }
            }

            return scrParamItem;
        }

        /// <summary>
        /// A null row is ignored. Both images are assigned together, so a row never holds one image
        /// from before a change and one from after it.
        /// </summary>
        void UpdateItem(ImageScreenSetParameterItem iItem)
        {
            try
            {
                if (iItem != null)
                {
                    iItem.WarningImage = _warningImage;
                    iItem.OkImage = _okImage;
                }
            }
            catch (System.Exception exn)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "UpdateItem", exn.Message));
                throw;
            }
        }

        /// <summary>
        /// The null check skips raising the event when nothing is subscribed. The sender becomes
        /// this control, and the row's event args are passed on unchanged.
        /// </summary>
        private void ItemScreenedChangedEvent(object sender, ScreenSetParameterEventArgs e)
        {
            if (OnScreenStateChanged != null)
            {
                OnScreenStateChanged(this, e);
            }
        }

        private void ItemAngleChangedEvent(object sender, ScreenSetParameterEventArgs e)
        {
            if (OnAngleChanged != null)
            {
                OnAngleChanged(this, e);
            }
        }

        private void ItemFormatChangedEvent(object sender, ScreenSetParameterEventArgs e)
        {
            if (OnFormatChanged != null)
            {
                OnFormatChanged(this, e);
            }
        }

        private void ItemDeselectedEvent(object sender, System.EventArgs e)
        {
            if (OnItemDeselected != null)
            {
                // The sender is the row that raised the event. Because the row supplies only plain
                // EventArgs, new args are built from its Id and ColourName so subscribers can tell
                // which row it was.
                ImageScreenSetParameterItem senderItem = (ImageScreenSetParameterItem)sender;
                if (senderItem != null)
                {
                    ScreenSetParameterEventArgs deselectedEventArgs = new ScreenSetParameterEventArgs(senderItem.Id, senderItem.ColourName);
                    OnItemDeselected(this, deselectedEventArgs);
                }
            }
        }

        private void ItemSelectedEvent(object sender, System.EventArgs e)
        {
            if (OnItemSelected != null)
            {
                // Mirrors ItemDeselectedEvent: args are built from the selected row's Id and
                // ColourName, and nothing is built when OnItemSelected has no subscribers.
                ImageScreenSetParameterItem senderItem = (ImageScreenSetParameterItem)sender;
                if (senderItem != null)
                {
                    ScreenSetParameterEventArgs selectedEventArgs = new ScreenSetParameterEventArgs(senderItem.Id, senderItem.ColourName);
                    OnItemSelected(this, selectedEventArgs);
                }
            }
        }

        #endregion

        /// <summary>
        /// The images and designer components are released only when disposing is true, that is,
        /// from an explicit Dispose rather than a finalizer. The base call runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                DisposePrivate();
                if( components != null )
                    components.Dispose();
            }

            base.Dispose(disposing);
        }
    }

}
