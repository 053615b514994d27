/*
 * Finds which printer types can be deleted or deactivated, and changes their activation, using the
 * pools reached through the system object taken from the controller factory. The deletion check
 * goes from each printer type to its printers, then to the workflows whose printer settings
 * mention those printers. The deactivation check goes from each type to its activated paper types,
 * then to the calibration containers that use them. UpdateActivation and Deactivate set the status
 * on the settings objects returned by the printer type pool, then ask the pool to store the
 * changed IDs. UpdateActivation stores them on a background task and raises ReportProgress after
 * each handled type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.ConsistencyCheck;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Common;
using QUARORIO.CPTypes.EntityChange;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;

namespace QUARORIO.CP.Controller
{
    public class PrinterTypeController : IPrinterTypeController
    {
        /// <summary>
        /// Set once in the constructor; every pool lookup and entity update in this class goes
        /// through it.
        /// </summary>
        private ICPSystem _cpSystem;

        public PrinterTypeController(ControllerFactory controllerFactory)
        {
            _cpSystem = controllerFactory.CPSystem;
        }

        /// <summary>
        /// Check reference
        /// </summary>
        /// <param name="printerTypes"></param>
        /// <returns></returns>
        public List<EntityReferenceList> CheckReferences(ref List<Guid> printerTypes)
        {
            // A null input returns an empty list and leaves the caller's variable null.
            if (printerTypes == null)
            {
                return new List<EntityReferenceList>();;
            }

            List<EntityReferenceList> result = new List<EntityReferenceList>();
            // Collects the types that may be deleted; the Contains check keeps a type listed twice
            // in the input from being added twice.
            List<Guid> allowedPrinterType = new List<Guid>();

            foreach (Guid id in printerTypes)
            {
                List<EntityReferenceList> printerReferenceList = new List<EntityReferenceList>();

                // A type with no printers skips this loop, leaves printerReferenceList empty and
                // so counts as deletable.
                foreach (Guid printer in _cpSystem.SystemPools.PrinterPool.GetPrintersForThisType(id))
                {
                    List<EntityReference> pReferenceList = CheckReferences(printer);
                    if (pReferenceList.Count > 0)
                    {
                        printerReferenceList.Add(new EntityReferenceList(_cpSystem.SystemPools.PrinterPool.GetPrinterName(printer), pReferenceList));
                    }
                }

                // A type is deletable only when none of its printers is referenced by a workflow.
                // Example: for input [A, B], where one printer of B is used by a workflow,
                // printerTypes becomes [A] and the result holds that printer's reference list.
                if (printerReferenceList.Count == 0 && !allowedPrinterType.Contains(id))
                {
                    allowedPrinterType.Add(id);
                }

                result.AddRange(printerReferenceList);
            }

            // Replaces the caller's list through the ref parameter, so the caller keeps only the
            // deletable types, in first-seen order.
            printerTypes = allowedPrinterType;

            return result;
        }

        public List<EntityReferenceList> CheckReferencesForDeactivation(List<Guid> printerTypes)
        {
            if (printerTypes == null)
            {
                return new List<EntityReferenceList>();
            }

            List<EntityReferenceList> result = new List<EntityReferenceList>();

            foreach (Guid printerType in printerTypes)
            {
                // Types for which the pool returns null are skipped and produce no entry.
                PaperTypeClass[] activePaperTypes = _cpSystem.SystemPools.PaperPool.GetActivatedPaperTypesArrayFilteredByPrinterType(printerType);

                if (activePaperTypes != null)
                {
                    List<EntityReference> printerTypeReferences = new List<EntityReference>();

                    foreach (PaperTypeClass paperType in activePaperTypes)
                    {
                        //Check if the paper type is supported by other printer types
                        if (
                            !_cpSystem.SystemPools.PrinterPaperPool.GetAllPrinterTypeIDsForPaperType(paperType.ID).Exists(
                                x =>
                                    !printerTypes.Contains(x) &&
                                    _cpSystem.SystemPools.PrinterTypePool.GetTypeSettingsForPrinter(x).ActivationStatus !=
                                    ActivationStatus.Deactivated))
                        {
                            // The paper type would be left with no active printer type outside the
                            // set being deactivated, so the paper type itself is reported under
                            // the printer type's name.
                            printerTypeReferences.Add(new EntityReference(Resources.SystemTab_DeleteEntity_ReferenceType_Media, paperType.Name, paperType));
                        }
                        else
                        {
                            // Check if the paper type is in use by other elements
                            List<EntityReference> paperTypeReferences = new List<EntityReference>();

                            // Another active printer type still supports the paper, so only
                            // calibration containers using it are checked.
                            List<CaliContainer> caliContainerWithPaperType =
                                _cpSystem.SystemPools.CaliContainers.InUsePaperTypes(paperType);

                            foreach (var caliContainer in caliContainerWithPaperType)
                            {
                                if (caliContainer.ActivationStatus == ActivationStatus.Deactivated)
                                {
                                    continue;
                                }

                                // A container is skipped when it still supports some printer type
                                // outside the set that is not deactivated. Only active containers
                                // that would be left without such a type are reported.
                                if (
                                    caliContainer.GetSupportedPrinterTypes().Exists(
                                        x =>
                                            !printerTypes.Exists(y => y == x) &&
                                            _cpSystem.SystemPools.PrinterTypePool.GetTypeSettingsForPrinter(x)
                                                .ActivationStatus != ActivationStatus.Deactivated))
                                {
                                    continue;
                                }

                                paperTypeReferences.Add(new EntityReference(Resources.SystemTab_DeleteEntity_ReferenceType_CaliContainer, caliContainer.Name, caliContainer));
                            }

                            if (paperTypeReferences.Count > 0)
                            {
                                // Container references are grouped under the paper type's name and
                                // added straight to the result, not under the printer type.
                                result.Add(new EntityReferenceList(paperType.Name, paperTypeReferences));
                            }
                        }
                    }

                    if (printerTypeReferences.Count > 0)
                    {
                        result.Add(new EntityReferenceList(_cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(printerType), printerTypeReferences));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Updates printers activation
        /// </summary>
        /// <param name="printerTypes"></param>
        /// <param name="activationStatus"></param>
        /// <returns></returns>
        public bool UpdateActivation(List<Guid> printerTypes, ActivationStatus activationStatus)
        {
            // Counts every ID, including those with no settings, so the progress fraction reaches
            // 1 on the last item. Example: with 4 IDs, the third reports 3/4 = 0.75.
            int counter = 0;
            bool result = true;
            var changedPrinterTypes = new List<Guid>();

            if (printerTypes == null)
            {
                return false;
            }

            foreach (Guid id in printerTypes)
            {
                counter++;
                PrinterTypeSettings printerType = _cpSystem.SystemPools.PrinterTypePool.GetTypeSettingsForPrinter(id);

                if (printerType == null)
                {
                    // A missing type makes the whole result false, but the loop goes on, and no
                    // progress is reported for that ID.
                    result = false;
                    continue;
                }

                if (activationStatus == ActivationStatus.Activated)
                {
                    // Activation goes through the entity update service, and its success is ANDed
                    // into the result. Activated types are not added to changedPrinterTypes, so
                    // they are not stored by the task below.
                    IQuarorioResult activateResult = _cpSystem.EntityUpdate.Activation.Activate(printerType);
                    result &= activateResult.Succeeded;
                }
                else
                {
                    // Any other status is set directly on the settings object and queued so the
                    // pool can store it.
                    printerType.ActivationStatus = activationStatus;
                    changedPrinterTypes.Add(printerType.ID);
                }

                if (ReportProgress != null)
                {

                    string printerName = printerType.Name;
                    string itemMessage = string.Empty;

                    if (activationStatus == ActivationStatus.Activated)
                    {
                        itemMessage = string.Format(Resources.ActivateAllItems_ProgressBarMessage_PrinterActivated,
                            printerName);
                    }
                    else
                    {
                        itemMessage = string.Format(Resources.DeactivateUnusedItemsAfterupdate_ProgressBarMessage_PrinterDeactivated,
                            printerName);
                    }
                    ReportProgress(this, new ProgressChangedEventArgs((double)counter / (double)printerTypes.Count, itemMessage));
                }

            }

            if (changedPrinterTypes.Count > 0)
            {
                // The task is started but not awaited, so the method returns before the pool
                // finishes. The pool's outcome is not part of the returned value.
                Task task = new Task(() =>
                {
                    _cpSystem.SystemPools.PrinterTypePool.UpdateTypeSettingsForPrinter(changedPrinterTypes);
                });
                task.Start();
            }

            return result;
        }

        public event EventHandler<ProgressChangedEventArgs> ReportProgress;

        /// <summary>
        /// Deactivate Printer Types
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool Deactivate(List<Guid> list)
        {
            List<PrinterTypeSettings> printers = new List<PrinterTypeSettings>();
            // Deactivation here runs synchronously, without progress reporting, and returns the
            // pool's update result instead of per-item results.
            list.ForEach(id => printers.Add(_cpSystem.SystemPools.PrinterTypePool.GetTypeSettingsForPrinter(id)));
            printers.ForEach(printer => printer.ActivationStatus = ActivationStatus.Deactivated);
            return _cpSystem.SystemPools.PrinterTypePool.UpdateTypeSettingsForPrinter(list);
        }

        /// <summary>
        /// Returns one Workflow reference for each workflow whose printer settings contain this
        /// printer's ID as a key, tagged with the printer ID.
        /// </summary>
        private List<EntityReference> CheckReferences(Guid printer)
        {
            List<EntityReference> result = new List<EntityReference>();
            foreach (IWorkflow workflow in _cpSystem.SystemPools.WorkflowPool.GetAllWorkflows())
            {
                if (workflow.WFPrinterSettings.ContainsKey(printer))
                {
                    result.Add(new EntityReference(Resources.SystemTab_DeleteEntity_ReferenceType_Workflow, workflow.Name, printer));
                }
            }
            return result;
        }
    }
}
