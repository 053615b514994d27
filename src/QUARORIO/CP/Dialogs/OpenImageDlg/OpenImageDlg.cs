/*
 * Opens images for proofing. It picks files with the base open-file dialog unless dropped files
 * were passed in. The same control is then hosted in a temporary OK/Cancel form, where four combo
 * boxes choose the standard, printer, paper/standard version and calibration set. The combos are
 * bound to binding sources of OpenImageControler and write each choice back to it. In CreateJob
 * mode, OK resolves the choices to an activated standard detail and starts the jobs; the other
 * modes only return OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CP.Asynchronous;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.Dialogs.OpenImageDlg
{
    /// <summary>
    /// Opens images: the files (picked in the open dialog, or dropped) and, on the add-on panel,
    /// the standard, printer, paper/standard version and calibration set they are proofed with.
    /// In CreateJob mode the jobs are created on OK.
    /// </summary>
    public class OpenImageDlg : OpenFileDialogEx
    {
        public enum OpenImageDlgMode
        {
            CreateJob,
            AddImage,
            ImportExport,
            PrinterCali
        }

        private readonly ICPSystem _cpSystem;
        private readonly OpenImageDlgMode _mode;
        /// <summary>
        /// Files passed in from a drop; when this list is non-empty, the file-picking step is
        /// skipped.
        /// </summary>
        private readonly List<FileInfo> _droppedFiles;
        private readonly OpenImageControler _controller;
        private ComboBox _standardCombo;
        private ComboBox _printerCombo;
        private ComboBox _paperCombo;
        private ComboBox _caliContainerCombo;

        /// <summary>
        /// No dropped files and no preselection: the empty GUIDs leave the initial choices to the
        /// controller.
        /// </summary>
        public OpenImageDlg(ICPSystem cpSystem, OpenImageDlgMode mode, GUIControlingElement[] standardElem)
            : this(cpSystem, mode, standardElem, null, Guid.Empty, Guid.Empty)
        {
        }

        public OpenImageDlg(ICPSystem cpSystem, OpenImageDlgMode mode, GUIControlingElement[] standardElem,
            List<FileInfo> droppedFiles, Guid selectedPrinter, Guid selectedStandard)
        {
            _cpSystem = cpSystem;
            _mode = mode;
            _droppedFiles = droppedFiles;
            OpenImgDlgMode = mode;
            StartLocation = SaveFileDialogClasses.Controls.AddonWindowLocation.Bottom;
            // Several files may be picked at once; each becomes its own entry in CreateJobs.
            dlgOpen.Multiselect = true;
            dlgOpen.CheckFileExists = true;

            // A null standard list falls back to the standards of installed printers. The
            // controller must exist before InitializePanel, which binds the combos to its sources.
            _controller = new OpenImageControler(selectedStandard, selectedPrinter, string.Empty, Guid.Empty, mode,
                standardElem ?? GetStandardsOfInstalledPrinters(), cpSystem);
            InitializePanel();
        }

        /// <summary>
        /// Picks the files (unless dropped ones are given), then asks for the proof settings; in
        /// CreateJob mode it creates the jobs.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            List<string> files = new List<string>();
            if (_droppedFiles != null && _droppedFiles.Count > 0)
            {
                _droppedFiles.ForEach(f => files.Add(f.FullName));
            }
            else
            {
                // Any result other than OK from the picker is reported as Cancel.
                if (base.ShowDialog() != DialogResult.OK)
                    return DialogResult.Cancel;
                files.AddRange(dlgOpen.FileNames);
            }

            // This control is moved into a temporary host form to show the settings with OK and
            // Cancel. It is removed again before the host is disposed, because disposing a form
            // also disposes its child controls.
            using (Form host = new Form())
            {
                Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                Button cancel = new Button() { Text = QUARORIO.Localized.Resources.Properties.Resources.Cancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
                // Both buttons dock right; Cancel, added later, takes the rightmost edge and OK
                // sits to its left.
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                Dock = DockStyle.Fill;
                host.Text = Text;
                host.Icon = ProductIcon;
                host.FormBorderStyle = FormBorderStyle.FixedDialog;
                host.StartPosition = FormStartPosition.CenterParent;
                // The host's height is the panel plus the 28-pixel button strip, e.g. 128 + 28 =
                // 156 with the size InitializePanel sets.
                host.ClientSize = new Size(Width, Height + buttons.Height);
                host.Controls.Add(this);
                host.Controls.Add(buttons);
                host.AcceptButton = ok;
                host.CancelButton = cancel;
                DialogResult result = host.ShowDialog();
                host.Controls.Remove(this);
                // Any result but OK ends here, without creating jobs.
                if (result != DialogResult.OK)
                    return result;
            }

            if (_mode == OpenImageDlgMode.CreateJob)
                CreateJobs(files);
            return DialogResult.OK;
        }

        private GUIControlingElement[] GetStandardsOfInstalledPrinters()
        {
            List<GUIControlingElement> elements = new List<GUIControlingElement>();
            foreach (Standard.Standard standard in _cpSystem.SystemPools.StdPool.GetStandardsForInstalledPrinters())
            {
                // The standard's name is used both as the display name and as the description.
                elements.Add(new GUIControlingElement() { id = standard.ID, name = standard.Name, description = standard.Name });
            }
            return elements.ToArray();
        }

        private void InitializePanel()
        {
            SuspendLayout();
            // Rows 0 to 3; AddCombo places each row 30 pixels below the previous one.
            _standardCombo = AddCombo(0, QUARORIO.Localized.Resources.Properties.Resources.Standard, _controller.Standards, OpenImageControler.StandardDisplayMember, OpenImageControler.StandardValueMember);
            _printerCombo = AddCombo(1, QUARORIO.Localized.Resources.Properties.Resources.Printer, _controller.Printers, OpenImageControler.PrinterDisplayMember, OpenImageControler.PrinterValueMember);
            _paperCombo = AddCombo(2, QUARORIO.Localized.Resources.Properties.Resources.Paper, _controller.PaperAndStandardVersions, OpenImageControler.PaperAndStandardVersionDisplayMember, OpenImageControler.PaperAndStandardVersionValueMember);
            _caliContainerCombo = AddCombo(3, QUARORIO.Localized.Resources.Properties.Resources.Calibration, _controller.CaliContainers, OpenImageControler.CaliContainerDisplayMember, OpenImageControler.CaliContainerValueMember);

            // A selection is copied only when its value is a Guid; a non-Guid value such as null
            // leaves the controller's choice unchanged.
            _standardCombo.SelectedValueChanged += (s, e) => { if (_standardCombo.SelectedValue is Guid) _controller.SelectedStandard = (Guid)_standardCombo.SelectedValue; };
            _printerCombo.SelectedValueChanged += (s, e) => { if (_printerCombo.SelectedValue is Guid) _controller.SelectedPrinter = (Guid)_printerCombo.SelectedValue; };
            // The paper/version value is a string name; a non-string selection sets it to null.
            _paperCombo.SelectedValueChanged += (s, e) => { _controller.SelectedPaperAndStandardVersion = _paperCombo.SelectedValue as string; };
            _caliContainerCombo.SelectedValueChanged += (s, e) => { if (_caliContainerCombo.SelectedValue is Guid) _controller.SelectedCaliContainerBinding = (Guid)_caliContainerCombo.SelectedValue; };

            // Four rows of 30 pixels plus an 8-pixel margin: 4 × 30 + 8 = 128.
            Size = new Size(480, 4 * 30 + 8);
            ResumeLayout(false);
        }

        private ComboBox AddCombo(int row, string label, BindingSource source, string displayMember, string valueMember)
        {
            // Each label sits 3 pixels below its combo, e.g. in row 2 the label is at y 71 and the
            // combo at y 68, so the text lines up.
            Controls.Add(new Label() { Text = label, Location = new Point(8, 11 + row * 30), Width = 112 });
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Location = new Point(128, 8 + row * 30);
            combo.Width = 340;
            // The right anchor stretches the combo with the panel when the host docks it with
            // Fill.
            combo.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            combo.DisplayMember = displayMember;
            combo.ValueMember = valueMember;
            // DisplayMember and ValueMember are set before DataSource, so the binding uses them
            // from the start.
            combo.DataSource = source;
            Controls.Add(combo);
            return combo;
        }

        /// <summary>
        /// Creates the jobs of the files with the chosen standard detail, printer and calibration
        /// set, in the background (saved in the database).
        /// </summary>
        private void CreateJobs(List<string> files)
        {
            // This stays empty if no entry matches the chosen paper/version name or no activated
            // detail is found; the jobs then get an empty standard detail ID.
            Guid standardDetailID = Guid.Empty;
            foreach (object item in _controller.PaperAndStandardVersions)
            {
                IComboItem comboItem = item as IComboItem;
                OpenImageControler.PaperAndStandardVersionsTag tag = comboItem != null ? comboItem.Tag as OpenImageControler.PaperAndStandardVersionsTag : null;
                // Entries are matched by name against the selected paper/version; the break below
                // means only the first match is used.
                if (tag == null || comboItem.Name != _controller.SelectedPaperAndStandardVersion)
                    continue;

                Standard.Standard standard = _cpSystem.SystemPools.StdPool.GetStandard(_controller.SelectedStandard);
                global::QUARORIO.CP.Printer.PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(_controller.SelectedPrinter);
                if (standard != null && printer != null)
                {
                    // The activated detail is looked up by printer type, paper type, version and
                    // the calibration containers carried in the tag.
                    Standard.StandardDetail detail = standard.GetActivatedDetail(printer.PrinterTypeID, tag.PaperTypeID, tag.Version, tag.GetCaliContainerIDs());
                    if (detail != null)
                        standardDetailID = detail.ID;
                }
                break;
            }

            // Entries are keyed by path, so a file listed twice yields one entry, which carries
            // only the file name.
            Dictionary<string, IPageSelectionInfo> fileNames = new Dictionary<string, IPageSelectionInfo>();
            foreach (string file in files)
            {
                fileNames[file] = new PageSelectionInfo() { FileName = file };
            }

            NewJobsStarter starter = new NewJobsStarter(_cpSystem, _cpSystem.Interop, fileNames, Guid.Empty, standardDetailID,
                _controller.SelectedPrinter, _controller.SelectedCaliContainerBinding, null, NewJobsStarter.PostAction.SaveInDB,
                _controller.CustomProfile, false);
            starter.RunOnNewConnection();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _controller.Dispose();
            base.Dispose(disposing);
        }
    }
}
