/*
 * Shows one proof label's settings in WinForms controls and writes each user edit straight back
 * into the model instance it was given, then hands that same instance to the controller.
 * UpdateViewFromModel detaches the change handlers, stores the model, rebuilds the template,
 * position and format combos, sets the comment text, enabled states, colour and font, and then
 * reattaches the handlers, so filling the controls never echoes back into the model. Each change
 * handler sets one model property and calls UpdateModelFromView. Init must run before any handler
 * fires, because handlers use _controller. UpdateViewFromModel must run before any edit, because
 * handlers use _model. When the model's template is not in its template list, the template combo
 * gets a placeholder entry. The placeholder is taken out while the list is open and put back if
 * the list closes with nothing selected.
 */
#region Using

using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Labels.Model;
using QUARORIO.CPTypes.Label.Mvc.Controllers;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.Shared.Colors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LocalizedResources = QUARORIO.Localized.Resources.Properties.Resources;

#endregion

namespace QUARORIO.CP.Labels.View
{
    #region QuarorioLabelsView
    /// <summary>
    /// Settings panel for one proof label. It copies a QuarorioLabelsModel into its controls and
    /// writes every user edit back into that same model instance before passing it to the
    /// controller.
    /// </summary>
    public class QuarorioLabelsView : UserControl, IQuarorioLabelView
    {
        #region Fields

        private const double MAX_LOGO_WIDTH = 70d;
        private const double MIN_LOGO_WIDTH = 10d;
        private const double DEFAULT_LOGO_WIDTH = 25d;
        private IQuarorioLabelViewController _controller;
        private QuarorioLabelsModel _model;
        /// <summary>
        /// Placeholder entry shown when the model's current template id matches no entry in
        /// LabelTemplates; null whenever a real entry matched.
        /// </summary>
        private ComboItem<Guid> _customItem;

        /// <summary>
        /// Font shown in the preview label; the view disposes it when it is replaced, unless it is
        /// _defaultTextFont.
        /// </summary>
        private System.Drawing.Font _textFont;
        /// <summary>
        /// Captured from the inherited Font at construction; used as the reset and serialization
        /// baseline for Font.
        /// </summary>
        private readonly System.Drawing.Font _defaultFont;
        private readonly System.Drawing.Font _defaultTextFont;

        private System.ComponentModel.IContainer components;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboBoxLabelType;
        private Label _labelTypeLabel;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboBoxPosition;
        private Label _labelPosition;
        private Panel _panelMain;
        private Label _labelComment;
        private Button _buttonEdit;
        private RichTextBox _richTextBoxComment;
        private ToolTip _toolTipLabelView;
        private Label lblFontSettings;
        private Label lblFontPreview;
        private QUARORIO.Controls.CycleButton _buttonFont;
        private Label _lblFont;
        private QUARORIO.Controls.CMYKColorPicker.CMYKColorPickerButtonCtrl _colorPicker;
        private Label _lblColor;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboBoxFormat;
        private Label _labelFormat;
        private TableLayoutPanel tableLayoutPanel1;
        #endregion

        #region Ctors

        /// <summary>
        /// InitializeComponent has to run first because the TextFont setter writes to
        /// lblFontPreview and reads _colorPicker.SelectedColor, whose designer default is black (K
        /// = 100).
        /// </summary>
        public QuarorioLabelsView()
        {
            InitializeComponent();

            _defaultFont = Font;
            _defaultTextFont = new System.Drawing.Font("Tahoma", 9);
            TextFont = _defaultTextFont;
        }


        /// <summary>
        /// Reached only from Dispose(true). It detaches the change handlers and disposes both fonts
        /// captured in the constructor.
        /// </summary>
        private void CleanUp()
        {
            EventsLogOut();
            _defaultFont.Dispose();
            _defaultTextFont.Dispose();
        }

        #endregion Ctors

        #region Properties

        public System.Drawing.Font TextFont
        {
            get { return _textFont; }
            // Acts only when the new value differs by Equals; assigning an equal font keeps the
            // old instance, and the view does not take the new one. Otherwise the preview label
            // gets the font, a "name and point size" caption, and the picker's current colour.
            set
            {
                System.Drawing.Font oldFont = _textFont;
                if ((oldFont == null && value != null) || !oldFont.Equals(value))
                {
                    _textFont = value;
                    lblFontPreview.Font = _textFont;
                    if (_textFont != null)
                    {
                        lblFontPreview.Text = string.Format(Resources.LabelPageCtrl_FontDisplayFormat,
                                                            _textFont.Name, _textFont.SizeInPoints.ToString());
                    }

                    lblFontPreview.ForeColor = _colorPicker.SelectedColor.Color;

                    // The shared default is left alive because ResetTextFont reuses it and CleanUp
                    // disposes it; any other replaced font is disposed here.
                    if ((oldFont != null) && (!ReferenceEquals(oldFont, _defaultTextFont)))
                    {
                        oldFont.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// ShouldSerialize and Reset prefixes follow the WinForms designer naming convention for
        /// the TextFont property.
        /// </summary>
        private bool ShouldSerializeTextFont()
        {
            return !_textFont.Equals(_defaultTextFont);
        }

        /// <summary>
        /// Writes the field directly rather than going through the setter, so the preview label is
        /// not refreshed and the previous font is not disposed.
        /// </summary>
        private void ResetTextFont()
        {
            _textFont = _defaultTextFont;
        }

        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// Designer serialization pair for Font, compared against the font captured at
        /// construction.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return !Font.Equals(_defaultFont);
        }

        public override void ResetFont()
        {
            Font = _defaultFont;
        }

        #endregion

        public event EventHandler<EventArgs> ShowLabelTemplatesEdit;
        /// <summary>
        /// Raised only by the edit button; subscribers open the template editor.
        /// </summary>
        private void OnShowLabelTemplatesEdit()
        {
            if (ShowLabelTemplatesEdit != null)
            {
                ShowLabelTemplatesEdit(this, EventArgs.Empty);    
            }
        }
        
        /// <summary>
        /// The dialog starts from the current preview font. On OK, sizes up to 48 keep the dialog
        /// font with all its styles. Larger sizes are clamped to 48 and keep a single style, chosen
        /// in the order underline, bold, italic, strikeout. For example, 60 pt bold italic becomes
        /// 48 pt bold. The result goes into the model and to the controller; this handler does not
        /// touch TextFont.
        /// </summary>
        private void _buttonFont_Click(object sender, EventArgs e)
        {
            var fontDialog = new FontDialog {Font = TextFont};

            if (fontDialog.ShowDialog(this) == DialogResult.OK)
            {
                var font = _model.Font;

                if (fontDialog.Font.Size > 48)
                {
                    var fontStyle = System.Drawing.FontStyle.Regular;
                    if (fontDialog.Font.Underline)
                    {
                        fontStyle = System.Drawing.FontStyle.Underline;
                    }
                    else if (fontDialog.Font.Bold)
                    {
                        fontStyle = System.Drawing.FontStyle.Bold;
                    }
                    else if (fontDialog.Font.Italic)
                    {
                        fontStyle = System.Drawing.FontStyle.Italic;
                    }
                    else if (fontDialog.Font.Strikeout)
                    {
                        fontStyle = System.Drawing.FontStyle.Strikeout;
                    }
                    font = new QUARORIO.Tools.QUARORIOFont.QUARORIOFont(new System.Drawing.Font(fontDialog.Font.FontFamily, 48f, fontStyle));
                }
                else
                {
                    font = new QUARORIO.Tools.QUARORIOFont.QUARORIOFont(fontDialog.Font);
                }

                _model.Font = font;
                _controller.UpdateModelFromView(_model);
            }
        }

        /// <summary>
        /// Replaces the model colour with a four-entry list in C, M, Y, K order built from the
        /// picker, then notifies the controller.
        /// </summary>
        private void _colorPicker_ColorSelectionChangedEvent(object sender, QUARORIO.Controls.CMYKColorPicker.ColorSelectionChangedEventArgs e)
        {
            BraraNexCMYK selectedColor = _colorPicker.SelectedColor;

            List<QUARORIO.CPTypes.ColorDefinition.ColorVal> color = new List<CPTypes.ColorDefinition.ColorVal>();

            color.Add(new QUARORIO.CPTypes.ColorDefinition.ColorVal(ChannelType.Cyan, selectedColor.C));
            color.Add(new QUARORIO.CPTypes.ColorDefinition.ColorVal(ChannelType.Magenta, selectedColor.M));
            color.Add(new QUARORIO.CPTypes.ColorDefinition.ColorVal(ChannelType.Yellow, selectedColor.Y));
            color.Add(new QUARORIO.CPTypes.ColorDefinition.ColorVal(ChannelType.Black, selectedColor.K));

            _model.Color = color;

            _controller.UpdateModelFromView(_model);
        }

        #region IQuarorioLabelView Members

        /// <summary>
        /// Stores the controller that every change handler and UpdateModelFromOutside call.
        /// </summary>
        public void Init(IQuarorioLabelViewController quarorioLabelController, LengthUnit unit)
        {
            _buttonEdit.Image = Resources.tb_16x16px_Edit;
            _controller = quarorioLabelController;
        }

        public void UpdateViewFromModel(QuarorioLabelsModel model)
        {
            // Handlers come off first so that clearing and refilling the combos and the text box
            // cannot write half-built state into the model. EventsLogIn at the end restores
            // exactly one subscription each.
            EventsLogOut();

            _model = model;

            // Undoes the ReadOnly and enabled state left by DisableAllControls, then stretches the
            // panel to the view's height.
            _panelMain.Enabled = true;
            _richTextBoxComment.ReadOnly = false;
            _panelMain.Location = new System.Drawing.Point(0, 0);
            _panelMain.Height = Height;

            InitTemplatesCombo();
            InitPositionCombo();
            InitFormatCombo();

            // Skips the assignment when the text box already holds the model comment.
            if (_richTextBoxComment.Text != _model.Comment)
            {
                _richTextBoxComment.Text = _model.Comment;
            }

            // There are three states. ControlDisabled turns every input off. The none template
            // leaves only the type combo and its labels active, so a template can still be picked.
            // Any other template enables everything.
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
            }
            else
            {
                if (_model.CurrentLabelTemplate == _model.NoneItemId)
                {
                    _comboBoxPosition.Enabled = false;
                    _richTextBoxComment.Enabled = false;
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
                    _buttonFont.Enabled = true;
                    _colorPicker.Enabled = true;
                    // Uses the font that was current before this refresh. If the model holds a
                    // different font, CheckAndUpdateFontControls replaces it, and the TextFont
                    // setter rewrites this caption. The same setter can also refill a caption that
                    // was cleared above.
                    lblFontPreview.Text = string.Format(Resources.LabelPageCtrl_FontDisplayFormat, _textFont.Name, _textFont.SizeInPoints.ToString());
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

        #endregion

        #region Init Methods

        /// <summary>
        /// Adds one entry per template and selects the first whose id equals CurrentLabelTemplate.
        /// If none matches, a placeholder with Guid.Empty and the localized custom name is appended
        /// and selected. ValueMember and DisplayMember name ComboItem properties.
        /// </summary>
        private void InitTemplatesCombo()
        {
            _comboBoxLabelType.Items.Clear();
            _comboBoxLabelType.ValueMember = "ID";
            _comboBoxLabelType.DisplayMember = "Name";

            ComboItem<Guid> selectedItem = null;

            foreach (var template in _model.LabelTemplates)
            {
                var comboItem = new ComboItem<Guid>(template.Key, template.Value);

                if (selectedItem == null &&
                    comboItem.ID == _model.CurrentLabelTemplate)
                {
                    selectedItem = comboItem;
                }

                _comboBoxLabelType.Items.Add(comboItem);
            }

            if (selectedItem != null)
            {
                _comboBoxLabelType.SelectedItem = selectedItem;
                _customItem = null;
            }
            else
            {
                _customItem = new ComboItem<Guid>(Guid.Empty, LocalizedResources.LabelsViews_CustomLabelTemplate);
                _comboBoxLabelType.Items.Add(_customItem);
                _comboBoxLabelType.SelectedItem = _customItem;
            }
        }

        /// <summary>
        /// Always lists the five styles from one row to five rows in that order. A LabelFormat
        /// outside these five leaves the combo with no selection.
        /// </summary>
        private void InitFormatCombo()
        {
            ComboItem<LabelStyle> selectedItem = null;
            _comboBoxFormat.Items.Clear();

            var oneRow = new ComboItem<LabelStyle>(LabelStyle.OneRow, LocalizedResources.LabelFormat_OneRow);
            _comboBoxFormat.Items.Add(oneRow);
            if (_model.LabelFormat == LabelStyle.OneRow)
            {
                selectedItem = oneRow;
            }

            var twoRows = new ComboItem<LabelStyle>(LabelStyle.TwoRows, LocalizedResources.LabelFormat_TwoRows);
            _comboBoxFormat.Items.Add(twoRows);
            if(_model.LabelFormat == LabelStyle.TwoRows)
            {
                selectedItem = twoRows;
            }

            var threeRows = new ComboItem<LabelStyle> (LabelStyle.ThreeRows, LocalizedResources.LabelFormat_ThreeRows);
            _comboBoxFormat.Items.Add(threeRows);
            if (_model.LabelFormat == LabelStyle.ThreeRows)
            {
                selectedItem = threeRows;
            }

            var fourRows = new ComboItem<LabelStyle>(LabelStyle.FourRows, LocalizedResources.LabelFormat_FourRows);
            _comboBoxFormat.Items.Add(fourRows);
            if (_model.LabelFormat == LabelStyle.FourRows)
            {
                selectedItem = fourRows;
            }

            var fiveRows = new ComboItem<LabelStyle>(LabelStyle.FiveRows, LocalizedResources.LabelFormat_FiveRows);
            _comboBoxFormat.Items.Add(fiveRows);
            if (_model.LabelFormat == LabelStyle.FiveRows)
            {
                selectedItem = fiveRows;
            }


            _comboBoxFormat.SelectedItem = selectedItem;
        }

        /// <summary>
        /// Selects the first position whose id equals CurrentPosition. Unlike the template combo it
        /// adds no placeholder, so an unknown position leaves nothing selected.
        /// </summary>
        private void InitPositionCombo()
        {
            _comboBoxPosition.Items.Clear();
            _comboBoxPosition.ValueMember = "ID";
            _comboBoxPosition.DisplayMember = "Name";

            ComboItem<string> selectedItem = null;

            foreach (var template in _model.Positions)
            {
                var comboItem = new ComboItem<string>(template.Key, template.Value);

                if (selectedItem == null &&
                    comboItem.ID == _model.CurrentPosition)
                {
                    selectedItem = comboItem;
                }

                _comboBoxPosition.Items.Add(comboItem);
            }

            if (selectedItem != null)
            {
                _comboBoxPosition.SelectedItem = selectedItem;
            }

            // Position is disabled whenever the none template is current, matching the rule in
            // UpdateViewFromModel.
            _comboBoxPosition.Enabled = _model.CurrentLabelTemplate != _model.NoneItemId;
        }

        

        private void CheckAndUpdateFontControls()
        {
            BraraNexCMYK cmyk = new BraraNexCMYK();

            // Channels missing from the model keep the values of a freshly constructed
            // BraraNexCMYK. If a channel appears twice, the later value wins.
            foreach (QUARORIO.CPTypes.ColorDefinition.ColorVal value in _model.Color)
            {
                if (value.ChType == ChannelType.Cyan)
                {
                    cmyk.C = value.ChannelValue;
                }
                else if (value.ChType == ChannelType.Magenta)
                {
                    cmyk.M = value.ChannelValue;
                }
                else if (value.ChType == ChannelType.Yellow)
                {
                    cmyk.Y = value.ChannelValue;
                }
                else if (value.ChType == ChannelType.Black)
                {
                    cmyk.K = value.ChannelValue;
                }
            }

            // Runs before the font is applied, because the TextFont setter colours the preview
            // from the picker. During UpdateViewFromModel the picker's change handler is detached,
            // so this assignment does not write back into the model.
            _colorPicker.SelectedColor = cmyk;

            // A null model font keeps whatever preview font was already set. A non-null one passes
            // to the setter, which disposes it later when it is replaced.
            if (_model.Font != null)
            {
                TextFont = _model.Font.AsFont;
            }
        }

        #endregion Init Methods

        /// <summary>
        /// Only the change handlers are toggled here. Button clicks and the template combo's
        /// DropDown and DropDownClosed stay wired from InitializeComponent for the life of the
        /// control.
        /// </summary>
        private void EventsLogIn()
        {
            _comboBoxLabelType.SelectedIndexChanged += _comboBoxLabelType_SelectedIndexChanged;
            _comboBoxPosition.SelectedIndexChanged += _comboBoxPosition_SelectedIndexChanged;
            _comboBoxFormat.SelectedIndexChanged += _comboBoxFormat_SelectedIndexChanged;
            _richTextBoxComment.TextChanged += _richTextBoxComment_TextChanged;
           
           // A freshly created delegate for the same method and target compares equal, so the
           // matching removal in EventsLogOut detaches it.
           _colorPicker.ColorSelectionChangedEvent += new EventHandler<QUARORIO.Controls.CMYKColorPicker.ColorSelectionChangedEventArgs>(_colorPicker_ColorSelectionChangedEvent);
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so this is harmless on the first
        /// UpdateViewFromModel.
        /// </summary>
        private void EventsLogOut()
        {
            _comboBoxLabelType.SelectedIndexChanged -= _comboBoxLabelType_SelectedIndexChanged;
            _comboBoxPosition.SelectedIndexChanged -= _comboBoxPosition_SelectedIndexChanged;
            _comboBoxFormat.SelectedIndexChanged -= _comboBoxFormat_SelectedIndexChanged;
            _richTextBoxComment.TextChanged -= _richTextBoxComment_TextChanged;

            _colorPicker.ColorSelectionChangedEvent -= new EventHandler<QUARORIO.Controls.CMYKColorPicker.ColorSelectionChangedEventArgs>(_colorPicker_ColorSelectionChangedEvent);
        }

        #region Controls Event Handlers

        /// <summary>
        /// Fires on every text change, so the controller is called once per keystroke.
        /// </summary>
        private void _richTextBoxComment_TextChanged(object sender, EventArgs e)
        {
            _model.Comment = _richTextBoxComment.Text;

            _controller.UpdateModelFromView(_model);
        }

        private void _comboBoxLabelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting the placeholder would store Guid.Empty as the current template.
            _model.CurrentLabelTemplate = ((ComboItem<Guid>) _comboBoxLabelType.SelectedItem).ID;

            _controller.UpdateModelFromView(_model);
        }

        private void _comboBoxPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            _model.CurrentPosition = ((ComboItem<string>) _comboBoxPosition.SelectedItem).ID;

            _controller.UpdateModelFromView(_model);
        }

        private void _comboBoxFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            _model.LabelFormat = ((ComboItem<LabelStyle>)_comboBoxFormat.SelectedItem).ID;

            _controller.UpdateModelFromView(_model);
        }

        /// <summary>
        /// Passes the current model to the controller's second entry point. It needs both Init and
        /// UpdateViewFromModel to have run.
        /// </summary>
        internal void UpdateModelFromOutside()
        {
            _controller.UpdateModelFromOutside(_model);
        }

        #endregion

        private void _buttonEdit_Click(object sender, EventArgs e)
        {
            OnShowLabelTemplatesEdit();
        }

        /// <summary>
        /// Takes the placeholder out while the list is open, so it cannot be chosen as a real
        /// template.
        /// </summary>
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

            // When the list closes with no selection, the placeholder is reinserted at index 0
            // rather than at its original last position. It is reselected with the handler
            // detached, so CurrentLabelTemplate is not overwritten with Guid.Empty.
            if (_comboBoxLabelType.SelectedIndex == -1 && !_comboBoxLabelType.Items.Contains(_customItem))
            {
                _comboBoxLabelType.Items.Insert(0, _customItem);
                _comboBoxLabelType.SelectedIndexChanged -= _comboBoxLabelType_SelectedIndexChanged;
                _comboBoxLabelType.SelectedItem = _customItem;
                _comboBoxLabelType.SelectedIndexChanged += _comboBoxLabelType_SelectedIndexChanged;
            }
        }

        #region Responding to tree view changes

        /// <summary>
        /// The comment box becomes read-only rather than disabled, and labels are left untouched.
        /// The next UpdateViewFromModel clears ReadOnly and recomputes every enabled state.
        /// </summary>
        public void DisableAllControls()
        {
            _comboBoxPosition.Enabled = false;
            _comboBoxLabelType.Enabled = false;
            _richTextBoxComment.ReadOnly = true;
            _buttonEdit.Enabled = false;
            _buttonFont.Enabled = false;
            _colorPicker.Enabled = false;
            _comboBoxFormat.Enabled = false;
        }

        /// <summary>
        /// Each highlight sets only a background colour; nothing in this class resets it, so it
        /// stays until the next call.
        /// </summary>
        public void HighlightPosition(System.Drawing.Color highlightColor)
        {
            _comboBoxPosition.BackColor = highlightColor;
        }

        public void HighlightComment(System.Drawing.Color highlightColor)
        {
            _richTextBoxComment.BackColor = highlightColor;
        }

        public void HighlightLabelType(System.Drawing.Color highlightColor)
        {
            _comboBoxLabelType.BackColor = highlightColor;
        }

        /// <summary>
        /// Font highlighting colours the preview label, not the font button.
        /// </summary>
        public void HighlightFont(System.Drawing.Color highlightColor)
        {
            lblFontPreview.BackColor = highlightColor;
        }

        public void HighlightFormat(System.Drawing.Color highlightColor)
        {
            _comboBoxFormat.BackColor = highlightColor;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// CleanUp runs only on the disposing path, before the designer container and the base
        /// control are disposed.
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
        /// Designer layout. The picker defaults to C 0, M 0, Y 0, K 100 until
        /// CheckAndUpdateFontControls copies the model colour. The font button click and the
        /// template combo's drop-down events are wired here permanently.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioLabelsView));
            BraraNexCMYK defaultColor = new BraraNexCMYK();
            _labelTypeLabel = new Label();
            _labelPosition = new Label();
            _panelMain = new Panel();
            tableLayoutPanel1 = new TableLayoutPanel();
            _comboBoxPosition = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            _labelFormat = new Label();
            _comboBoxFormat = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            _lblColor = new Label();
            _colorPicker = new QUARORIO.Controls.CMYKColorPicker.CMYKColorPickerButtonCtrl();
            _lblFont = new Label();
            _buttonFont = new QUARORIO.Controls.CycleButton();
            lblFontPreview = new Label();
            lblFontSettings = new Label();
            _richTextBoxComment = new RichTextBox();
            _buttonEdit = new Button();
            _labelComment = new Label();
            _comboBoxLabelType = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            _toolTipLabelView = new ToolTip(components);
            _panelMain.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // _labelTypeLabel
            // 
            resources.ApplyResources(_labelTypeLabel, "_labelTypeLabel");
            _labelTypeLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            _labelTypeLabel.Name = "_labelTypeLabel";
            // 
            // _labelPosition
            // 
            resources.ApplyResources(_labelPosition, "_labelPosition");
            _labelPosition.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            _labelPosition.Name = "_labelPosition";
            // 
            // _panelMain
            // 
            resources.ApplyResources(_panelMain, "_panelMain");
            _panelMain.Controls.Add(tableLayoutPanel1);
            _panelMain.Controls.Add(_lblColor);
            _panelMain.Controls.Add(_colorPicker);
            _panelMain.Controls.Add(_lblFont);
            _panelMain.Controls.Add(_buttonFont);
            _panelMain.Controls.Add(lblFontPreview);
            _panelMain.Controls.Add(lblFontSettings);
            _panelMain.Controls.Add(_richTextBoxComment);
            _panelMain.Controls.Add(_buttonEdit);
            _panelMain.Controls.Add(_labelComment);
            _panelMain.Controls.Add(_labelTypeLabel);
            _panelMain.Controls.Add(_comboBoxLabelType);
            _panelMain.Name = "_panelMain";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(_labelPosition, 0, 0);
            tableLayoutPanel1.Controls.Add(_comboBoxPosition, 0, 1);
            tableLayoutPanel1.Controls.Add(_labelFormat, 2, 0);
            tableLayoutPanel1.Controls.Add(_comboBoxFormat, 2, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _comboBoxPosition
            // 
            resources.ApplyResources(_comboBoxPosition, "_comboBoxPosition");
            _comboBoxPosition.AutoAdjustItemHeight = false;
            _comboBoxPosition.AutoSizeDropDownWidth = true;
            _comboBoxPosition.BackColor = System.Drawing.Color.White;
            _comboBoxPosition.DrawMode = DrawMode.OwnerDrawVariable;
            _comboBoxPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxPosition.ForeColor = System.Drawing.Color.Black;
            _comboBoxPosition.FormattingEnabled = true;
            _comboBoxPosition.Name = "_comboBoxPosition";
            _comboBoxPosition.ParentDatagridViewRowIndex = 0;
            _comboBoxPosition.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            _comboBoxPosition.SeparatorHeight = 1;
            _comboBoxPosition.SeparatorMargin = new Padding(1, 0, 1, 0);
            _comboBoxPosition.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            _comboBoxPosition.ShowToolTip = true;
            _comboBoxPosition.UseBackColorForDisabledState = false;
            // 
            // _labelFormat
            // 
            resources.ApplyResources(_labelFormat, "_labelFormat");
            _labelFormat.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            _labelFormat.Name = "_labelFormat";
            // 
            // _comboBoxFormat
            // 
            resources.ApplyResources(_comboBoxFormat, "_comboBoxFormat");
            _comboBoxFormat.AutoAdjustItemHeight = false;
            _comboBoxFormat.AutoSizeDropDownWidth = true;
            _comboBoxFormat.BackColor = System.Drawing.Color.White;
            _comboBoxFormat.DrawMode = DrawMode.OwnerDrawVariable;
            _comboBoxFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxFormat.ForeColor = System.Drawing.Color.Black;
            _comboBoxFormat.FormattingEnabled = true;
            _comboBoxFormat.Name = "_comboBoxFormat";
            _comboBoxFormat.ParentDatagridViewRowIndex = 0;
            _comboBoxFormat.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            _comboBoxFormat.SeparatorHeight = 1;
            _comboBoxFormat.SeparatorMargin = new Padding(1, 0, 1, 0);
            _comboBoxFormat.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            _comboBoxFormat.ShowToolTip = true;
            _comboBoxFormat.UseBackColorForDisabledState = false;
            // 
            // _lblColor
            // 
            resources.ApplyResources(_lblColor, "_lblColor");
            _lblColor.Name = "_lblColor";
            // 
            // _colorPicker
            // 
            resources.ApplyResources(_colorPicker, "_colorPicker");
            _colorPicker.Name = "_colorPicker";
            defaultColor.C = 0d;
            defaultColor.K = 100d;
            defaultColor.M = 0d;
            defaultColor.Name = "CMYK";
            defaultColor.Y = 0d;
            _colorPicker.SelectedColor = defaultColor;
            // 
            // _lblFont
            // 
            resources.ApplyResources(_lblFont, "_lblFont");
            _lblFont.Name = "_lblFont";
            // 
            // _buttonFont
            // 
            resources.ApplyResources(_buttonFont, "_buttonFont");
            _buttonFont.Captions = new string[0];
            _buttonFont.Index = 0;
            _buttonFont.Name = "_buttonFont";
            _buttonFont.ShowMenu = true;
            _buttonFont.UseVisualStyleBackColor = true;
            _buttonFont.Click += _buttonFont_Click;
            // 
            // lblFontPreview
            // 
            resources.ApplyResources(lblFontPreview, "lblFontPreview");
            lblFontPreview.BackColor = System.Drawing.Color.WhiteSmoke;
            lblFontPreview.Name = "lblFontPreview";
            // 
            // lblFontSettings
            // 
            resources.ApplyResources(lblFontSettings, "lblFontSettings");
            lblFontSettings.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            lblFontSettings.Name = "lblFontSettings";
            // 
            // _richTextBoxComment
            // 
            resources.ApplyResources(_richTextBoxComment, "_richTextBoxComment");
            _richTextBoxComment.Name = "_richTextBoxComment";
            _toolTipLabelView.SetToolTip(_richTextBoxComment, resources.GetString("_richTextBoxComment.ToolTip"));
            // 
            // _buttonEdit
            // 
            resources.ApplyResources(_buttonEdit, "_buttonEdit");
            _buttonEdit.Name = "_buttonEdit";
            _toolTipLabelView.SetToolTip(_buttonEdit, resources.GetString("_buttonEdit.ToolTip"));
            _buttonEdit.UseVisualStyleBackColor = true;
            _buttonEdit.Click += _buttonEdit_Click;
            // 
            // _labelComment
            // 
            resources.ApplyResources(_labelComment, "_labelComment");
            _labelComment.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            _labelComment.Name = "_labelComment";
            // 
            // _comboBoxLabelType
            // 
            resources.ApplyResources(_comboBoxLabelType, "_comboBoxLabelType");
            _comboBoxLabelType.AutoAdjustItemHeight = false;
            _comboBoxLabelType.AutoSizeDropDownWidth = true;
            _comboBoxLabelType.BackColor = System.Drawing.Color.White;
            _comboBoxLabelType.DrawMode = DrawMode.OwnerDrawVariable;
            _comboBoxLabelType.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxLabelType.ForeColor = System.Drawing.Color.Black;
            _comboBoxLabelType.FormattingEnabled = true;
            _comboBoxLabelType.Name = "_comboBoxLabelType";
            _comboBoxLabelType.ParentDatagridViewRowIndex = 0;
            _comboBoxLabelType.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            _comboBoxLabelType.SeparatorHeight = 1;
            _comboBoxLabelType.SeparatorMargin = new Padding(1, 0, 1, 0);
            _comboBoxLabelType.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            _comboBoxLabelType.ShowToolTip = true;
            _comboBoxLabelType.UseBackColorForDisabledState = false;
            _comboBoxLabelType.DropDown += _comboBoxLabelType_DropDown;
            _comboBoxLabelType.DropDownClosed += _comboBoxLabelType_DropDownClosed;
            // 
            // QuarorioLabelsView
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = System.Drawing.Color.White;
            Controls.Add(_panelMain);
            resources.ApplyResources(this, "$this");
            Name = "QuarorioLabelsView";
            _panelMain.ResumeLayout(false);
            _panelMain.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }

    #endregion
}
