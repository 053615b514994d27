/*
 * Connects the printer commands of the output area to the application's menu control. Initialise
 * registers an execute handler and an update handler for each command id. UpdateUI first refreshes
 * the cached queue status of the selected printer, then asks the menu control to update each
 * command id. Each update handler starts disabled, enables the command from selection, license and
 * queue-status rules, then applies vetoes such as the imposition proofer type or missing admin
 * mode, and hands the result only to subscribers of its event. The execute handlers open the add
 * or duplicate dialogs, start printer removal on a task, set hold or continue status, or raise
 * events that other code handles for paper change and configuration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Dialogs.Controller;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.GUIElements;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Controller.Dialogs;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.System;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching;
using QUARORIO.Tools;
using QUARORIO.Selection;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Interfaces;
using System.IO;
using QUARORIO.Controls;

namespace QUARORIO.CP
{
    /// Kind of ActionHandler for System.Output
    public class OutputActionHandler
    {
        #region constants

        // menu
        // printer
        private const string PRINTER_MENU_ADD = "Printer.MenuAdd";
        /// <summary>
        /// Command ids used in two places: in Initialise to register execute and update handlers
        /// with the menu control, and in UpdateUI to ask for a refresh, so each string must match
        /// the id the menu control knows.
        /// </summary>
        private const string PRINTER_ADD = "Printer.Add";
        private const string PRINTER_DUPLICATE = "Printer.Duplicate";
        private const string PRINTER_REMOVE = "Printer.Remove";
        private const string PRINTER_CONFIGURE = "Printer.Configure";
        private const string PRINTER_HOLD = "Printer.Hold";
        private const string PRINTER_CONTINUE = "Printer.Continue";
        private const string PRINTER_CHANGE_PAPER = "Printer.ChangePaper";
        private const string PRINTER_CALIBRATE = "Printer.Calibrate";
        private const string PRINTER_ADD_CALIBRATION = "Printer.AddCali";
        private const string PRINTER_REMOVE_CALIBRATION = "Printer.RemoveCali";
        private const string PRINTER_REMOVE_CALIBRATION_TOOLBAR = "Printer.RemoveCaliToolBar";
        

        #endregion constants

        #region event

        /// <summary>
        /// Each update handler computes and reports enablement only when its event has a
        /// subscriber, so a command whose event nobody subscribed to is never refreshed by this
        /// class.
        /// </summary>
        public event UpdateUIDelegate UpdatePrinterMenuAddUI;
        public event UpdateUIDelegate UpdatePrinterAddUI;
        public event UpdateUIDelegate UpdatePrinterDuplicateUI;
        public event UpdateUIDelegate UpdatePrinterRemoveUI;
        public event UpdateUIDelegate UpdatePrinterConfigureUI;
        public event UpdateUIDelegate UpdatePrinterHoldUI;
        public event UpdateUIDelegate UpdatePrinterContinueUI;
        public event UpdateUIDelegate UpdatePrinterChangePaperUI;
        public event UpdateUIDelegate UpdatePrinterCalibrateUI;
        public event UpdateUIDelegate UpdatePrinterAddCalibrationUI;
        public event UpdateUIDelegate UpdatePrinterRemoveCalibrationUI;

        /// <summary>
        /// Raised after the selected printer has been set back to Idle, so listeners can react to
        /// the resumed queue.
        /// </summary>
        public event EventHandler PrinterContinued;
        /// <summary>
        /// Raised for the change paper and configure commands; this class does no work for them
        /// itself, and if nobody subscribed the command does nothing.
        /// </summary>
        public event EventHandler PrinterChangePaperRequest;
        public event EventHandler PrinterConfigureRequest;
        #endregion event

        #region declarations

        /// <summary>
        /// System facade taken from the controller factory at construction; gives access to the
        /// selection, printer, license and calibration pools and to the status database.
        /// </summary>
        private ICPSystem mCpSystem;
        /// <summary>
        /// Factory that supplies printer dialog controllers and is passed on to the removal
        /// routine.
        /// </summary>
        private ControllerFactory _controller;
        /// <summary>
        /// Queue status of the selected printer, cached by GetCurrentPrinterState(true) so that the
        /// update handlers called in one UpdateUI pass all read the same value.
        /// </summary>
        private QueueStatus _queueStatus;
        #endregion declarations

        #region constructor

        /// <summary>
        /// Construction registers all command handlers with the global menu control, so each new
        /// instance adds its own set of registrations.
        /// </summary>
        public OutputActionHandler(ControllerFactory controller)
        {
            _controller = controller;
            mCpSystem = controller.CPSystem;
            Initialise();
        }
        #endregion constructor


        /// <summary>
        /// Return the Id of the selected printer 
        /// </summary>
        /// <returns></returns>
        public Guid GetSelectedPrinterId()
        {
            // the first selected device: the Output page publishes its printer as OutputPrinter, the
            // workflow overview its printer column as Output
            foreach (SelectableType type in new[] { SelectableType.OutputPrinter, SelectableType.Output })
            {
                // The OutputPrinter pool is searched before the Output pool, and the first
                // non-empty Guid found wins, so a printer selected on the output page takes
                // precedence over one selected in the workflow overview.
                foreach (SelectionItem item in mCpSystem.SystemPools.SelectionPool.Query(type).SelectedItems)
                {
                    if (item.Guid != Guid.Empty)
                        return item.Guid;
                }
            }
            // No selection in either pool gives Guid.Empty, which callers treat as "no printer
            // selected".
            return Guid.Empty;
        }

        /// <summary>
        /// Returns the first non-empty Guid selected among the calibration set elements in the
        /// output tree, or Guid.Empty when none is selected.
        /// </summary>
        public Guid GetSelectedCaliSetId()
        {
            Guid caliSetId = Guid.Empty;
            // make sure that all selected items are selectable devices and search the first one
            ISelectionQuery<SelectionItem> SelectableItemsQuery = mCpSystem.SystemPools.SelectionPool.Query(SelectableType.PrinterCaliUIElementInOutputTree);
            // Selected items with an empty Guid are skipped, so the result is empty only if no
            // selected item carries an id.
            foreach (SelectionItem item in SelectableItemsQuery.SelectedItems)
            {
                if (item.Guid != Guid.Empty)
                {
                    caliSetId = item.Guid;
                    break;
                }
            }
            return caliSetId;
        }

        /// <summary>
        /// Update All UIs
        /// </summary>
        /// 
        public void UpdateUI()
        {
            // control the printer status
            GetCurrentPrinterState(true);
        
            // One struct is reused as a buffer for all commands; ExtraSettings is set to the
            // command id before each call so the receiver can tell which command is being updated.
            UpdateUIStruct ui = new UpdateUIStruct(false, false, string.Empty); // buffer

            // GetCurrentPrinterState(true) above must run before these calls, because the update
            // handlers read the cached status with no refresh and would otherwise see the status
            // of an earlier selection.
            ui.ExtraSettings = PRINTER_MENU_ADD;
            AppForm.MenuControl.UpdateUI(PRINTER_MENU_ADD, ui);
        
            ui.ExtraSettings = PRINTER_ADD;
            AppForm.MenuControl.UpdateUI(PRINTER_ADD, ui);

            ui.ExtraSettings = PRINTER_DUPLICATE;
            AppForm.MenuControl.UpdateUI(PRINTER_DUPLICATE, ui);

            ui.ExtraSettings = PRINTER_REMOVE;
            AppForm.MenuControl.UpdateUI(PRINTER_REMOVE, ui);

            ui.ExtraSettings = PRINTER_CONFIGURE;
            AppForm.MenuControl.UpdateUI(PRINTER_CONFIGURE, ui);

            ui.ExtraSettings = PRINTER_HOLD;
            AppForm.MenuControl.UpdateUI(PRINTER_HOLD, ui);

            ui.ExtraSettings = PRINTER_CONTINUE;
            AppForm.MenuControl.UpdateUI(PRINTER_CONTINUE, ui);

            ui.ExtraSettings = PRINTER_CHANGE_PAPER;
            AppForm.MenuControl.UpdateUI(PRINTER_CHANGE_PAPER, ui);

            ui.ExtraSettings = PRINTER_CALIBRATE;
            AppForm.MenuControl.UpdateUI(PRINTER_CALIBRATE, ui);

            ui.ExtraSettings = PRINTER_ADD_CALIBRATION;
            AppForm.MenuControl.UpdateUI(PRINTER_ADD_CALIBRATION, ui);

            ui.ExtraSettings = PRINTER_REMOVE_CALIBRATION;
            AppForm.MenuControl.UpdateUI(PRINTER_REMOVE_CALIBRATION, ui);
            
            ui.ExtraSettings = PRINTER_REMOVE_CALIBRATION_TOOLBAR;
            AppForm.MenuControl.UpdateUI(PRINTER_REMOVE_CALIBRATION_TOOLBAR, ui);
        }

        /// <summary>
        /// Update the Add printer UI
        /// </summary>
        /// <param name="iUiStruct"></param>
        /// <returns></returns>
        protected void UpdatePrinterAdd(UpdateUIStruct iUiStruct)
        {
            if (this.UpdatePrinterAddUI != null)
            {
                iUiStruct.Enabled = false;
                // Adding from the toolbar needs both a free printer license and the printer output
                // settings page to be selected; the menu variant below needs only the license.
                if (mCpSystem.SystemPools.PrinterTypePool.HasAvailablePrinterLicenses && AppForm.Controling.IsPrinterOutputSettingsSelected())
                {
                    iUiStruct.Enabled = true;
                }
                else 
                {
                    iUiStruct.Enabled = false;
                }
                // The admin check comes last so it overrides every earlier enable; a non-admin
                // user never gets the add command.
                if (!mCpSystem.AdminMode)
                {
                    iUiStruct.Enabled = false;
                }
                // The event is invoked directly; the null check above is what keeps this from
                // failing when nobody subscribed.
                this.UpdatePrinterAddUI(iUiStruct);
            }
        }

        /// <summary>
        /// Update the Add printer menu UI
        /// </summary>
        /// <param name="iUiStruct"></param>
        /// <returns></returns>
        protected void UpdatePrinterMenuAdd(UpdateUIStruct iUiStruct)
        {
            if (this.UpdatePrinterMenuAddUI != null)
            {
                iUiStruct.Enabled = false;
                // Unlike UpdatePrinterAdd, this check does not depend on which page is selected,
                // because OnAddPrinter switches to the output tab itself.
                if (mCpSystem.SystemPools.PrinterTypePool.HasAvailablePrinterLicenses)
                {
                    iUiStruct.Enabled = true;
                }
                else
                {
                    iUiStruct.Enabled = false;
                }
                if (!mCpSystem.AdminMode)
                {
                    iUiStruct.Enabled = false;
                }
                this.UpdatePrinterMenuAddUI(iUiStruct);
            }
        }


        /// <summary>
        /// Update the Duplicate printer UI
        /// </summary>
        /// <param name="iUiStruct"></param>
        /// <returns></returns>
        protected void UpdatePrinterDuplicate(UpdateUIStruct iUiStruct)
        {
            if (this.UpdatePrinterDuplicateUI != null)
            {
                iUiStruct.Enabled = false;
                // Duplicating creates a new printer, so a free license is needed, and the output
                // settings page must be selected; even then the command is enabled only while the
                // cached status is not Closed.
                if (AppForm.Controling.IsPrinterOutputSettingsSelected()
                    && mCpSystem.SystemPools.PrinterTypePool.HasAvailablePrinterLicenses)
                {
                    // Closed is also what GetCurrentPrinterState reports when no printer is
                    // selected or no status is found, so this test also covers "no printer".
                    if (GetCurrentPrinterState() != QueueStatus.Closed)
                    {
                        iUiStruct.Enabled = true;
                    }
                }

                // An imposition proofer cannot be duplicated, and this veto overrides the license
                // and status rules above.
                if (IsSelectedPrinterImpositionProofer())
                {
                    iUiStruct.Enabled = false;
                }

                // Admin mode is checked last, after the proofer check, so either one alone
                // disables the command.
                if (!mCpSystem.AdminMode)
                {
                    iUiStruct.Enabled = false;
                }
                this.UpdatePrinterDuplicateUI(iUiStruct);
            }
        }

        /// <summary>
        /// Update the Remove printer UI
        /// </summary>
        /// <param name="iUiStruct"></param>
        /// <returns></returns>
        protected void UpdatePrinterRemove(UpdateUIStruct iUiStruct)
        {
            if (this.UpdatePrinterRemoveUI != null)
            {
                iUiStruct.Enabled = false;
                // Removing needs no license, only the output settings page and a printer whose
                // status is not Closed; the proofer and admin vetoes below still apply.
                if (AppForm.Controling.IsPrinterOutputSettingsSelected())
                {
                    if (GetCurrentPrinterState() != QueueStatus.Closed)
                    {
                        iUiStruct.Enabled = true;
                    }
                }

                if (IsSelectedPrinterImpositionProofer())
                {
                    iUiStruct.Enabled = false;
                }

                if (!mCpSystem.AdminMode)
                {
                    iUiStruct.Enabled = false;
                }
                this.UpdatePrinterRemoveUI(iUiStruct);
            }
        }
        
        /// <summary>
        /// Check whether the selected printer is imposition proofer type
        /// </summary>
        private bool IsSelectedPrinterImpositionProofer()
        {
            // An empty id is passed straight to the pool; a null printer is treated as "not a
            // proofer".
            Guid printerId = GetSelectedPrinterId();
            PrinterBase printer = _controller.CPSystem.SystemPools.PrinterPool.GetPrinter(printerId);
            if (printer != null)
            {
                // A printer counts as a proofer purely by its type id, which is compared to the
                // imposition proofer type constant.
                if (printer.PrinterTypeID == QUARORIO.CPTypes.Interfaces.ImpositionProofer.ImpositionProoferConstants.ImpositionProoferTypeId)
                {
                    return true;

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Update the Configure printer UI
        /// </summary>
        /// <param name="iUiStruct"></param>
        /// <returns></returns>
        protected void UpdatePrinterConfigure(UpdateUIStruct iUiStruct)
        {
            if (this.UpdatePrinterConfigureUI != null)
            {
                iUiStruct.Enabled = false;
                // Configure depends only on status and admin mode, not on which page is selected
                // or on the printer type.
                QueueStatus printerState = GetCurrentPrinterState();
                if (printerState != QueueStatus.Closed)
                {
                    iUiStruct.Enabled = true;
                }
                if (!mCpSystem.AdminMode)
                {
                    iUiStruct.Enabled = false;
                }

                this.UpdatePrinterConfigureUI(iUiStruct);
            }
        }

        /// <summary>
        /// Update the Hold printer UI
        /// </summary>
        /// <param name="iUiStruct"></param>
        /// <returns></returns>
        protected void UpdatePrinterHold(UpdateUIStruct iUiStruct)
        {
            if (this.UpdatePrinterHoldUI != null)
            {
                iUiStruct.Enabled = false;
                QueueStatus printerState = GetCurrentPrinterState();
                // Hold is offered only while the queue is Idle or Busy; OnHoldPrinter sets Lock,
                // which disables Hold and enables Continue on the next refresh.
                if (printerState == QueueStatus.Idle || printerState == QueueStatus.Busy)
                {
                    iUiStruct.Enabled = true;
                }
                this.UpdatePrinterHoldUI(iUiStruct);
            }
        }

        /// <summary>
        /// Update the continue printer UI
        /// </summary>
        /// <param name="iUiStruct"></param>
        /// <returns></returns>
        protected void UpdatePrinterContinue(UpdateUIStruct iUiStruct)
        {
            if (this.UpdatePrinterContinueUI != null)
            {
                iUiStruct.Enabled = false;
                QueueStatus printerState = GetCurrentPrinterState();
                // Continue is offered for Lock (set by OnHoldPrinter) and Paused;
                // OnContinuePrinter sets Idle, which turns Hold back on.
                if (printerState == QueueStatus.Lock || printerState == QueueStatus.Paused)
                {
                    iUiStruct.Enabled = true;
                }
                this.UpdatePrinterContinueUI(iUiStruct);
            }
        }
        

        /// <summary>
        /// Update the change paper printer UI
        /// </summary>
        /// <param name="iUiStruct"></param>
        /// <returns></returns>
        protected void UpdatePrinterChangePaper(UpdateUIStruct iUiStruct)
        {
            if (this.UpdatePrinterChangePaperUI != null)
            {
                iUiStruct.Enabled = false;
                // Changing paper is allowed for any printer that is not Closed, except imposition
                // proofers and except when admin mode is off.
                if (GetCurrentPrinterState() != QueueStatus.Closed)
                {
                    iUiStruct.Enabled = true;
                }

                if (IsSelectedPrinterImpositionProofer())
                {
                    iUiStruct.Enabled = false;
                }
                if (!mCpSystem.AdminMode)
                {
                    iUiStruct.Enabled = false;
                }
                this.UpdatePrinterChangePaperUI(iUiStruct);
            }
        }

        /// <summary>
        /// Update the calibrate printer UI
        /// </summary>
        /// <param name="iUiStruct"></param>
        /// <returns></returns>
        protected void UpdatePrinterCalibrate(UpdateUIStruct iUiStruct)
        {
            if (this.UpdatePrinterCalibrateUI != null)
            {
                iUiStruct.Enabled = false;
                // Only a printer that is not Closed is examined further; the result then comes
                // from whether the selected calibration set can be run for the selected printer.
                if (GetCurrentPrinterState() != QueueStatus.Closed)
                {
                    iUiStruct.Enabled = GetCaliSetCalibrationEnabling();
                }

                // The proofer veto is applied after the calibration check, so it overrides a
                // positive result.
                if (IsSelectedPrinterImpositionProofer())
                {
                    iUiStruct.Enabled = false;
                }
                this.UpdatePrinterCalibrateUI(iUiStruct);
            }
        }


        /// <summary>
        /// Decides whether the selected calibration set can be run on the selected printer. It
        /// returns false when no printer is selected, the printer is unknown, the printer has no
        /// calibration container bindings, or no calibration set is selected. It then looks for the
        /// set first among the bound containers and, if it is not found there, among the printer's
        /// own custom calibrations.
        /// </summary>
        private bool GetCaliSetCalibrationEnabling()
        {
            Guid printerID = GetSelectedPrinterId();
            if (printerID == Guid.Empty)
            {
                return false;
            }

            PrinterBase printer = mCpSystem.SystemPools.PrinterPool.GetPrinter(printerID);
            if (printer == null)
            {
                return false;
            }

            // get cali containers
            string serializedCurrentInstanceConfigurationForCaliset = QUARORIOXmlSerializableAttribute.GetXML(printer.CurrentInstanceConfigurationForCaliset);
            // Bindings are looked up by printer type, current paper type and the XML form of the
            // printer's current instance configuration, so changing the media or configuration
            // changes which sets are found.
            CaliContainer.Binding[] caliContainerBindings = mCpSystem.SystemPools.CaliContainers.GetCaliContainerBindings(
                                            printer.PrinterTypeID, printer.Media.PaperType,
                                            serializedCurrentInstanceConfigurationForCaliset, string.Empty);
            // With no bindings the method returns here, so even a custom printer calibration is
            // not checked in that case.
            if (caliContainerBindings == null || caliContainerBindings.Length == 0 )
            {
                return false;
            }

            // The calibration set selection is read only after the bindings exist; an empty
            // selection disables the command.
            Guid selectedCaliSetID = GetSelectedCaliSetId();
            if (selectedCaliSetID == Guid.Empty)
            {
                return false;
            }

            CaliContainer currentCaliSet = null;
            // The loop does not stop at a match, so if several bindings share the selected parent
            // id, the last one is kept; all such bindings point at the same container id anyway.
            foreach (CaliContainer.Binding b in caliContainerBindings)
            {
                if (b.ParentCaliContainer.ID == selectedCaliSetID)
                {
                    currentCaliSet = b.ParentCaliContainer;
                }
            }

            if (currentCaliSet != null)
            {
                // A bound set can be calibrated if at least one of its details uses a measurement
                // device other than the three camera types. For example, details measured with
                // CameraGrayBalance and CameraIntegrationTime only give false, while adding one
                // non-camera detail gives true at that detail.
                foreach (CaliContainerDetail ccd in currentCaliSet.DetailList.Values)
                {
                    if (ccd.Measurement.DeviceType != MeasurementDeviceType.CameraColorToning &&
                        ccd.Measurement.DeviceType != MeasurementDeviceType.CameraGrayBalance &&
                        ccd.Measurement.DeviceType != MeasurementDeviceType.CameraIntegrationTime)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // maybe the caliset belongs to the printer
                PrinterCaliColection printerCalis = new PrinterCaliColection();
                // Reached only when the selected id is not a bound container; a failed lookup or
                // an empty collection both give false.
                IQuarorioResult res = mCpSystem.SystemPools.PrinterCalibrationPool.GetCustomPrinterCalisForPrinter(printerID,
                                                                                                              out printerCalis);
                if (!res.Succeeded)
                {
                    return false;
                }

                if (printerCalis.Count == 0)
                {
                    return false;
                }

                // A custom calibration matches by id alone; its measurement devices are not
                // checked, unlike the bound sets above.
                foreach (PrinterCali pc in printerCalis)
                {
                    if (pc.ID == selectedCaliSetID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        ///  Update the add printer calibration UI
        /// </summary>
        /// <param name="iUiStruct"></param>
        /// <returns></returns>
        protected void UpdatePrinterAddCalibration(UpdateUIStruct iUiStruct)
        {
            if (this.UpdatePrinterAddCalibrationUI != null)
            {
                iUiStruct.Enabled = false;
                // Adding a calibration follows the same rule as removing a printer: output
                // settings page selected and status not Closed, with the proofer and admin vetoes
                // overriding.
                if (AppForm.Controling.IsPrinterOutputSettingsSelected())
                {
                    if (GetCurrentPrinterState() != QueueStatus.Closed)
                    {
                        iUiStruct.Enabled = true;
                    }
                }
                if (IsSelectedPrinterImpositionProofer())
                {
                    iUiStruct.Enabled = false;
                }
                if (!mCpSystem.AdminMode)
                {
                    iUiStruct.Enabled = false;
                }
                this.UpdatePrinterAddCalibrationUI(iUiStruct);
            }
        }

        /// <summary>
        ///  Update the remove printer calibration UI
        /// </summary>
        /// <param name="iUiStruct"></param>
        /// <returns></returns>
        protected void UpdatePrinterRemoveCalibration(UpdateUIStruct iUiStruct)
        {
            if (this.UpdatePrinterRemoveCalibrationUI != null)
            {
                iUiStruct.Enabled = false;
                if (AppForm.Controling.IsPrinterOutputSettingsSelected())
                {
                    QueueStatus printerState = GetCurrentPrinterState();
                }

                // Both vetoes run after the selection branch and can only keep the command
                // disabled.
                if (IsSelectedPrinterImpositionProofer())
                {
                    iUiStruct.Enabled = false;
                }
                if (!mCpSystem.AdminMode)
                {
                    iUiStruct.Enabled = false;
                }
                this.UpdatePrinterRemoveCalibrationUI(iUiStruct);
            }
        }

        /// <summary>
        /// Registers both an execute and an update handler for each command; the menu add and
        /// toolbar add ids share OnAddPrinter but have different update rules.
        /// </summary>
        private void Initialise()
        {
            AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_MENU_ADD, new ExecuteCommandDelegate(OnAddPrinter));
            AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_ADD, new ExecuteCommandDelegate(OnAddPrinter));
            AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_DUPLICATE, new ExecuteCommandDelegate(OnDuplicatePrinter));
            AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_REMOVE, new ExecuteCommandDelegate(OnRemovePrinter));
            AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_CONFIGURE, new ExecuteCommandDelegate(OnConfigurePrinter));
            AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_HOLD, new ExecuteCommandDelegate(OnHoldPrinter));
            AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_CONTINUE, new ExecuteCommandDelegate(OnContinuePrinter));
            AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_CHANGE_PAPER, new ExecuteCommandDelegate(OnChangePaper));
            AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_CALIBRATE, new ExecuteCommandDelegate(OnCalibratePrinter));
            AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_ADD_CALIBRATION, new ExecuteCommandDelegate(OnAddPrinterCalibration));
            AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_REMOVE_CALIBRATION, new ExecuteCommandDelegate(OnRemovePrinterCalibration));
            
            // These update handlers are invoked through the menu control for the ids passed to it
            // in UpdateUI.
            AppForm.MenuControl.RegisterForUpdateUI(PRINTER_MENU_ADD, new UpdateUIDelegate(UpdatePrinterMenuAdd));
            AppForm.MenuControl.RegisterForUpdateUI(PRINTER_ADD, new UpdateUIDelegate(UpdatePrinterAdd));
            AppForm.MenuControl.RegisterForUpdateUI(PRINTER_DUPLICATE, new UpdateUIDelegate(UpdatePrinterDuplicate));
            AppForm.MenuControl.RegisterForUpdateUI(PRINTER_REMOVE, new UpdateUIDelegate(UpdatePrinterRemove));
            AppForm.MenuControl.RegisterForUpdateUI(PRINTER_CONFIGURE, new UpdateUIDelegate(UpdatePrinterConfigure));
            AppForm.MenuControl.RegisterForUpdateUI(PRINTER_HOLD, new UpdateUIDelegate(UpdatePrinterHold));
            AppForm.MenuControl.RegisterForUpdateUI(PRINTER_CONTINUE, new UpdateUIDelegate(UpdatePrinterContinue));
            AppForm.MenuControl.RegisterForUpdateUI(PRINTER_CHANGE_PAPER, new UpdateUIDelegate(UpdatePrinterChangePaper));
            AppForm.MenuControl.RegisterForUpdateUI(PRINTER_CALIBRATE, new UpdateUIDelegate(UpdatePrinterCalibrate));
            AppForm.MenuControl.RegisterForUpdateUI(PRINTER_ADD_CALIBRATION, new UpdateUIDelegate(UpdatePrinterAddCalibration));
            AppForm.MenuControl.RegisterForUpdateUI(PRINTER_REMOVE_CALIBRATION, new UpdateUIDelegate(UpdatePrinterRemoveCalibration));
        }

        /// <summary>
        /// Return if there is a printer selected
        /// </summary>
        /// <returns></returns>
        private bool IsPrinterSelected()
        {
            // True exactly when GetSelectedPrinterId finds a non-empty id in either selection
            // pool.
            bool selected = false;
            Guid printerId = GetSelectedPrinterId();
            if (printerId != Guid.Empty)
            {
                selected = true;
            }

            return selected;
        }

        /// <summary>
        /// Without update, returns the status cached by the last refresh. With update, it resets
        /// the cache to Closed and then reads the selected printer's status from the GUI database.
        /// </summary>
        private QueueStatus GetCurrentPrinterState(bool update = false)
        {
            if (update)
            {
                // Resetting first means that no selected printer, or a printer with no status row,
                // ends up as Closed, which disables most commands.
                _queueStatus = QueueStatus.Closed;

                Guid printerId = GetSelectedPrinterId();
                if (printerId != Guid.Empty)
                {
                    // The status is read from the database rather than from the printer pool
                    // object, so it reflects what the database holds at refresh time.
                    QUARORIO.CPTypes.Types.PrinterProperties printerProperties = mCpSystem.SystemDB.DBGUI.GetPrinterStatus(printerId);
                    if (printerProperties != null)
                    {
                        _queueStatus = printerProperties.status;
                    }
                }
            }
            return _queueStatus;
        }

        private void AddPrinter(Guid printerOrig)
        {
            // Adding and duplicating both consume a printer license, so nothing happens without a
            // free one, even if the command was enabled earlier.
            if (!mCpSystem.SystemPools.PrinterTypePool.HasAvailablePrinterLicenses)
            {
                return;
            }
            // A non-empty id means duplicating that printer: its controller is opened at Add
            // access level and flagged as a duplicate, so the dialog creates a new printer from
            // the existing one.
            if (printerOrig != Guid.Empty)
            {
                // on duplicate
                IPrinterDialogController printerController = _controller.GetPrinterController(printerOrig,
                                                        DialogAccessLevel.Add, true);
                printerController.IsDuplicate = true;
                PrinterDialog dlg = new PrinterDialog();
                dlg.Init(printerController);
                dlg.ShowDialog();
                // The dialog result is not checked; the parent is refreshed whether the user
                // confirmed or cancelled.
                RefreshHelper.RefreshParent(dlg);
            }
            else
            {
                // An empty id means a new printer is added through the system activation dialog,
                // owned by the currently active form.
                using (var dlg = new SystemActivationDialog(true))
                {
                    SystemActivationController controller = new SystemActivationController(AppForm.Controller, Form.ActiveForm, true, DialogAccessLevel.Add);
                    SystemActivationModel model = new SystemActivationModel();
                    global::CPTools.Controller.SystemActivationDialog.DefaultEntitiesSelectorXml selectorXml = new global::CPTools.Controller.SystemActivationDialog.DefaultEntitiesSelectorXml();
                    controller.Init(dlg, model, selectorXml, null);
                    if (dlg.ShowDialog(Form.ActiveForm) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Only a confirmed dialog continues; a calibration is started here only
                        // when the activation controller reports that one is needed.
                        if (controller.CaliParams.IsCalibrationNeeded)
                        {
                            CalibrationStartForActionHandlers.StartCalibration(controller.CaliParams, mCpSystem);
                        }
                        // Every tab page is cast to ButtonTabPage to stop its button from
                        // blinking; a tab page of any other type would make the cast throw.
                        foreach (var btn in AppForm.Controling.Tab.TabPages)
                        {
                            ((ButtonTabPage)btn).Button.BlinkControl = false;
                        }

                        // Only the two add commands are refreshed here, because adding a printer
                        // can use up the last free license.
                        UpdateUIStruct ui = new UpdateUIStruct(false, false, string.Empty);
                        this.UpdatePrinterAdd(ui);
                        this.UpdatePrinterMenuAdd(ui);
                    }
                }
            }
        }

        #region menu

        #region printer

        #region add printer

        private void OnAddPrinter(object sender, EventArgs e)
        {
            // If neither the output settings nor the database settings page is selected, the
            // output tab is selected first, so the new printer is added while that tab is shown.
            if (!AppForm.Controling.IsPrinterOutputSettingsSelected() && !AppForm.Controling.IsPrinterDatabaseSettingsSelected())
            {
                AppForm.Controling.SelectOutputTab();
            }
            // Guid.Empty selects the new printer path of AddPrinter rather than duplication.
            this.AddPrinter(Guid.Empty);
        }

        #endregion add printer

        #region duplicate printer

        /// <summary>
        /// Duplicate the current printer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDuplicatePrinter(object sender, EventArgs e)
        {
            // With no printer selected the command does nothing; otherwise the selected printer is
            // the source for AddPrinter's duplicate path.
            Guid selectedPrinterId = GetSelectedPrinterId();
            if (selectedPrinterId != Guid.Empty)
            {
                AddPrinter(selectedPrinterId);
            }
        }

        #endregion duplicate printer

        #region remove printer
        /// <summary>
        /// Remove the current printer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRemovePrinter(object sender, EventArgs e)
        {
            Guid lPrinterId = GetSelectedPrinterId();
            // The removal is skipped silently when no printer is selected, the printer is not in
            // the pool, or it holds the imposition printer license.
            if (lPrinterId.Equals(Guid.Empty))
            {
               return;
            }

            PrinterBase printerBase = _controller.CPSystem.SystemPools.PrinterPool.GetPrinter(lPrinterId);
            if (printerBase == null)
            {
                return;
            }
            // This test uses the printer's license, while the update handlers use the printer type
            // id to spot a proofer.
            if (printerBase.License == QUARORIO.CPTypes.ProductInfo.Licenses.LCS_PRINTER_IMPOSITION)
            {
                return;
            }

            if(lPrinterId != Guid.Empty)
            {   
                // Removal runs on a separate task with its own progress dialog and references
                // dialog; this method returns at once, and any exception stays inside the task.
                var timedRemovePrinterTask = new Task(() =>
                {
                    RemoveItemsActionHandler.RemoveDeactivatePrinterTypes(_controller, new ProgressDialog(ProgressBarStyle.Marquee, false), new QuarorioShowReferencesDialog(), 
                        Form.ActiveForm, new List<Guid> { lPrinterId }, null, false); 
                });
                timedRemovePrinterTask.Start();

            }
        }

        /// <summary>
        /// Walks a job element tree and deletes the files behind image elements. Files in the
        /// suite's test chart folder and files also used by an image of another job are kept. Kept
        /// files, and files whose deletion threw, are recorded in the two lists, and the method
        /// returns true if any image was left undeleted.
        /// </summary>
        private static bool DeleteImageFiles(IJob job, IJobElement jobElement, ref List<string> notDeletedJobsNames,
            ref List<string> notDeletedJobImages, ref bool someImagesNotDeleted, Dictionary<IImage, IJob> jobElements)
        {
            if (jobElement is IImage)
            {
                bool pathContainsTestCharts = false;
                // Elements with no path or whose file no longer exists are skipped without being
                // recorded as undeleted.
                if (!string.IsNullOrEmpty(jobElement.FilePathName) && File.Exists(jobElement.FilePathName))
                {
                    // The test chart check uses the same variable as its ref argument and its
                    // return value, so both carry the same result.
                    pathContainsTestCharts = PathContainsTestChartsFolder(jobElement, ref pathContainsTestCharts);
                    if (!pathContainsTestCharts)
                    {
                        //If it's testcharts folder dont delete it. Testcharts data folder is a read only folder
                        try
                        {
                            // jobElements maps every image to its job. A file is shared when an
                            // image of a different job has the same path string, and then it is
                            // kept. For example, two jobs pointing at the same file both keep it,
                            // while two images of the same job do not count as sharing.
                            bool found = false;
                            //Check if another image from another job has the same FilePathName.If
                            //yes then it must not be deleted in order to not delete the image from db or disk.
                            foreach (IImage image in jobElements.Keys)
                            {
                                IJob anotherJob = jobElements[image];
                                if (anotherJob.ID != job.ID && image.FilePathName == jobElement.FilePathName)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            // Each job name is added to the list at most once, but each kept file
                            // path is added every time it is met.
                            if (!found)
                            {
                                File.Delete(jobElement.FilePathName);
                            }
                            else
                            {
                                if (!notDeletedJobsNames.Contains(job.Name))
                                {
                                    notDeletedJobsNames.Add(job.Name);
                                }
                                notDeletedJobImages.Add(jobElement.FilePathName);
                                someImagesNotDeleted = true; //found images that were not deleted
                            }
                        }
                        catch
                        {
                            // Any exception from the search or the delete is recorded the same way
                            // as a shared file, so the caller gets one list of files left on disk.
                            if (!notDeletedJobsNames.Contains(job.Name))
                            {
                                notDeletedJobsNames.Add(job.Name);
                            }
                            notDeletedJobImages.Add(jobElement.FilePathName);
                            someImagesNotDeleted = true; //found images that were not deleted 
                        }
                    }
                }
            }

            // Child elements are handled by recursion with the same lists, so results from the
            // whole subtree collect in the caller's lists and flag.
            if (jobElement is IChilds)
            {
                IChilds childrenList = jobElement as IChilds;
                foreach (IJobElement child in childrenList.ReadOnlyChildsList)
                {
                    someImagesNotDeleted = someImagesNotDeleted || DeleteImageFiles(job, child,
                                        ref notDeletedJobsNames, ref notDeletedJobImages, ref someImagesNotDeleted, jobElements);
                }
            }

            return someImagesNotDeleted;
        }

        /// <summary>
        /// Walks up the image's folders toward the drive root, looking for a folder named
        /// Testcharts whose parent is the suite's common application data folder. Names are
        /// compared in lower case with the invariant culture.
        /// </summary>
        private static bool PathContainsTestChartsFolder(IJobElement jobElement, ref bool pathContainsTestCharts)
        {
            pathContainsTestCharts = false;
            try
            {
                // An empty culture name gives the invariant culture, so lower-casing does not
                // change with the user's locale.
                CultureInfo invCult = new CultureInfo("");
                System.IO.FileInfo fi = new System.IO.FileInfo(jobElement.FilePathName);
                System.IO.DirectoryInfo imageDir = fi.Directory;
                System.IO.DirectoryInfo root = imageDir.Root;
                string commonAppDataPath = global::QUARORIO.BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite();
                string testChartsDirName = "Testcharts";
                do
                {
                    // Both the folder name and its parent's full path must match, so a Testcharts
                    // folder anywhere else does not protect its files.
                    if (((imageDir.Name.ToLower(invCult) == testChartsDirName.ToLower(invCult))
                            && (imageDir.Parent.FullName.ToLower(invCult) == commonAppDataPath.ToLower(invCult))))
                    {
                        pathContainsTestCharts = true;
                        break;
                    }
                    imageDir = imageDir.Parent;
                } while (imageDir.Name.ToLower(invCult) != root.Name.ToLower(invCult) && imageDir != null);
            }

            catch (Exception lEx)
            {
                // On any error the file is treated as outside the test charts, which lets the
                // caller go on with the delete, and the exception is logged.
                pathContainsTestCharts = false; //if some error occured allow the delete operation
                global::BasicTools.Logging.Logging.LogException(lEx);
            }
            return pathContainsTestCharts;
        }

        #endregion

        #region hold printer

        /// <summary>
        /// Hold the current printer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHoldPrinter(object sender, EventArgs e)
        {
            // Hold writes the Lock status for the selected printer, then runs a full UpdateUI so
            // the cached status is re-read and Hold and Continue swap their enabled state.
            Guid selectedPrinterId = GetSelectedPrinterId();
            // if a printer is selected
            if (selectedPrinterId != Guid.Empty)
            {
                // change the printer status
                mCpSystem.SystemPools.PrinterPool.SetPrinterStatus(selectedPrinterId, (int)QueueStatus.Lock, string.Empty);
                UpdateUI();
            }
        }

        #endregion hold printer

        #region continue printer

        /// <summary>
        /// Continue the current printer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnContinuePrinter(object sender, EventArgs e)
        {
            Guid selectedPrinterId = GetSelectedPrinterId();
            // if a printer is selected
            if (selectedPrinterId != Guid.Empty)
            {
                // change the printer status
                mCpSystem.SystemPools.PrinterPool.SetPrinterStatus(selectedPrinterId, (int)QueueStatus.Idle, string.Empty);
                // The UI is refreshed before PrinterContinued is raised, so listeners already see
                // the command state for the Idle status.
                UpdateUI();
                if (PrinterContinued != null)
                {
                    PrinterContinued(this, new EventArgs());
                }
            }
        }

        #endregion continue printer

        #region change paper printer

        /// <summary>
        /// Change the printer paper
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChangePaper(object sender, EventArgs e)
        {
            // Only raises the request event; the paper change itself is done by the subscriber.
            if (PrinterChangePaperRequest != null)
            {
                PrinterChangePaperRequest(this, new EventArgs());
            }
        }

        #endregion change paper printer

        #region configure printer

        /// <summary>
        /// Configure the  printer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnConfigurePrinter(object sender, EventArgs e)
        {
            // Only raises the request event; configuring the printer is left to the subscriber.
            if (PrinterConfigureRequest != null)
            {
                PrinterConfigureRequest(this, new EventArgs());
            }
        }
        
        #endregion configure printer

        #region calibrate printer

        private void OnCalibratePrinter(object sender, EventArgs e)
        {
        }
        #endregion calibrate printer

        #region add printer calibration

        private void OnAddPrinterCalibration(object sender, EventArgs e)
        {
        }

        #endregion add printer calibration

        #region remove printer calibration

        private void OnRemovePrinterCalibration(object sender, EventArgs e)
        {
        }

        #endregion remove printer calibration

        #endregion printer

        #endregion menu
    }
}
