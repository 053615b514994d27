/*
 * A settings page that shows the printer's job settings for the job at the controller's data root
 * in a PropertyEditor and writes edits back. FillPropertyGrid builds a PrinterJobSettings object
 * for the job's printer type and loads the paper and the calibration's three XML parts into it. It
 * then hands that object to the editor inside a property page with chosen read-only and added
 * groups. PropertyValueChanged reads the XML parts back into the calibration. The settings object
 * is kept between refreshes and is replaced only when the printer type changes. While the page is
 * active, the Job_Printer and Job_ColorProcessCalibration groups reload it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialog;
using QUARORIO.Localized.Resources;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;

namespace QUARORIO.CP.JobImageDlg
{
    /// <summary>
    /// The job dialog's advanced printer page: the printer's own settings for the job (hardware,
    /// print mode and extra job settings of the job's calibration) in a property editor. With a
    /// calibration set the hardware and print mode settings belong to the set and are shown read
    /// only; a custom calibration lets them change. Every change is written back to the job's
    /// calibration at once.
    /// </summary>
    public class PrinterAdvanced : UserControl, IDialogControlInit<IJobElement>, IControlExtender
    {
        /// <summary>
        /// Group and category names that FillPropertyGrid passes to QUARORIOPropertyPage.
        /// </summary>
        private const string HARDWARE_EX_GROUP_STR = "HardwareEx";
        private const string SETTINGS_GROUP_STR = "Settings";
        private const string PROCESSING_EX_GROUP_STR = "Processing";
        private const string ADVANCED_CATEGORY_STR = "Advanced";
        private const string PRINTER_CATEGORY_STR = "Printer";

        private readonly Guid _controlID = Guid.NewGuid();
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private IDialogController<IJobElement> _dialogController;
        /// <summary>
        /// Cached between refreshes together with the printer type it was built for.
        /// </summary>
        private PrinterJobSettings _printerSettings;
        /// <summary>
        /// Empty until the first fill. Each refresh compares it with the job's current printer
        /// type.
        /// </summary>
        private Guid _printerTypeId = Guid.Empty;
        private readonly PropertyEditor _propertyEditor;

        public PrinterAdvanced()
        {
            _groupIDList.Add(UpdateGroup.Job_Printer);
            _groupIDList.Add(UpdateGroup.Job_ColorProcessCalibration);

            // Configured once; each refresh only replaces its PropertyObject.
            _propertyEditor = new PropertyEditor
            {
                Dock = DockStyle.Fill,
                BackColor = Color.White,
                AlternatingRowBackColor = Color.FromArgb(239, 239, 239),
                CategoryBackColor = Color.FromArgb(181, 203, 224),
                DescriptionBackColor = Color.White,
                FrameBackColor = Color.White,
                Grouped = true,
                GroupRowHeight = 24,
                RowHeight = 24,
                ShowDescription = true,
                ShowFixedDescription = true,
                DontBoldValueText = true,
                FixedDescriptionText = QUARORIO.Localized.Resources.Properties.Resources.PropertyEditor_InformationText,
                PropertyNameFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel),
                PropertyValueFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel),
                QuestionType = PropertyEditorConstants.BoolDisplayType.YesNo,
                TabStop = false
            };

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(_propertyEditor);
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
            get { return false; }
            set { }
        }

        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, EventArgs.Empty);
        }

        #endregion

        #region IDialogControlInit

        public void Init(IDialogController<IJobElement> controller)
        {
            _dialogController = controller;
            RefreshControls(this, EventArgs.Empty);
        }

        public void Activate()
        {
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
            return _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as IJob;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            IJob job = GetJob();
            // Without a job or calibration the editor keeps what it showed.
            if (job == null || job.ColorProcess == null)
            {
                return;
            }

            // Unhooked during the fill so that loading values isn't written back to the
            // calibration. Removing first also keeps a single subscription across refreshes; on
            // the first refresh the removal does nothing.
            _propertyEditor.OnPropertyValueChanged -= PropertyValueChanged;
            FillPropertyGrid(job);
            _propertyEditor.OnPropertyValueChanged += PropertyValueChanged;
        }

        /// <summary>
        /// Builds the job's printer settings from its calibration and shows them; the settings
        /// object is made anew when the job's printer type changes.
        /// </summary>
        private void FillPropertyGrid(IJob job)
        {
            var pools = (IPrinterPaperPools)_dialogController.CPSystem.SystemPools;
            Guid printerTypeId = pools.PrinterPool.GetPrinterTypeID(job.Printer);
            // Rebuilt when nothing is cached or the type differs. For example, moving the job to a
            // printer of another type drops the old settings object.
            if (_printerSettings == null || _printerTypeId != printerTypeId)
            {
                // When creation returns null, the type is still recorded. The next refresh finds
                // _printerSettings null and tries again.
                _printerSettings = pools.PrinterTypePool.CreatePrinterJobSettingsFromType(printerTypeId);
                _printerTypeId = printerTypeId;
            }

            if (_printerSettings == null)
            {
                // The page stays disabled until a refresh with settings reaches the Enabled
                // assignment below.
                Enabled = false;
                return;
            }

            // The paper size is always copied from the job. The orientation is copied only when
            // the job has paper settings; otherwise the cached object keeps its earlier
            // orientation.
            _printerSettings.Media.PaperSize = job.PaperSizeID;
            if (job.PaperSettings != null)
            {
                _printerSettings.Media.PaperOrientation = job.PaperSettings.PaperOrientation;
            }
            // Loads the calibration's paper type and its hardware, settings and advanced XML into
            // the settings object.
            _printerSettings.SetXml(job.ColorProcess.PaperTypeID, job.ColorProcess.Hardware, job.ColorProcess.Settings, job.ColorProcess.PrinterAdvanced);

            // The Processing group is always read-only.
            List<string> readOnlyGroups = new List<string> { PROCESSING_EX_GROUP_STR };
            List<string> addGroups = new List<string>();
            // A custom calibration puts the hardware and settings groups into the added list;
            // otherwise both join the read-only list.
            if (job.ColorProcess.IsCustom)
            {
                addGroups.Add(HARDWARE_EX_GROUP_STR);
                addGroups.Add(SETTINGS_GROUP_STR);
            }
            else
            {
                readOnlyGroups.Add(HARDWARE_EX_GROUP_STR);
                readOnlyGroups.Add(SETTINGS_GROUP_STR);
            }

            QUARORIOPropertyPage page = new QUARORIOPropertyPage(new object[] { _printerSettings },
                ResourceTypes.GetPrinterPropertiesRessourceType(),
                new[] { ADVANCED_CATEGORY_STR, PRINTER_CATEGORY_STR },
                false, readOnlyGroups.ToArray(), addGroups.ToArray());

            _propertyEditor.PropertyObject = page;
            // A calibration without a paper type still fills the editor, but the page is disabled.
            Enabled = job.ColorProcess.PaperTypeID != Guid.Empty;
        }

        private void PropertyValueChanged(object sender, EventArgs e)
        {
            IJob job = GetJob();
            // Before the first successful fill there is no settings object, so edits are ignored.
            if (job == null || job.ColorProcess == null || _printerSettings == null)
            {
                return;
            }

            // Any single change rewrites all three XML parts from the settings object, including
            // the parts of the read-only groups.
            job.ColorProcess.Hardware = _printerSettings.GetHardwareXml();
            job.ColorProcess.Settings = _printerSettings.GetSettingsXml();
            job.ColorProcess.PrinterAdvanced = _printerSettings.GetExtraXml();
        }
    }
}
