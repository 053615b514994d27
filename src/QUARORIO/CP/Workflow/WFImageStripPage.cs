/*
 * Workflow dialog page that shows the workflow's default image strips in one StripControl and
 * keeps it in step with the selected workflow. Init stores the dialog controller and gives the
 * strip control the CP system with a device list holding only Unknown. Activate and DeActivate log
 * the page in and out of the controller's GUI updater. UpdateData rebuilds the page from the
 * workflow data root. RefreshControls collects measurement devices from printers in use, reads the
 * proof standard, profile type and proof type, passes the strips to the strip control, and enables
 * the page only in admin mode. Init must run before UpdateData, because RefreshControls uses the
 * controller without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.ImageAddOns.Strip;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Dialog;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types;

namespace QUARORIO.CP.Workflow
{
    [QUARORIOContextHelp("39")]
    public partial class WFImageStripPage : UserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
    {

        #region Members
        private IDialogController<IWorkflowElement> m_dialogController;
        /// <summary>
        /// Holds one entry, added in the constructor, and is returned as the live list by
        /// GroupIDList.
        /// </summary>
        List<UpdateGroup> m_groupIDList = new List<UpdateGroup>();
        /// <summary>
        /// Fixed identity returned by ControlID, so every instance reports the same ID.
        /// </summary>
        private Guid m_controlID = new Guid("{EF7D4B8C-C1C4-4604-B6D9-FAA8946DFF4A}");
        private List<IStrip> m_strips = new List<IStrip>();
        #endregion

        #region Constructors
        internal WFImageStripPage()
        {
            InitializeComponent();
            // Puts the page in the IdpWFAddOnsControls update group.
            m_groupIDList.Add(UpdateGroup.IdpWFAddOnsControls);
        } //Constructor
        #endregion

        #region IDialogControlInit<IWorkflowElement> Members

        public static WFImageStripPage Create()
        {
            var result = new WFImageStripPage();

            return result;
        }

        /// <summary>
        /// Dialog controller
        /// </summary>
        /// <param name="controller">Dialog controller</param>
        public void Init(IDialogController<IWorkflowElement> controller)
        {
            m_dialogController = controller;
            List<MeasurementDeviceType> printerMeasDevList = new List<MeasurementDeviceType>();
            printerMeasDevList.Add(MeasurementDeviceType.Unknown);
            // Unknown is only the starting value; RefreshControls replaces the list with the
            // devices of the printers in use.
            m_stripControl.Init(controller.CPSystem, printerMeasDevList, m_dialogController);
        } //Init

        /// <summary>
        /// Activate control for the validation and for GuiUpdater
        /// </summary>
        public void Activate()
        {
            // With no controller or updater, for example before Init, the page stays unregistered
            // and does not take focus.
            if (m_dialogController == null || m_dialogController.GUIUpdater == null)
                return;

            m_dialogController.GUIUpdater.LogIn(this);

            // Takes focus only when it does not already have it and can accept it.
            if (!Focused && CanFocus)
                Focus();
        } //Activate

        /// <summary>
        /// Deactivate control for the validation and for GuiUpdater
        /// </summary>
        public void DeActivate()
        {
            if (m_dialogController == null || m_dialogController.GUIUpdater == null)
                return;

            m_dialogController.GUIUpdater.LogOut(this);
        } //DeActivate

        /// <summary>
        /// ControlID
        /// </summary>
        /// <value>ControlID specification</value>
        public Guid ControlID
        {
            get { return m_controlID; } 
        } //ControlID

        /// <summary>
        /// Group ID
        /// </summary>
        /// <value>Group ID</value>
        public List<UpdateGroup> GroupIDList
        {
            get { return m_groupIDList; }
            // Assignment always throws, so callers can only change the contents of the list
            // returned by the getter.
            set { throw new Exception("The method or operation is not implemented."); }
        } //GroupIDList

        /// <summary>
        /// Control UI checker enable.
        /// If a control's UI should be checked is will return true, otherwise false
        /// </summary>
        public bool UICheckerEnable
        {
            get { return true; }
            set { throw new Exception("The method or operation is not implemented."); }
        } //UICheckerEnable

        /// <summary>
        /// Data Update
        /// </summary>
        /// <param name="filter">A list of updated IDs</param>
        public void UpdateData(List<Guid> filter)
        {
            // The filter is ignored, and every update rebuilds the whole page.
            RefreshControls(this, new EventArgs());
        } //UpdateData
        #endregion

        private void RefreshControls(object sender, EventArgs e)
        {
            List<MeasurementDeviceType> printerMeasDevList = new List<MeasurementDeviceType>();
            // If the data root is not an IWorkflow, the device list stays empty.
            var wf = m_dialogController.SelectionProvider.DataRoot;

            if (wf is IWorkflow)
            {
                var newWf = wf as IWorkflow;
                // A printer adds its device only when its setting is in use, the pool finds it,
                // and its device is not Unknown. With two settings in use, one of them on an
                // Unknown device, the list gets one entry.
                foreach (var item in newWf.ReadOnlyPrinterSettings)
                {
                    if (item.Value.InUse)
                    {
                        var printer = m_dialogController.CPSystem.SystemPools.PrinterPool.GetPrinter(item.Key);
                        if (printer != null && printer.PrinterInstanceMeasDev != MeasurementDeviceType.Unknown)
                        {
                            printerMeasDevList.Add(printer.PrinterInstanceMeasDev);
                        }
                    }
                }
            }

            // Assigned even when empty, so devices from an earlier refresh are cleared.
            m_stripControl.PrinterMeasDevList = printerMeasDevList;
            IList<IStrip> wfImageStrips = GetWfImageStrips();
            
            // GetWfImageStrips returns null only when there is no controller.
            if (wfImageStrips != null)
            {
                Guid standardId;
                ProfileType profileType;
                int proofType;

                GetWfStandardIdAndProfileType(out standardId, out profileType, out proofType);

                // The same strip list fills both slots of this two-element list.
                var list = new List<IList<IStrip>>(2);
                list.Add(wfImageStrips);
                list.Add(wfImageStrips);
                m_stripControl.RefreshControls(this, new StripEventArgs(list, standardId, profileType, proofType));
            } //if
            
            // Runs whether or not strips were found.
            SetupAdminMode();
        } //RefreshControls
        private void SetupAdminMode()
        {
            // Disabling the page also disables its child strip control whenever the system is not
            // in admin mode.
            Enabled = m_dialogController.CPSystem.AdminMode;
        }//SetupAdminMode

        private void GetWfStandardIdAndProfileType(out Guid standardId, out ProfileType profileType, out int proofType)
        {
            // These defaults (empty ID, Default profile, proof type 1) are kept when there is no
            // controller.
            standardId = Guid.Empty;
            profileType = ProfileType.Default;
            proofType = 1;

            if (m_dialogController == null)
                return;

            var wfRoot = m_dialogController.SelectionProvider.DataRoot;
            // This is a direct cast, so it throws InvalidCastException when the data root is not
            // an IWorkflow.
            var wf = (IWorkflow) wfRoot;

            standardId = wf.ColorManagementSettings.ProofStandardID;
            proofType = wf.ColorManagementSettings.ColorProcess.ProofType;
            // Takes the first in-use printer in the settings' enumeration order. If none is in
            // use, the profile type stays Default.
            var wfPrinterProperty = wf.WFPrinterSettings.Values.FirstOrDefault(x => x.InUse);
            if (wfPrinterProperty != null)
                profileType = wfPrinterProperty.RelatedColorProcess.TypeOfProfile;
        }

        private IList<IStrip> GetWfImageStrips()
        {
            if (m_dialogController == null)
                return null;

            // The default strips are copied into a new list, so the caller gets a list separate
            // from the workflow's.
            IList<IStrip> stripList = new List<IStrip>();
            var wfRoot = m_dialogController.SelectionProvider.DataRoot;
            var wf = (IWorkflow) wfRoot;


            foreach (var item in wf.PrerequisiteJobElements.DefaultStripList)
            {
                stripList.Add(item);
            }

            return stripList;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 shows the context help for this page and marks the key as handled. All other keys
            // go to the base handler.
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

      
    } //WFImageStripPage
} //QUARORIO.CP.Workflow
