/*
 * Shows and edits the printer, media, paper size and calibration set of the job that is the
 * dialog's data root, writing each user choice straight to the job and then reloading every list
 * from the job. Init fills the printer list once and RefreshControls rebuilds the other lists,
 * each filtered by the job's printer type (and, for paper sizes, the job's paper type). A
 * PrinterSettingsWFController built for the job's printer supplies the calibration list and is
 * replaced only when that printer changes. The _refreshing flag keeps ControlValueChanged from
 * writing while the lists are being filled. UpdateData reloads the page whenever one of the
 * registered update groups is raised.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Workflow;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Dialog;
using QUARORIO.Tools.InvokeCheck;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.JobImageDlg
{
    /// <summary>
    /// The job dialog's printer page: the printer the job prints on, the media and paper size,
    /// and the calibration set of the printer type and media the job uses (or a custom
    /// calibration). Changes go to the job at once; an update reloads the page.
    /// </summary>
    public class PrinterSettings : UserControl, IDialogControlInit<IJobElement>, IControlExtender
    {
        private readonly Guid _controlID = Guid.NewGuid();
        /// <summary>
        /// Update groups this page is registered for: the job's printer, paper size and color
        /// process calibration.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private IDialogController<IJobElement> _dialogController;
        private PrinterSettingsWFController _controller;
        /// <summary>
        /// Printer the current _controller and calibration list were built for; BindCalibrationSets
        /// compares it with the job's printer to decide whether to rebuild them.
        /// </summary>
        private Guid _controllerPrinterId = Guid.Empty;
        /// <summary>
        /// True only while RefreshControls writes the controls; ControlValueChanged returns at once
        /// while it is set.
        /// </summary>
        private bool _refreshing;

        private readonly TableLayoutPanel _table;
        private readonly ComboBox _printer;
        private readonly ComboBox _media;
        private readonly ComboBox _paperSize;
        private readonly ComboBox _calibrationSet;

        public PrinterSettings()
        {
            _groupIDList.Add(UpdateGroup.Job_Printer);
            _groupIDList.Add(UpdateGroup.Job_PaperSize);
            _groupIDList.Add(UpdateGroup.Job_ColorProcessCalibration);

            // Two columns: a fixed 160 pixel caption column and a value column that takes the rest
            // of the width.
            _table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

            _printer = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill, DisplayMember = "PrinterName" };
            _media = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill, DisplayMember = "Name" };
            _paperSize = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill, DisplayMember = "Name" };
            _calibrationSet = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };

            AddRow(Resources.Printer, _printer);
            AddRow(Resources.Paper, _media);
            AddRow(Resources.Paper, _paperSize);
            AddRow(Resources.CaliSet, _calibrationSet);

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Controls.Add(_table);

            // SelectionChangeCommitted is raised for a choice the user makes in the list, not for
            // SelectedItem being set in code, so RefreshControls's selections do not come back
            // here as edits.
            _printer.SelectionChangeCommitted += ControlValueChanged;
            _media.SelectionChangeCommitted += ControlValueChanged;
            _paperSize.SelectionChangeCommitted += ControlValueChanged;
            _calibrationSet.SelectionChangeCommitted += ControlValueChanged;
        }

        private void AddRow(string caption, Control control)
        {
            // The new row's index is the current RowCount (0 for the first call), and RowCount is
            // raised afterwards so the next call takes the following row.
            _table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, _table.RowCount);
            _table.Controls.Add(control, 1, _table.RowCount);
            _table.RowCount++;
        }

        #region IControlExtender

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { _groupIDList = value; }
        }

        public bool UICheckerEnable
        {
            // Always false; the setter ignores the value.
            get { return false; }
            set { }
        }

        public void UpdateData(List<Guid> filter)
        {
            // The filter is not used; any update reloads the whole page from the job.
            RefreshControls(this, EventArgs.Empty);
        }

        #endregion

        #region IDialogControlInit

        public void Init(IDialogController<IJobElement> controller)
        {
            _dialogController = controller;

            // The printer list is filled only here; RefreshControls only selects in it, so Init
            // must run before the first refresh.
            _printer.Items.Clear();
            foreach (PrinterBase printer in controller.CPSystem.SystemPools.PrinterPool.GetAllPrinters())
            {
                _printer.Items.Add(printer);
            }

            RefreshControls(this, EventArgs.Empty);
        }

        public void Activate()
        {
            // Both calls check for a missing controller or updater, so they do nothing before
            // Init.
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogIn(this);
            }
        }

        public void DeActivate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogOut(this);
            }
        }

        #endregion

        private IJob GetJob()
        {
            // Null before Init or when the data root is not a job; callers then leave the page
            // unchanged.
            return _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as IJob;
        }

        /// <summary>
        /// The calibration set list belongs to one printer; it is built anew when the job's
        /// printer changes.
        /// </summary>
        private void BindCalibrationSets(IJob job)
        {
            // Same printer as last time: the existing controller and list binding are kept.
            if (_controller != null && _controllerPrinterId == job.Printer)
            {
                return;
            }

            if (_controller != null)
            {
                // The old controller belongs to the previous printer and is disposed before it is
                // replaced.
                _controller.Dispose();
            }
            _controller = new PrinterSettingsWFController();
            _controller.Init(_dialogController.CPSystem, job.Printer, true, job.ColorProcess.PaperTypeID);
            _controllerPrinterId = job.Printer;

            // DataSource is set before DisplayMember and ValueMember, both taken from the
            // controller, so SelectedValue later returns the binding ID Guid of a calibration set.
            _calibrationSet.DataSource = _controller.CaliContainers;
            _calibrationSet.DisplayMember = _controller.CaliContainerDisplayMember;
            _calibrationSet.ValueMember = _controller.CaliContainerValueMember;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            // On a non-UI thread the refresh is queued to the control's thread and this call
            // returns; otherwise (false or null) it runs right away.
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            IJob job = GetJob();
            if (job == null || job.ColorProcess == null)
            {
                return;
            }

            _refreshing = true;
            try
            {
                // If the job's printer is not in the list, the previous selection stays.
                foreach (PrinterBase printer in _printer.Items)
                {
                    if (printer.PrinterID == job.Printer)
                    {
                        _printer.SelectedItem = printer;
                    }
                }

                // The printer type of the job's printer filters both the media and the paper size
                // lists below.
                Guid printerTypeId = _dialogController.CPSystem.SystemPools.PrinterPool.GetPrinterTypeID(job.Printer);
                _media.Items.Clear();
                foreach (PaperTypeClass media in _dialogController.CPSystem.SystemPools.PaperPool.GetActivatedPaperTypesArrayFilteredByPrinterType(printerTypeId))
                {
                    _media.Items.Add(media);
                    if (media.ID == job.ColorProcess.PaperTypeID)
                    {
                        _media.SelectedItem = media;
                    }
                }

                _paperSize.Items.Clear();
                // Paper sizes depend on the job's current paper type, so a media change shows its
                // new sizes only after this refresh.
                foreach (PaperSizeSettings paperSize in _dialogController.CPSystem.SystemPools.PaperPool.GetPaperSizesArrayFilteredByPrinterTypeAndPaperType(printerTypeId, job.ColorProcess.PaperTypeID))
                {
                    _paperSize.Items.Add(paperSize);
                    if (paperSize.ID == job.PaperSizeID)
                    {
                        _paperSize.SelectedItem = paperSize;
                    }
                }

                // Must run before SetProperties, which needs the controller built for the job's
                // printer.
                BindCalibrationSets(job);
                _controller.SetProperties(true, job.ColorProcess.PaperTypeID, Guid.Empty);
                // Guid.Empty stands for the custom calibration in the list; ControlValueChanged
                // reads it back the same way.
                Guid selected = job.ColorProcess.IsCustom ? Guid.Empty : job.ColorProcess.CaliContainerBindingID;
                _controller.SelectedCaliContainer = selected;
                _calibrationSet.SelectedValue = selected;
            }
            finally
            {
                // Cleared in finally so an exception during the refresh cannot leave edits blocked
                // for good.
                _refreshing = false;
            }
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            IJob job = GetJob();
            // Writes are skipped while the page is refreshing and when there is no job or color
            // process.
            if (_refreshing || job == null || job.ColorProcess == null)
            {
                return;
            }

            var pools = _dialogController.CPSystem.SystemPools;
            if (sender == _printer && _printer.SelectedItem != null)
            {
                Guid printerId = ((PrinterBase)_printer.SelectedItem).PrinterID;
                // Choosing the printer that is already set changes nothing, so the job's
                // calibration is not reset.
                if (job.Printer != printerId)
                {
                    job.Printer = printerId;
                    // The new printer takes its default calibration set for the job's media.
                    job.ColorProcess.SetDefaultCalibrationSystemNotDeactivated(pools.PrinterPool, pools.CaliContainers, job.ColorProcess.PaperTypeID, printerId);
                }
            }
            else if (sender == _media && _media.SelectedItem != null)
            {
                Guid mediaId = ((PaperTypeClass)_media.SelectedItem).ID;
                if (job.ColorProcess.PaperTypeID != mediaId)
                {
                    // The chosen media is handed to the color process along with the job's
                    // printer, which sets the default calibration for that pair.
                    job.ColorProcess.SetDefaultCalibrationSystemNotDeactivated(pools.PrinterPool, pools.CaliContainers, mediaId, job.Printer);
                }
            }
            else if (sender == _paperSize && _paperSize.SelectedItem != null)
            {
                // A paper size is written directly and does not touch the calibration.
                job.PaperSizeID = ((PaperSizeSettings)_paperSize.SelectedItem).ID;
            }
            else if (sender == _calibrationSet && _calibrationSet.SelectedValue is Guid)
            {
                // Guid.Empty selects the default custom calibration for the job's printer and
                // paper type; any other ID binds that calibration set.
                Guid bindingId = (Guid)_calibrationSet.SelectedValue;
                _controller.SelectedCaliContainer = bindingId;
                if (bindingId == Guid.Empty)
                {
                    job.ColorProcess.SetDefaultCustomCalibrationSystem(pools, job.Printer, job.ColorProcess.PaperTypeID);
                }
                else
                {
                    job.ColorProcess.SetCalibrationBindingSystem(pools.PrinterPool, pools.CaliContainers, bindingId, job.Printer);
                }
            }

            // Reloads all lists, because a new printer or media changes which media, sizes and
            // calibration sets apply; for a new printer BindCalibrationSets also rebuilds the
            // controller.
            RefreshControls(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // The calibration controller is owned by this page and disposed along with it.
            if (disposing && _controller != null)
            {
                _controller.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
