/*
 * Builds a name-sorted, searchable list of colour items and hands that same list to a scroll bar
 * and a colour list. The items come either from a controller's standard model (Init) or from a
 * list passed in (InitWithColors). Typing in the search field restarts a 600 ms timer, and its
 * tick rebuilds the list through the name filter, then asks the scroll bar to find the search
 * text. Picking an item stores it as the selection and, for a loaded item, shows its colour and
 * its L, a and b values. With a controller, its database and project change events rebuild the
 * list, and Dispose removes those handlers through Cleanup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.ColorList;
using QUARORIO.CP.Controller;
using QUARORIO.CPTypes.CommonComparer;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Colors;
using QUARORIO.Controls;

using CPTools.ProductInfo.Boundaries;

using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Searchable list of printing inks; picking one shows its swatch and its L, a and b values.
    /// </summary>
    public class QuarorioStandardAvailablePrintingInksCtrl : UserControl
    {
        /// <summary>
        /// Shown in the Lab labels until an ink has been picked.
        /// </summary>
        private const string ZERO_STR = "0";
        private const string NUMBER_FORMAT_STR = "{0:F2}";
        private IStandardDialogController _controller;
        /// <summary>
        /// Returned by SelectedColorItem. Because an unloaded item is stored too, this can differ
        /// from the item whose values the swatch and labels show.
        /// </summary>
        private IColorItem _selectedColorItem;
        /// <summary>
        /// Starts as an empty list in the constructor, so a rebuild without a controller gives an
        /// empty list until InitWithColors replaces it with the caller's list.
        /// </summary>
        private List<McpColorModel> _colors;

        private System.ComponentModel.IContainer components;
        private QuarorioTabControl quarorioTabControl;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label _label_b;
        private System.Windows.Forms.Label _label_a;
        private System.Windows.Forms.Label _label_L;
        private System.Windows.Forms.TextBox _searchField;
        private ColorScrollBar _colorScrollBar;
        private System.Windows.Forms.Label _labelSearchColor;
        private System.Windows.Forms.PictureBox _pictureBoxSearch;
        private ColorField _colorField;
        private QUARORIO.Colors.ColorList _colorList;
        /// <summary>
        /// Created in the components container, so disposing components in Dispose also disposes
        /// this timer.
        /// </summary>
        private System.Windows.Forms.Timer _filterTimer;

        public QuarorioStandardAvailablePrintingInksCtrl()
        {
            InitializeComponent();

            // The palette colours set here replace the fixed colours set in InitializeComponent,
            // so this must run after it.
            _colorField.ColorFieldBorder = ProductPalette.Current.GetColor(ProductColors.InputBorders);
            _colorList.BorderColor = ProductPalette.Current.GetColor(ProductColors.InputBorders);
            _colorScrollBar.BorderColor = ProductPalette.Current.GetColor(ProductColors.InputBorders);
            _colorScrollBar.TrackerFillColor = ProductPalette.Current.GetColor(ProductColors.InputBorders);
            // The three Lab value labels and their three caption labels all get the same palette
            // caption colour.
            _label_L.BackColor = ProductPalette.Current.GetColor(ProductColors.GroupCaptionLarge);
            _label_a.BackColor = ProductPalette.Current.GetColor(ProductColors.GroupCaptionLarge);
            _label_b.BackColor = ProductPalette.Current.GetColor(ProductColors.GroupCaptionLarge);
            quarorioTabControl.BorderColor = ProductPalette.Current.GetColor(ProductColors.InputBorders);
            quarorioTabControl.HeaderColor = ProductPalette.Current.GetColor(ProductColors.ButtonPanelForeground);
            quarorioTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.ButtonDisabledBorder);
            label1.BackColor = ProductPalette.Current.GetColor(ProductColors.GroupCaptionLarge);
            label2.BackColor = ProductPalette.Current.GetColor(ProductColors.GroupCaptionLarge);
            label3.BackColor = ProductPalette.Current.GetColor(ProductColors.GroupCaptionLarge);
            // Only this list event is wired here. The wheel and selection events are wired in
            // InitializeComponent.
            _colorList.ColorItemDoubleClick += _colorList_ColorItemDoubleClick;
            _colors = new List<McpColorModel>();
            _label_L.Text = ZERO_STR;
            _label_a.Text = ZERO_STR;
            _label_b.Text = ZERO_STR;
        }

        private void _colorList_ColorItemDoubleClick(object sender, EventArgs e)
        {
            // With no handler attached, nothing is raised. The list's own arguments are dropped,
            // and this control becomes the sender.
            if (ColorItemDoubleClick != null)
            {
                ColorItemDoubleClick(this, EventArgs.Empty);
            }
        }

        public event EventHandler<EventArgs> ColorItemDoubleClick;

        /// <summary>
        /// Null until the list raises its first selection event.
        /// </summary>
        public IColorItem SelectedColorItem => _selectedColorItem;

        /// <summary>
        /// Used without a controller; the list passed in is kept as it is, not copied.
        /// </summary>
        public void InitWithColors(List<McpColorModel> colors)
        {
            // Replaces any earlier list, and the rebuild runs at once with the current search text
            // applied. This has no effect on what is shown once a controller has been set.
            _colors = colors;
            UpdateColors();
        }

        /// <summary>
        /// The controller must be an IOCStandardDialogController, because the casts here and in
        /// Cleanup assume it. Calling this more than once subscribes the handlers again.
        /// </summary>
        public void Init(IStandardDialogController controller)
        {
            // The controller must be stored before UpdateColors runs, because UpdateColors picks
            // its source by checking this field for null.
            _controller = controller;
            ((IOCStandardDialogController)_controller).McpDatabaseChanged += _controller_McpDatabaseChanged;
            ((IOCStandardDialogController)_controller).McpProjectChanged += _controller_McpProjectChanged;
            UpdateColors();
        }

        /// <summary>
        /// When a controller is set, its model's colours are used and the list from InitWithColors
        /// is ignored. Only colours from that list get a colour definition.
        /// </summary>
        private void UpdateColors()
        {
            var inks = new List<ColorItem>();
            if (_controller != null)
            {
                foreach (var color in ((IOCStandardDialogController)_controller).MxnStandardModel.Colors)
                {
                    inks.Add(new ColorItem(color.ColorName, color.ColorValue, null, color.Lab, null));
                }
            }
            else
            {
                foreach (var color in _colors)
                {
                    inks.Add(new ColorItem(color.ColorName, color.ColorValue, null, color.Lab, CreateColorDefinition(color.ColorName)));
                }
            }
            // With an empty search this is the same list object that was built above, so the sort
            // changes it in place. Both the scroll bar and the list then share that one sorted
            // list.
            var colors = ColorListFiltering(inks);
            colors.Sort(new ColorItemNameComparer());
            // The scroll bar is given the list and repainted before the colour list receives the
            // same list object.
            _colorScrollBar.ColorItems = colors;
            _colorScrollBar.Refresh();
            _colorList.ColorItems = colors;
        }

        /// <summary>
        /// The match ignores case and finds the search text anywhere in the name. For example, "cy"
        /// matches "Process Cyan". An empty search, or a null list, returns the input unchanged.
        /// </summary>
        private List<ColorItem> ColorListFiltering(List<ColorItem> colors)
        {
            // Only the search case fills this new list, so while a search is active the list
            // passed in is left as it was.
            var filteredColors = new List<ColorItem>();

            if (!string.IsNullOrEmpty(_searchField.Text) && colors != null)
            {
                for (var i = 0; i < colors.Count; i++)
                {
                    // Both the name and the search text are lowered with the current culture on
                    // every comparison. For example, search "CY" and name "Process Cyan" become
                    // "cy" and "process cyan", which match.
                    if (colors[i].ColorName.ToLower().Contains(_searchField.Text.ToLower()))
                    {
                        filteredColors.Add(colors[i]);
                    }
                }
            }
            else
            {
                filteredColors = colors;
            }

            return filteredColors;
        }

        /// <summary>
        /// Removes the handlers from the controller stored by Init. When only InitWithColors was
        /// used, _controller is null and nothing is removed.
        /// </summary>
        private void Cleanup()
        {
            if (_controller != null)
            {
                ((IOCStandardDialogController)_controller).McpDatabaseChanged -= _controller_McpDatabaseChanged;
                ((IOCStandardDialogController)_controller).McpProjectChanged -= _controller_McpProjectChanged;
            }
        }

        /// <summary>
        /// Both controller events lead to a full rebuild with the current search text applied. The
        /// rebuild does not touch the current selection or the Lab labels.
        /// </summary>
        private void _controller_McpDatabaseChanged(object sender, EventArgs e)
        {
            UpdateColors();
        }

        private void _controller_McpProjectChanged(object sender, EventArgs e)
        {
            UpdateColors();
        }

        private void _colorList_ColorListMouseWheel(object sender, MouseEventArgs e)
        {
            // A positive Delta means the wheel turned away from the user, so the list scrolls up
            // by one step. Zero counts as down.
            if (e.Delta > 0)
            {
                _colorScrollBar.ScrollOneStepUp();
            }
            else
            {
                _colorScrollBar.ScrollOneStepDown();
            }
        }

        private void _colorList_ColorItemSelected(object sender, ColorItemEventArgs e)
        {
            var colorItem = e.ColorItem;
            // Focus moves to the list on every selection event, even when the picked item is null
            // or not yet loaded.
            _colorList.Focus();

            if (_selectedColorItem != null)
            {
                // The lock is taken on the previous item object, and only when there is one. The
                // first selection is assigned without a lock.
                lock (_selectedColorItem)
                {
                    _selectedColorItem = e.ColorItem;
                }
            }
            else
            {
                _selectedColorItem = e.ColorItem;
            }

            // The selection is stored even for a null or not yet loaded item, but the swatch and
            // the Lab labels keep their old values until a loaded item is picked.
            if (colorItem == null || !((ILoaded)colorItem).IsLoaded)
            {
                return;
            }

            // The list redraws its displayed items before the swatch and the labels take the new
            // item's values.
            _colorList.UpdateDisplayedItems();
            _colorField.BackColor = colorItem.Color;
            // The values are shown with two decimals. For example, L 53.2417 is shown as 53.24.
            _label_L.Text = string.Format(NUMBER_FORMAT_STR, colorItem.Lab.L);
            _label_a.Text = string.Format(NUMBER_FORMAT_STR, colorItem.Lab.a);
            _label_b.Text = string.Format(NUMBER_FORMAT_STR, colorItem.Lab.b);
        }

        private void _colorScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Each scroll event from the bar is passed to the list unchanged, with the bar as
            // sender, so the list's view follows the bar.
            _colorList.ScrollView(sender, e);
        }

        /// <summary>
        /// Restarting the 600 ms timer on every keystroke means filtering runs once, 600 ms after
        /// the last key press.
        /// </summary>
        private void _searchField_TextChanged(object sender, EventArgs e)
        {
            if (_filterTimer.Enabled)
            {
                _filterTimer.Stop();
            }
            _filterTimer.Start();
        }

        private void OnFilterTimerTick(object sender, EventArgs e)
        {
            // Stop first so that one burst of typing gives exactly one refresh.
            _filterTimer.Stop();
            UpdateColors();
            // The list has to be rebuilt with the new filter before the scroll bar can search for
            // the text in it.
            _colorScrollBar.Find(_searchField.Text);
        }

        /// <summary>
        /// Called once for each colour, and only when the items are built from the InitWithColors
        /// list.
        /// </summary>
        private ColorDefinitionModel CreateColorDefinition(string colorName)
        {
            // A name that resolves to a custom or separation channel is treated as CIECustom.
            // Unknown names fall back to CIECustom by default.
            var channel = ChannelDefinitionHelper.GetChannelType(colorName, ChannelType.CIECustom);
            if (channel == ChannelType.CustomWithIlluminant ||
                channel == ChannelType.CustomWithoutIlluminant ||
                channel == ChannelType.Separation)
            {
                channel = ChannelType.CIECustom;
            }
            // The definition's name is the colour name with a fixed "Multi ICC: " prefix, and its
            // colour type is always Custom. For example, "Cyan" becomes "Multi ICC: Cyan".
            return new ColorDefinitionModel(channel, -1)
            { ColorName = "Multi ICC: " + colorName, ColorType = QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.Custom };
        }

        protected override void Dispose(bool disposing)
        {
            // Managed children are released only on the disposing path and only when the container
            // exists.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // Runs on every Dispose call, including from the finalizer path, so the controller no
            // longer holds references to this control.
            Cleanup();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, applies their layout from resources and sets their fixed
        /// colours, which the constructor then partly overrides. It also wires the search, scroll,
        /// wheel, selection and timer handlers, and keeps layout suspended until every child has
        /// been added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioStandardAvailablePrintingInksCtrl));
            this.quarorioTabControl = new QuarorioTabControl();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._label_b = new System.Windows.Forms.Label();
            this._label_a = new System.Windows.Forms.Label();
            this._label_L = new System.Windows.Forms.Label();
            this._searchField = new System.Windows.Forms.TextBox();
            this._labelSearchColor = new System.Windows.Forms.Label();
            this._pictureBoxSearch = new System.Windows.Forms.PictureBox();
            this._colorField = new ColorField();
            this._colorScrollBar = new ColorScrollBar();
            this._colorList = new QUARORIO.Colors.ColorList();
            this._filterTimer = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSearch)).BeginInit();
            this.SuspendLayout();
            // 
            // quarorioTabControl
            // 
            resources.ApplyResources(this.quarorioTabControl, "quarorioTabControl");
            this.quarorioTabControl.BackColor = System.Drawing.Color.Transparent;
            this.quarorioTabControl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this.quarorioTabControl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.quarorioTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.quarorioTabControl.HeaderItemHeight = 34;
            this.quarorioTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            this.quarorioTabControl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.quarorioTabControl.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            ((System.Windows.Forms.Control)this.quarorioTabControl).Name = "quarorioTabControl";
            ((System.Windows.Forms.Control)this.quarorioTabControl).TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this.label2.Name = "label2";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this._label_b, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this._label_a, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this._label_L, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this.label1.Name = "label1";
            // 
            // _label_b
            // 
            resources.ApplyResources(this._label_b, "_label_b");
            this._label_b.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this._label_b.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._label_b.Name = "_label_b";
            // 
            // _label_a
            // 
            resources.ApplyResources(this._label_a, "_label_a");
            this._label_a.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this._label_a.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._label_a.Name = "_label_a";
            // 
            // _label_L
            // 
            resources.ApplyResources(this._label_L, "_label_L");
            this._label_L.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this._label_L.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._label_L.Name = "_label_L";
            // 
            // _searchField
            // 
            resources.ApplyResources(this._searchField, "_searchField");
            this._searchField.Name = "_searchField";
            this._searchField.TextChanged += new System.EventHandler(this._searchField_TextChanged);
            // 
            // _labelSearchColor
            // 
            resources.ApplyResources(this._labelSearchColor, "_labelSearchColor");
            this._labelSearchColor.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._labelSearchColor.Name = "_labelSearchColor";
            // 
            // _pictureBoxSearch
            // 
            this._pictureBoxSearch.Image = QUARORIO.CPTools.Controls.Properties.Resources.search_display_search;
            resources.ApplyResources(this._pictureBoxSearch, "_pictureBoxSearch");
            this._pictureBoxSearch.Name = "_pictureBoxSearch";
            this._pictureBoxSearch.TabStop = false;
            // 
            // _colorField
            // 
            resources.ApplyResources(this._colorField, "_colorField");
            this._colorField.BackColor = System.Drawing.Color.WhiteSmoke;
            this._colorField.ColorFieldBorder = System.Drawing.Color.FromArgb(181, 203, 224);
            this._colorField.Name = "_colorField";
            // 
            // _colorScrollBar
            // 
            resources.ApplyResources(this._colorScrollBar, "_colorScrollBar");
            this._colorScrollBar.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._colorScrollBar.Name = "_colorScrollBar";
            this._colorScrollBar.TrackerBorderColor = System.Drawing.Color.FromArgb(0, 60, 116);
            this._colorScrollBar.TrackerFillColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._colorScrollBar.TrackerHighlight = System.Drawing.Color.White;
            this._colorScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this._colorScrollBar_Scroll);
            // 
            // _colorList
            // 
            resources.ApplyResources(this._colorList, "_colorList");
            this._colorList.BackColor = System.Drawing.Color.Transparent;
            this._colorList.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._colorList.Name = "_colorList";
            this._colorList.ColorListMouseWheel += new System.EventHandler<System.Windows.Forms.MouseEventArgs>(this._colorList_ColorListMouseWheel);
            this._colorList.ColorItemSelected += new System.EventHandler<ColorItemEventArgs>(this._colorList_ColorItemSelected);
            // 
            // _filterTimer
            // 
            this._filterTimer.Interval = 600;
            this._filterTimer.Tick += new System.EventHandler(this.OnFilterTimerTick);
            // 
            // QuarorioStandardAvailablePrintingInksCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this._pictureBoxSearch);
            this.Controls.Add(this._colorField);
            this.Controls.Add(this._labelSearchColor);
            this.Controls.Add(this._colorScrollBar);
            this.Controls.Add(this.tableLayoutPanel3);
            this.Controls.Add(this._searchField);
            this.Controls.Add(this._colorList);
            this.Controls.Add(this.quarorioTabControl);
            resources.ApplyResources(this, "$this");
            this.Name = "QuarorioStandardAvailablePrintingInksCtrl";
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSearch)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
