using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Shared.Colors;
using QUARORIO.Tools.QUARORIOFont;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CP.Definitions;

namespace QUARORIO.CP.Labels.View
{
    public class QuarorioLabelsV3View
      : UserControl, QUARORIO.CPTypes.Label.Mvc.Controllers.IQuarorioLabelView
    {
        private const double MAX_LOGO_WIDTH = 70.0;
        private const double MIN_LOGO_WIDTH = 10.0;
        private const double DEFAULT_LOGO_WIDTH = 25.0;

        private QUARORIO.CPTypes.Label.Mvc.Controllers.IQuarorioLabelViewController _controller;
        private QUARORIO.CP.Labels.Model.QuarorioLabelsModel _model;
        private QUARORIO.CP.Definitions.ComboItem<System.Guid> _customItem = null;
        private System.Drawing.Font _textFont;
        private LengthUnit _unit;
        private double _customerLogoImageAspectRatio;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        private void CleanUp()
        {
            EventsLogOut();
        }

        public QuarorioLabelsV3View()
        {
            InitializeComponent();
            TextFont = new Font("Tahoma", 9);
        }

        public Font TextFont
        {
            get { return _textFont; }

            set
            {
                if (_textFont == value)
                {
                    return;
                }

                _textFont = value;
                lblFontPreview.Font = _textFont;

                if (_textFont != null)
                {
                    lblFontPreview.Text = string.Format(QUARORIO.CPTools.Controls.Properties.Resources.LabelPageCtrl_FontDisplayFormat,
                      _textFont.Name,
                      _textFont.SizeInPoints.ToString());
                }

                lblFontPreview.ForeColor = _colorPicker.SelectedColor.Color;
            }
        }

        public event EventHandler<EventArgs> ShowLabelTemplatesEdit;

        private void OnShowLabelTemplatesEdit()
        {
            if (ShowLabelTemplatesEdit != null)
            {
                ShowLabelTemplatesEdit(this, EventArgs.Empty);
            }
        }

        #region EventHandlers

        private void _buttonFont_Click(object sender, EventArgs e)
        {
            FontDialog fd = new FontDialog();

            fd.Font = TextFont;
            if (fd.ShowDialog(this) == DialogResult.OK)
            {
                QUARORIOFont quarorioFont = _model.Font;
                if (fd.Font.Size > 48)
                {
                    FontStyle fontStyle = FontStyle.Regular;
                    if (fd.Font.Underline)
                    {
                        fontStyle = FontStyle.Underline;
                    }
                    else if (fd.Font.Bold)
                    {
                        fontStyle = FontStyle.Bold;
                    }
                    else if (fd.Font.Italic)
                    {
                        fontStyle = FontStyle.Italic;
                    }
                    else if (fd.Font.Strikeout)
                    {
                        fontStyle = FontStyle.Strikeout;
                    }

                    quarorioFont = new QUARORIOFont(new Font(fd.Font.FontFamily, 48, fontStyle));
                }
                else
                {
                    quarorioFont = new QUARORIOFont(fd.Font);
                }

                _model.Font = quarorioFont;
                _controller.UpdateModelFromView(_model);
            }
        }

        private void _colorPicker_ColorSelectionChangedEvent(object sender, QUARORIO.Controls.CMYKColorPicker.ColorSelectionChangedEventArgs e)
        {
            var cmykColor = _colorPicker.SelectedColor;

            List<ColorVal> colorValues = new List<ColorVal>();
            colorValues.Add(new ColorVal(ChannelType.Cyan, cmykColor.C));
            colorValues.Add(new ColorVal(ChannelType.Magenta, cmykColor.M));
            colorValues.Add(new ColorVal(ChannelType.Yellow, cmykColor.Y));
            colorValues.Add(new ColorVal(ChannelType.Black, cmykColor.K));

            _model.Color = colorValues;
            _controller.UpdateModelFromView(_model);
        }
        #endregion

        #region IQuarorioLabelView Members

        public void Init(QUARORIO.CPTypes.Label.Mvc.Controllers.IQuarorioLabelViewController quarorioLabelController, LengthUnit unit)
        {
            _buttonEdit.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_16x16px_Edit;
            _controller = quarorioLabelController;
            _unit = unit;
            InitStringEditControl();
        }

        public void UpdateViewFromModel(QUARORIO.CP.Labels.Model.QuarorioLabelsModel model)
        {
            // Disable all events, because if the model has changed we
            // don't want to fire events from the control.
            EventsLogOut();

            _model = model;

            _panelMain.Enabled = true;
            _panelMain.Location = new System.Drawing.Point(0, 0);
            _panelMain.Height = this.Height;

            // Refresh dynamicly content
            InitTemplatesCombo();
            InitPositionCombo();
            InitFormatCombo();

            // Refresh the content.
            if (_openFileBoxLogo.fileName != _model.CustomerLogo)
            {
                _openFileBoxLogo.fileName = _model.CustomerLogo;
            }

            if (_richTextBoxComment.Text != _model.Comment)
            {
                _richTextBoxComment.Text = _model.Comment;
            }

            if (_model.CustomerLogoWidth != 0)
            {
                stringEditCustomerLogoWidth.Value = _model.CustomerLogoWidth;
            }
            else
            {
                stringEditCustomerLogoWidth.Value = _unit == LengthUnit.mm ? DEFAULT_LOGO_WIDTH : DEFAULT_LOGO_WIDTH / 25.4;
            }
            stringEditCustomerLogoWidth.Enabled = _model.CustomerLogoWidth != 0 && !_model.CurrentLabelTemplate.Equals(_model.NoneItemId);

            if (_model.CustomerLogoHeight != 0)
            {
                _labelCustomerLogoHeight.Text = string.Format("{0} {1}", _model.CustomerLogoHeight.ToString("0.##"), _unit.ToString());
            }
            else
            {
                _labelCustomerLogoHeight.Text = string.Format("0 {0}", _unit.ToString());
            }
            _labelCustomerLogoHeight.Enabled = _model.CustomerLogoHeight != 0 && !_model.CurrentLabelTemplate.Equals(_model.NoneItemId);

            if (_customerLogoImageAspectRatio == 0 && _model.CustomerLogoWidth != 0 && _model.CustomerLogoHeight != 0)
            {
                _customerLogoImageAspectRatio = _model.CustomerLogoWidth / _model.CustomerLogoHeight;
            }

            // Manage control enabled state
            if (model.ControlDisabled)
            {
                _labelTypeLabel.Enabled = false;
                _comboBoxLabelType.Enabled = false;
                _labelPosition.Enabled = false;
                _comboBoxPosition.Enabled = false;
                _richTextBoxComment.Enabled = false;
                _buttonFont.Enabled = false;
                _colorPicker.Enabled = false;
                lblFontPreview.Text = string.Empty;
                _comboBoxFormat.Enabled = false;
                _buttonEdit.Enabled = false;
                _openFileBoxLogo.Enabled = false;
                stringEditCustomerLogoWidth.Enabled = false;
            }
            else
            {
                if (_model.CurrentLabelTemplate == _model.NoneItemId)
                {
                    _comboBoxPosition.Enabled = false;
                    _richTextBoxComment.Enabled = false;
                    _openFileBoxLogo.Enabled = false;
                    _buttonFont.Enabled = false;
                    _colorPicker.Enabled = false;
                    lblFontPreview.Text = string.Empty;
                    _comboBoxFormat.Enabled = false;
                    _buttonEdit.Enabled = false;
                }
                else
                {
                    _comboBoxPosition.Enabled = true;
                    _richTextBoxComment.Enabled = true;
                    _openFileBoxLogo.Enabled = true;
                    _buttonFont.Enabled = true;
                    _colorPicker.Enabled = true;
                    lblFontPreview.Text = string.Format(QUARORIO.CPTools.Controls.Properties.Resources.LabelPageCtrl_FontDisplayFormat,
                      _textFont.Name,
                      _textFont.SizeInPoints.ToString());
                    _comboBoxFormat.Enabled = true;
                    _buttonEdit.Enabled = true;
                }
                _labelTypeLabel.Enabled = true;
                _comboBoxLabelType.Enabled = true;
                _labelPosition.Enabled = true;
            }

            CheckAndUpdateFontControls();

            EventsLogIn();
        }

        private void InitStringEditControl()
        {
            stringEditCustomerLogoWidth.MinVal = (_unit == LengthUnit.mm) ? MIN_LOGO_WIDTH : MIN_LOGO_WIDTH / 25.4;
            stringEditCustomerLogoWidth.MaxVal = (_unit == LengthUnit.mm) ? MAX_LOGO_WIDTH : MAX_LOGO_WIDTH / 25.4;
            stringEditCustomerLogoWidth.DisplayString = _unit.ToString();
            stringEditCustomerLogoWidth.Increment = (_unit == LengthUnit.mm) ? 1 : 0.04;
        }

        private void InitTemplatesCombo()
        {
            QUARORIO.CP.Definitions.ComboItem<System.Guid> selectedItem = null;
            _comboBoxLabelType.Items.Clear();

            _comboBoxLabelType.ValueMember = "ID";
            _comboBoxLabelType.DisplayMember = "Name";
            foreach (KeyValuePair<Guid, string> kvPair in _model.LabelTemplates)
            {
                QUARORIO.CP.Definitions.ComboItem<System.Guid> cbItem = new QUARORIO.CP.Definitions.ComboItem<System.Guid>(kvPair.Key, kvPair.Value);
                if (selectedItem == null && cbItem.ID == _model.CurrentLabelTemplate)
                {
                    selectedItem = cbItem;
                }
                _comboBoxLabelType.Items.Add(cbItem);
            }

            if (selectedItem != null)
            {
                _comboBoxLabelType.SelectedItem = selectedItem;
                _customItem = null;
            }
            else
            {
                _customItem = new QUARORIO.CP.Definitions.ComboItem<Guid>(Guid.Empty, QUARORIO.Localized.Resources.Properties.Resources.LabelsViews_CustomLabelTemplate);
                _comboBoxLabelType.Items.Add(_customItem);
                _comboBoxLabelType.SelectedItem = _customItem;
            }
        }

        private void InitFormatCombo()
        {
            QUARORIO.CP.Definitions.ComboItem<LabelStyle> selectedItem = null;
            _comboBoxFormat.Items.Clear();

            ComboItem<LabelStyle> oneRow = new ComboItem<LabelStyle>(QUARORIO.BasicTypes.Types.LabelStyle.OneRow, QUARORIO.Localized.Resources.Properties.Resources.LabelFormat_OneRow);

            _comboBoxFormat.Items.Add(oneRow);

            if (_model.LabelFormat == QUARORIO.BasicTypes.Types.LabelStyle.OneRow)
            {
                selectedItem = oneRow;
            }

            ComboItem<LabelStyle> twoRows = new ComboItem<LabelStyle>(QUARORIO.BasicTypes.Types.LabelStyle.TwoRows, QUARORIO.Localized.Resources.Properties.Resources.LabelFormat_TwoRows);

            _comboBoxFormat.Items.Add(twoRows);

            if (_model.LabelFormat == QUARORIO.BasicTypes.Types.LabelStyle.TwoRows)
            {
                selectedItem = twoRows;
            }

            ComboItem<LabelStyle> threeRows = new ComboItem<LabelStyle>(QUARORIO.BasicTypes.Types.LabelStyle.ThreeRows, QUARORIO.Localized.Resources.Properties.Resources.LabelFormat_ThreeRows);

            _comboBoxFormat.Items.Add(threeRows);

            if (_model.LabelFormat == QUARORIO.BasicTypes.Types.LabelStyle.ThreeRows)
            {
                selectedItem = threeRows;
            }

            ComboItem<LabelStyle> fourRows = new ComboItem<LabelStyle>(QUARORIO.BasicTypes.Types.LabelStyle.FourRows, QUARORIO.Localized.Resources.Properties.Resources.LabelFormat_FourRows);

            _comboBoxFormat.Items.Add(fourRows);

            if (_model.LabelFormat == QUARORIO.BasicTypes.Types.LabelStyle.FourRows)
            {
                selectedItem = fourRows;
            }

            ComboItem<LabelStyle> threeImanges = new ComboItem<LabelStyle>(QUARORIO.BasicTypes.Types.LabelStyle.FiveRows, QUARORIO.Localized.Resources.Properties.Resources.LabelFormat_FiveRows);

            _comboBoxFormat.Items.Add(threeImanges);

            if (_model.LabelFormat == QUARORIO.BasicTypes.Types.LabelStyle.FiveRows)
            {
                selectedItem = threeImanges;
            }

            _comboBoxFormat.SelectedItem = selectedItem;
        }

        private void InitPositionCombo()
        {
            QUARORIO.CP.Definitions.ComboItem<string> selectedItem = null;
            _comboBoxPosition.Items.Clear();

            _comboBoxPosition.ValueMember = "ID";
            _comboBoxPosition.DisplayMember = "Name";
            foreach (KeyValuePair<string, string> kvPair in _model.Positions)
            {
                QUARORIO.CP.Definitions.ComboItem<string> cbItem = new QUARORIO.CP.Definitions.ComboItem<string>(kvPair.Key, kvPair.Value);
                if (selectedItem == null && cbItem.ID == _model.CurrentPosition)
                {
                    selectedItem = cbItem;
                }
                _comboBoxPosition.Items.Add(cbItem);
            }

            if (selectedItem != null)
            {
                _comboBoxPosition.SelectedItem = selectedItem;
            }
            _comboBoxPosition.Enabled = (_model.CurrentLabelTemplate == _model.NoneItemId) ? false : true;
        }

        private void CheckAndUpdateFontControls()
        {
            BraraNexCMYK cmykColor = new BraraNexCMYK();
            foreach (ColorVal cVal in _model.Color)
            {
                if (cVal.ChType == ChannelType.Cyan)
                {
                    cmykColor.C = cVal.ChannelValue;
                }
                else if (cVal.ChType == ChannelType.Magenta)
                {
                    cmykColor.M = cVal.ChannelValue;
                }
                else if (cVal.ChType == ChannelType.Yellow)
                {
                    cmykColor.Y = cVal.ChannelValue;
                }
                else if (cVal.ChType == ChannelType.Black)
                {
                    cmykColor.K = cVal.ChannelValue;
                }
            }
            _colorPicker.SelectedColor = cmykColor;

            if (_model.Font != null)
            {
                TextFont = _model.Font.AsFont;
            }
        }

        #region EventsLogInOut

        private void EventsLogIn()
        {
            _comboBoxLabelType.SelectedIndexChanged += new EventHandler(_comboBoxLabelType_SelectedIndexChanged);
            _comboBoxPosition.SelectedIndexChanged += new EventHandler(_comboBoxPosition_SelectedIndexChanged);
            _comboBoxFormat.SelectedIndexChanged += new EventHandler(_comboBoxFormat_SelectedIndexChanged);
            _richTextBoxComment.TextChanged += new EventHandler(_richTextBoxComment_TextChanged);
            _openFileBoxLogo.FileNameChanged += new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(_openFileBoxLogo_FileNameChanged);
            stringEditCustomerLogoWidth.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(stringEditCustomerLogoWidth_DoubleChanged);
            _colorPicker.ColorSelectionChangedEvent += _colorPicker_ColorSelectionChangedEvent;
        }

        private void EventsLogOut()
        {
            _comboBoxLabelType.SelectedIndexChanged -= new EventHandler(_comboBoxLabelType_SelectedIndexChanged);
            _comboBoxPosition.SelectedIndexChanged -= new EventHandler(_comboBoxPosition_SelectedIndexChanged);
            _comboBoxFormat.SelectedIndexChanged -= new EventHandler(_comboBoxFormat_SelectedIndexChanged);
            _richTextBoxComment.TextChanged -= new EventHandler(_richTextBoxComment_TextChanged);
            _openFileBoxLogo.FileNameChanged -= new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(_openFileBoxLogo_FileNameChanged);
            stringEditCustomerLogoWidth.DoubleChanged -= new QUARORIO.Controls.DoubleEdit.ValueChanged(stringEditCustomerLogoWidth_DoubleChanged);
            _colorPicker.ColorSelectionChangedEvent -= _colorPicker_ColorSelectionChangedEvent;
        }
        #endregion

        private void _richTextBoxComment_TextChanged(object sender, EventArgs e)
        {
            // Update model
            _model.Comment = _richTextBoxComment.Text;

            if (!string.IsNullOrEmpty(_model.CustomerLogo) && _model.CustomerLogo.ToLower() == QUARORIO.CPTypes.Label.LabelConstants.QR_CODE)
            {
                HandleCustomerLogo();
            }

            _controller.UpdateModelFromView(_model);
        }

        private void _openFileBoxLogo_FileNameChanged(object sender, EventArgs e)
        {
            _model.CustomerLogo = _openFileBoxLogo.fileName;
            HandleCustomerLogo();
            _controller.UpdateModelFromView(_model);
        }

        private void stringEditCustomerLogoWidth_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            // Update model
            _model.CustomerLogoWidth = stringEditCustomerLogoWidth.Value;
            if (_openFileBoxLogo.fileName.ToLower() != QUARORIO.CPTypes.Label.LabelConstants.QR_CODE)
            {
                SetLabelHeight();
            }
            else
            {
                _model.CustomerLogoHeight = _model.CustomerLogoWidth;
            }
            
            _controller.UpdateModelFromView(_model);
        }

        private void _comboBoxLabelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            _model.CurrentLabelTemplate = ((QUARORIO.CP.Definitions.ComboItem<System.Guid>)_comboBoxLabelType.SelectedItem).ID;
            if (_model.CurrentLabelTemplate == _model.NoneItemId)
            {
                stringEditCustomerLogoWidth.Enabled = false;
                _labelCustomerLogoHeight.Enabled = false;
            }
            _controller.UpdateModelFromView(_model);
        }

        private void _comboBoxPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            _model.CurrentPosition = ((QUARORIO.CP.Definitions.ComboItem<string>)_comboBoxPosition.SelectedItem).ID;
            _controller.UpdateModelFromView(_model);
        }

        private void _comboBoxFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            _model.LabelFormat = ((QUARORIO.CP.Definitions.ComboItem<LabelStyle>)_comboBoxFormat.SelectedItem).ID;
            _controller.UpdateModelFromView(_model);
        }

        internal void UpdateModelFromOutside()
        {
            _controller.UpdateModelFromOutside(_model);
        }

        private void _buttonEdit_Click(object sender, EventArgs e)
        {
            OnShowLabelTemplatesEdit();
        }

        private void _comboBoxLabelType_DropDown(object sender, EventArgs e)
        {
            if (_customItem == null)
            {
                return;
            }

            if (_comboBoxLabelType.Items.Contains(_customItem))
            {
                _comboBoxLabelType.Items.Remove(_customItem);
            }
        }

        private void _comboBoxLabelType_DropDownClosed(object sender, EventArgs e)
        {
            if (_customItem == null)
            {
                return;
            }

            if (_comboBoxLabelType.SelectedIndex == -1 && !_comboBoxLabelType.Items.Contains(_customItem))
            {
                _comboBoxLabelType.Items.Insert(0, _customItem);
                _comboBoxLabelType.SelectedIndexChanged -= new EventHandler(_comboBoxLabelType_SelectedIndexChanged);
                _comboBoxLabelType.SelectedItem = _customItem;
                _comboBoxLabelType.SelectedIndexChanged += new EventHandler(_comboBoxLabelType_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// Set label height according to label customer image aspect ratio and label width
        /// </summary>
        private void SetLabelHeight()
        {
            try
            {
                if (!string.IsNullOrEmpty(_model.CustomerLogo) && File.Exists(_model.CustomerLogo) && _customerLogoImageAspectRatio != 0)
                {
                    _model.CustomerLogoHeight = stringEditCustomerLogoWidth.Value / _customerLogoImageAspectRatio;
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Handle customer image (Verfiy if it is valid or not, set default width and height - if the image is invalid
        /// set them to 0)
        /// </summary>
        private void HandleCustomerLogo()
        {
            bool isValidCustomerLogo = true;

            try
            {
                if (string.IsNullOrEmpty(_model.CustomerLogo))
                {
                    isValidCustomerLogo = false;
                }
                else if (_openFileBoxLogo.fileName.ToLower() != QUARORIO.CPTypes.Label.LabelConstants.QR_CODE)
                {
                    Image img = Image.FromFile(_openFileBoxLogo.fileName);
                    _customerLogoImageAspectRatio = Convert.ToDouble(img.Width) / Convert.ToDouble(img.Height);
                    img.Dispose();
                }
            }
            catch (Exception ex)
            {
                isValidCustomerLogo = false;
                _customerLogoImageAspectRatio = 0;
                global::BasicTools.Logging.Logging.LogException(ex);
            }

            if (isValidCustomerLogo)
            {
                _model.CustomerLogoWidth = _unit == LengthUnit.mm ? DEFAULT_LOGO_WIDTH : DEFAULT_LOGO_WIDTH / 25.4;
                if (_openFileBoxLogo.fileName.ToLower() == QUARORIO.CPTypes.Label.LabelConstants.QR_CODE)
                {
                    if (!string.IsNullOrEmpty(_model.Comment))
                    {
                        _model.CustomerLogoHeight = _model.CustomerLogoWidth;
                    }
                    else
                    {
                        _model.CustomerLogoWidth = 0;
                        _model.CustomerLogoHeight = 0;
                    }
                }
                else
                {
                    _model.CustomerLogoHeight = _model.CustomerLogoWidth / _customerLogoImageAspectRatio;
                }
            }
            else
            {
                _model.CustomerLogoWidth = 0;
                _model.CustomerLogoHeight = 0;
            }
        }

        public void DisableAllControls()
        {
            _comboBoxPosition.Enabled = false;
            _comboBoxLabelType.Enabled = false;
            _openFileBoxLogo.Enabled = false;
            _richTextBoxComment.ReadOnly = true;
            if (_model.CustomerLogoWidth == 0)
            {
                stringEditCustomerLogoWidth.MinVal = 0;
                stringEditCustomerLogoWidth.Value = _model.CustomerLogoWidth;
            }
            stringEditCustomerLogoWidth.Enabled = false;
            _buttonEdit.Enabled = false;
            _buttonFont.Enabled = false;
            _colorPicker.Enabled = false;
            _comboBoxFormat.Enabled = false;
        }

        public void HighlightPosition(Color highlightColor)
        {
            _comboBoxPosition.BackColor = highlightColor;
        }

        public void HighlightCustomerLogo(Color highlightColor)
        {
            _openFileBoxLogo.BackColor = highlightColor;
        }

        public void HighlightCustomerLogoWidth(Color highlightColor)
        {
            stringEditCustomerLogoWidth.BackColor = highlightColor;
            stringEditCustomerLogoWidth.InnerBackColor = highlightColor;
        }

        public void HighlightCustomerLogoHeight(Color highlightColor)
        {
            _labelCustomerLogoHeight.BackColor = highlightColor;
        }

        public void HighlightComment(Color highlightColor)
        {
            _richTextBoxComment.BackColor = highlightColor;
        }

        public void HighlightLabelType(Color highlightColor)
        {
            _comboBoxLabelType.BackColor = highlightColor;
        }

        public void HighlightFont(Color highlightColor)
        {
            lblFontPreview.BackColor = highlightColor;
        }

        public void HighlightFormat(Color highlightColor)
        {
            _comboBoxFormat.BackColor = highlightColor;
        }
        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioLabelsV3View));
            this._labelTypeLabel = new System.Windows.Forms.Label();
            this._labelPosition = new System.Windows.Forms.Label();
            this._labelLogoImage = new System.Windows.Forms.Label();
            this._panelMain = new System.Windows.Forms.Panel();
            this.stringEditCustomerLogoWidth = new QUARORIO.Controls.StringEdit();
            this._labelCustomerLogoHeight = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._comboBoxPosition = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._labelFormat = new System.Windows.Forms.Label();
            this._comboBoxFormat = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._lblColor = new System.Windows.Forms.Label();
            this._colorPicker = new QUARORIO.Controls.CMYKColorPicker.CMYKColorPickerButtonCtrl();
            this._lblFont = new System.Windows.Forms.Label();
            this._buttonFont = new QUARORIO.Controls.CycleButton();
            this.lblFontPreview = new System.Windows.Forms.Label();
            this.lblFontSettings = new System.Windows.Forms.Label();
            this._richTextBoxComment = new System.Windows.Forms.RichTextBox();
            this._buttonEdit = new System.Windows.Forms.Button();
            this._panelFileFolder = new System.Windows.Forms.Panel();
            this._openFileBoxLogo = new QUARORIO.Controls.OpenFileBox();
            this._labelComment = new System.Windows.Forms.Label();
            this._comboBoxLabelType = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._toolTipLabelView = new System.Windows.Forms.ToolTip(this.components);
            this._panelMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this._panelFileFolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // _labelTypeLabel
            // 
            resources.ApplyResources(this._labelTypeLabel, "_labelTypeLabel");
            this._labelTypeLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._labelTypeLabel.Name = "_labelTypeLabel";
            // 
            // _labelPosition
            // 
            resources.ApplyResources(this._labelPosition, "_labelPosition");
            this._labelPosition.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._labelPosition.Name = "_labelPosition";
            // 
            // _labelLogoImage
            // 
            resources.ApplyResources(this._labelLogoImage, "_labelLogoImage");
            this._labelLogoImage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._labelLogoImage.Name = "_labelLogoImage";
            // 
            // _panelMain
            // 
            resources.ApplyResources(this._panelMain, "_panelMain");
            this._panelMain.Controls.Add(this.stringEditCustomerLogoWidth);
            this._panelMain.Controls.Add(this._labelCustomerLogoHeight);
            this._panelMain.Controls.Add(this.label2);
            this._panelMain.Controls.Add(this.label1);
            this._panelMain.Controls.Add(this.tableLayoutPanel1);
            this._panelMain.Controls.Add(this._lblColor);
            this._panelMain.Controls.Add(this._colorPicker);
            this._panelMain.Controls.Add(this._lblFont);
            this._panelMain.Controls.Add(this._buttonFont);
            this._panelMain.Controls.Add(this.lblFontPreview);
            this._panelMain.Controls.Add(this.lblFontSettings);
            this._panelMain.Controls.Add(this._richTextBoxComment);
            this._panelMain.Controls.Add(this._buttonEdit);
            this._panelMain.Controls.Add(this._panelFileFolder);
            this._panelMain.Controls.Add(this._labelComment);
            this._panelMain.Controls.Add(this._labelLogoImage);
            this._panelMain.Controls.Add(this._labelTypeLabel);
            this._panelMain.Controls.Add(this._comboBoxLabelType);
            this._panelMain.Name = "_panelMain";
            // 
            // stringEditCustomerLogoWidth
            // 
            this.stringEditCustomerLogoWidth.BackColor = System.Drawing.Color.White;
            this.stringEditCustomerLogoWidth.DisplayString = "mm";
            this.stringEditCustomerLogoWidth.ForeColor = System.Drawing.Color.Black;
            this.stringEditCustomerLogoWidth.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.stringEditCustomerLogoWidth, "stringEditCustomerLogoWidth");
            this.stringEditCustomerLogoWidth.Name = "stringEditCustomerLogoWidth";
            this.stringEditCustomerLogoWidth.ReadOnly = false;
            this.stringEditCustomerLogoWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _labelCustomerLogoHeight
            // 
            resources.ApplyResources(this._labelCustomerLogoHeight, "_labelCustomerLogoHeight");
            this._labelCustomerLogoHeight.Name = "_labelCustomerLogoHeight";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.label1.Name = "label1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._labelPosition, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._comboBoxPosition, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._labelFormat, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this._comboBoxFormat, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _comboBoxPosition
            // 
            resources.ApplyResources(this._comboBoxPosition, "_comboBoxPosition");
            this._comboBoxPosition.AutoAdjustItemHeight = false;
            this._comboBoxPosition.AutoSizeDropDownWidth = true;
            this._comboBoxPosition.BackColor = System.Drawing.Color.White;
            this._comboBoxPosition.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._comboBoxPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxPosition.ForeColor = System.Drawing.Color.Black;
            this._comboBoxPosition.FormattingEnabled = true;
            this._comboBoxPosition.Name = "_comboBoxPosition";
            this._comboBoxPosition.ParentDatagridViewRowIndex = 0;
            this._comboBoxPosition.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboBoxPosition.SeparatorHeight = 1;
            this._comboBoxPosition.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._comboBoxPosition.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboBoxPosition.ShowToolTip = true;
            this._comboBoxPosition.UseBackColorForDisabledState = false;
            // 
            // _labelFormat
            // 
            resources.ApplyResources(this._labelFormat, "_labelFormat");
            this._labelFormat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._labelFormat.Name = "_labelFormat";
            // 
            // _comboBoxFormat
            // 
            resources.ApplyResources(this._comboBoxFormat, "_comboBoxFormat");
            this._comboBoxFormat.AutoAdjustItemHeight = false;
            this._comboBoxFormat.AutoSizeDropDownWidth = true;
            this._comboBoxFormat.BackColor = System.Drawing.Color.White;
            this._comboBoxFormat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._comboBoxFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxFormat.ForeColor = System.Drawing.Color.Black;
            this._comboBoxFormat.FormattingEnabled = true;
            this._comboBoxFormat.Name = "_comboBoxFormat";
            this._comboBoxFormat.ParentDatagridViewRowIndex = 0;
            this._comboBoxFormat.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboBoxFormat.SeparatorHeight = 1;
            this._comboBoxFormat.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._comboBoxFormat.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboBoxFormat.ShowToolTip = true;
            this._comboBoxFormat.UseBackColorForDisabledState = false;
            // 
            // _lblColor
            // 
            resources.ApplyResources(this._lblColor, "_lblColor");
            this._lblColor.Name = "_lblColor";
            // 
            // _colorPicker
            // 
            resources.ApplyResources(this._colorPicker, "_colorPicker");
            this._colorPicker.Name = "_colorPicker";
            this._colorPicker.SelectedColor = new QUARORIO.Shared.Colors.BraraNexCMYK() {
                C = 0,
                K = 100,
                M = 0,
                Name = "CMYK",
                Y = 0
            };
            // 
            // _lblFont
            // 
            resources.ApplyResources(this._lblFont, "_lblFont");
            this._lblFont.Name = "_lblFont";
            // 
            // _buttonFont
            // 
            resources.ApplyResources(this._buttonFont, "_buttonFont");
            this._buttonFont.Captions = new string[0];
            this._buttonFont.Index = 0;
            this._buttonFont.Name = "_buttonFont";
            this._buttonFont.ShowMenu = true;
            this._buttonFont.UseVisualStyleBackColor = true;
            this._buttonFont.Click += new System.EventHandler(this._buttonFont_Click);
            // 
            // lblFontPreview
            // 
            resources.ApplyResources(this.lblFontPreview, "lblFontPreview");
            this.lblFontPreview.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFontPreview.Name = "lblFontPreview";
            // 
            // lblFontSettings
            // 
            resources.ApplyResources(this.lblFontSettings, "lblFontSettings");
            this.lblFontSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.lblFontSettings.Name = "lblFontSettings";
            // 
            // _richTextBoxComment
            // 
            resources.ApplyResources(this._richTextBoxComment, "_richTextBoxComment");
            this._richTextBoxComment.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._richTextBoxComment.Name = "_richTextBoxComment";
            this._toolTipLabelView.SetToolTip(this._richTextBoxComment, resources.GetString("_richTextBoxComment.ToolTip"));
            // 
            // _buttonEdit
            // 
            resources.ApplyResources(this._buttonEdit, "_buttonEdit");
            this._buttonEdit.Name = "_buttonEdit";
            this._toolTipLabelView.SetToolTip(this._buttonEdit, resources.GetString("_buttonEdit.ToolTip"));
            this._buttonEdit.UseVisualStyleBackColor = true;
            this._buttonEdit.Click += new System.EventHandler(this._buttonEdit_Click);
            // 
            // _panelFileFolder
            // 
            resources.ApplyResources(this._panelFileFolder, "_panelFileFolder");
            this._panelFileFolder.Controls.Add(this._openFileBoxLogo);
            this._panelFileFolder.Name = "_panelFileFolder";
            // 
            // _openFileBoxLogo
            // 
            this._openFileBoxLogo.DefaultPathForOpenFileDlg = "";
            this._openFileBoxLogo.dialogDir = "";
            this._openFileBoxLogo.dialogFilename = "";
            this._openFileBoxLogo.dialogFilter = "All Logo Files|*.bmp;*.jpg;*.tif;*.png;*.gif|BMP (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|TIFF" +
    " (*.tif)|*.tif|PNG (*.png)|*.png|GIF (*.gif)|*.gif";
            this._openFileBoxLogo.dialogTitle = "";
            resources.ApplyResources(this._openFileBoxLogo, "_openFileBoxLogo");
            this._openFileBoxLogo.EnableTextBox = true;
            this._openFileBoxLogo.ExtraValidator = null;
            this._openFileBoxLogo.fileName = "";
            this._openFileBoxLogo.FireOnlyIfExist = false;
            this._openFileBoxLogo.FullPathToolTip = false;
            this._openFileBoxLogo.Multiselect = false;
            this._openFileBoxLogo.Name = "_openFileBoxLogo";
            this._openFileBoxLogo.onlyDialog = false;
            this._openFileBoxLogo.validateName = true;
            // 
            // _labelComment
            // 
            resources.ApplyResources(this._labelComment, "_labelComment");
            this._labelComment.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._labelComment.Name = "_labelComment";
            // 
            // _comboBoxLabelType
            // 
            resources.ApplyResources(this._comboBoxLabelType, "_comboBoxLabelType");
            this._comboBoxLabelType.AutoAdjustItemHeight = false;
            this._comboBoxLabelType.AutoSizeDropDownWidth = true;
            this._comboBoxLabelType.BackColor = System.Drawing.Color.White;
            this._comboBoxLabelType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._comboBoxLabelType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxLabelType.ForeColor = System.Drawing.Color.Black;
            this._comboBoxLabelType.FormattingEnabled = true;
            this._comboBoxLabelType.Name = "_comboBoxLabelType";
            this._comboBoxLabelType.ParentDatagridViewRowIndex = 0;
            this._comboBoxLabelType.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboBoxLabelType.SeparatorHeight = 1;
            this._comboBoxLabelType.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._comboBoxLabelType.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboBoxLabelType.ShowToolTip = true;
            this._comboBoxLabelType.UseBackColorForDisabledState = false;
            this._comboBoxLabelType.DropDown += new System.EventHandler(this._comboBoxLabelType_DropDown);
            this._comboBoxLabelType.DropDownClosed += new System.EventHandler(this._comboBoxLabelType_DropDownClosed);
            // 
            // QuarorioLabelsV3View
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._panelMain);
            resources.ApplyResources(this, "$this");
            this.Name = "QuarorioLabelsV3View";
            this._panelMain.ResumeLayout(false);
            this._panelMain.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this._panelFileFolder.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion

        private System.Windows.Forms.Label _labelTypeLabel;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboBoxPosition;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboBoxLabelType;
        private System.Windows.Forms.Label _labelPosition;
        private System.Windows.Forms.Label _labelLogoImage;
        private System.Windows.Forms.Panel _panelMain;
        private System.Windows.Forms.Label _labelComment;
        private System.Windows.Forms.Panel _panelFileFolder;
        private System.Windows.Forms.Button _buttonEdit;
        private System.Windows.Forms.RichTextBox _richTextBoxComment;
        private System.Windows.Forms.ToolTip _toolTipLabelView;
        private QUARORIO.Controls.OpenFileBox _openFileBoxLogo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label _labelCustomerLogoHeight;
        private QUARORIO.Controls.StringEdit stringEditCustomerLogoWidth;
        private System.Windows.Forms.Label lblFontSettings;
        private System.Windows.Forms.Label lblFontPreview;
        private QUARORIO.Controls.CycleButton _buttonFont;
        private System.Windows.Forms.Label _lblFont;
        private QUARORIO.Controls.CMYKColorPicker.CMYKColorPickerButtonCtrl _colorPicker;
        private System.Windows.Forms.Label _lblColor;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboBoxFormat;
        private System.Windows.Forms.Label _labelFormat;
        private TableLayoutPanel tableLayoutPanel1;
    }
}
