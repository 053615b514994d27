/*
 * Adds a media-sync button to the maintenance view of this printer series. Setting HPZ62_MediaSync
 * runs the sync on the parent printer and reports the outcome in a message box titled with the
 * printer's product caption.
 */
using System;
using System.Windows.Forms;

using QUARORIO.CP.Printer;

using remoteAccess;

using QUARORIO.Tools.Attributes;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
    public class HPZ62_Maintenance : HPZMaintenanceObject
    {
        public HPZ62_Maintenance(PrinterBase parent, CStatusImplementation statusMgr, CRemoteManagementImplementation remoteMgr)
          : base(parent, statusMgr, remoteMgr)
        {
        }

        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=HPZ62_MediaSync")]
        [QUARORIODisplay("Sync medias with printer", "Utilities", "Updates color proof paper list with custom papers from printer",
            ResourceType = typeof(Resources), DisplayNameSearchValue = "HPZ62MediaSyncMaintenaceTaskTitle", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("Maintenance")]
        [Maintenance(MaintenanceFunctions.CaliSetButtonPressed)]
        public string HPZ62_MediaSync
        {
            // Returns an empty string on every read; the property acts as a button, so only the
            // setter does work.
            get { return String.Empty; }
            set
            {
                try
                {
                    // The parent must be an HPZ6200; any other type makes the cast throw, which
                    // the empty catch below swallows, so no message is shown.
                    HPZ6200 printer = (HPZ6200)Parent;
                    int retriveMediaResult = printer.UpdateHpDBfileWithNewMediaFromPrinterOnActivePrinter();
                    // Only 0 counts as success; -1 from a non-matching pooled printer or any other
                    // non-zero result from the update shows the warning.
                    bool success = retriveMediaResult == 0;

                    String caption = printer.ProductCaption;
                    if (success)
                    {
                        MessageBox.Show(String.Format(Resources.HPZ62MediaSyncTaskFinishedMsg, caption), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(Resources.HPZ62MediaSyncTaskFailedMsg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                catch { }
            }
        }
    }
}
