using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs.Media;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.SystemSettings
{
    /// <summary>
    /// Creates or edits a paper type: the paper page (PaperPropertiesCtrl) with OK and Cancel.
    /// OK stores the paper: the paper type itself if it is new, media sizes defined (or removed) on
    /// the page, the sizes checked for the paper and the printer types it is assigned to, then
    /// refreshes the paper pool. A paper without a usable name is not stored.
    /// </summary>
    public class PaperPropertiesDialog : Form
    {
        private readonly IPaperProperties _controller;
        private PaperPropertiesCtrl _paperPropertiesCtrl;
        private Button _okButton;
        private Button _cancelButton;

        public PaperPropertiesDialog(IPaperProperties controller, Guid paperID, string paperName, int paperPrior, bool duplicate, string title, Guid printerTypeID)
        {
            _controller = controller;
            InitializeComponent();
            Text = title;
            Icon = controller.ProductIcon;
            _paperPropertiesCtrl.Init(controller, paperID, Guid.Empty, paperName, paperPrior, duplicate, controller.DialogAccessLvl, false,
                new List<Guid>(), new List<Guid>(), new List<Guid>(), new List<Guid>(), printerTypeID, printerTypeID != Guid.Empty);
        }

        /// <summary>
        /// Set when the printer's advanced paper settings are edited right after this dialog.
        /// </summary>
        public bool ShowAdvancedProp { get; set; }

        private void OkButton_Click(object sender, EventArgs e)
        {
            string error = Save();
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(this, error, _controller.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Set only once stored: Mono closes a modal form as soon as its result is set.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Returns null when everything was stored, else the reason.
        /// </summary>
        private string Save()
        {
            IPaperPool paperPool = _controller.Pools.PaperPool;
            Guid paperID = _paperPropertiesCtrl.PaperID;
            string name = _paperPropertiesCtrl.PaperName.Text.Trim();

            PaperTypeClass sameName = paperPool.GetPaperType(name);
            if (string.IsNullOrEmpty(name) || (sameName != null && sameName.ID != paperID))
            {
                return string.Format("{0}: \"{1}\"", QUARORIO.Localized.Resources.Properties.Resources.Name, name);
            }

            // A new paper (a duplicate too) gets every checked size and printer type; an edited one
            // keeps its rows and takes the new name.
            PaperTypeClass stored = paperPool.GetPaperType(paperID);
            bool isNew = stored == null;

            // Sizes: those removed on the page first leave the paper, then the size table; then those
            // defined on the page go to the size table, the checked sizes are assigned to the paper
            // and the unchecked ones that were assigned are removed.
            Dictionary<Guid, PaperSizeSettings> newSizes = new Dictionary<Guid, PaperSizeSettings>();
            List<Guid> removedSizes = new List<Guid>(_paperPropertiesCtrl.BeginStateSize.Keys);
            List<Guid> sizesToAdd = new List<Guid>();
            List<Guid> sizesToRemove = new List<Guid>();
            foreach (ListViewItem item in _paperPropertiesCtrl.ListSizes.Items)
            {
                PaperSizeSettings size = item.Tag as PaperSizeSettings;
                if (size == null)
                    continue;
                if (paperPool.GetDbPaperSizeById(size.ID) == null)
                    newSizes[size.ID] = size;
                removedSizes.Remove(size.ID);

                bool wasAssigned;
                _paperPropertiesCtrl.BeginStateSize.TryGetValue(size.ID, out wasAssigned);
                wasAssigned &= !isNew;
                if (item.Checked && !wasAssigned)
                    sizesToAdd.Add(size.ID);
                else if (!item.Checked && wasAssigned)
                    sizesToRemove.Add(size.ID);
            }
            // The removal the database may refuse runs before anything else is stored.
            string dbError = removedSizes.Count > 0 ? paperPool.UpdatePaperSizesAssignment(paperID, removedSizes, new List<Guid>()) : null;
            if (string.IsNullOrEmpty(dbError) && removedSizes.Count > 0)
            {
                dbError = paperPool.UpdatePaperSizes(removedSizes, new Dictionary<Guid, PaperSizeSettings>());
                // A refused removal gives the paper back the sizes it had and the page its rows.
                if (!string.IsNullOrEmpty(dbError))
                {
                    paperPool.UpdatePaperSizesAssignment(paperID, null, removedSizes.FindAll(size => !isNew && _paperPropertiesCtrl.BeginStateSize[size]));
                    foreach (Guid size in removedSizes)
                    {
                        PaperSizeSettings back = paperPool.GetDbPaperSizeById(size);
                        _paperPropertiesCtrl.ListSizes.Items.Add(new ListViewItem(back.Name) { Tag = back, Checked = _paperPropertiesCtrl.BeginStateSize[size] });
                    }
                }
            }
            if (string.IsNullOrEmpty(dbError) && newSizes.Count > 0)
                dbError = paperPool.UpdatePaperSizes(new List<Guid>(), newSizes);
            if (string.IsNullOrEmpty(dbError))
                dbError = paperPool.UpdatePaperSizesAssignment(paperID, sizesToRemove, sizesToAdd);
            if (!string.IsNullOrEmpty(dbError))
            {
                QUARORIO.Db.Error error = new QUARORIO.Db.Error();
                error.SetXml(dbError);
                return error.ErrorMessage;
            }

            if (isNew && !paperPool.AddPaper(name, paperID, _paperPropertiesCtrl.CreatorId))
            {
                return string.Format("{0}: \"{1}\"", QUARORIO.Localized.Resources.Properties.Resources.Name, name);
            }
            if (!isNew && stored.Name != name)
            {
                // As the pool reads it now, so the sizes just taken off are not stored again with it.
                stored = paperPool.GetPaperType(paperID);
                stored.OrgPaperName = name;
                if (!paperPool.UpdatePapers(new List<PaperTypeClass> { stored }))
                    return string.Format("{0}: \"{1}\"", QUARORIO.Localized.Resources.Properties.Resources.Name, name);
            }

            // Printer types: assignments follow the checked printer types, against the ones stored for the paper.
            List<Guid> selectedPrinterTypes = _paperPropertiesCtrl.GetAllSelectedPrinters().ConvertAll(p => p.id);
            List<PrinterTypePaperAssignment> assignmentsToAdd = new List<PrinterTypePaperAssignment>();
            List<PrinterTypePaperAssignment> assignmentsToRemove = new List<PrinterTypePaperAssignment>();
            foreach (Guid printerType in selectedPrinterTypes)
            {
                if (_controller.Pools.PrinterPaperPool.GetAdvancedPaperSettings(paperID, printerType) == null)
                    assignmentsToAdd.Add(new PrinterTypePaperAssignment(printerType, paperID, null));
            }
            foreach (Guid printerType in _paperPropertiesCtrl.BeginStatePrinter.Keys)
            {
                PrinterTypePaper assignment = _controller.Pools.PrinterPaperPool.GetAdvancedPaperSettings(paperID, printerType);
                if (assignment != null && !selectedPrinterTypes.Contains(printerType))
                    assignmentsToRemove.Add(assignment);
            }
            if (assignmentsToAdd.Count > 0 || assignmentsToRemove.Count > 0)
            {
                _controller.Pools.PrinterPaperPool.AssignPrinterTypesToPaperWithAdvSettingsAndUpdatePrinterPaperPool(assignmentsToAdd, assignmentsToRemove);
            }

            paperPool.UpdatePaperPool(new Guid[] { paperID });
            return null;
        }

        private void InitializeComponent()
        {
            _paperPropertiesCtrl = new PaperPropertiesCtrl();
            _okButton = new Button();
            _cancelButton = new Button();
            SuspendLayout();

            _paperPropertiesCtrl.Location = new System.Drawing.Point(0, 0);
            _paperPropertiesCtrl.Size = new System.Drawing.Size(560, 420);
            _paperPropertiesCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _paperPropertiesCtrl.Name = "_paperPropertiesCtrl";

            _okButton.Text = "OK";
            _okButton.Location = new System.Drawing.Point(392, 430);
            _okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _okButton.Click += OkButton_Click;
            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(473, 430);
            _cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(560, 465);
            Controls.Add(_paperPropertiesCtrl);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "PaperPropertiesDialog";
            ResumeLayout(false);
        }
    }
}
