/*
 * Implements a form for defining a custom spot color, either as CMYK percentages with optional
 * ink-layer amounts, as a Lab value, or as one of several fixed presets. Callers build it through
 * Create, which adds one label and edit row per managed ink sub-domain (and per unmanaged one when
 * allowed) and grows the form to fit; they can then assign CurrentColDef to preload an existing
 * definition and call ShowDialog. The color-system combo box drives everything: its selection sets
 * _colorType, SetUI shows the matching controls, and UpdateColors turns the visible values into
 * _currentColor, which _colorLabel_Paint previews. Pressing OK rebuilds the color, packs it into a
 * ColorDefinitionModel and a ColorItem exposed by CreatedColorItem, and closes. Location and size
 * are stored in Settings on closing and restored by ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.ComboBoxWithImages;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.Printer;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.Colors;
using QUARORIO.Tools.ControlUtilties;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Controls;
using BasicTools;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CP.Properties;
using Resources = QUARORIO.CPTools.Controls.Properties.Resources;

namespace QUARORIO.Colors.SpotColors.Dialogs
{
    public partial class DefineSpotColorDialog : Form
    {
        #region constants
        /// <summary>
        /// Font and glyph for the large "T" drawn in the preview label, so that the translucent
        /// color fill over it shows how opaque it is.
        /// </summary>
        private const string DEFAULT_FONT = "Times New Roman";
        private const string T_STR = "T";
        #endregion

        #region members
        /// <summary>
        /// Last CMYK computed by UpdateColors or loaded by CurrentCMYK; read when building the
        /// definition and the ColorItem.
        /// </summary>
        private CMYK _currentCMYK;
        /// <summary>
        /// Last Lab read from the Lab edits; on OK it is replaced by a fixed out-of-range triple
        /// unless the dialog is in Lab mode.
        /// </summary>
        private Lab _currentLab;
        /// <summary>
        /// Definition loaded through CurrentColDef; CreateColorDefinition copies its PrintOrder, so
        /// it has to be set before OK is pressed.
        /// </summary>
        private ColorDefinitionModel _currentColDef;

        #region used in where clauses, do not rename
        /// <summary>
        /// Result of the dialog; stays null unless OK was clicked.
        /// </summary>
        private ColorItem _colorItem;
        /// <summary>
        /// Rows created in Create for the managed ink sub-domains; each edit's Tag holds its
        /// sub-domain string, which is how values are matched when loading and saving.
        /// </summary>
        private IList<Label> _managedInkLayersLabelCollection;
        private IList<DoubleEdit> _managedInkLayersNumUpDownCollection;
        /// <summary>
        /// Rows for unmanaged ink sub-domains; these lists stay empty unless Create was called with
        /// allowNonCMYKDefinition.
        /// </summary>
        private IList<Label> _unmanagedInkLayersLabelCollection;
        private IList<DoubleEdit> _unmanagedInkLayersNumUpDownCollection;
        /// <summary>
        /// Set by SetUI; when true, CreateColorDefinition emits a freeLab definition with no
        /// ink-layer values.
        /// </summary>
        private bool _useLab;
        /// <summary>
        /// Currently selected combo entry; UpdateColors and SetUI branch on it.
        /// </summary>
        private ImgComboBoxItemType _colorType;
        #endregion

        #region children of components
        /// <summary>
        /// Preview color produced by UpdateColors and painted by _colorLabel_Paint.
        /// </summary>
        private Color _currentColor = Color.White;
        private bool _useCmyk = true;
        #endregion
        #endregion

        #region constructor
        /// <summary>
        /// Private so instances come only from Create, which fills the ink-layer lists before the
        /// form is laid out.
        /// </summary>
        private DefineSpotColorDialog()
        {
            InitializeComponent();
            // Entering any value field selects its text so typing replaces the whole number.
            numeric_Cyan.Enter += numericUpDown_Enter;
            numeric_Magenta.Enter += numericUpDown_Enter;
            numeric_Yellow.Enter += numericUpDown_Enter;
            numeric_Black.Enter += numericUpDown_Enter;
            _nudL.Enter += numericUpDown_Enter;
            _nudA.Enter += numericUpDown_Enter;
            _nudB.Enter += numericUpDown_Enter;
            // Seeds the CMYK from the designer's default edit values before any combo selection
            // runs.
            _currentCMYK = new CMYK((double)numeric_Cyan.Value, (double)numeric_Magenta.Value, (double)numeric_Yellow.Value, (double)numeric_Black.Value);
            _colorItem = null;
            _cbWithCali.Checked = true;
            // InitComboBox must come last: setting SelectedIndex fires the selection handler and
            // thus SetUI and UpdateColors while the ink-layer lists are still null, which is why
            // those methods check the lists for null.
            QATools.Namer.ApplyTo(this);
            InitComboBox();
        }

        /// <summary>
        /// Fills the combo with the CMYK and Lab entries, a separator, then eight preset colors,
        /// each with a 12x12 swatch painted from the same CMYK values that UpdateColors assigns to
        /// that preset.
        /// </summary>
        private void InitComboBox()
        {
            _cbColorSystem.Items.Clear();
            _cbColorSystem.Items.Add(new ImgComboBoxItem(null, Resources.ComboBoxItemText_DefineSpotColorDlgCMYKValue, ImgComboBoxItemType.Cmyk));
            _cbColorSystem.Items.Add(new ImgComboBoxItem(null, Resources.ComboBoxItemText_DefineSpotColorDlgLABValue, ImgComboBoxItemType.Lab));
            _cbColorSystem.AddItemSeparator(1);
            var size = new Size(12, 12);
            Image redImage = new Bitmap(size.Width, size.Height);
            using (Graphics gfx = Graphics.FromImage(redImage))
            {
                using (SolidBrush brush = new SolidBrush(ColorTool.CMYK2Color(0.0, 100.0, 100.0, 0.0)))
                {
                    gfx.FillRectangle(brush, 0, 0, size.Width, size.Height);
                }
            }
            _cbColorSystem.Items.Add(new ImgComboBoxItem(redImage, Resources.ComboBoxItemText_DefineSpotCOlorDlgRed, ImgComboBoxItemType.Red));

            Image greenImage = new Bitmap(size.Width, size.Height);
            using (Graphics gfx = Graphics.FromImage(greenImage))
            {
                using (SolidBrush brush = new SolidBrush(ColorTool.CMYK2Color(100.0, 0.0, 100.0, 0.0)))
                {
                    gfx.FillRectangle(brush, 0, 0, size.Width, size.Height);
                }
            }
            _cbColorSystem.Items.Add(new ImgComboBoxItem(greenImage, Resources.ComboBoxItemText_DefineSpotColorDlgGreen, ImgComboBoxItemType.Green));

            Image blueImage = new Bitmap(size.Width, size.Height);
            using (Graphics gfx = Graphics.FromImage(blueImage))
            {
                using (var brush = new SolidBrush(ColorTool.CMYK2Color(100.0, 100.0, 0.0, 0.0)))
                {
                    gfx.FillRectangle(brush, 0, 0, size.Width, size.Height);
                }
            }
            _cbColorSystem.Items.Add(new ImgComboBoxItem(blueImage, Resources.ComboBoxItemText_DefineSpotColorDlgBlue, ImgComboBoxItemType.Blue));

            Image cyanImage = new Bitmap(size.Width, size.Height);
            using (Graphics gfx = Graphics.FromImage(cyanImage))
            {
                using (var brush = new SolidBrush(ColorTool.CMYK2Color(100.0, 0.0, 0.0, 0.0)))
                {
                    gfx.FillRectangle(brush, 0, 0, size.Width, size.Height);
                }
            }
            _cbColorSystem.Items.Add(new ImgComboBoxItem(cyanImage, Resources.ComboBoxItemText_DefineSpotColorDlgCyan, ImgComboBoxItemType.Cyan));

            Image magentaImage = new Bitmap(size.Width, size.Height);
            using (Graphics gfx = Graphics.FromImage(magentaImage))
            {
                using (var brush = new SolidBrush(ColorTool.CMYK2Color(0.0, 100.0, 0.0, 0.0)))
                {
                    gfx.FillRectangle(brush, 0, 0, size.Width, size.Height);
                }
            }
            _cbColorSystem.Items.Add(new ImgComboBoxItem(magentaImage, Resources.ComboBoxItemText_DefineSpotColorDlgMagenta, ImgComboBoxItemType.Magenta));

            Image yellowImage = new Bitmap(size.Width, size.Height);
            using (Graphics gfx = Graphics.FromImage(yellowImage))
            {
                using (var brush = new SolidBrush(ColorTool.CMYK2Color(0.0, 0.0, 100.0, 0.0)))
                {
                    gfx.FillRectangle(brush, 0, 0, size.Width, size.Height);
                }
            }
            _cbColorSystem.Items.Add(new ImgComboBoxItem(yellowImage, Resources.ComboBoxItemText_DefineSpotColorDlgYellow, ImgComboBoxItemType.Yellow));

            Image blackImage = new Bitmap(size.Width, size.Height);
            using (Graphics gfx = Graphics.FromImage(blackImage))
            {
                using (var brush = new SolidBrush(ColorTool.CMYK2Color(0.0, 0.0, 0.0, 100.0)))
                {
                    gfx.FillRectangle(brush, 0, 0, size.Width, size.Height);
                }
            }
            _cbColorSystem.Items.Add(new ImgComboBoxItem(blackImage, Resources.ComboBoxItemText_DefineSpotColorDlgBlack, ImgComboBoxItemType.Black));

            Image grayImage = new Bitmap(size.Width, size.Height);
            using (Graphics gfx = Graphics.FromImage(grayImage))
            {
                using (var brush = new SolidBrush(ColorTool.CMYK2Color(0.0, 0.0, 0.0, 50.0)))
                {
                    gfx.FillRectangle(brush, 0, 0, size.Width, size.Height);
                }
            }
            _cbColorSystem.Items.Add(new ImgComboBoxItem(grayImage, Resources.ComboBoxItemText_DefineSpotColorDglGray, ImgComboBoxItemType.Gray));

            // Shows every entry without a scroll bar, then selects the CMYK entry, which triggers
            // SetUI.
            _cbColorSystem.MaxDropDownItems = _cbColorSystem.Items.Count;
            _cbColorSystem.SelectedIndex = 0;
        }

        /// <summary>
        /// Factory for the dialog. Managed ink rows are always created; unmanaged rows only when
        /// allowNonCMYKDefinition is true. Label and edit layout is copied from the designer
        /// resources of label4 and numeric_Black, so new rows share their size and left position;
        /// vertical placement is done later in EnableDisableNonCmykContext. Each edit reports
        /// changes to CMYKValue_DoubleChanged so the preview follows it.
        /// </summary>
        public static DefineSpotColorDialog Create(
            bool allowNonCMYKDefinition, 
            IList<string> managedInkColorSubDomainCollection, 
            IList<string> unmanagedInkColorSubDomainCollection)
        {
            //build dialog
            var dialog = new DefineSpotColorDialog();
            // Separate resource manager used only to copy designer layout onto the controls made
            // here.
            var resources = new ComponentResourceManager(typeof(DefineSpotColorDialog));

            //**************       ink layers       ***********************//
            // managed ink layers:
            dialog._managedInkLayersLabelCollection = new List<Label>();
            dialog._managedInkLayersNumUpDownCollection = new List<DoubleEdit>();
            foreach(var inkCompontentSubDomain in managedInkColorSubDomainCollection)
            {
                var label = new Label();
                resources.ApplyResources(label, "label4");
                // Label text comes from the ink domain factory; the raw sub-domain string goes
                // into the edit's Tag.
                label.Text = InkColorDomainFactory.GetUIStringForDomainComponent(inkCompontentSubDomain);

                // Managed edits are plain DoubleEdit with two decimals; unlike the unmanaged ones
                // below, no range or "%" suffix is set here.
                var nud = new DoubleEdit();
                nud.DecimalPlaces = 2;
                resources.ApplyResources(nud, "numeric_Black");
                nud.Tag = inkCompontentSubDomain;

                dialog._managedInkLayersLabelCollection.Add(label);
                dialog._managedInkLayersNumUpDownCollection.Add(nud);
                nud.DoubleChanged += dialog.CMYKValue_DoubleChanged;
            }

            // unmanaged ink layers
            dialog._unmanagedInkLayersLabelCollection = new List<Label>();
            dialog._unmanagedInkLayersNumUpDownCollection = new List<DoubleEdit>();
            if (allowNonCMYKDefinition)
            {
                foreach (var inkCompontentSubDomain in unmanagedInkColorSubDomainCollection)
                {
                    var label = new Label();
                    resources.ApplyResources(label, "label4");
                    label.Text = InkColorDomainFactory.GetUIStringForDomainComponent(inkCompontentSubDomain);

                    // Unmanaged edits are StringEdit limited to 0..100 with a "%" suffix and two
                    // decimals.
                    var nud = new StringEdit();
                    nud.MaxVal = 100;
                    nud.MinVal = 0;
                    nud.DisplayString = "%";
                    nud.DecimalPlaces = 2;
                    resources.ApplyResources(nud, "numeric_Black");
                    nud.Tag = inkCompontentSubDomain;

                    dialog._unmanagedInkLayersLabelCollection.Add(label);
                    dialog._unmanagedInkLayersNumUpDownCollection.Add(nud);
                    nud.DoubleChanged += dialog.CMYKValue_DoubleChanged;
                }
            }

            // Positions and sizes everything only after both lists are complete, because the
            // height grows by the total row count.
            dialog.EnableDisableNonCmykContext(allowNonCMYKDefinition);

            return dialog;
        }

        /// <summary>
        /// Locks the calibration box checked and disabled, stacks the ink rows under the Black row,
        /// and grows the form. Row pitch is taken from the gap between the first two CMYK labels
        /// (dstY) and edits (dstY2). Example: dstY = 26 with two managed and one unmanaged row
        /// gives labels at label4.Top + 26, + 52 and + 78, and height = 78. Managed rows are
        /// visible only when non-CMYK definitions are allowed.
        /// </summary>
        private void EnableDisableNonCmykContext(bool allowNonCMYKDefinition)
        {
            this._cbWithCali.Enabled = false;
            this._cbWithCali.Checked = true;

            //resize
            var dstY = this.label2.Top - this.label1.Top;
            var dstY2 = this.numeric_Magenta.Top - this.numeric_Cyan.Top;
            var i = 1;
            foreach (var label in this._managedInkLayersLabelCollection)
            {
                label.Visible = allowNonCMYKDefinition;
                label.Top = this.label4.Top + i * dstY;
                Controls.Add(label);
                i++;
            }

            i = 1;
            foreach (var nud in this._managedInkLayersNumUpDownCollection)
            {
                nud.Visible = allowNonCMYKDefinition;
                nud.Top = this.numeric_Black.Top + i * dstY2;
                Controls.Add(nud);
                i++;
            }

            // Height counts every managed row plus every unmanaged row.
            var height = dstY * (_managedInkLayersNumUpDownCollection.Count + _unmanagedInkLayersNumUpDownCollection.Count);
            // Unmanaged rows continue the numbering after the managed rows so both sets form one
            // column.
            i = this._managedInkLayersLabelCollection.Count + 1;
            foreach (var label in this._unmanagedInkLayersLabelCollection)
            {
                label.Visible = allowNonCMYKDefinition;
                label.Top = this.label4.Top + i * dstY;
                Controls.Add(label);
                i++;
            }

            i = this._managedInkLayersNumUpDownCollection.Count + 1;
            foreach (var nud in this._unmanagedInkLayersNumUpDownCollection)
            {
                nud.Visible = allowNonCMYKDefinition;
                nud.Top = this.numeric_Black.Top + i * dstY2;
                Controls.Add(nud);
                i++;
            }

            // resize dialog
            var maximumSize = new Size(this.MaximumSize.Width, this.MaximumSize.Height + height);
            this.MaximumSize = maximumSize;
            this.Height += height;
            var minimumSize = new Size(this.MinimumSize.Width, this.MinimumSize.Height + height);
            this.MinimumSize = minimumSize;

            // Controls that sit below the value rows are shifted down by the same amount.
            this._colorLabel.Top += height;
            this._cbWithProfile.Top += height;
            this._cbWithCali.Top += height;
            this._cbMultiply.Top += height;

            Update();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Restores the saved location and size before showing modally; the FormClosing handler
        /// writes them back.
        /// </summary>
        public DialogResult ShowDialog()
        {
            this.Location = Settings.Default.SpotDefineLocation;
            this.Size = Settings.Default.SpotDefineSize;
            return base.ShowDialog();
        }


        /// <summary>
        /// Loads an existing definition into the controls. Lab definitions fill the Lab edits; all
        /// others gather C, M, Y and K from their channel values (missing channels stay 0) and push
        /// ink-component values into the matching layer edits. The combo item is selected after the
        /// values are written, so when the selection changes the resulting SetUI pass reads the new
        /// values. SetUI also resets the calibration, profile and, for presets, opacity controls,
        /// which is why UpdateColorProperties must run last to restore the definition's own
        /// settings.
        /// </summary>
        public IColorDefinitionAdmin CurrentColDef
        {
            set
            {
                _currentColDef = new ColorDefinitionModel(value);

                if(_currentColDef != null)
                {
                    if (_currentColDef.ColorType == ColorDefinition.colorType.freeLab)
                    {
                        CurrentLab = _currentColDef.TargetLab;
                        SelectComboitem(ImgComboBoxItemType.Lab);
                    }
                    else
                    {
                        var c = 0.0;
                        var m = 0.0;
                        var y = 0.0;
                        var k = 0.0;
                        foreach(var colorVal in _currentColDef.ColorVal)
                        {
                            switch (colorVal.ChType)
                            {
                                case ChannelType.Cyan:
                                    c = colorVal.ChannelValue;
                                    break;
                                case ChannelType.Magenta:
                                    m = colorVal.ChannelValue;
                                    break;
                                case ChannelType.Yellow:
                                    y = colorVal.ChannelValue;
                                    break;
                                case ChannelType.Black:
                                    k = colorVal.ChannelValue;
                                    break;
                                case ChannelType.InkComponent:
                                    UpdateLayerColors(colorVal);
                                    break;
                            }
                        }

                        CurrentCMYK = new CMYK(c, m, y, k);
                        SelectComboitem(ImgComboBoxItemType.Cmyk);
                    }
                }

                // A nameless SpotCustomLab definition is forced to use printer calibration before
                // the checkboxes are filled.
                if (String.IsNullOrEmpty(_currentColDef.ColorName) && _currentColDef.ChannelColor == ChannelType.SpotCustomLab)
                {
                    _currentColDef.WithPrinterCalibration = true;
                }

                UpdateColorProperties();
            }
        }

        /// <summary>
        /// Writes one ink-component value into the edit whose Tag equals its Ink: main-layer values
        /// go to the managed edits, any other layer name to the unmanaged ones. Only the first
        /// match is set; no match changes nothing. A value that is not a ColorValForLayer throws
        /// InvalidConstraintException.
        /// </summary>
        private void UpdateLayerColors(ColorVal color)
        {
            if (color is ColorValForLayer)
            {
                var valForLayer = color as ColorValForLayer;
                if (valForLayer.LayerName == LayerContext.MainLayerName)
                {
                    foreach (var nud in _managedInkLayersNumUpDownCollection)
                    {
                        if (valForLayer.Ink == ((string)nud.Tag))
                        {
                            nud.Value = valForLayer.ChannelValue;
                            return;
                        }
                    }
                }
                else
                {
                    foreach (var nud in _unmanagedInkLayersNumUpDownCollection)
                    {
                        if (valForLayer.Ink == ((string)nud.Tag))
                        {
                            nud.Value = valForLayer.ChannelValue;
                            return;
                        }
                    }
                }
            }
            else
            {
                throw new InvalidConstraintException();
            }
        }

        private void UpdateColorProperties()
        {
            // TrackBar.Value throws ArgumentOutOfRangeException outside its range, which the
            // designer sets to 0..100, so Opacity must lie there; fractions are truncated by the
            // int cast.
            this._trackBarOpacity.Value = (int)this._currentColDef.Opacity;
            this._cbWithProfile.Checked = this._currentColDef.WithColorProfile;
            this._cbWithCali.Checked = this._currentColDef.WithPrinterCalibration;
            // Only ctMultiply checks the multiply box; ctAdd and any other combine type leave it
            // unchecked.
            switch (this._currentColDef.CombineType)
            {
                case SpotCombineType.ctAdd:
                    this._cbMultiply.Checked = false;
                    break;
                case SpotCombineType.ctMultiply:
                    this._cbMultiply.Checked = true;
                    break;
                default:
                    this._cbMultiply.Checked = false;
                    break;
            }

        }

        public IColorItem CreatedColorItem
        {
            get
            {
                return _colorItem;
            }
        }

        /// <summary>
        /// Selects the first combo entry whose type has the same name as itemType; separators and
        /// non-ImgComboBoxItem entries are skipped, and an unmatched type leaves the selection as
        /// it is.
        /// </summary>
        private void SelectComboitem(ImgComboBoxItemType itemType)
        {
            foreach (var item in _cbColorSystem.Items)
            {
                var imgItem = item as ImgComboBoxItem;
                if (imgItem != null && imgItem.Type is ImgComboBoxItemType &&
                    String.Equals(imgItem.Type.ToString(), itemType.ToString()))
                {
                    _cbColorSystem.SelectedItem = imgItem;
                    return;
                }
            }
        }
        #endregion

        #region other methods
        /// <summary>
        /// Recomputes _currentColor from the active mode. CMYK mode reads the four edits; Lab mode
        /// reads the three Lab edits and leaves _currentCMYK untouched; preset modes load fixed
        /// CMYK values. The result is only stored, so callers invalidate _colorLabel to repaint.
        /// </summary>
        private void UpdateColors()
        {
            if (_colorType == ImgComboBoxItemType.Cmyk)
            {
                _currentCMYK = new CMYK((double)numeric_Cyan.Value, (double)numeric_Magenta.Value, (double)numeric_Yellow.Value, (double)numeric_Black.Value);
                _currentColor = ColorTool.CMYK2Color(_currentCMYK.c, 
                    _currentCMYK.m, _currentCMYK.y, _currentCMYK.k);

                // Null check is needed because this runs from the constructor's combo selection
                // before Create has built the lists.
                if (_unmanagedInkLayersNumUpDownCollection != null)
                {
                    for(var i = 0; i < _unmanagedInkLayersNumUpDownCollection.Count; i++)
                    {
                        var nud = _unmanagedInkLayersNumUpDownCollection[i];
                        // For each unmanaged ink with a positive amount whose UI color is
                        // LightGray, the preview is darkened by adding 20 to K, capped at 100: K =
                        // 30 becomes 50, K = 90 gives 110, which is not below 100, so 100.
                        if((double)nud.Value > 0)
                        {
                            _currentColor = ColorTool.CMYK2Color(_currentCMYK.c,
                                _currentCMYK.m,
                                _currentCMYK.y,
                                _currentCMYK.k);

                            if (InkColorDomainFactory.GetUIColorForDomainComponent((string)nud.Tag) == Color.LightGray)
                            {
                                _currentColor = ColorTool.CMYK2Color(_currentCMYK.c,
                                    _currentCMYK.m,
                                    _currentCMYK.y,
                                    _currentCMYK.k + 20 < 100 ? _currentCMYK.k + 20 : 100);
                            }
                        }
                    }
                }
            }
            else if (_colorType == ImgComboBoxItemType.Lab)
            {
                _currentLab = new Lab((double)_nudL.Value, (double)_nudA.Value, (double)_nudB.Value);
                _currentColor = ColorTool.Lab2Color(_currentLab.L, _currentLab.a, _currentLab.b);
            }
            else
            {
                switch (_colorType)
                {
                    case ImgComboBoxItemType.Red:
                        _currentCMYK = new CMYK(0.0, 100.0, 100.0, 0.0);
                        break;
                    case ImgComboBoxItemType.Green:
                        _currentCMYK = new CMYK(100.0, 0.0, 100.0, 0.0);
                        break;
                    case ImgComboBoxItemType.Blue:
                        _currentCMYK = new CMYK(100.0, 100.0, 0.0, 0.0);
                        break;
                    case ImgComboBoxItemType.Cyan:
                        _currentCMYK = new CMYK(100.0, 0.0, 0.0, 0.0);
                        break;
                    case ImgComboBoxItemType.Magenta:
                        _currentCMYK = new CMYK(0.0, 100.0, 0.0, 0.0);
                        break;
                    case ImgComboBoxItemType.Yellow:
                        _currentCMYK = new CMYK(0.0, 0.0, 100.0, 0.0);
                        break;
                    case ImgComboBoxItemType.Black:
                        _currentCMYK = new CMYK(0.0, 0.0, 0.0, 100.0);
                        break;
                    case ImgComboBoxItemType.Gray:
                        _currentCMYK = new CMYK(0.0, 0.0, 0.0, 50.0);
                        break;
                }

                _currentColor = ColorTool.CMYK2Color(_currentCMYK.c, _currentCMYK.m, _currentCMYK.y, _currentCMYK.k);
            }

        }

        /// <summary>
        /// Builds the definition handed back by OK. It always holds the four CMYK channels and the
        /// current Lab, named with the localized "Custom" text and copying PrintOrder from the
        /// loaded definition. In Lab mode only the type changes to freeLab; otherwise each ink edit
        /// above 0.009 adds a ColorValForLayer, so a value shown as 0.00 is dropped while 0.01 is
        /// kept. Managed inks go to the main layer with order 0, unmanaged inks to the additional
        /// layer with order -1.
        /// </summary>
        private ColorDefinitionModel CreateColorDefinition()
        {
            var colorDefinition = new ColorDefinitionModel()
                                      {
                                          PrintOrder = _currentColDef.PrintOrder,
                                          ColorName = Localized.Resources.Properties.Resources.Custom,
                                          ColorType = ColorDefinition.colorType.ThreeColor,
                                          ChannelColor = ChannelType.InkComponent,
                                          TargetLab = _currentLab,
                                          ColorVal = new List<ColorVal>
                                                         {
                                                             new ColorVal(ChannelType.Cyan, _currentCMYK.c),
                                                             new ColorVal(ChannelType.Magenta, _currentCMYK.m),
                                                             new ColorVal(ChannelType.Yellow, _currentCMYK.y),
                                                             new ColorVal(ChannelType.Black, _currentCMYK.k)
                                                         }
                                      };
            if(_useLab)
            {
                colorDefinition.ColorType = ColorDefinition.colorType.freeLab;
            }
            else
            {
                foreach(var nud in this._managedInkLayersNumUpDownCollection)
                {
                    var val = (double)nud.Value;
                    var ink = (string)nud.Tag;
                    if (val > 0.009)
                    {
                        var newVal = new ColorValForLayer(ChannelType.InkComponent, val);
                        newVal.SpotcolorName = "Custom";
                        newVal.Ink = ink;
                        newVal.LayerName = LayerContext.MainLayerName;
                        newVal.LayerOrder = 0;
                        colorDefinition.ColorVal.Add(newVal);
                    }
                }

                foreach(var nud in this._unmanagedInkLayersNumUpDownCollection)
                {
                    var val = (double)nud.Value;
                    var ink = (string)nud.Tag;
                    if (val > 0.009)
                    {
                        var newVal = new ColorValForLayer(ChannelType.InkComponent, val);
                        newVal.SpotcolorName = "Custom";
                        newVal.Ink = ink;
                        newVal.LayerName = LayerContext.AdditionalLayerName;
                        newVal.LayerOrder = -1;
                        colorDefinition.ColorVal.Add(newVal);
                    }
                }
            }
            

            // Opacity, profile, calibration and combine type are copied from the controls as they
            // are at OK time.
            colorDefinition.Opacity = _trackBarOpacity.Value;
            colorDefinition.WithColorProfile = _cbWithProfile.Checked;
            colorDefinition.WithPrinterCalibration = _cbWithCali.Checked;
            if(_cbMultiply.Checked)
            {
                colorDefinition.CombineType = SpotCombineType.ctMultiply;
            }
            else
            {
                colorDefinition.CombineType = SpotCombineType.ctAdd;
            }
            return colorDefinition;
        }

        /// <summary>
        /// Returns how many characters of the edit's text to select when it gains focus. With no
        /// decimals it is the plain value length. If the value string has no separator, room for
        /// the separator and decimals is added: value 5 with two decimals gives 1 + 2 + 1 = 4,
        /// matching "5,00"; value 5.5 gives "5.5" and so 3. A null control gives 0.
        /// </summary>
        private int GetValueTextLength(NumericUpDown numericUpDown)
        {
            if (numericUpDown == null)
                return 0;

            int currentLength = 0;
            string currentValString = numericUpDown.Value.ToString();
            if (numericUpDown.DecimalPlaces <= 0)
            {
                return currentValString.Length;
            }

            if (currentValString.Contains(".") || currentValString.Contains(","))
            {
                currentLength = currentValString.Length;
            }
            else
            {
                currentLength = currentValString.Length;
                currentLength += numericUpDown.DecimalPlaces + 1; //+1 for ","
            }

            return currentLength;
        }

        /// <summary>
        /// This method updates the enabled value of the UI Controls 
        /// corresponding to the selected color type.
        /// </summary>
        private void SetUI()
        {
            // Preset colors get neither CMYK nor Lab fields; in every case the preview is
            // recomputed and repainted afterwards.
            switch (_colorType)
            {
                case ImgComboBoxItemType.Cmyk:
                    SetUI(true, false);
                    break;
                case ImgComboBoxItemType.Lab:
                    SetUI(false, true);
                    break;
                case ImgComboBoxItemType.Red:
                case ImgComboBoxItemType.Green:
                case ImgComboBoxItemType.Blue:
                case ImgComboBoxItemType.Cyan:
                case ImgComboBoxItemType.Magenta:
                case ImgComboBoxItemType.Yellow:
                case ImgComboBoxItemType.Black:
                case ImgComboBoxItemType.Gray:
                    SetUI(false, false);
                    break;
            }

            UpdateColors();
            _colorLabel.Invalidate();
        }

        /// <summary>
        /// Shows and enables the CMYK fields only in CMYK mode and the Lab fields only in Lab mode.
        /// Every call resets calibration to checked and profile to unchecked, and preset modes
        /// force opacity back to 100, so loaded settings must be reapplied after a mode change.
        /// Ink-layer rows are visible only in CMYK mode.
        /// </summary>
        private void SetUI(bool useCmyk, bool useLab)
        {
            label5.Visible           = useCmyk;
            numeric_Cyan.Enabled    = useCmyk && !useLab;
            numeric_Magenta.Enabled = useCmyk && !useLab;
            numeric_Yellow.Enabled  = useCmyk && !useLab;
            numeric_Black.Enabled   = useCmyk && !useLab;
            numeric_Cyan.Visible    = useCmyk && !useLab;
            numeric_Magenta.Visible = useCmyk && !useLab;
            numeric_Yellow.Visible  = useCmyk && !useLab;
            numeric_Black.Visible   = useCmyk && !useLab;
            label1.Visible           = useCmyk && !useLab;
            label2.Visible           = useCmyk && !useLab;
            label3.Visible           = useCmyk && !useLab;
            label4.Visible           = useCmyk && !useLab;

            _nudL.Enabled = !useCmyk && useLab;
            _nudA.Enabled = !useCmyk && useLab;
            _nudB.Enabled = !useCmyk && useLab;
            _nudL.Visible = !useCmyk && useLab;
            _nudA.Visible = !useCmyk && useLab;
            _nudB.Visible = !useCmyk && useLab;
            label10.Visible = !useCmyk && useLab;
            label11.Visible = !useCmyk && useLab;
            label12.Visible = !useCmyk && useLab;

            _cbWithCali.Checked = true;
            _cbWithProfile.Checked = false;

            // _useLab is what CreateColorDefinition and the OK handler test later.
            _useCmyk = useCmyk;
            _useLab = useLab;

            if(!useCmyk && !useLab)
            {
                _trackBarOpacity.Value = 100;
            }

            if(this._managedInkLayersLabelCollection != null)
            {
                foreach(var label in this._managedInkLayersLabelCollection)
                {
                    label.Visible = useCmyk;
                }
            }
            if(this._managedInkLayersNumUpDownCollection != null)
            {
                foreach(var nud in this._managedInkLayersNumUpDownCollection)
                {
                    nud.Visible = useCmyk;
                }
            }
            if(this._unmanagedInkLayersLabelCollection != null)
            {
                foreach(var label in this._unmanagedInkLayersLabelCollection)
                {
                    label.Visible = useCmyk;
                }
            }
            if (this._unmanagedInkLayersNumUpDownCollection != null)
            {
                foreach (var nud in this._unmanagedInkLayersNumUpDownCollection)
                {
                    nud.Visible = useCmyk;
                }
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Recomputes the color from the controls, then clears the unused model: Lab mode zeroes
        /// the CMYK, other modes set Lab to (-1, -129, -129), below the -128 minimum of the a and b
        /// edits. The ColorItem takes its name from the new definition. The button's designer
        /// DialogResult is OK, so ShowDialog reports OK.
        /// </summary>
        private void _buttonOK_Click(object sender, EventArgs e)
        {
            UpdateColors();
            if(_useLab)
            {
                _currentCMYK = new CMYK(0, 0, 0, 0);
            }
            else
            {
                _currentLab = new Lab(-1, -129, -129);
            }
            ColorDefinitionModel tmpColorDef = CreateColorDefinition();
            _colorItem = new ColorItem(
                tmpColorDef.ColorName,
                _currentColor,
                _currentCMYK,
                _currentLab,
                tmpColorDef);

            Close();
        }

        private void _buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void _trackBarOpacity_ValueChanged(object sender, EventArgs e)
        {
            // Shows the opacity as a percentage through the localized format, passing an empty
            // first argument, then repaints the preview.
            label9.Text = string.Format(
                Localized.Resources.Properties.Resources.ShortPercentThroughTaskFormat,
                string.Empty,
                _trackBarOpacity.Value.ToString());
            _colorLabel.Invalidate();
        }

        /// <summary>
        /// Fills a right triangle in the label's top-left corner whose legs run along the top and
        /// left edges.
        /// </summary>
        private void labelTriangle_Paint(object sender, PaintEventArgs e)
        {
            using (var currentPen = new Pen(Color.LightGray))
            {
                var point1 = new Point(0, 0);
                var point2 = new Point(0, labelTriangle.Height - 1);
                var point3 = new Point(labelTriangle.Width - 1, 0);
                var points = new[] { point1, point2, point3 };
                e.Graphics.FillPolygon(currentPen.Brush, points);
            }
        }

        /// <summary>
        /// Paints a shadowed "T" (a black copy offset by two pixels, then a black-to-gray gradient
        /// copy) and fills the whole label with the current color on top. With opacity enabled the
        /// alpha is value × 2.55 truncated: 100 gives 255, 50 gives 127, so the text shows through
        /// the fill; with the track bar disabled the fill is fully opaque.
        /// </summary>
        private void _colorLabel_Paint(object sender, PaintEventArgs e)
        {
            var pen = new Pen(Color.Black);

            var g = e.Graphics;

            // DRAW TEXTS
            var brushCurrentColor = new LinearGradientBrush(
                new Rectangle(10, 0, 100, 100),
                Color.Black, Color.Gray, LinearGradientMode.ForwardDiagonal);

            var font = new Font(DEFAULT_FONT, 80);
            g.DrawString(T_STR, font, pen.Brush, new RectangleF(20, 1 + 1, 100, 100));
            g.DrawString(T_STR, font, brushCurrentColor, new RectangleF(18, 0, 100, 100));

            if (_trackBarOpacity.Enabled)
            {
                int iAlpha = (int)(_trackBarOpacity.Value * 2.55);
                pen.Color = Color.FromArgb(iAlpha, _currentColor);
            }
            else
            {
                pen.Color = _currentColor;
            }

            // Drawn after the text on purpose; the fill's transparency is what makes the "T"
            // visible.
            g.FillRectangle(pen.Brush, _colorLabel.ClientRectangle);

            pen.Dispose();
            font.Dispose();
            brushCurrentColor.Dispose();
        }

        /// <summary>
        /// Shared by the CMYK edits and every ink-layer edit made in Create.
        /// </summary>
        private void CMYKValue_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            UpdateColors();
            _colorLabel.Invalidate();
        }

        /// <summary>
        /// Multiply mode disables the opacity track bar and sets it to 0; unchecking re-enables it
        /// but leaves the value at 0.
        /// </summary>
        private void _cbMultiply_CheckedChanged(object sender, EventArgs e)
        {
            _trackBarOpacity.Enabled = !_cbMultiply.Checked;
            if (_trackBarOpacity.Enabled == false)
            {
                _trackBarOpacity.Value = 0;
            }
            _colorLabel.Invalidate();
        }

        /// <summary>
        /// Any exception from the cast or the selection is swallowed, so focusing a field never
        /// fails.
        /// </summary>
        private void numericUpDown_Enter(object sender, EventArgs e)
        {
            try
            {
                int selectLength = this.GetValueTextLength(sender as NumericUpDown);
                (sender as NumericUpDown).Select(0, selectLength);
            }
            catch
            { }
        }

        /// <summary>
        /// Persists the position and size that ShowDialog restores next time.
        /// </summary>
        private void DefineSpotColorDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            Settings.Default.SpotDefineLocation = this.Location;
            Settings.Default.SpotDefineSize = this.Size;
            Settings.Default.Save();
        }

        /// <summary>
        /// Separators and other entries without an ImgComboBoxItemType are ignored; otherwise the
        /// type is turned into the enum by name and the UI is switched.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = _cbColorSystem.SelectedItem as ImgComboBoxItem;
            if (item != null && item.Type is ImgComboBoxItemType)
            {
                var newType = (ImgComboBoxItemType)Enum.Parse(typeof(ImgComboBoxItemType), item.Type.ToString());
                _colorType = newType;
                SetUI();
            }
        }

        private void LABValue_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            UpdateColors();
            _colorLabel.Invalidate();
        }

        /// <summary>
        /// Setting writes the four CMYK edits and recomputes the preview color from them.
        /// </summary>
        private CMYK CurrentCMYK
        {
            get
            {
                return _currentCMYK;
            }
            set
            {
                numeric_Cyan.Value = value.c;
                numeric_Magenta.Value = value.m;
                numeric_Yellow.Value = value.y;
                numeric_Black.Value = value.k;

                UpdateColors();
            }
        }

        //control == _nudL/_nudA/_nudB
        private Lab CurrentLab
        {
            get
            {
                return this._currentLab;
            }
            // Only fills the Lab edits; the Lab model and preview are refreshed by the next
            // UpdateColors, as triggered when CurrentColDef selects the Lab entry.
            set
            {
                this._nudL.Value = value.L;
                this._nudA.Value = value.a;
                this._nudB.Value = value.b;
            }
        }
        #endregion
    }
}
