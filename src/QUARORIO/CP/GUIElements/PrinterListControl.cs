/*
 * Keeps a list of printers in step with the printer pool and hands selection and status changes to
 * the page that owns it. Init stores the system and the page support, subscribes to selection and
 * printer updates, and builds the list once. Updates may arrive on any thread and are moved to the
 * UI thread first. A changed printer set rebuilds the whole list, while a changed status only
 * repaints the affected rows. _printerStates holds the last status seen for each printer, and it
 * is how the code tells these two cases apart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes.States;
using QUARORIO.Controls;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;
using Locals = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// The printer list of the workflow strip and label pages: one item per printer, made by the
    /// page (IPrinterListSupport), with an info text above it. Selecting a printer refreshes the
    /// page for it; a printer whose queue status changes is reported through PrinterStateChanged.
    /// </summary>
    public class PrinterListControl : UserControl
    {
        /// <summary>
        /// A list item together with the data the page keeps for that printer.
        /// </summary>
        public class PrinterItemHelper<T>
        {
            /// <summary>
            /// Pairs a list row with page-defined data of any type T; the row is fixed once built,
            /// and the data can be replaced.
            /// </summary>
            public PrinterItemHelper(QuarorioListViewPrinterItem item, T helperItem)
            {
                Item = item;
                HelperItem = helperItem;
            }

            public QuarorioListViewPrinterItem Item { get; private set; }

            public T HelperItem { get; set; }
        }

        /// <summary>
        /// Receives the printer's ID and its new status, only when the status of a printer already
        /// in the list changes, never for a rebuild.
        /// </summary>
        public delegate void PrinterStateChangedHandler(Guid printerID, QueueStatus newStatus);

        /// <summary>Raised when the queue status of a listed printer changes.</summary>
        public event PrinterStateChangedHandler PrinterStateChanged;

        /// <summary>Raised before the list is built again; the page drops its items then.</summary>
        public event EventHandler ClearPrinterList;

        private Label mInfoLabel;
        private QuarorioListView mPrinterListView;

        private ICPSystem _cpSystem;
        private IPrinterListSupport _support;
        private OutputActionHandler _actionHandler;
        /// <summary>
        /// Last seen status per printer ID; it is refilled on every rebuild and compared with the
        /// pool on every update.
        /// </summary>
        private readonly Dictionary<Guid, QueueStatus> _printerStates = new Dictionary<Guid, QueueStatus>();

        public PrinterListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The output actions whose menu state follows the selected printer.
        /// </summary>
        public OutputActionHandler ActionHandler
        {
            get { return _actionHandler; }
            set { _actionHandler = value; }
        }

        public string InfoText
        {
            get { return mInfoLabel.Text; }
            set
            {
                mInfoLabel.Text = value;
                mInfoLabel.Visible = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Must run before the control is used: it is the only place that sets _cpSystem and
        /// _support, which the reload and the update handlers read.
        /// </summary>
        public void Init(ICPSystem cpSystem, IPrinterListSupport support)
        {
            _cpSystem = cpSystem;
            _support = support;

            mPrinterListView.OnSelectionChanged += PrinterListViewSelectionChanged;
            _cpSystem.UpdatesCollector.UpdatesPrinterEvent += OnPrinterChanged;
            _cpSystem.UpdatesCollector.UpdatesPrintStatusEvent += OnPrinterChanged;

            ReloadPrinterList();
        }

        /// <summary>
        /// Builds the list again from the printer pool, keeping the selected printer selected.
        /// </summary>
        private void ReloadPrinterList()
        {
            // The selection is read before the items are cleared, because clearing drops it; the
            // ID is used to select the same printer again afterwards.
            Guid selectedPrinter = GetSelectedPrinterId();

            // Raised before the rows go, so the page can drop its own per-printer data while the
            // old items still exist.
            ClearPrinterList?.Invoke(this, EventArgs.Empty);
            mPrinterListView.ClearItems();
            _printerStates.Clear();

            PrinterBase[] printers = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();
            // With no printer array the list stays empty, and RefreshControls is not called for
            // this reload.
            if (printers == null)
            {
                return;
            }

            QuarorioListViewPrinterItem selectedItem = null;
            foreach (PrinterBase printer in printers)
            {
                // The page builds each row itself, so rows can carry page-specific buttons; the
                // Tag holds the printer ID so rows can be found and read back later.
                QuarorioListViewPrinterItem item = _support.CreatePrinterListItem(printer.PrinterID);
                item.Tag = printer.PrinterID;
                item.PrinterName = printer.PrinterName;
                SetStatus(item, printer.PrinterStatus);
                _printerStates[printer.PrinterID] = printer.PrinterStatus;
                mPrinterListView.AddItem(item);

                // Guid.Empty stands for "no selection", so when nothing was selected no real
                // printer matches here.
                if (printer.PrinterID == selectedPrinter)
                {
                    selectedItem = item;
                }
            }

            if (selectedItem != null)
            {
                mPrinterListView.SetSelectedItem(selectedItem);
            }
            // Example: printer A was selected but is no longer in the pool, so selectedItem stays
            // null and the page is refreshed with Guid.Empty.
            _support.RefreshControls(selectedItem != null ? selectedPrinter : Guid.Empty);
        }

        private Guid GetSelectedPrinterId()
        {
            QuarorioListViewItem selected = mPrinterListView.GetSelectedItem();
            // A missing selection, or a Tag that is not a Guid, both map to Guid.Empty.
            return selected != null && selected.Tag is Guid ? (Guid)selected.Tag : Guid.Empty;
        }

        private static void SetStatus(QuarorioListViewPrinterItem item, QueueStatus status)
        {
            // Maps a queue status to the row's two marks. Paused, Lock, Held and Inactive share
            // the hold mark. Any other status, Error included, shows the ready mark; Error also
            // shows the error mark, so an erroring printer shows as ready plus in error.
            switch (status)
            {
                case QueueStatus.Deleted:
                    item.DisplayStatusIcon = QuarorioListViewPrinterItem.StatusIcon.Deleted;
                    break;
                case QueueStatus.Paused:
                case QueueStatus.Lock:
                case QueueStatus.Held:
                case QueueStatus.Inactive:
                    item.DisplayStatusIcon = QuarorioListViewPrinterItem.StatusIcon.OnHold;
                    break;
                default:
                    item.DisplayStatusIcon = QuarorioListViewPrinterItem.StatusIcon.Ready;
                    break;
            }
            item.DisplayErrorIcon = status == QueueStatus.Error
                ? QuarorioListViewPrinterItem.ErrorIcon.InError
                : QuarorioListViewPrinterItem.ErrorIcon.None;
        }

        private void PrinterListViewSelectionChanged(object sender, EventArgs e)
        {
            // The page is told about the new selection first; then the output actions refresh
            // their enabled state for it.
            _support.RefreshControls(GetSelectedPrinterId());
            _actionHandler?.UpdateUI();
        }

        /// <summary>
        /// Printer updates come from other threads. A changed printer set rebuilds the list; else
        /// each changed queue status is shown and reported.
        /// </summary>
        private void OnPrinterChanged(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // BeginInvoke needs a window handle, so updates that come before the handle exists or
            // after disposal are dropped.
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            if (InvokeRequired)
            {
                // Posts the same call to the UI thread without waiting; the re-entered call passes
                // the checks above again.
                BeginInvoke(new UpdatesDelegate(OnPrinterChanged), updateIDs, fullRefresh);
                return;
            }

            PrinterBase[] printers = _cpSystem.SystemPools.PrinterPool.GetAllPrinters() ?? new PrinterBase[0];
            // The list is rebuilt when the printer set differs. Example: the list holds A and B,
            // the pool holds A and C; the counts match, but C has no entry, so the list is
            // rebuilt. Only a pool with exactly the same IDs reaches the loop below.
            if (fullRefresh || printers.Length != _printerStates.Count
                || Array.Exists(printers, p => !_printerStates.ContainsKey(p.PrinterID)))
            {
                ReloadPrinterList();
                return;
            }

            foreach (PrinterBase printer in printers)
            {
                // Because the set check above passed, every pool ID has an entry here, so the
                // indexer cannot throw.
                if (_printerStates[printer.PrinterID] == printer.PrinterStatus)
                {
                    continue;
                }
                _printerStates[printer.PrinterID] = printer.PrinterStatus;
                // Rows are found by the printer ID in their Tag; rows built as other item types
                // are skipped.
                foreach (QuarorioListViewItem listItem in mPrinterListView.GetItems())
                {
                    if (listItem is QuarorioListViewPrinterItem item && listItem.Tag is Guid id && id == printer.PrinterID)
                    {
                        SetStatus(item, printer.PrinterStatus);
                    }
                }
                // Raised once for each printer whose status changed, after its row has been
                // repainted.
                PrinterStateChanged?.Invoke(printer.PrinterID, printer.PrinterStatus);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the update subscriptions so the collector stops calling into a disposed
            // control; the null checks cover a control whose Init never ran.
            if (disposing && _cpSystem != null && _cpSystem.UpdatesCollector != null)
            {
                _cpSystem.UpdatesCollector.UpdatesPrinterEvent -= OnPrinterChanged;
                _cpSystem.UpdatesCollector.UpdatesPrintStatusEvent -= OnPrinterChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label is added after the list view, so it is docked first and takes the top 22
        /// pixels, and the list view fills what is left.
        /// </summary>
        private void InitializeComponent()
        {
            this.mInfoLabel = new Label();
            this.mPrinterListView = new QuarorioListView();
            this.SuspendLayout();
            // 
            // mInfoLabel
            // 
            this.mInfoLabel.AutoSize = false;
            this.mInfoLabel.Dock = DockStyle.Top;
            this.mInfoLabel.Height = 22;
            this.mInfoLabel.Name = "mInfoLabel";
            this.mInfoLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.mInfoLabel.Visible = false;
            // 
            // mPrinterListView
            // 
            this.mPrinterListView.Dock = DockStyle.Fill;
            this.mPrinterListView.Name = "mPrinterListView";
            this.mPrinterListView.AddColumn(Locals.AvailablePrinters);
            // 
            // PrinterListControl
            // 
            this.Controls.Add(this.mPrinterListView);
            this.Controls.Add(this.mInfoLabel);
            this.Name = "PrinterListControl";
            this.Size = new Size(300, 300);
            this.ResumeLayout(false);
        }
    }
}
