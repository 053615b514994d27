/*
 * Walks the printer calibration records and reports each one whose Calibration file path does not
 * exist, adding one Global item and one inconsistency per record. Both methods cast the result of
 * Get() to List<PrinterCali>, so any other collection type throws InvalidCastException.
 */
using CPTools.Controller.Consistency;
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources.Properties;
using System.Collections.Generic;

namespace QUARORIO.CP.ConsistencyCheck
{
    public class PrinterCalibrationsCheck : ConsistencyCheckBase, IConsistencyCheck
    {
        public PrinterCalibrationsCheck(IConsistencyCheckEnvironment environment)
            : base(environment) { }

        internal override int GetNumberOfItems()
        {
            return ((List<PrinterCali>)Environment.Database.Entities.PrinterCali.Get()).Count;
        }

        protected override void DoCheck()
        {
            foreach (PrinterCali items in (List<PrinterCali>)Environment.Database.Entities.PrinterCali.Get())
            {
                ItemCount += 1;

                // Progress advances before the file test for the record.
                OnProgressChangedWithItemCount();

                string calibrationFile = items.Calibration;

                // File.Exists returns false for a null or empty path, so a record without a path
                // is reported too.
                if (!System.IO.File.Exists(calibrationFile))
                {

                    // The "{0} {1}" format joins the localized not-found text and the path.
                    string shortMsg = global::CPTools.Controller.Consistency.CheckConsistencyMessagesTools.GetShortMessage("{0} {1}", Resources.FileNotFound, calibrationFile);
                    var details = new List<string> { string.Format("{0} {1}", Resources.FileNotFound, calibrationFile) };
                    ConsistencyInfoItem info = new ConsistencyInfoItem(items.ID, items, shortMsg, details, ItemTargetType.Global);
                    AddItem(info);

                    Inconsistencies++;
                    OnInconsistentChanged();
                }

                if (IsTerminated)
                    break;
            }
        }
    }
}
