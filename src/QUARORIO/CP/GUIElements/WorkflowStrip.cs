/*
 * Hosts an output tab page that pairs a printer list with a job strip editor, so each printer's
 * job strips can be shown and saved back. Init must run first: it stores the system, creates the
 * toolbar, wires the printer list events and leaves the strip editor disabled. Each time the list
 * builds an item for a printer, that printer's current job strips are read and cached by printer
 * id. RefreshControls shows the cached strips for the selected printer, and a change to Ready
 * writes them back. Clearing the list empties the cache, and Exit or Dispose detach the handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.CPTools.Controls;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.JobElements;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Caching.Interfaces;
namespace QUARORIO.CP.GUIElements
{
    [QUARORIOContextHelp("22")]
    public partial class WorkflowStrip : UserControl, IOutputTabPage, IPrinterListSupport
    {
        #region variables
        /// <summary>
        /// Name given to the printer list control in Init.
        /// </summary>
        private const string PRINTER_LIST_CTRL_STRIP_STR = "PrinterListControl_Strip";

        //workflow strips helper class
        Dictionary<Guid, PrinterListControl.PrinterItemHelper<List<IJobStrip>>> _printerItems = new Dictionary<Guid, PrinterListControl.PrinterItemHelper<List<IJobStrip>>>();

        /// <summary>
        /// Stays null until Init, and CreatePrinterListItem and RefreshControls dereference it, so
        /// neither may run before Init.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Only stored and returned through Active; nothing else here reads it.
        /// </summary>
        private bool _active = true;
        /// <summary>
        /// Created in Init, so ToolBar returns null before then.
        /// </summary>
        private UserControl _toolBar;
        #endregion

        #region construct
        public WorkflowStrip()
        {
            InitializeComponent();
        }
        #endregion

        #region IOutputTabPage Members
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


        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;

            _toolBar = new WorkflowPrinterToolBar();
            _toolBar.TabStop = false;

            _printerListControl.Name = PRINTER_LIST_CTRL_STRIP_STR;
            _printerListControl.Init(cpSystem, this);

            _printerListControl.PrinterStateChanged += PrinterListControl_PrinterStateChanged;
            _printerListControl.ClearPrinterList += PrinterListControl_ClearPrinterList;

            _printerListControl.InfoText = String.Empty;
            _workflowStripControl.Init(_cpSystem);
            _workflowStripControl.Enabled = false;

            // Reading Handle makes WinForms create the printer list's window handle now, even if
            // it is not shown yet; the value itself is unused.
            var handle = _printerListControl.Handle;
        }

        public void Exit()
        {
            _printerListControl.PrinterStateChanged -= PrinterListControl_PrinterStateChanged;
            _printerListControl.ClearPrinterList -= PrinterListControl_ClearPrinterList;
        }


        /// <summary>
        /// Strips are cached here so RefreshControls and the Ready handler work on one shared list
        /// per printer.
        /// </summary>
        public QuarorioListViewPrinterItem CreatePrinterListItem(Guid printerID)
        {
            var item = new QuarorioListViewPrinterItem();


            List<IJobStrip> wfStrips = null;

            // A failed read is swallowed, so the cache then holds null for this printer.
            try
            {
                wfStrips = JobAddonReadWriteTool.GetPrinterJobStrips(printerID, _cpSystem.SystemPools.PrinterPool);
            }
            catch (Exception)
            {            
            }

            // Dictionary.Add throws on a duplicate key, so each printer may be added only once
            // between list clears.
            _printerItems.Add(printerID, new PrinterListControl.PrinterItemHelper<List<IJobStrip>>(item, wfStrips));

            return item;
        }

        public void RefreshControls(Guid selectedPrinter)
        {
            // Guid.Empty means nothing is selected, so the info text is cleared and editing is
            // turned off.
            if (selectedPrinter == Guid.Empty)
            {
                _printerListControl.InfoText = String.Empty;
                _workflowStripControl.Enabled = false;

                return;
            }

            QUARORIO.CP.Printer.PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(selectedPrinter);
            // An id no longer in the pool returns early and leaves the controls as they were.
            if (printer == null)
                return;

            bool printCMYK = true;
            bool printWhite = true;

            if (printer != null && printer.Model.InkColorDomain.IsWhiteInInkColorDomain())
                printWhite = false;
            // An imposition proofer prints neither CMYK nor white strips, so both flags passed to
            // EnableStrips become false.
            if (printer.PrinterTypeID == QUARORIO.CPTypes.Interfaces.ImpositionProofer.ImpositionProoferConstants.ImpositionProoferTypeId)
            {
                printWhite = false;
                printCMYK = false;
            }

            // The indexer throws KeyNotFoundException if no list item was created for this printer
            // since the last clear.
            _workflowStripControl.RefreshControls(_printerItems[printer.PrinterID].HelperItem, printer.PrinterInstanceMeasDev);

            // Strips become editable only while the queue is Running; PrinterError and every other
            // status show a message and disable them.
            switch (printer.PrinterStatus)
            {
                case QueueStatus.Running:

                    _printerListControl.InfoText = Localized.Resources.Properties.Resources.Info_WFAddons_AffectRoll;
                    _workflowStripControl.EnableStrips(printCMYK, printWhite);
                    break;

                case QueueStatus.PrinterError:

                    _printerListControl.InfoText = Localized.Resources.Properties.Resources.Info_WFAddons_PrinterError;
                    _workflowStripControl.Enabled = false;

                    break;

                default:

                    _printerListControl.InfoText = Localized.Resources.Properties.Resources.Info_WFStrips_PrinterHold;
                    _workflowStripControl.Enabled = false;
                    break;
            }
        }
        #endregion

        #region public interface
        public OutputActionHandler ActionHandler
        {
            set
            {
                _printerListControl.ActionHandler = value;
            }
        }
        #endregion

        #region event PrinterListControl
        /// <summary>
        /// Fires when the list is rebuilt, so cached strips from the old list are discarded.
        /// </summary>
        private void PrinterListControl_ClearPrinterList(object sender, EventArgs e)
        {
            _printerItems.Clear();
        }

        private void PrinterListControl_PrinterStateChanged(Guid printerID, QueueStatus newStatus)
        {
            // Only a change to Ready writes the cached strips back to the printer; other status
            // changes do nothing here.
            if (newStatus == QueueStatus.Ready)
            {
                //write Addons to printer
                var wfStrips = _printerItems[printerID].HelperItem;

                // write job strips to the printer
                JobAddonReadWriteTool.WriteJobStripsToPrinter(printerID, wfStrips, _cpSystem.SystemPools.PrinterPool);
            }
        }

        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens the context help for this control, and returning true marks the key as
            // handled so it goes no further.
            if(keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the same handlers that Exit removes; removing a handler that is already
                // detached has no effect.
                CleanUp();

                if (components != null)
                {
                    components.Dispose();
                }
            }            

            base.Dispose(disposing);
        }
    }
}
