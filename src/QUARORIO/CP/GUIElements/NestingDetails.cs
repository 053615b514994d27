/*
 * Shows details of the nesting template picked in the system's selection pool. A tab control holds
 * one general page, and a subscription to nesting-template selection drives updates. Each
 * non-empty selection event passes the first item's Guid to RefreshNesting, which finds the
 * template by ID and fills the page with its name and strategy description. It also fills the
 * printer, media and workflow list taken from every workflow that references the template. A
 * missing template switches the page to its no-nesting state, and Dispose detaches the selection
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Selection = QUARORIO.Selection;
using QUARORIO.CPTypes.System;
using CPTools.ProductInfo.Boundaries;
using ProductColors = QUARORIO.CPTypes.ProductInfo.ProductColors;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.GUIElements
{
    public class NestingDetails : UserControl, IDetailView
    {
        #region Fields
        /// <summary>
        /// Guid last passed to RefreshNesting; Empty until the first non-empty selection event
        /// arrives.
        /// </summary>
        private Guid _currentNesting = Guid.Empty;

        private Controls.QuarorioTabPage _nestingTabPage;
        private NestingFastAreaGeneral _nestingGeneralPage;

        /// <summary>
        /// Null when only the parameterless constructor runs; then no subscription exists and the
        /// refresh methods, which dereference it, are never reached from a selection event.
        /// </summary>
        private ICPSystem _CpSystem;

        private Selection.ISelectionSubscribe<Selection.SelectionItem> _SubscribeNesting;
        /// <summary>
        /// First item of the latest non-empty selection event, or null after an empty one.
        /// </summary>
        private Selection.SelectionItem _CurrentSelection;

        private System.ComponentModel.IContainer components;
        private Controls.QuarorioTabControl tcNestingFastArea;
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
        public NestingDetails()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Must run after InitializeComponent, which creates tcNestingFastArea; it replaces two
        /// designer colours with the current product palette's colours.
        /// </summary>
        private void Init()
        {
            tcNestingFastArea.BorderColor = ProductPalette.Current.GetColor(ProductColors.ProductGradientDarkColor);
            tcNestingFastArea.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.ProductBackColor);
        }

        public NestingDetails(ICPSystem iCpSystem)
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
                // Only nesting-template selections are observed; if Subscribe returns null, the
                // page is shown but never updated.
                _SubscribeNesting = iSelectionPool.Subscribe(Selection.SelectableType.NestingTemplate);

                if (_SubscribeNesting != null)
                {
                    _SubscribeNesting.SelectionEvent += new EventHandler<Selection.SelectionEventArgs<Selection.SelectionItem>>(OnNestingSelection);
                }
            }
        }
        #endregion

        #region GUI initialization
        private void SetupTabControl()
        {
            // create the tab page
            _nestingGeneralPage = new NestingFastAreaGeneral();
            _nestingTabPage = new Controls.QuarorioTabPage(Localized.Resources.Properties.Resources.FastDialog_Nesting, _nestingGeneralPage);

            tcNestingFastArea.AddNewTab(_nestingTabPage);

            //install eventhandler to handle mouse enter event on all created fast area elemnents
            for (int i = 0; i < _nestingGeneralPage.Controls.Count; i++)
            {
                // Controls holds only the page's direct children, so controls nested deeper get no
                // handler.
                _nestingGeneralPage.Controls[i].MouseEnter += new EventHandler(FastAreaMouseEnter);
            }

            //install eventhandler to handle mouse enter event on all created fast area tap pages
            _nestingGeneralPage.MouseEnter += new EventHandler(FastAreaMouseEnter);
        }
        #endregion

        #region Selection observation
        private void RefreshNesting(Guid newNesting)
        {
            _currentNesting = newNesting;
            
            // A null template array leaves the page untouched, although _currentNesting has
            // already changed.
            QUARORIO.Nesting.INestingTemplate[] Nesting = _CpSystem.SystemPools.NestingTemplatePool.GetAllNestingTemplates();

            if (Nesting == null)
            {
                return;
            }
            QUARORIO.Nesting.INestingTemplate nesting = null;
            for (int i = 0; i < Nesting.Length; i++)
            {
                if (Nesting[i].ID == _currentNesting)
                {
                    nesting = Nesting[i];
                    break;
                }
            }

            // An unknown ID shows the localized no-template name and sets NoNesting; printer,
            // media, workflows and parameters keep whatever they last showed.
            if (nesting == null)
            {
                _nestingGeneralPage.Name = Localized.Resources.Properties.Resources.NoNestingTemplate;
                _nestingGeneralPage.NoNesting = true;
                return;
            }
            _nestingGeneralPage.NoNesting = false;


            // A null template name is shown as an empty string.
            _nestingGeneralPage.Name = (string.IsNullOrEmpty(nesting.Name)) ? string.Empty : nesting.Name;
            _nestingGeneralPage.Printer = GetPrinter(nesting);
            _nestingGeneralPage.Media = GetMedia(nesting);
            _nestingGeneralPage.Workflows = GetWorkflows(nesting);

            // Without a strategy the parameters text is cleared.
            if (nesting.Strategy != null)
            { _nestingGeneralPage.NestingParameters = (string.IsNullOrEmpty(nesting.Strategy.Description)) ? string.Empty : nesting.Strategy.Description; }
            else
            { _nestingGeneralPage.NestingParameters = string.Empty; }
        }

        /// <summary>
        /// Scans all workflows whose NestingTemplate equals the template ID and that have printer
        /// settings, and overwrites the result for each settings entry. So the last entry of the
        /// last matching workflow wins: if W1 uses printer P1 and W2 uses P2, the result is P2.
        /// With no match, the result is empty.
        /// </summary>
        private string GetPrinter(QUARORIO.Nesting.INestingTemplate currentNesting)
        {
            string val = string.Empty;
            QUARORIO.Types.IWorkflow[] Workflow = _CpSystem.SystemPools.WorkflowPool.GetAllWorkflows();

            if (Workflow == null)
            {
                return val;
            }

            foreach (QUARORIO.Types.IWorkflow workflow in Workflow)
            {
                if (workflow.NestingTemplate == currentNesting.ID && workflow.WFPrinterSettings != null)
                {
                    foreach (QUARORIO.Types.IWFPrinterProperties settings in workflow.ReadOnlyPrinterSettings.Values)
                    {
                        // A null printer type name becomes an empty string, and it still replaces
                        // any earlier value.
                        val = (string.IsNullOrEmpty(_CpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(settings.CalibrationSet.PrinterTypeID))) ? string.Empty : _CpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(settings.CalibrationSet.PrinterTypeID);
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Uses the same scan as GetPrinter, but an entry whose media ID is unknown to the paper
        /// pool is skipped. The last media that resolves is kept, and with no match the result is
        /// empty.
        /// </summary>
        private string GetMedia(QUARORIO.Nesting.INestingTemplate currentNesting)
        {
            string val = string.Empty;
            QUARORIO.Types.IWorkflow[] Workflow = _CpSystem.SystemPools.WorkflowPool.GetAllWorkflows();

            if (Workflow == null)
            {
                return val;
            }

            foreach (QUARORIO.Types.IWorkflow workflow in Workflow)
            {
                if (workflow.NestingTemplate == currentNesting.ID && workflow.WFPrinterSettings != null)
                {
                    foreach (QUARORIO.Types.IWFPrinterProperties settings in workflow.ReadOnlyPrinterSettings.Values)
                    {
                        QUARORIO.CPTypes.PaperSettings.PaperTypeClass objMedia = _CpSystem.SystemPools.PaperPool.GetPaperType(settings.MediaID);

                        if (objMedia != null)
                        {
                            val = objMedia.Name;
                        }
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Collects the names of all workflows that reference the template, in pool order and
        /// without removing duplicates. Unlike GetPrinter and GetMedia, it does not require printer
        /// settings; a null pool result gives an empty list.
        /// </summary>
        private List<string> GetWorkflows(QUARORIO.Nesting.INestingTemplate currentNesting)
        {
            List<string> lstWorkflow = new List<string>();

            QUARORIO.Types.IWorkflow[] Workflow = _CpSystem.SystemPools.WorkflowPool.GetAllWorkflows();

            if (Workflow == null)
            {
                return lstWorkflow;
            }

            foreach (QUARORIO.Types.IWorkflow workflow in Workflow)
            {
                if (workflow.NestingTemplate == currentNesting.ID)
                {
                    lstWorkflow.Add(workflow.Name);
                }
            }
            return lstWorkflow;
        }

        private void OnNestingSelection(object sender, Selection.SelectionEventArgs<Selection.SelectionItem> e)
        {
            if (e == null || e.ItemList == null || e.ItemList.Count == 0)
            {
                _CurrentSelection = null;
                return;
            }

            // Only the first item is used; any further items are ignored.
            Selection.SelectionItem curItem = e.ItemList[0]; //there is only one element
            RefreshNesting(curItem.Guid);
            // Stored after the refresh, so if RefreshNesting throws, the previous selection stays
            // recorded.
            _CurrentSelection = curItem;
        }
        #endregion

        /// <summary>
        /// Attached to the page and its direct children. Focus moves to the page only when the
        /// hosting form already contains focus.
        /// </summary>
        private void FastAreaMouseEnter(object sender, EventArgs e)
        {
            if (_nestingGeneralPage.ParentForm.ContainsFocus)
            {
                _nestingGeneralPage.Focus();
            }
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            // A new delegate for the same method and target counts as equal, so this removes the
            // handler added in the constructor and the pool no longer calls into the disposed
            // control.
            if (disposing && _SubscribeNesting != null)
            {
                _SubscribeNesting.SelectionEvent -= new EventHandler<Selection.SelectionEventArgs<Selection.SelectionItem>>(OnNestingSelection);
            }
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
            tcNestingFastArea = new Controls.QuarorioTabControl();
            SuspendLayout();
            tcNestingFastArea.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tcNestingFastArea.BackColor = Color.Transparent;
            tcNestingFastArea.BorderColor = Color.FromArgb(181, 203, 224);
            tcNestingFastArea.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            tcNestingFastArea.Font = new Font("Verdana", 8F);
            tcNestingFastArea.HeaderColor = Color.FromArgb(207, 226, 243);
            tcNestingFastArea.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            tcNestingFastArea.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            tcNestingFastArea.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            tcNestingFastArea.HeaderItemHeight = 22;
            tcNestingFastArea.HeaderSelectedColor = Color.White;
            tcNestingFastArea.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            tcNestingFastArea.HeaderTextColor = Color.FromArgb(0, 70, 185);
            tcNestingFastArea.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            tcNestingFastArea.Location = new Point(15, 0);
            tcNestingFastArea.Name = "tcNestingFastArea";
            tcNestingFastArea.Size = new Size(249, 550);
            tcNestingFastArea.TabIndex = 1;
            BackColor = Color.White;
            Controls.Add(tcNestingFastArea);
            Name = "NestingDetails";
            Size = new Size(283, 553);
            ResumeLayout(false);
        }
        #endregion
    }
}
