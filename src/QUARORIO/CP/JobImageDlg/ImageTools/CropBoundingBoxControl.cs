/*
 * Offers every BoundingBoxType as a labelled combo entry and, for an image element, crops its
 * layout to the chosen PDF bounding box. SetBoundingBoxForElement passes the image path as XML to
 * the interop ImageGetParams and reads the selected box's x0, x1, y0 and y1 from the returned XML.
 * It converts them from PDF points to the element's layout unit and writes them as the four crop
 * margins. The font captured at construction serves as the designer default for Font.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.Controls;
using QUARORIO.CPInterop;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Caching.Interfaces;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.System;
using static QUARORIO.CP.Tools.ImageCOMInfo;

namespace QUARORIO.CP.JobImageDlg.ImageTools
{
    /// <summary>
    /// Lets the user choose which PDF bounding box is used to crop a job element
    /// </summary>
    public class CropBoundingBoxControl : UserControl
    {
        /// <summary>
        /// Font present right after InitializeComponent; baseline for ShouldSerializeFont and
        /// ResetFont.
        /// </summary>
        private readonly Font _defaultFont;
        private IContainer components;
        private Label _UsePDFBoundingBoxLabel;
        internal QuarorioSeparatorComboBox _comboBoxMode;

        public CropBoundingBoxControl()
        {
            InitializeComponent();
            _defaultFont = Font;
            Init();
        }

        private void DisposePrivate()
        {
            _defaultFont.Dispose();
        }

        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        /// <summary>
        /// By designer convention, Font is serialized only when it differs from the captured
        /// default.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return !base.Font.Equals(_defaultFont);
        }

        public override void ResetFont()
        {
            base.Font = _defaultFont;
        }

        private void Init()
        {
            // One entry per enum value in declared order, each labelled through
            // QUARORIOLabelAttribute.
            Array boxTypes = Enum.GetValues(typeof(BoundingBoxType));
            BindingSource bindingSource = new BindingSource();
            foreach (BoundingBoxType boxType in boxTypes)
            {
                var item = new ComboItem<BoundingBoxType>(boxType, QUARORIOLabelAttribute.GetLabelForEnumItem(boxType));
                bindingSource.Add(item);
            }
            _comboBoxMode.DataSource = bindingSource;
            _comboBoxMode.ValueMember = "ID";
            _comboBoxMode.DisplayMember = "Name";
            // Preselecting the first entry gives SetBoundingBoxForElement a selected item whenever
            // the enum has values.
            _comboBoxMode.SelectedIndex = 0;
            _comboBoxMode.MaxDropDownItems = 35;
            // Added to components so the binding source is disposed with the control.
            components.Add(bindingSource);
        }

        internal void SetBoundingBoxForElement(IJobElement jobElement, ICPSystem cpSystem)
        {
            IInteropHFTools hfTool = cpSystem.Interop.HFTools;
            // Only IImage elements are cropped; other elements are left unchanged.
            IImage image = jobElement as IImage;
            if (image != null)
            {
                string xmlInputParams = string.Empty;
                string xmlOutputParams = string.Empty;
                var imageParams = new InputParams
                {
                    FilePathName = image.FilePathName
                };
                xmlInputParams = imageParams.SaveToXML();

                hfTool.ImageGetParams(xmlInputParams, out xmlOutputParams);
                XmlDocument imageXml = new XmlDocument();
                imageXml.LoadXml(xmlOutputParams);
                // Selects the child of BBoxes whose element name is the chosen box type.
                XmlNode boundingBoxNode = imageXml.SelectSingleNode("/ImageInfo/page/info/PDFoutParams/BBoxes/" + ((BoundingBoxType)Enum.Parse(typeof(BoundingBoxType), _comboBoxMode.SelectedItem.ToString())));
                var cmykPool = ((IUnits)cpSystem.SystemPools).Units.GetPoolDic();
                LengthUnit lengthUnit = jobElement.Layout.GetLayoutUnit(cmykPool);

                // PDF coordinates are in points, 72 per inch: x0 = 36 gives 0.5 in, which becomes
                // 12.7 if the layout unit is millimetres.
                double left = (XmlConvert.ToDouble(boundingBoxNode.SelectSingleNode("x0").InnerText) / 72.0);
                left = UnitConverter.Convert(left, LengthUnit.inch, lengthUnit);
                double right = (XmlConvert.ToDouble(boundingBoxNode.SelectSingleNode("x1").InnerText) / 72.0);
                right = UnitConverter.Convert(right, LengthUnit.inch, lengthUnit);
                double top = (XmlConvert.ToDouble(boundingBoxNode.SelectSingleNode("y0").InnerText) / 72.0);
                top = UnitConverter.Convert(top, LengthUnit.inch, lengthUnit);
                double bottom = (XmlConvert.ToDouble(boundingBoxNode.SelectSingleNode("y1").InnerText) / 72.0);
                bottom = UnitConverter.Convert(bottom, LengthUnit.inch, lengthUnit);

                // Top and Left take the box's start coordinates directly; Bottom and Right are
                // distances from the far edge. Example: Width 210 mm, x1 = 540 pt gives 7.5 in =
                // 190.5 mm, so Right = 19.5.
                jobElement.Layout.Top = top;
                jobElement.Layout.Bottom = jobElement.Layout.Height - bottom;
                jobElement.Layout.Left = left;
                jobElement.Layout.Right = jobElement.Layout.Width - right;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposePrivate();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CropBoundingBoxControl));
            _UsePDFBoundingBoxLabel = new Label();
            _comboBoxMode = new QuarorioSeparatorComboBox();
            SuspendLayout();
            // 
            // _UsePDFBoundingBoxLabel
            // 
            _UsePDFBoundingBoxLabel.AutoEllipsis = true;
            _UsePDFBoundingBoxLabel.ForeColor = Color.FromArgb(0, 70, 185);
            resources.ApplyResources(_UsePDFBoundingBoxLabel, "_UsePDFBoundingBoxLabel");
            _UsePDFBoundingBoxLabel.Name = "_UsePDFBoundingBoxLabel";
            // 
            // _comboBoxMode
            // 
            resources.ApplyResources(_comboBoxMode, "_comboBoxMode");
            _comboBoxMode.AutoAdjustItemHeight = true;
            _comboBoxMode.AutoSizeDropDownWidth = true;
            _comboBoxMode.BackColor = Color.White;
            _comboBoxMode.DrawMode = DrawMode.OwnerDrawVariable;
            _comboBoxMode.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxMode.ForeColor = Color.Black;
            _comboBoxMode.FormattingEnabled = true;
            _comboBoxMode.Name = "_comboBoxMode";
            _comboBoxMode.ParentDatagridViewRowIndex = 0;
            _comboBoxMode.SeparatorColor = SystemColors.ControlDark;
            _comboBoxMode.SeparatorHeight = 1;
            _comboBoxMode.SeparatorMargin = new Padding(1, 0, 1, 0);
            _comboBoxMode.SeparatorStyle = DashStyle.Solid;
            _comboBoxMode.ShowToolTip = true;
            _comboBoxMode.UseBackColorForDisabledState = false;
            // 
            // CropBoundingBoxControl
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(_comboBoxMode);
            Controls.Add(_UsePDFBoundingBoxLabel);
            resources.ApplyResources(this, "$this");
            Name = "CropBoundingBoxControl";
            ResumeLayout(false);
        }
    }
}
