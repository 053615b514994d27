using System;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CPTypes.System;
using QUARORIO.Selection;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// The main window's output tab: the printer page (printer list, calibrations, maintenance)
    /// with its toolbar.
    /// </summary>
    public class OutputPage : GUIWorking
    {
        private readonly ICPSystem _cpSystem;
        private OutputPrinterPage mPrinterPage;

        /// <summary>Raised when the output tab is shown again.</summary>
        public event EventHandler TabChanged;

        public OutputPage(ICPSystem cpSystem)
            : base()
        {
            _cpSystem = cpSystem;

            mPrinterPage = new OutputPrinterPage(_cpSystem);
            mPrinterPage.Dock = DockStyle.Fill;
            Controls.Add(mPrinterPage);
            mPrinterPage.Init(_cpSystem);
            mPrinterPage.Active = true;

            mToolBar = mPrinterPage.ToolBar;
        }

        /// <summary>
        /// True when a printer of the output tab is selected.
        /// </summary>
        public bool IsPrinterSelected()
        {
            ISelectionQuery<SelectionItem> query = _cpSystem.SystemPools.SelectionPool.Query(SelectableType.OutputPrinter);
            return query.SelectedItems.Any(item => item.Guid != Guid.Empty);
        }

        public bool IsPrintersListInFocus()
        {
            return mPrinterPage.IsPrintersListInFocus();
        }

        public bool IsPrinterMaintenanceInFocus()
        {
            return mPrinterPage.IsMaintPropEditorInFocus();
        }

        /// <summary>
        /// Moves the focus to the printer page, so that the printer actions apply.
        /// </summary>
        public void SelectPrinters()
        {
            mPrinterPage.Focus();
        }

        /// <summary>
        /// Shows the changed settings of the selected printer.
        /// </summary>
        public void RefreshPrinter()
        {
            mPrinterPage.UpdatePrinter();
        }

        public override void Activate()
        {
            TabChanged?.Invoke(this, EventArgs.Empty);
        }

        public override void CleanUp()
        {
            mPrinterPage.Exit();
            base.CleanUp();
        }
    }
}
