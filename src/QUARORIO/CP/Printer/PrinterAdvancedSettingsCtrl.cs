/*
 * Shows a printer's advanced settings in a grouped property editor framed by a panel, and reports
 * edits to the hosting dialog. Init stores the controller, and FillPropertyGrid then loads the
 * page that controller returns. Each value change raises AdvancedChanged and reloads the page.
 * TotalItems lets the host tell whether the page has any properties, and the description splitter
 * position is persisted through the XML settings attribute.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.Help;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Controller;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Controls;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.Dialogs;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Printer
{
    [QUARORIOContextHelp("47")]
    public class PrinterAdvancedSettingsCtrl : QuarorioPersistentUserControl
    {
        private IPrinterDialogController _controller;

        private IContainer components;
        private QUARORIOTabPage2 mBluePanel;
        private Panel mInnerPanel;
        private PropertyEditor mAdvancedPropertyEditor;
        private Label mSelectPrinterLabel;

        /// <summary>
        /// Number of properties on the loaded page, or 0 before any page has been loaded; the
        /// dialog keeps the Advanced tab disabled while this is 0.
        /// </summary>
        public int TotalItems
        {
            get
            {
                int ret = 0;
                if (mAdvancedPropertyEditor.PropertyObject != null)
                {
                    ret = ((QUARORIOPropertyPage) mAdvancedPropertyEditor.PropertyObject).GetProperties().Count;
                }

                return ret;
            }
        }
        [QUARORIOXmlSerializeProperty(NodePath = "Settings", NodeName="DescriptionSplitterPosition")]
        public int DescriptionSplitterPosition
        {
            get { return mAdvancedPropertyEditor.DescriptionSplitterPosition; }
            set { mAdvancedPropertyEditor.DescriptionSplitterPosition = value; }
        }
        public event EventHandler AdvancedChanged;

        public PrinterAdvancedSettingsCtrl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // These settings replace designer values: number-type filtering is switched on, the
            // 11-pixel fonts become 10-pixel ones, and colors come from the product palette.
            mAdvancedPropertyEditor.AlternatingRowBackColor = ProductPalette.Current.GetColor(ProductColors.LightGray);
            mAdvancedPropertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.LightBlue);
            mAdvancedPropertyEditor.FilterNumberTypes = true;
            mAdvancedPropertyEditor.FixedDescriptionText = Resources.PropertyEditor_DescriptionText;
            mAdvancedPropertyEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.LightGray);
            mAdvancedPropertyEditor.PropertyNameFont = new Font("Verdana", 10, GraphicsUnit.Pixel);
            mAdvancedPropertyEditor.PropertyValueFont = new Font("Verdana", 10, GraphicsUnit.Pixel);

            mBluePanel.FrameColor = ProductPalette.Current.GetColor(ProductColors.LightBlue);
            // Starts the description splitter at the editor's current height; a later assignment
            // to DescriptionSplitterPosition replaces it.
            mAdvancedPropertyEditor.DescriptionSplitterPosition = mAdvancedPropertyEditor.Size.Height;
        }

        /// <summary>
        /// Must be called before FillPropertyGrid, which reads the page from this controller.
        /// </summary>
        public void Init(IPrinterDialogController controller)
        {
            _controller = controller;
        }

        // Logic
        public void FillPropertyGrid()
        {
            try
            {
                // A null page returns early and leaves the page the editor already shows in place.
                QUARORIOPropertyPage info = _controller.GetAdvancedSettingsPropertyPage();
                if (info == null)
                {
                    return;
                }

                // InitializeComponent already subscribes this handler, so removing and re-adding
                // it keeps exactly one subscription across repeated calls. The handler, which
                // calls this method again, is also detached while the new page is assigned.
                mAdvancedPropertyEditor.OnPropertyValueChanged -= AdvancedPropertyEditorOnPropertyValueChanged;
                mAdvancedPropertyEditor.PropertyObject = info;
                mAdvancedPropertyEditor.OnPropertyValueChanged += AdvancedPropertyEditorOnPropertyValueChanged;
            }
            catch (Exception ex)
            {
                // The failure is traced with the type and method name and then rethrown, so
                // callers still see it.
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "FillPropertyGrid", ex.Message));
                throw;
            }
        }
        
        /// <summary>
        /// Listeners run first, then the grid is reloaded from the page the controller now returns.
        /// </summary>
        private void AdvancedPropertyEditorOnPropertyValueChanged(object sender, EventArgs e)
        {
            if(AdvancedChanged != null)
                AdvancedChanged(sender, e);
            FillPropertyGrid();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrinterAdvancedSettingsCtrl));
            this.mBluePanel = new QUARORIOTabPage2();
            this.mInnerPanel = new Panel();
            this.mSelectPrinterLabel = new Label();
            this.mAdvancedPropertyEditor = new PropertyEditor();
            this.mBluePanel.SuspendLayout();
            this.mInnerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mBluePanel
            // 
            resources.ApplyResources(this.mBluePanel, "mBluePanel");
            this.mBluePanel.BackColor = Color.FromArgb(255, 255, 255);
            this.mBluePanel.Controls.Add(this.mInnerPanel);
            this.mBluePanel.FrameColor = Color.FromArgb(181, 203, 224);
            this.mBluePanel.FrameMargin = 5;
            this.mBluePanel.FuncPanel = null;
            this.mBluePanel.Name = "mBluePanel";
            this.mBluePanel.PageMargin = 5;
            // 
            // mInnerPanel
            // 
            resources.ApplyResources(this.mInnerPanel, "mInnerPanel");
            this.mInnerPanel.BackColor = Color.White;
            this.mInnerPanel.Controls.Add(this.mSelectPrinterLabel);
            this.mInnerPanel.Controls.Add(this.mAdvancedPropertyEditor);
            this.mInnerPanel.Name = "mInnerPanel";
            // 
            // mSelectPrinterLabel
            // 
            resources.ApplyResources(this.mSelectPrinterLabel, "mSelectPrinterLabel");
            this.mSelectPrinterLabel.ForeColor = Color.FromArgb(0, 70, 185);
            this.mSelectPrinterLabel.Name = "mSelectPrinterLabel";
            // 
            // mAdvancedPropertyEditor
            // 
            this.mAdvancedPropertyEditor.AlternatingRowBackColor = Color.FromArgb(239, 239, 239);
            resources.ApplyResources(this.mAdvancedPropertyEditor, "mAdvancedPropertyEditor");
            this.mAdvancedPropertyEditor.BackColor = Color.White;
            this.mAdvancedPropertyEditor.BrowseFileFilter = null;
            this.mAdvancedPropertyEditor.BrowseIcon = null;
            this.mAdvancedPropertyEditor.CategoryBackColor = Color.FromArgb(181, 203, 224);
            this.mAdvancedPropertyEditor.CheckBoxOnLeft = false;
            this.mAdvancedPropertyEditor.ComboBoxIcon = null;
            this.mAdvancedPropertyEditor.CPSystem = null;
            this.mAdvancedPropertyEditor.DescriptionBackColor = Color.White;
            this.mAdvancedPropertyEditor.DescriptionPanelMinSize = 80;
            this.mAdvancedPropertyEditor.DontBoldValueText = true;
            this.mAdvancedPropertyEditor.DoubleRowColor = false;
            this.mAdvancedPropertyEditor.EditableLists = false;
            this.mAdvancedPropertyEditor.FileFolderEditable = false;
            this.mAdvancedPropertyEditor.FilterNumberTypes = false;
            this.mAdvancedPropertyEditor.FixedDescriptionText = "Description";
            this.mAdvancedPropertyEditor.FrameBackColor = Color.White;
            this.mAdvancedPropertyEditor.Grouped = true;
            this.mAdvancedPropertyEditor.GroupRowHeight = 24;
            this.mAdvancedPropertyEditor.Name = "mAdvancedPropertyEditor";
            this.mAdvancedPropertyEditor.PropertyDefaultGroupValue = false;
            this.mAdvancedPropertyEditor.PropertyDefaultValue = false;
            this.mAdvancedPropertyEditor.PropertyDescriptionBackColor = Color.FromArgb(239, 239, 239);
            this.mAdvancedPropertyEditor.PropertyDescriptionFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.mAdvancedPropertyEditor.PropertyDescriptionTitleColor = Color.FromArgb(0, 70, 185);
            this.mAdvancedPropertyEditor.PropertyDescriptionTitleFont = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.mAdvancedPropertyEditor.PropertyNameFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.mAdvancedPropertyEditor.PropertyObject = null;
            this.mAdvancedPropertyEditor.PropertyRowsReadOnly = false;
            this.mAdvancedPropertyEditor.PropertyValueFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.mAdvancedPropertyEditor.QuestionType = PropertyEditorConstants.BoolDisplayType.CheckBox;
            this.mAdvancedPropertyEditor.ResetButton = null;
            this.mAdvancedPropertyEditor.RowHeight = 24;
            this.mAdvancedPropertyEditor.ShowAlterEditControl = false;
            this.mAdvancedPropertyEditor.ShowDescription = true;
            this.mAdvancedPropertyEditor.ShowDescriptionBorder = false;
            this.mAdvancedPropertyEditor.ShowEditBorder = true;
            this.mAdvancedPropertyEditor.ShowEditorSign = true;
            this.mAdvancedPropertyEditor.ShowFixedDescription = true;
            this.mAdvancedPropertyEditor.ShowPropertyEditorGroup = false;
            this.mAdvancedPropertyEditor.ShowPropertyGridBorder = true;
            this.mAdvancedPropertyEditor.SortByPriority = false;
            this.mAdvancedPropertyEditor.TabStop = false;
            this.mAdvancedPropertyEditor.ValidateFileFolderPath = false;
            this.mAdvancedPropertyEditor.OnPropertyValueChanged += new EventHandler(this.AdvancedPropertyEditorOnPropertyValueChanged);
            // 
            // PrinterAdvancedSettingsCtrl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.mBluePanel);
            resources.ApplyResources(this, "$this");
            this.Name = "PrinterAdvancedSettingsCtrl";
            this.mBluePanel.ResumeLayout(false);
            this.mInnerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
