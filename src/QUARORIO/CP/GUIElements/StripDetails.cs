/*
 * Shows details of the strip picked in the system's selection pool. A tab control holds one
 * general page, and a subscription to strip selection drives updates. Each non-empty selection
 * event stores the first item and passes its Guid to RefreshStrip. RefreshStrip reads the strip
 * from the strip pool and fills the page with the strip name, the measurement device name and a
 * display label for the strip type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.ProductInfo;
using Selection = QUARORIO.Selection;
using QUARORIO.Tools.Attributes;
using QUARORIO.Controls;
using Localized = QUARORIO.Localized;

namespace QUARORIO.CP.GUIElements
{
    public class StripDetails : UserControl, IDetailView
    {
        #region Fields
        private QuarorioTabPage _stripsTabPage;
        private StripDetailsFastAreaGeneral _stripsGeneralPage;
        private ICPSystem _cpSystem;
        private Selection.ISelectionSubscribe<Selection.SelectionItem> _SubscribeStrip;
        /// <summary>
        /// First item of the latest non-empty selection event, or null after an empty one; it is
        /// set before the strip lookup, so HasSelection is true even when the pool does not know
        /// the strip.
        /// </summary>
        private Selection.SelectionItem _CurrentSelection;
        private IContainer components;
        private QuarorioTabControl tcStripFastArea;
        #endregion

        #region Properties
        public bool HasSelection
        {
            get
            {
                bool val = false;
                if (_CurrentSelection != null)
                {
                    val = true;
                }
                return val;
            }
        }
        #endregion

        #region Construction
        public StripDetails()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// The chained parameterless constructor creates tcStripFastArea, which SetupTabControl
        /// needs before it can add the page.
        /// </summary>
        public StripDetails(ICPSystem iCpSystem)
            : this()
        {

            //store the given CP system reference for further use
            _cpSystem = iCpSystem;

            //##################################################
            //           GUI initialization
            //##################################################
            //create the main tab control
            SetupTabControl();

            //##################################################
            //            Selection subscription 
            //##################################################

            if (_cpSystem != null)
            {
                Selection.ISelectionPool iSelectionPool = _cpSystem.SystemPools.SelectionPool;
                // Only strip selections are observed; if Subscribe returns null, the page is shown
                // but never updated.
                _SubscribeStrip = iSelectionPool.Subscribe(Selection.SelectableType.Strip);

                if (_SubscribeStrip != null)
                {
                    _SubscribeStrip.SelectionEvent += new EventHandler<Selection.SelectionEventArgs<Selection.SelectionItem>>(OnStripSelection);
                }
            }

            //install eventhandler to handle mouse enter event on all created fast area elemnents
            for (int i = 0; i < _stripsGeneralPage.Controls.Count; i++)
            {
                // Requires _stripsGeneralPage, so this must stay after SetupTabControl; Controls
                // holds only the page's direct children.
                _stripsGeneralPage.Controls[i].MouseEnter += new EventHandler(FastAreaMouseEnter);
            }

            //install eventhandler to handle mouse enter event on all created fast area tap pages
            _stripsGeneralPage.MouseEnter += new EventHandler(FastAreaMouseEnter);
        }

        /// <summary>
        /// Must run after InitializeComponent, which creates tcStripFastArea; it replaces two
        /// designer colours with the current product palette's colours.
        /// </summary>
        private void Init()
        {
            tcStripFastArea.BorderColor = ProductPalette.Current.GetColor(ProductColors.ProductGradientDarkColor);
            tcStripFastArea.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.ProductBackColor);
        }

        /// <summary>
        /// Focus moves to the page only when the hosting form already contains focus, so hovering
        /// does nothing while focus is elsewhere.
        /// </summary>
        private void FastAreaMouseEnter(object sender, EventArgs e)
        {
            if (_stripsGeneralPage.ParentForm.ContainsFocus)
            {
                _stripsGeneralPage.Focus();
            }
        }
        #endregion

        private void SetupTabControl()
        {
            // create the tab page
            _stripsGeneralPage = new StripDetailsFastAreaGeneral();
            _stripsTabPage = new QuarorioTabPage(Localized.Resources.Properties.Resources.Main_System_StripsTab, _stripsGeneralPage);

            tcStripFastArea.AddNewTab(_stripsTabPage);
        }

        #region Selection observation
        /// <summary>
        /// Selection change evnet handler
        /// </summary>
        /// <param name="sender">the caller</param>
        /// <param name="e">event args</param>
        private void OnStripSelection(object sender, Selection.SelectionEventArgs<Selection.SelectionItem> e)
        {
            if (e == null || e.ItemList == null || e.ItemList.Count == 0)
            {
                _CurrentSelection = null;
                return;
            }

            // Only the first item is used; any further items are ignored.
            _CurrentSelection = e.ItemList[0]; //there is only one element
            RefreshStrip(_CurrentSelection.Guid);
        }

        private void RefreshStrip(Guid newStrip)
        {
            StripCacheItem strip = _cpSystem.SystemPools.StripPool.GetStripInfo(newStrip);

            // An unknown strip leaves the page showing the previous strip's values.
            if (strip == null)
            {
                return;
            }

            _stripsGeneralPage.StripName = strip.Name;
            // A null device name is shown as an empty string.
            _stripsGeneralPage.Device = (string.IsNullOrEmpty(_cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDeviceName(strip.MeasDevID)))
                ? string.Empty : _cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDeviceName(strip.MeasDevID);

            // The enum value's member name, together with the StripType type, selects the display
            // label.
            _stripsGeneralPage.Type = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(StripType), strip.Type.ToString());
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tab control with fixed location, size and anchoring so that it stretches with
        /// this control; Init later overwrites the border and disabled-header colours set here.
        /// </summary>
        private void InitializeComponent()
        {
            tcStripFastArea = new QuarorioTabControl();
            SuspendLayout();
            tcStripFastArea.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tcStripFastArea.BackColor = Color.Transparent;
            tcStripFastArea.BorderColor = Color.FromArgb(181, 203, 224);
            tcStripFastArea.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            tcStripFastArea.Font = new Font("Verdana", 8F);
            tcStripFastArea.HeaderColor = Color.FromArgb(207, 226, 243);
            tcStripFastArea.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            tcStripFastArea.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            tcStripFastArea.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            tcStripFastArea.HeaderItemHeight = 22;
            tcStripFastArea.HeaderSelectedColor = Color.White;
            tcStripFastArea.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            tcStripFastArea.HeaderTextColor = Color.FromArgb(0, 70, 185);
            tcStripFastArea.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            tcStripFastArea.Location = new Point(15, 0);
            tcStripFastArea.Name = "tcStripFastArea";
            tcStripFastArea.Size = new Size(249, 550);
            tcStripFastArea.TabIndex = 5;
            BackColor = Color.White;
            Controls.Add(tcStripFastArea);
            Name = "StripDetails";
            Size = new Size(283, 553);
            ResumeLayout(false);
        }
        #endregion
    }
}
