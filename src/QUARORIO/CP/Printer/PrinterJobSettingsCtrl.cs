/*
 * Shows the controller's job default property page in an editor and reloads it after every edit.
 * The constructor only styles the editor. Init must follow, because it stores the controller,
 * registers the reset command and its enabled-state callback with the menu controller under one
 * command ID, and loads the page. The reset command is enabled only in admin mode and reloads the
 * page after resetting.
 */
using System;
using System.Windows.Forms;

using BasicTools.Help;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.Dialogs;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using PropertyValueChangedEventArgs = QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs;

namespace QUARORIO.CP.Printer
{
    [QUARORIOContextHelp("46")]
    public partial class PrinterJobSettingsCtrl : QuarorioPersistentUserControl
    {
        /// <summary>
        /// Command ID shared by the execute and update-UI registrations, so both refer to the same
        /// menu command.
        /// </summary>
        private const string PRINTER_PROPERTIES_JOB_DEFAULTS_RESET = "PrinterPropertiesDialog.JobDefaults.Reset";

        private IPrinterDialogController _controller;

        /// <summary>
        /// 0 when no page is loaded. PropertyObject is cast to QUARORIOPropertyPage and must be
        /// one.
        /// </summary>
        public int TotalItems
        {
            get
            {
                if (mConfigPropertyEditor.PropertyObject != null)
                {
                    return ((QUARORIOPropertyPage)mConfigPropertyEditor.PropertyObject).GetProperties().Count;
                }
                return 0;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Settings", NodeName = "DescriptionSplitterPosition")]
        public int DescriptionSplitterPosition
        {
            get
            {
                return mConfigPropertyEditor.DescriptionSplitterPosition;
            }
            set
            {
                mConfigPropertyEditor.DescriptionSplitterPosition = value;
            }
        }

        /// <summary>
        /// No controller is set yet, so UpdateUI must not run before Init. The colors and 10 px
        /// fonts override the designer values.
        /// </summary>
        public PrinterJobSettingsCtrl()
        {
            InitializeComponent();            
            mConfigPropertyEditor.AlternatingRowBackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Gunmetal);
            mConfigPropertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CarbonGrey);
            mConfigPropertyEditor.FilterNumberTypes = true;
            mBluePanel.FrameColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CarbonGrey);
            mConfigPropertyEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Gunmetal);
            mConfigPropertyEditor.PropertyNameFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            mConfigPropertyEditor.PropertyValueFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            mConfigPropertyEditor.FixedDescriptionText = Resources.PropertyEditor_DescriptionText;
            // Starts the splitter at the editor's full height; setting DescriptionSplitterPosition
            // can replace this value.
            mConfigPropertyEditor.DescriptionSplitterPosition = mConfigPropertyEditor.Size.Height;
        }

        #region Methods

        public void Init(IPrinterDialogController controller)
        {
            _controller = controller;           
            RegisterForExecuteCommand();
            RegisterForUpdateUI();
            UpdateUI();
        }

        private void RegisterForExecuteCommand()
        {
            _controller.MenuController.RegisterForExecuteCommand(PRINTER_PROPERTIES_JOB_DEFAULTS_RESET, Reset_Click);
        }

        private void RegisterForUpdateUI()
        {
            _controller.MenuController.RegisterForUpdateUI(PRINTER_PROPERTIES_JOB_DEFAULTS_RESET, ResetUpdate);
        }

        private void ResetUpdate(UpdateUIStruct uiStruct)
        {
            // Called by the menu controller to decide whether the reset command is enabled.
            uiStruct.Enabled = _controller.IsAdminMode;
        }

        /// <summary>
        /// Leaves the current page in place when there is no printer or the controller returns no
        /// job defaults. Otherwise it loads the page with the handler detached, so the load is not
        /// taken as an edit.
        /// </summary>
        public void UpdateUI()
        {
            if (_controller.Printer == null)
            {
                return;
            }
            var jobDefaults = _controller.GetJobDefaultPropertyPage();
            if(jobDefaults == null)
            {
                return;
            }
            mConfigPropertyEditor.OnPropertyValueChangedDescriptive -= ConfigPropertyEditorOnPropertyValueChanged;
            mConfigPropertyEditor.PropertyObject = jobDefaults;
            mConfigPropertyEditor.OnPropertyValueChangedDescriptive += ConfigPropertyEditorOnPropertyValueChanged;
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Reloads the page from the controller after each edit.
        /// </summary>
        private void ConfigPropertyEditorOnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// The reset goes through the controller; the editor is then reloaded so it shows the reset
        /// values.
        /// </summary>
        private void Reset_Click(object sender, EventArgs e)
        {
            _controller.ResetJobSettings();
            UpdateUI();
        }

        /// <summary>
        /// F1 shows context help and is reported as handled; other keys go to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
    }
}
