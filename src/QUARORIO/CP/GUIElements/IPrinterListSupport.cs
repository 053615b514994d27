/*
 * Builds printer list items by printer id and refreshes controls for the selected printer.
 */
using System;

namespace QUARORIO.CP.GUIElements
{
    public interface IPrinterListSupport
    {
        QuarorioListViewPrinterItem CreatePrinterListItem(Guid printerID);

        void RefreshControls(Guid selectedPrinter);
    }
}
