/*
 * Reports whether one workflow uses the printer whose id is fixed at construction. The root
 * element and system constraints are ignored, so the result depends only on the list passed to
 * IsValid.
 */
using QUARORIO.CP.JobImageDlg;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Workflow
{
    internal class PrinterChecker : IAdditionalTabChecking<IWorkflowElement>
    {
        #region Fields

        private Guid _printerID;

        #endregion

        #region Constructor

        public PrinterChecker(Guid printerID)
        {
            _printerID = printerID;
        }

        #endregion

        #region Implementation of IAdditionalTabChecking<IWorkflowElement>

        public IWorkflowElement RootElement { set { /* do nothing*/ } }

        public ICPSystem SystemConstraints { set { /* do nothing*/ } }

        public bool IsValid(IList<IWorkflowElement> checkElements)
        {
            // An empty printer id, a null list or any count but one fails at once; two elements
            // give false.
            if (_printerID == Guid.Empty || checkElements == null || checkElements.Count != 1) { return false; }

            if (checkElements[0] is IWorkflow)
            {
                IWorkflow workflow = checkElements[0] as IWorkflow;
                if (workflow.WFPrinterSettings != null)
                {
                    // The key is matched in ReadOnlyPrinterSettings, and InUse is then read from
                    // WFPrinterSettings under that key.
                    foreach (Guid key in workflow.ReadOnlyPrinterSettings.Keys)
                    {
                        if ((key == _printerID) && workflow.WFPrinterSettings[key].InUse) { return true; }
                    }
                }
            }

            // Reached for a non-workflow element, absent settings, or no in-use matching entry.
            return false;
        }

        #endregion
    }
}
