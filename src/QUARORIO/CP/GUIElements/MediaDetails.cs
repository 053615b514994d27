/*
 * Shows details of the media picked in the system's selection pool. A tab control holds one
 * general page, and a subscription to media selection drives updates. Each non-empty selection
 * event passes the first item's Guid to RefreshMedia, which finds the matching paper type in the
 * paper pool and fills the page's name, printer list, size list, activation label and owner. An
 * empty event only clears the stored selection that HasSelection reports, and the page keeps its
 * last values. The parameterless constructor builds and colours the tab control, and the ICPSystem
 * constructor runs on top of it to add the page and subscribe.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Selection = QUARORIO.Selection;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Types;
using CPTools.ProductInfo.Boundaries;
using ProductColors = QUARORIO.CPTypes.ProductInfo.ProductColors;
using QUARORIO.Tools.Attributes;
using QUARORIO.Controls;
using Localized = QUARORIO.Localized;

namespace QUARORIO.CP.GUIElements
{
    public class MediaDetails : UserControl, IDetailView
    {
        #region Fields
        /// <summary>
        /// Guid last passed to RefreshMedia; Empty until the first non-empty selection event
        /// arrives.
        /// </summary>
        private Guid _currentMedia = Guid.Empty;

        private QuarorioTabPage _mediaTabPage;
        private MediaFastAreaGeneral _mediaGeneralPage;

        /// <summary>
        /// Null when only the parameterless constructor runs; then no subscription exists, so
        /// RefreshMedia, which dereferences it, is never reached from a selection event.
        /// </summary>
        private ICPSystem _CpSystem;

        private Selection.ISelectionSubscribe<Selection.SelectionItem> _SubscribeMedia;
        /// <summary>
        /// First item of the latest non-empty selection event, or null after an empty one.
        /// </summary>
        private Selection.SelectionItem _CurrentSelection;

        private System.ComponentModel.IContainer components;
        private QuarorioTabControl tcMediaFastArea;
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
        public MediaDetails()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Must run after InitializeComponent, which creates tcMediaFastArea; it replaces the
        /// designer's border and disabled-header colours with the current product palette's
        /// colours.
        /// </summary>
        private void Init()
        {
            tcMediaFastArea.BorderColor = ProductPalette.Current.GetColor(ProductColors.ProductGradientDarkColor);
            tcMediaFastArea.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.ProductBackColor);
        }

        /// <summary>
        /// The chained parameterless constructor creates tcMediaFastArea first, which
        /// SetupTabControl needs before it can add the page.
        /// </summary>
        public MediaDetails(ICPSystem iCpSystem)
            : this()
        {

            //store the given CP system reference for further use
            _CpSystem = iCpSystem;

            //##################################################
            //           GUI initialization
            //##################################################
            //create the main tab control
            SetupTabControl();

            //##################################################
            //            Selection subscription 
            //##################################################

            if (_CpSystem != null)
            {
                Selection.ISelectionPool iSelectionPool = _CpSystem.SystemPools.SelectionPool;
                // Only media selections are observed; if Subscribe returns null, the page is still
                // shown but never updated.
                _SubscribeMedia = iSelectionPool.Subscribe(Selection.SelectableType.Media);

                if (_SubscribeMedia != null)
                {
                    _SubscribeMedia.SelectionEvent += new EventHandler<Selection.SelectionEventArgs<Selection.SelectionItem>>(OnMediaSelection);
                }
            }
        }
        #endregion

        #region GUI initialization
        private void SetupTabControl()
        {
            // create the tab page
            _mediaGeneralPage = new MediaFastAreaGeneral();
            _mediaTabPage = new QuarorioTabPage(Localized.Resources.Properties.Resources.Main_System_MediaTab, _mediaGeneralPage);

            tcMediaFastArea.AddNewTab(_mediaTabPage);

            //install eventhandler to handle mouse enter event on all created fast area elemnents
            for (int i = 0; i < _mediaGeneralPage.Controls.Count; i++)
            {
                // Controls holds only the page's direct children, so controls nested deeper get no
                // handler.
                _mediaGeneralPage.Controls[i].MouseEnter += new EventHandler(FastAreaMouseEnter);
            }

            //install eventhandler to handle mouse enter event on all created fast area tap pages
            _mediaGeneralPage.MouseEnter += new EventHandler(FastAreaMouseEnter);
        }
        #endregion

        #region Selection observation
        private void RefreshMedia(Guid newMedia)
        {
            _currentMedia = newMedia;
            // The whole paper list is scanned by ID; a null array leaves the page unchanged,
            // although _currentMedia has already been updated.
            PaperTypeClass[] medias = _CpSystem.SystemPools.PaperPool.GetPaperTypesArray();

            if (medias == null)
            {
                return;
            }
            PaperTypeClass media = null;
            for (int i = 0; i < medias.Length; i++)
            {
                if (medias[i].ID == _currentMedia)
                {
                    // The matched ID is looked up again to get the full paper type; if that lookup
                    // returns null, only the name changes and the other fields keep their previous
                    // values.
                    media = _CpSystem.SystemPools.PaperPool.GetPaperType(medias[i].ID);
                    _mediaGeneralPage.Name = medias[i].Name;
                    break;
                }
            }

            if (media != null)
            {
                _mediaGeneralPage.Printers = GetPrintersList(media);
                _mediaGeneralPage.Sizes = GetAllSizes(media);
                _mediaGeneralPage.ActivationStatus = QUARORIOLabelAttribute.GetLabelForEnumItem(media.ActivationStatus);

                // The owner text is built from both the account name and the creator.
                _mediaGeneralPage.Owner = QUARORIO.CP.Details.AccountNameHelper.CalculateAccount(media.AccountName, media.Creator);
            }
        }

        /// <summary>
        /// Maps every printer type the pool reports for this paper to one display name, in the
        /// pool's order; a null result gives an empty list.
        /// </summary>
        private List<string> GetPrintersList(PaperTypeClass currentMedia)
        {
            List<string> lstPrinters = new List<string>();

            QUARORIO.CPTypes.Types.GUIControlingElement[] printers = _CpSystem.SystemPools.PrinterTypePool.GetPrinterTypesFilteredByPaper(currentMedia.ID);

            if (printers == null)
            {
                return lstPrinters;
            }

            for (int i = 0; i < printers.Length; i++)
            {
                // The pool's name for the type ID wins, and the element's own name is the fallback
                // when that is null or empty.
                string printerName = _CpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(printers[i].id);
                if (!(string.IsNullOrEmpty(printerName)))
                {
                    lstPrinters.Add(printerName);
                }
                else
                {
                    lstPrinters.Add(printers[i].name);
                }
            }

            return lstPrinters;
        }

        /// <summary>
        /// Joins all size names in dictionary order with the localized delimiter format, which gets
        /// the text so far as its first argument and the next name as its second. A null or empty
        /// dictionary gives an empty string and one size gives just its name; for A4, A3, A2 the
        /// format is applied to (A4, A3) and then to that result and A2.
        /// </summary>
        private string GetAllSizes(PaperTypeClass currentMedia)
        {
            string val = string.Empty;
            bool firstsize = true;

            if (currentMedia.Sizes == null)
            {
                return val;
            }

            foreach (PaperSizeSettings size in currentMedia.Sizes.Values)
            {
                if (firstsize)
                {
                    val = size.Name;
                    firstsize = false;
                }
                else
                {
                    val = string.Format(Localized.Resources.Properties.Resources.CommaDelimiterFormat, val, size.Name);
                }
            }
            return val;
        }

        private void OnMediaSelection(object sender, Selection.SelectionEventArgs<Selection.SelectionItem> e)
        {
            if (e == null || e.ItemList == null || e.ItemList.Count == 0)
            {
                _CurrentSelection = null;
                return;
            }

            // Only the first item is used; any further items are ignored.
            Selection.SelectionItem curItem = e.ItemList[0]; //there is only one element
            RefreshMedia(curItem.Guid);
            // Stored after the refresh, so if RefreshMedia throws, the previous selection stays
            // recorded.
            _CurrentSelection = curItem;
        }
        #endregion

        /// <summary>
        /// Attached to the page and its direct children. Focus moves to the page only when the
        /// hosting form already contains focus, so hovering does nothing while focus is elsewhere.
        /// </summary>
        private void FastAreaMouseEnter(object sender, EventArgs e)
        {
            if (_mediaGeneralPage.ParentForm.ContainsFocus)
            {
                _mediaGeneralPage.Focus();
            }
        }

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
        /// ApplyResources loads the layout of the tab control and of this control from the class
        /// resources; Init later overwrites the border and disabled-header colours set here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaDetails));
            tcMediaFastArea = new QuarorioTabControl();
            SuspendLayout();
            resources.ApplyResources(tcMediaFastArea, "tcMediaFastArea");
            tcMediaFastArea.BackColor = Color.Transparent;
            tcMediaFastArea.BorderColor = Color.FromArgb(181, 203, 224);
            tcMediaFastArea.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            tcMediaFastArea.HeaderColor = Color.FromArgb(207, 226, 243);
            tcMediaFastArea.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            tcMediaFastArea.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            tcMediaFastArea.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            tcMediaFastArea.HeaderItemHeight = 22;
            tcMediaFastArea.HeaderSelectedColor = Color.White;
            tcMediaFastArea.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            tcMediaFastArea.HeaderTextColor = Color.FromArgb(0, 70, 185);
            tcMediaFastArea.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            tcMediaFastArea.Name = "tcMediaFastArea";
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(tcMediaFastArea);
            Name = "MediaDetails";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }
        #endregion
    }
}
