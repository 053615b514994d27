/*
 * A WinForms control that shows and edits the advanced printer settings of one printer inside a
 * workflow through a grouped property editor. A dialog controller is handed in through
 * Init(controller), and a refresh then reads the workflow from its SelectionProvider and looks up
 * the entry for m_printerId. FillPropertyGrid loads that entry into a cached
 * PrinterWorkflowSettings and binds it to the editor as a property page. Each edit in the editor
 * runs UpdateData(), which writes calibration XML, paper size, margins, borderless and
 * fixed-length values back into the workflow entry. The change handler is detached while the grid
 * is rebuilt or values are written back, so programmatic changes are not handled as user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using BasicTools.Help;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialog;
using QUARORIO.Dialogs;
using QUARORIO.Localized.Resources;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.ExportImportGUI.Workflow.PrintSettings;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// F1 is routed to ProcessCmdKey, which asks the help service to show context help for this
    /// control.
    /// </summary>
    [QUARORIOContextHelp("34")]
    public class AdvancedPrinterSettingsWFCtrl : QuarorioPersistentUserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
    {
        #region Constants
        /// <summary>
        /// Property group names. FillPropertyGrid sorts them into the read-only list or the add
        /// list that it hands to the property page.
        /// </summary>
        private const string PAPER_GROUP_STR = "WfPaper";
        private const string SHEET_PAPER_GROUP_STR = "WfSheetPaper";
        private const string ROLL_PAPER_GROUP_STR = "WfRollPaper";
        private const string HORIZONTAL_BORDERLESS_STR = "WfHorizontalBorderless";
        private const string HORIZONTAL_BORDERLESS_READONLY_STR = "WfHorizontalBorderlessReadonly";
        private const string VERTICAL_BORDERLESS_READONLY_STR = "WfVerticalBorderlessReadonly";
        private const string VERTICAL_BORDERLESS_STR = "WfVerticalBorderless";
        private const string HARDWARE_EX_GROUP_STR = "HardwareEx";
        private const string SETTINGS_EX_GROUP_STR = "Settings";
        private const string PROCESSING_EX_GROUP_STR = "Processing";
        private const string MARGINS_GROUP_STR = "WfMargins";

        /// <summary>
        /// Category names, passed to the property page in this order: paper, margins, advanced,
        /// printer.
        /// </summary>
        private const string PAPER_CATORGARY_STR = "Paper";
        private const string MARGINS_CATORGARY_STR = "Margins (Unprintable Area)";
        private const string ADVANCED_CATORGARY_STR = "Advanced";
        private const string PRINTER_CATORGARY_STR = "Printer";

        private const string PRINTER_XML_START = "<Printer>";
        private const string PRINTER_XML_END = "</Printer>";

        /// <summary>
        /// SETTINGS_XML_STR serves twice, as the node path that persists
        /// DescriptionSplitterPosition and as a group name in FillPropertyGrid.
        /// </summary>
        private const string HARDWARE_XML_STR = "Hardware";
        private const string SETTINGS_XML_STR = "Settings";
        private const string EXTRA_XML_STR = "Extra";   
        #endregion

        #region Fields
        /// <summary>
        /// Set to a new Guid in each constructor and only exposed read-only through ControlID, so
        /// every instance has its own id.
        /// </summary>
        private Guid m_controlID;

        /// <summary>
        /// Key into the workflow's WFPrinterSettings and into the printer pool. The default
        /// constructor leaves it Guid.Empty until PrinterID is set.
        /// </summary>
        private Guid m_printerId;

        /// <summary>
        /// Both constructors fill this with the software, printer and media update groups.
        /// </summary>
        private List<UpdateGroup> m_groupIDList;

        /// <summary>
        /// Starts false and is only read or written through UICheckerEnable.
        /// </summary>
        private bool m_uiCheckerEnable;

        /// <summary>
        /// Must be set through Init(controller) before any refresh or edit, because
        /// RefreshControls, FillPropertyGrid and UpdateData read its SelectionProvider and CPSystem
        /// directly.
        /// </summary>
        private IDialogController<IWorkflowElement> m_dialogController;

        /// <summary>
        /// Built once, on the first FillPropertyGrid, from the printer's type. Later refreshes
        /// reuse it and overwrite its media and settings from the workflow instead of creating a
        /// new one.
        /// </summary>
        private PrinterWorkflowSettings m_printer;
        #endregion

        #region Properties

        public Guid PrinterID
        {
            get { return m_printerId; }
            set { m_printerId = value; }
        }

        public Guid ControlID
        {
            get { return m_controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return m_groupIDList; }
            set { m_groupIDList = value; }
        }

        public bool UICheckerEnable
        {
            get { return m_uiCheckerEnable; }
            set { m_uiCheckerEnable = value; }
        }

        /// <summary>
        /// Persisted under the Settings node. It reads and writes the editor's splitter directly,
        /// so the stored value is simply the editor's current one.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = SETTINGS_XML_STR, NodeName = "DescriptionSplitterPosition")]
        public int DescriptionSplitterPosition
        {
            get { return mAdvancedPrinterSettingsPropertyEditor.DescriptionSplitterPosition; }
            set { mAdvancedPrinterSettingsPropertyEditor.DescriptionSplitterPosition = value; }
        }

        /// <summary>
        /// Unlike the other constructor, this one also sets non-bold values and the localized fixed
        /// description text.
        /// </summary>
        public AdvancedPrinterSettingsWFCtrl()
        {
            m_uiCheckerEnable = false;

            m_controlID = Guid.NewGuid();

            m_groupIDList = new List<UpdateGroup>();

            m_groupIDList.Add(UpdateGroup.UpdateSoftware);

            m_groupIDList.Add(UpdateGroup.UpdatePrinter);
            m_groupIDList.Add(UpdateGroup.UpdateMedia);

            // InitializeComponent creates the editor, so Init() and the property assignments below
            // must come after it. Init() then replaces the designer's colors with palette colors.
            InitializeComponent();
            Init();

            mAdvancedPrinterSettingsPropertyEditor.DontBoldValueText = true;

            mAdvancedPrinterSettingsPropertyEditor.FixedDescriptionText = QUARORIO.Localized.Resources.Properties.Resources.PropertyEditor_InformationText;

            mAdvancedPrinterSettingsPropertyEditor.DescriptionSplitterPosition = mAdvancedPrinterSettingsPropertyEditor.Size.Height;
        }

        /// <summary>
        /// Leaves the designer's fixed description text and bold setting as they are, and only
        /// applies palette colors and the splitter start value.
        /// </summary>
        public AdvancedPrinterSettingsWFCtrl(Guid iPrinterId)
        {
            m_uiCheckerEnable = false;

            PrinterID = iPrinterId;

            m_controlID = Guid.NewGuid();
            m_groupIDList = new List<UpdateGroup>();
            m_groupIDList.Add(UpdateGroup.UpdateSoftware);

            m_groupIDList.Add(UpdateGroup.UpdatePrinter);
            m_groupIDList.Add(UpdateGroup.UpdateMedia);
            InitializeComponent();
            Init();

            mAdvancedPrinterSettingsPropertyEditor.DescriptionSplitterPosition = mAdvancedPrinterSettingsPropertyEditor.Size.Height;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Takes the row, category and description colors from the current product palette,
        /// replacing the fixed colors set in InitializeComponent.
        /// </summary>
        private void Init()
        {
            mAdvancedPrinterSettingsPropertyEditor.AlternatingRowBackColor = ProductPalette.Current.GetColor(ProductColors.ForeColor);
            mAdvancedPrinterSettingsPropertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.ControlPanelColor1);
            mAdvancedPrinterSettingsPropertyEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.ForeColor);
        }

        /// <summary>
        /// Refreshes the whole grid through the thread-marshalling overload. The filter list is not
        /// read.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, new EventArgs());
        }

        public void Init(IDialogController<IWorkflowElement> iController)
        {
            m_dialogController = iController;
        }

        /// <summary>
        /// Registers with the controller's GUIUpdater and takes focus if it can. Nothing happens
        /// when the controller or its updater is null.
        /// </summary>
        public void Activate()
        {
            if (m_dialogController != null && m_dialogController.GUIUpdater != null)
            {
                m_dialogController.GUIUpdater.LogIn(this);

                if (!Focused && CanFocus)
                {
                    Focus();
                }
            }
        }

        /// <summary>
        /// Reverses Activate by logging out of the GUIUpdater, and does nothing when either is
        /// null.
        /// </summary>
        public void DeActivate()
        {
            if (m_dialogController != null && m_dialogController.GUIUpdater != null)
            {
                m_dialogController.GUIUpdater.LogOut(this);
            }
        }

        /// <summary>
        /// Removes the handler before clearing PropertyObject, so the editor no longer calls
        /// UpdateData while its object goes away.
        /// </summary>
        private void CleanUp()
        {
            mAdvancedPrinterSettingsPropertyEditor.OnPropertyValueChanged -=
                AdvancedPrinterSettingsPropertyValueChanged;
            mAdvancedPrinterSettingsPropertyEditor.PropertyObject = null;
        }

        /// <summary>
        /// InvokeRequiredShort has three outcomes. With no value, the refresh is deferred to
        /// HandleCreated. With true, the call re-enters itself on the UI thread through BeginInvoke
        /// and returns at once. With false, it refreshes synchronously.
        /// </summary>
        private void RefreshControls(object sender, EventArgs e)
        {
            bool? bRes = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);

            if (!bRes.HasValue)
            {
                this.HandleCreated += AdvancedPrinterSettingsWFCtrlHandleCreated;
            }
            else if (bRes == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), new object[] {sender, e});

                return;
            }
            else
            {
                RefreshControls();
            }
        }

        /// <summary>
        /// Runs only when the data root is an IWorkflow that has an entry for this printer. A
        /// missing entry leaves the grid and Enabled untouched.
        /// </summary>
        private void RefreshControls()
        {
            if (m_dialogController.SelectionProvider.DataRoot is IWorkflow)
            {
                IWorkflow workflow = (IWorkflow) m_dialogController.SelectionProvider.DataRoot;

                if (workflow.WFPrinterSettings[m_printerId] != null)
                {
                    // With no media selected, the control is disabled but the grid is still filled
                    // below.
                    if (workflow.WFPrinterSettings[m_printerId].MediaID == Guid.Empty)
                    {
                        Enabled = false;
                    }
                    else
                    {
                        Enabled = true;
                    }

                    // Detached around FillPropertyGrid so that rebuilding the page is not taken as
                    // a user edit and written straight back.
                    mAdvancedPrinterSettingsPropertyEditor.OnPropertyValueChanged -=
                        AdvancedPrinterSettingsPropertyValueChanged;

                    FillPropertyGrid(workflow.WFPrinterSettings[m_printerId], workflow.Unit);

                    mAdvancedPrinterSettingsPropertyEditor.OnPropertyValueChanged +=
                        AdvancedPrinterSettingsPropertyValueChanged;
                }
            }
        }

        /// <summary>
        /// The flag records that the calibration set must be rewritten from m_printer. It is set
        /// when SetXml rejects the stored XML, or when AutoCut and ReturnToOrigin are both true,
        /// and it makes the method end with UpdateData.
        /// </summary>
        private void FillPropertyGrid(IWFPrinterProperties wfProperties, LengthUnit unit)
        {
            bool bIsCalibsetPrinterCount2 = false;

            // The first call looks up the printer type and creates the settings object. If
            // creation fails, the method returns before anything is bound to the editor.
            if (m_printer == null)
            {
                Guid typeId = ((IPrinterPaperPools) m_dialogController.CPSystem.SystemPools).PrinterPool
                    .GetPrinterTypeID(m_printerId);

                m_printer = ((IPrinterPaperPools) m_dialogController.CPSystem.SystemPools).PrinterTypePool
                    .CreatePrinterWorkflowSettingsFromType(typeId);

                if (m_printer == null)
                {
                    return;
                }


                // If fetching fresh type settings throws, PrinterTypeSettings is set to null
                // instead of letting the exception leave the refresh.
                try
                {
                    m_printer.Media.PrinterTypeSettings =
                        ((IPrinterPaperPools) m_dialogController.CPSystem.SystemPools).PrinterTypePool
                        .GetNewPrinterTypeSettings(m_printer.Model.PrinterTypeID);
                }
                catch (Exception)
                {
                    m_printer.Media.PrinterTypeSettings = null;
                }
            }

            //get new typesettings
            PrinterTypeSettings type =
                ((IPrinterPaperPools) m_dialogController.CPSystem.SystemPools).PrinterTypePool
                .GetNewPrinterTypeSettings(m_printer.Model.PrinterTypeID);

            if (m_printer != null && wfProperties != null)
            {
                // The paper size is copied first because IsPaperSizeRoll, a few lines down, is
                // computed from it.
                m_printer.Media.PaperSize = wfProperties.PaperSize;
                m_printer.Media.PaperOrientation = wfProperties.PaperSettings.PaperOrientation;

                IColorProcessCalibration wfCsProperties = wfProperties.CalibrationSet;

                // SetXml receives the media id and the three XML strings of the calibration set. A
                // false result raises the rewrite flag, and only then is the AutoCut check
                // skipped.
                if (wfCsProperties != null && !m_printer.SetXml(wfProperties.MediaID, wfCsProperties.Hardware, wfCsProperties.Settings,
                    wfCsProperties.PrinterAdvanced))
                {
                    bIsCalibsetPrinterCount2 = true;
                }

                if (!bIsCalibsetPrinterCount2 && wfCsProperties != null)
                {
                    bIsCalibsetPrinterCount2 = CheckAutomaticCutAndReturnToOrigin(wfCsProperties);
                }

                PrinterWfUiFrontend workflowSettings = m_printer.CurrentWorkflowSettings;

                workflowSettings.WfUseFixedLength = wfProperties.PaperSettings.FixedLength;
                workflowSettings.WfFixedLength = wfProperties.PaperSettings.FixedLengthSize;

                m_printer.CurrentJobSettings.HorizontalBorderless = wfProperties.PaperSettings.HorizontalBorderless;
                m_printer.CurrentJobSettings.VerticalBorderless = wfProperties.PaperSettings.VerticalBorderless;
                bool isRoll = m_printer.Media.IsPaperSizeRoll();

                workflowSettings.WfLeftMargin = wfProperties.PaperSettings.LeftMargin;
                workflowSettings.WfRightMargin = wfProperties.PaperSettings.RightMargin;
                workflowSettings.WfTopMargin = wfProperties.PaperSettings.TopMargin;
                workflowSettings.WfBottomMargin = wfProperties.PaperSettings.BottomMargin;
                
                // Stays true, which makes the hardware and settings groups go to the add list,
                // unless a calibration set exists with an empty CaliContainerID. In that case they
                // go to the read-only list.
                bool nocalibsetselected = true;

                if (wfProperties.CalibrationSet != null && wfProperties.CalibrationSet.CaliContainerID == Guid.Empty)
                {
                    nocalibsetselected = false;
                }

                List<string> readOnlyGroup = new List<string>();
                List<string> addGroups = new List<string>();
                List<string> mAdvancedPrinterSettingsCategories = new List<string>();

                // Roll paper puts the sheet group in the add list and the roll group in the
                // read-only list. Sheet paper does the reverse.
                if (isRoll)
                {
                    addGroups.Add(SHEET_PAPER_GROUP_STR);
                    readOnlyGroup.Add(ROLL_PAPER_GROUP_STR);
                }
                else
                {
                    readOnlyGroup.Add(SHEET_PAPER_GROUP_STR);
                    addGroups.Add(ROLL_PAPER_GROUP_STR);
                }

                readOnlyGroup.Add(PAPER_GROUP_STR);

                readOnlyGroup.Add(MARGINS_GROUP_STR);

                readOnlyGroup.Add(PROCESSING_EX_GROUP_STR);

                // The editable horizontal borderless group is chosen when the type supports
                // horizontal borderless, and the read-only variant otherwise.
                if (m_printer.Media.PrinterTypeSettings.HasHorizontalBorderless)
                {
                    readOnlyGroup.Add(HORIZONTAL_BORDERLESS_STR);
                }
                else
                {
                    readOnlyGroup.Add(HORIZONTAL_BORDERLESS_READONLY_STR);
                }

                // The editable vertical group needs all three conditions: the model allows
                // horizontal borderless without vertical, horizontal borderless is on, and the
                // type supports vertical borderless. Otherwise the read-only variant is used.
                if (m_printer.Model.HorizBorderlessWithoutVertical && m_printer.CurrentJobSettings.HorizontalBorderless && m_printer.Media.PrinterTypeSettings.HasVerticalBorderless)
                {
                    readOnlyGroup.Add(VERTICAL_BORDERLESS_STR);
                }
                else
                {
                    readOnlyGroup.Add(VERTICAL_BORDERLESS_READONLY_STR);
                }

                if (nocalibsetselected)
                {
                    addGroups.Add(HARDWARE_EX_GROUP_STR);
                    addGroups.Add(SETTINGS_XML_STR);

                    // Print-mode configurations that supply dynamic enum groups have those groups
                    // follow the hardware and settings groups into the same list.
                    if (m_printer.CurrentPrintmodeConfigurationForCaliset is IDynamicEnumGroups)
                    {
                        addGroups.AddRange((m_printer.CurrentPrintmodeConfigurationForCaliset as IDynamicEnumGroups).GetDynamicEnumGroups());
                    }
                }
                else
                {
                    readOnlyGroup.Add(HARDWARE_EX_GROUP_STR);
                    readOnlyGroup.Add(SETTINGS_XML_STR);

                    if (m_printer.CurrentPrintmodeConfigurationForCaliset is IDynamicEnumGroups)
                    {
                        readOnlyGroup.AddRange((m_printer.CurrentPrintmodeConfigurationForCaliset as IDynamicEnumGroups).GetDynamicEnumGroups());
                    }
                }

                bool adminMode = m_dialogController.CPSystem.AdminMode;

                // Outside admin mode, every group collected as read-only moves to the add list.
                // The read-only list becomes a single empty string, so the page gets a one-element
                // array rather than an empty one. Example: sheet paper, non-admin, gives add =
                // [WfRollPaper, …, WfSheetPaper, WfPaper, WfMargins, Processing, …] and read-only
                // = [""].
                if (!m_dialogController.CPSystem.AdminMode)
                {
                    addGroups.AddRange(readOnlyGroup);
                    readOnlyGroup.Clear();
                    readOnlyGroup.Add(string.Empty);
                }

                mAdvancedPrinterSettingsCategories.Add(PAPER_CATORGARY_STR);
                mAdvancedPrinterSettingsCategories.Add(MARGINS_CATORGARY_STR);
                mAdvancedPrinterSettingsCategories.Add(ADVANCED_CATORGARY_STR);
                mAdvancedPrinterSettingsCategories.Add(PRINTER_CATORGARY_STR);

                Type t = ResourceTypes.GetPrinterPropertiesRessourceType();

                // The page wraps m_printer, uses the printer-properties resource type for texts,
                // and receives the categories plus both group arrays.
                QUARORIOPropertyPage page = new QUARORIOPropertyPage(new object[] {m_printer},
                    t,
                    mAdvancedPrinterSettingsCategories.ToArray(),
                    false, readOnlyGroup.ToArray(), addGroups.ToArray());

                // Stored in the editor's Tag so UpdateData can later get back both the page and
                // the settings object it edits.
                PageBindingPair pairs = new PageBindingPair(page, m_printer);
                mAdvancedPrinterSettingsPropertyEditor.Tag = pairs;

                mAdvancedPrinterSettingsPropertyEditor.PropertyObject = page;
            }

            // Writes the settings that SetXml or the AutoCut check found to need rewriting back
            // into the workflow's calibration set.
            if (bIsCalibsetPrinterCount2)
            {
                UpdateData();
            }
        }

        /// <summary>
        /// Returns true only when PrinterAdvanced is non-empty, both nodes exist under the
        /// JobSettings page-settings path, and both inner texts parse as true. For example, AutoCut
        /// "True" with ReturnToOrigin "" gives false.
        /// </summary>
        private static bool CheckAutomaticCutAndReturnToOrigin(IColorProcessCalibration wfCsProperties)
        {
            if (string.IsNullOrEmpty(wfCsProperties.PrinterAdvanced))
            {
                return false;
            }

            XmlDocument doc = XmlUtil.GetXmlDocumentFromString(wfCsProperties.PrinterAdvanced);

            XmlNode autoCut = doc.SelectSingleNode(
                @"Extra/JobSettings/InterfaceSerializerOfIcpPrintJobHwSettings/HwPageSettingsXml/InterfaceSerializerOfIcpPrintJobPageHwSettings/AutoCut");

            XmlNode returnToOrigin = doc.SelectSingleNode(
                @"Extra/JobSettings/InterfaceSerializerOfIcpPrintJobHwSettings/HwPageSettingsXml/InterfaceSerializerOfIcpPrintJobPageHwSettings/ReturnToOrigin");

            if (autoCut != null && returnToOrigin != null)
            {
                // The AutoCut element may exist but it's value may be empty or an invalid value. Should be treated as false (default). 
                bool autoCutvalue = false;

                if (bool.TryParse(autoCut.InnerText, out autoCutvalue))
                {
                    if (autoCutvalue)
                    {
                        // The ReturnToOrigin element may exist but it's value may be empty or an invalid value. Should be treated as false (default).
                        bool returnToOriginValue = false;

                        if (bool.TryParse(returnToOrigin.InnerText, out returnToOriginValue))
                        {
                            if (returnToOriginValue)
                            {
                                // Gives flag to re-update calibration set.
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Writes the state of the bound PrinterWorkflowSettings back into the workflow entry for
        /// m_printerId. The handler is removed first, because the writes below could otherwise
        /// re-enter this method.
        /// </summary>
        private void UpdateData()
        {
            mAdvancedPrinterSettingsPropertyEditor.OnPropertyValueChanged -=
                AdvancedPrinterSettingsPropertyValueChanged;
          
            IWorkflow workflow = m_dialogController.SelectionProvider.DataRoot as IWorkflow;

            if (workflow == null || workflow.WFPrinterSettings[m_printerId] == null)
            {
                return;
            }

            // The Tag was set by FillPropertyGrid. Without a bound pair there is nothing to write
            // back.
            PageBindingPair pair = (PageBindingPair) mAdvancedPrinterSettingsPropertyEditor.Tag;
            
            if (pair == null)
            {
                return;
            }
            
            mAdvancedPrinterSettingsPropertyEditor.PropertyObject = pair.Page;

            PrinterWorkflowSettings printerWorkflowSettings = pair.WorkflowSettings;

            mAdvancedPrinterSettingsPropertyEditor.OnPropertyValueChanged -=
                AdvancedPrinterSettingsPropertyValueChanged;

            if (printerWorkflowSettings != null)
            {
                // The hardware, settings and extra XML are stored only when the entry has a
                // calibration set.
                if (workflow.WFPrinterSettings[m_printerId].CalibrationSet != null)
                {
                    string xmlString = printerWorkflowSettings.GetHardwareXml();
                    workflow.WFPrinterSettings[m_printerId].CalibrationSet.Hardware = xmlString;
                    xmlString = printerWorkflowSettings.GetSettingsXml();
                    workflow.WFPrinterSettings[m_printerId].CalibrationSet.Settings = xmlString;
                    xmlString = printerWorkflowSettings.GetExtraXml();
                    workflow.WFPrinterSettings[m_printerId].CalibrationSet.PrinterAdvanced = xmlString;
                }

                PrinterWfUiFrontend workflowSettings = printerWorkflowSettings.CurrentWorkflowSettings;

                // A changed paper size resets all four stored margins to 0. Any margins edited in
                // the grid in the same pass are not copied.
                if (workflow.WFPrinterSettings[m_printerId].PaperSize != workflowSettings.WfPaperSize)
                {
                    workflow.WFPrinterSettings[m_printerId].PaperSize = workflowSettings.WfPaperSize;
                    workflow.WFPrinterSettings[m_printerId].PaperSettings.LeftMargin = 0;
                    workflow.WFPrinterSettings[m_printerId].PaperSettings.RightMargin = 0;
                    workflow.WFPrinterSettings[m_printerId].PaperSettings.TopMargin = 0;
                    workflow.WFPrinterSettings[m_printerId].PaperSettings.BottomMargin = 0;
                }
                else
                {
                    // The same paper size means the margins are clamped. The left margin may not
                    // exceed paper width minus the stored right margin minus 1, and the right
                    // margin likewise. Example: width 210 and stored right 10 cap the left margin
                    // at 199. Top and bottom are capped at 10000.
                    PaperSizeSettings paper = ((IPrinterPaperPools)m_dialogController.CPSystem.SystemPools).PaperPool.GetPaperSizeSettings(workflowSettings.WfPaperSize);

                    double maxRightMargin = paper.Width - workflow.WFPrinterSettings[m_printerId].PaperSettings.RightMargin - 1;
                    double maxLeftMargin = paper.Width - workflow.WFPrinterSettings[m_printerId].PaperSettings.LeftMargin - 1;

                    double maxTopMargin = 10000;
                    double maxBottomMargin = 10000;

                    if (maxRightMargin < workflowSettings.WfLeftMargin)
                    {
                        workflowSettings.WfLeftMargin = maxRightMargin;
                    }
                    if (maxLeftMargin < workflowSettings.WfRightMargin)
                    {
                        workflowSettings.WfRightMargin = maxLeftMargin;
                    }
                    if (maxTopMargin < workflowSettings.WfTopMargin)
                    {
                        workflowSettings.WfTopMargin = maxTopMargin;
                    }
                    if (maxBottomMargin < workflowSettings.WfBottomMargin)
                    {
                        workflowSettings.WfBottomMargin = maxBottomMargin;
                    }

                    // Each value is copied only when it differs, so unchanged workflow properties
                    // are not reassigned.
                    if (workflow.WFPrinterSettings[m_printerId].PaperSettings.LeftMargin != workflowSettings.WfLeftMargin)
                    {
                        workflow.WFPrinterSettings[m_printerId].PaperSettings.LeftMargin = workflowSettings.WfLeftMargin;
                    }
                    if (workflow.WFPrinterSettings[m_printerId].PaperSettings.RightMargin != workflowSettings.WfRightMargin)
                    {
                        workflow.WFPrinterSettings[m_printerId].PaperSettings.RightMargin = workflowSettings.WfRightMargin;
                    }
                    if (workflow.WFPrinterSettings[m_printerId].PaperSettings.TopMargin != workflowSettings.WfTopMargin)
                    {
                        workflow.WFPrinterSettings[m_printerId].PaperSettings.TopMargin = workflowSettings.WfTopMargin;
                    }
                    if (workflow.WFPrinterSettings[m_printerId].PaperSettings.BottomMargin != workflowSettings.WfBottomMargin)
                    {
                        workflow.WFPrinterSettings[m_printerId].PaperSettings.BottomMargin = workflowSettings.WfBottomMargin;
                    }
                }

                if (workflow.WFPrinterSettings[m_printerId].PaperSettings.PaperOrientation != workflowSettings.WfPaperOrientation)
                {
                    workflow.WFPrinterSettings[m_printerId].PaperSettings.PaperOrientation = workflowSettings.WfPaperOrientation;
                }

                if (workflow.WFPrinterSettings[m_printerId].PaperSettings.HorizontalBorderless != workflowSettings.WfHorizontalBorderless)
                {
                    workflow.WFPrinterSettings[m_printerId].PaperSettings.HorizontalBorderless = workflowSettings.WfHorizontalBorderless;
                }
                if (workflow.WFPrinterSettings[m_printerId].PaperSettings.VerticalBorderless != workflowSettings.WfVerticalBorderless)
                {
                    workflow.WFPrinterSettings[m_printerId].PaperSettings.VerticalBorderless = workflowSettings.WfVerticalBorderless;
                }

                if (workflow.WFPrinterSettings[m_printerId].PaperSettings.FixedLength != workflowSettings.WfUseFixedLength)
                {
                    workflow.WFPrinterSettings[m_printerId].PaperSettings.FixedLength = workflowSettings.WfUseFixedLength;
                }

                // A fixed length below 1.0 is raised to 1.0 in the grid object before the
                // comparison. For example, 0.5 is stored as 1.0.
                if (workflowSettings.WfFixedLength < 1.0)
                {
                    workflowSettings.WfFixedLength = 1.0;
                }
                if (workflow.WFPrinterSettings[m_printerId].PaperSettings.FixedLengthSize != workflowSettings.WfFixedLength)
                {
                    workflow.WFPrinterSettings[m_printerId].PaperSettings.FixedLengthSize = workflowSettings.WfFixedLength;
                }
            }

            // Re-attached only on the path that reaches the end of the method.
            mAdvancedPrinterSettingsPropertyEditor.OnPropertyValueChanged +=
                AdvancedPrinterSettingsPropertyValueChanged;
        }
        #endregion

        /// <summary>
        /// Every value changed in the editor triggers a full write-back through UpdateData().
        /// </summary>
        private void AdvancedPrinterSettingsPropertyValueChanged(object sender, EventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// A one-shot handler that unsubscribes itself and runs the deferred refresh now that a
        /// window handle exists.
        /// </summary>
        private void AdvancedPrinterSettingsWFCtrlHandleCreated(object sender, EventArgs e)
        {
            HandleCreated -= AdvancedPrinterSettingsWFCtrlHandleCreated;
            RefreshControls();
        }

        /// <summary>
        /// Returning true consumes F1 so it goes no further. All other keys follow the base
        /// handling.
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

        /// <summary>
        /// CleanUp and disposing of the components run only on the disposing path and only when
        /// components is non-null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                CleanUp();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout of the editor. Its colors and description text are later overridden by
        /// Init and the default constructor, and it attaches the value-changed handler for the
        /// first time.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AdvancedPrinterSettingsWFCtrl));
            mAdvancedPrinterSettingsPropertyEditor = new QUARORIO.Controls.PropertyControls.PropertyEditor();
            SuspendLayout();
            // 
            // mAdvancedPrinterSettingsPropertyEditor
            // 
            mAdvancedPrinterSettingsPropertyEditor.AlternatingRowBackColor = Color.FromArgb(239, 239, 239);
            resources.ApplyResources(mAdvancedPrinterSettingsPropertyEditor, "mAdvancedPrinterSettingsPropertyEditor");
            mAdvancedPrinterSettingsPropertyEditor.BackColor = Color.White;
            mAdvancedPrinterSettingsPropertyEditor.BrowseIcon = null;
            mAdvancedPrinterSettingsPropertyEditor.CategoryBackColor = Color.FromArgb(181, 203, 224);
            mAdvancedPrinterSettingsPropertyEditor.CheckBoxOnLeft = false;
            mAdvancedPrinterSettingsPropertyEditor.ComboBoxIcon = null;
            mAdvancedPrinterSettingsPropertyEditor.DescriptionBackColor = Color.White;
            mAdvancedPrinterSettingsPropertyEditor.DescriptionPanelMinSize = 80;
            mAdvancedPrinterSettingsPropertyEditor.DoubleRowColor = false;
            mAdvancedPrinterSettingsPropertyEditor.EditableLists = false;
            mAdvancedPrinterSettingsPropertyEditor.FileFolderEditable = false;
            mAdvancedPrinterSettingsPropertyEditor.FilterNumberTypes = false;
            mAdvancedPrinterSettingsPropertyEditor.FixedDescriptionText = "Information";
            mAdvancedPrinterSettingsPropertyEditor.FrameBackColor = Color.White;
            mAdvancedPrinterSettingsPropertyEditor.Grouped = true;
            mAdvancedPrinterSettingsPropertyEditor.GroupRowHeight = 24;
            mAdvancedPrinterSettingsPropertyEditor.Name = "mAdvancedPrinterSettingsPropertyEditor";
            mAdvancedPrinterSettingsPropertyEditor.PropertyDescriptionBackColor = Color.FromArgb(239, 239, 239);
            mAdvancedPrinterSettingsPropertyEditor.PropertyDescriptionFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            mAdvancedPrinterSettingsPropertyEditor.PropertyDescriptionTitleColor = Color.FromArgb(0, 70, 185);
            mAdvancedPrinterSettingsPropertyEditor.PropertyDescriptionTitleFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            mAdvancedPrinterSettingsPropertyEditor.PropertyNameFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            mAdvancedPrinterSettingsPropertyEditor.PropertyObject = null;
            mAdvancedPrinterSettingsPropertyEditor.PropertyRowsReadOnly = false;
            mAdvancedPrinterSettingsPropertyEditor.PropertyValueFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            mAdvancedPrinterSettingsPropertyEditor.QuestionType = PropertyEditorConstants.BoolDisplayType.YesNo;
            mAdvancedPrinterSettingsPropertyEditor.ResetButton = null;
            mAdvancedPrinterSettingsPropertyEditor.RowHeight = 24;
            mAdvancedPrinterSettingsPropertyEditor.ShowAlterEditControl = false;
            mAdvancedPrinterSettingsPropertyEditor.ShowDescription = true;
            mAdvancedPrinterSettingsPropertyEditor.ShowDescriptionBorder = false;
            mAdvancedPrinterSettingsPropertyEditor.ShowEditBorder = false;
            mAdvancedPrinterSettingsPropertyEditor.ShowEditorSign = true;
            mAdvancedPrinterSettingsPropertyEditor.ShowFixedDescription = true;
            mAdvancedPrinterSettingsPropertyEditor.ShowPropertyGridBorder = false;
            mAdvancedPrinterSettingsPropertyEditor.TabStop = false;
            mAdvancedPrinterSettingsPropertyEditor.ValidateFileFolderPath = false;
            mAdvancedPrinterSettingsPropertyEditor.OnPropertyValueChanged += AdvancedPrinterSettingsPropertyValueChanged;
            // 
            // AdvancedPrinterSettingsWFCtrl
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(mAdvancedPrinterSettingsPropertyEditor);
            resources.ApplyResources(this, "$this");
            Name = "AdvancedPrinterSettingsWFCtrl";
            ResumeLayout(false);
        }


        /// <summary>
        /// Empty subclass that passes the page and the settings object to the export/import
        /// PageBindingPair. UpdateData reads its Page and WorkflowSettings.
        /// </summary>
        class PageBindingPair : QUARORIO.CP.ExportImportGUI.Workflow.PrintSettings.WFAdvancedPrinterSettingsViewControl.PageBindingPair
        {
            public PageBindingPair(QUARORIO.Tools.Attributes.QUARORIOPropertyPage page, QUARORIO.CP.Printer.PrinterWorkflowSettings obj) : base(page, obj)
            {
            }
        }
        private IContainer components;
        #region Member Attributes

        /// <summary>
        /// The single child control, created in InitializeComponent and used by every method that
        /// shows or reads settings.
        /// </summary>
        private QUARORIO.Controls.PropertyControls.PropertyEditor mAdvancedPrinterSettingsPropertyEditor;

        #endregion Member Attributes
    }
}
