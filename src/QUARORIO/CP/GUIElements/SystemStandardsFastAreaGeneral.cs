/*
 * Shows one standard's details in a scrolling column of collapsible group boxes, below a name
 * label, a top line and a centred image. Each text setter writes its label, sizes the label's box
 * from the measured text, and the boxes are then re-stacked top to bottom by PositionControls.
 * That method also runs on every box's collapse/expand and size change, and on the control's
 * visibility change. The connection, printing-condition, advanced-settings and colour-management
 * boxes can be hidden; hiding one also removes it from Controls, and the stacking skips it.
 * Init(pools) feeds the print-settings box and UpdateBindings rebinds it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;

namespace QUARORIO.CP.GUIElements
{
    public partial class SystemStandardsFastAreaGeneral : UserControl
    {
        /// <summary>
        /// Extra vertical room added to measured content when a box outgrows its minimum. It is
        /// also the list height up to which the colour-management box keeps the minimum.
        /// </summary>
        private const int _HEIGHT = 40;
        /// <summary>
        /// Minimum FullHeight given to any box whose content fits, matching the designer height of
        /// most boxes.
        /// </summary>
        private const int _GROUPBOX_HEIGHT = 60;

        #region Fields

        /// <summary>
        /// Pixels added to the font height for each colour-management list row when sizing that
        /// box; the constructor raises it to 8 when the OS major version is 6.
        /// </summary>
        private int _ListViewItemOffset = 5;

        /// <summary>
        /// Last list given to ColorManagement; it stays null until that setter runs, so the getter
        /// can return null.
        /// </summary>
        private List<string> _colorManagement = null;

        #endregion Fields

        #region Contructors

        public SystemStandardsFastAreaGeneral()
        {
            // The designer controls must exist before Init, the stacking call and the title
            // assignments touch them.
            InitializeComponent();

            Init();
            // Stacks the boxes once, using their designer heights, before any data is set.
            OnCollapseExpand(this, new EventArgs());
            SetLocalisedStrings();

            tbDescription.AutoEllipsis = true;
            lbVersion.AutoEllipsis = true;
            lbConnection.AutoEllipsis = true;
            lbPrintingConditions.AutoEllipsis = true;
            lbAdvancedSettings.AutoEllipsis = true;
            lvColorManagement.ShowItemToolTips = true;
            lvColorManagement.BackColor = Color.White;

            if (System.Environment.OSVersion.Version.Major == 6)
            {
                _ListViewItemOffset = 8;
            }

            // Sends focus from the list back to this control; see ListViewGotFocus.
            lvColorManagement.GotFocus += new EventHandler(ListViewGotFocus);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Applies the palette's list-line colour to the top line and to all nine group boxes,
        /// replacing the designer's fixed colour. This parameterless overload is separate from the
        /// public Init(pools).
        /// </summary>
        private void Init()
        {
            pnlTopLine.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ListLineColor);
            gbDescription.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ListLineColor);
            gbVersion.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ListLineColor);
            gbColorManagement.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ListLineColor);
            gbConnection.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ListLineColor);
            gbPrintingCondition.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ListLineColor);
            gbAdvancedSettings.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ListLineColor);
            gbActivationStatus.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ListLineColor);
            gbOwner.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ListLineColor);
            gbCalibration.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ListLineColor);
        }

        /// <summary>
        /// Only eight box titles are localised here; the owner box keeps its designer title.
        /// </summary>
        private void SetLocalisedStrings()
        {
            gbDescription.Title = Localized.Resources.Properties.Resources.GUIElements_SystemStandardsFastAreaGeneral_Description;
            gbVersion.Title = Localized.Resources.Properties.Resources.GUIElements_SystemStandardsFastAreaGeneral_Version;
            gbConnection.Title = Localized.Resources.Properties.Resources.GUIElements_SystemStandardsFastAreaGeneral_Connection;
            gbPrintingCondition.Title = Localized.Resources.Properties.Resources.GUIElements_SystemStandardsFastAreaGeneral_PrintingConditions;
            gbAdvancedSettings.Title = Localized.Resources.Properties.Resources.GUIElements_SystemStandardsFastAreaGeneral_AdvancedSettings;
            gbColorManagement.Title = Localized.Resources.Properties.Resources.GUIElements_SystemStandardsFastAreaGeneral_ColorManagement;
            gbCalibration.Title = Localized.Resources.Properties.Resources.GUIElements_CalibrationSetFastAreaGeneral_PrintSettings;
            gbActivationStatus.Title = Localized.Resources.Properties.Resources.FastArea_ActivationStatusGroupBoxTitle;
        }

        /// <summary>
        /// Must be called with the system pools before the print-settings box can show bindings.
        /// </summary>
        public void Init(QUARORIO.CPTypes.System.ICPSystemPools pools)
        {
            // The designer places this box at x = 3, while the other boxes sit at x = 7 or 8.
            gbCalibration.Init(pools);
            // fix left margin
            gbCalibration.Left = 8;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Write-only; sets the bold heading text, which is ellipsised when too long.
        /// </summary>
        public string StandardName
        {
            set
            {
                lblName.Text = value;
            }
        }

        public Image StandardImage
        {
            set
            {
                pbImage.Image = value;
            }
        }

        /// <summary>
        /// Setting the text also recomputes the description box height, so longer text grows the
        /// box and pushes the boxes below it down.
        /// </summary>
        public string Description
        {
            get
            {
                return tbDescription.Text;
            }
            set
            {
                tbDescription.Text = value;
                SetGroupBoxHeight(gbDescription, tbDescription);
            }
        }

        public string Version
        {
            get
            {
                return lbVersion.Text;
            }
            set
            {
                lbVersion.Text = value;
                SetGroupBoxHeight(gbVersion, lbVersion);
            }
        }

        /// <summary>
        /// Resets the scroll to the top before the print-settings box is rebound. Open is then
        /// reassigned to its own value, the same step this class takes after every FullHeight
        /// change.
        /// </summary>
        public void UpdateBindings(QUARORIO.CP.CaliContainers.CaliContainer.Binding[] bindings)
        {
            VerticalScroll.Value = 0;
            gbCalibration.UpdateBindings(bindings);
            gbCalibration.Open = gbCalibration.Open;
        }

        /// <summary>
        /// The list is kept by reference and shown one item per row; the box height follows the row
        /// count.
        /// </summary>
        public List<string> ColorManagement
        {
            get
            {
                return _colorManagement;
            }
            set
            {
                _colorManagement = value;
                lvColorManagement.Items.Clear();
                // A null value fails here, because Count is read without a check.
                for (int i = 0; i < _colorManagement.Count; i++)
                {
                    lvColorManagement.Items.Add(_colorManagement[i]);
                }

                // Example: 3 items, a 12-pixel font height and an offset of 5 give 3 × 17 = 51,
                // which is above 40, so FullHeight becomes 91. With 2 items the height is 34,
                // which is 40 or less, so FullHeight stays 60.
                int height = lvColorManagement.Items.Count * (lvColorManagement.Font.Height + _ListViewItemOffset);
                if (height <= _HEIGHT)
                {
                    gbColorManagement.FullHeight = _GROUPBOX_HEIGHT;
                }
                else
                {
                    gbColorManagement.FullHeight = height + _HEIGHT;
                }
            
                gbColorManagement.Open = gbColorManagement.Open;
            }
        }

        /// <summary>
        /// The setter resizes the connection box; a hidden box is still sized but not stacked.
        /// </summary>
        public string Connection
        {
            get
            {
                return lbConnection.Text;
            }
            set
            {
                lbConnection.Text = value;
                SetGroupBoxHeight(gbConnection, lbConnection);
            }
        }

        public string PrintingConditions
        {
            get
            {
                return lbPrintingConditions.Text;
            }
            set
            {
                lbPrintingConditions.Text = value;
                SetGroupBoxHeight(gbPrintingCondition, lbPrintingConditions);
            }
        }

        public string AdvancedSettings
        {
            get
            {
                return lbAdvancedSettings.Text;
            }
            set
            {
                lbAdvancedSettings.Text = value;
                SetGroupBoxHeight(gbAdvancedSettings, lbAdvancedSettings);
                // Advanced settings get 20 pixels beyond the size computed for their text.
                gbAdvancedSettings.FullHeight = gbAdvancedSettings.FullHeight + 20;
                gbAdvancedSettings.Open = gbAdvancedSettings.Open;
            }
        }

        /// <summary>
        /// Visibility is kept in two places, the Visible flag and membership in Controls, and the
        /// box is re-added only if it is missing. PositionControls then closes or opens the gap.
        /// </summary>
        public bool IsConnectionVisible
        {
            get
            {
                return gbConnection.Visible;
            }
            set
            {
                gbConnection.Visible = value;

                if (value)
                {
                    if (!Controls.Contains(gbConnection))
                    {
                        Controls.Add(gbConnection);
                    }
                }
                else if (Controls.Contains(gbConnection))
                {
                    Controls.Remove(gbConnection);
                }

                PositionControls();
            }
        }

        /// <summary>
        /// Same add/remove and re-stack scheme as IsConnectionVisible, applied to the
        /// printing-condition box.
        /// </summary>
        public bool IsPrintConditionVisible
        {
            get
            {
                return gbPrintingCondition.Visible;
            }
            set
            {
                gbPrintingCondition.Visible = value;

                if (value)
                {
                    if (!Controls.Contains(gbPrintingCondition))
                    {
                        Controls.Add(gbPrintingCondition);
                    }
                }
                else if (Controls.Contains(gbPrintingCondition))
                {
                    Controls.Remove(gbPrintingCondition);
                }

                PositionControls();
            }
        }

        /// <summary>
        /// Same scheme for the advanced-settings box.
        /// </summary>
        public bool IsAdvancedSettingsVisible
        {
            get
            {
                return gbAdvancedSettings.Visible;
            }
            set
            {
                gbAdvancedSettings.Visible = value;

                if (value)
                {
                    if (!Controls.Contains(gbAdvancedSettings))
                    {
                        Controls.Add(gbAdvancedSettings);
                    }
                }
                else if (Controls.Contains(gbAdvancedSettings))
                {
                    Controls.Remove(gbAdvancedSettings);
                }

                PositionControls();
            }
        }

        /// <summary>
        /// Same scheme for the colour-management box, which stacks after the print-settings box.
        /// </summary>
        public bool IsColorManagementVisible
        {
            get
            {
                return gbColorManagement.Visible;
            }
            set
            {
                gbColorManagement.Visible = value;

                if (value)
                {
                    if (!Controls.Contains(gbColorManagement))
                    {
                        Controls.Add(gbColorManagement);
                    }
                }
                else if (Controls.Contains(gbColorManagement))
                {
                    Controls.Remove(gbColorManagement);
                }

                PositionControls();
            }
        }

        /// <summary>
        /// Write-only; also re-stacks the column directly after resizing.
        /// </summary>
        public string ActivationStatus
        {
            set
            {
                lblActivationStatus.Text = value;
                SetGroupBoxHeight(gbActivationStatus, lblActivationStatus);
                PositionControls();
            }
        }

        /// <summary>
        /// Write-only; the owner box has no collapse or size handlers wired in the designer, so
        /// this setter re-stacks the column itself.
        /// </summary>
        public string Owner
        {
            set
            {
                lblOwner.Text = value;
                SetGroupBoxHeight(gbOwner, lblOwner);
                PositionControls();
            }
        }

        #endregion Properties

        #region Eventes

        /// <summary>
        /// Re-stacks on visibility changes so hidden or resized boxes are laid out again when the
        /// panel is shown.
        /// </summary>
        private void SystemStandardsFastAreaGeneral_VisibleChanged(object sender, EventArgs e)
        {
            PositionControls();
        }

        private void OnResize(object sender, EventArgs e)
        {
            // Centres the image horizontally; for example, a width of 262 and an image width of 89
            // give Left = (262 − 89) / 2 = 86.
            pbImage.Left = (Width - pbImage.Width) / 2;
           
            // Keeps the single headerless column 23 pixels narrower than the list.
            columnColorManagement.Width = lvColorManagement.Width - 23;
        }

        private void OnCollapseExpand(object sender, EventArgs e)
        {
            PositionControls();
        }

        /// <summary>
        /// Clears any item as soon as it becomes selected, so the list never shows a selection.
        /// </summary>
        private void OnSelChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                e.Item.Selected = false;
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            PositionControls();
        }

        #endregion Eventes

        #region Logic

        /// <summary>
        /// Only Top and, for some boxes, Width are changed; the description box is the fixed anchor
        /// for the column. Each box starts at the previous box's bottom plus its bottom margin. For
        /// example, description at 160 with height 60 puts Version at 220 plus the margin. Version,
        /// print settings, status and owner are always placed, while the four optional boxes are
        /// skipped when not Visible. Widths are copied from the version box, except for the
        /// print-settings box.
        /// </summary>
        private void PositionControls()
        {
            int top = gbDescription.Top + gbDescription.Height + gbDescription.Margin.Bottom;
            gbVersion.Top = top;
            top = top + gbVersion.Height + gbVersion.Margin.Bottom;
            if (gbConnection.Visible)
            {
                gbConnection.Top = top;
                top = top + gbConnection.Height + gbConnection.Margin.Bottom;
                gbConnection.Width = gbVersion.Width;
            }
            if (gbPrintingCondition.Visible)
            {
                gbPrintingCondition.Top = top;
                top = top + gbPrintingCondition.Height + gbPrintingCondition.Margin.Bottom;
                gbPrintingCondition.Width = gbVersion.Width;
            }
            if (gbAdvancedSettings.Visible)
            {
                gbAdvancedSettings.Top = top;
                top = top + gbAdvancedSettings.Height + gbAdvancedSettings.Margin.Bottom;
                gbAdvancedSettings.Width = gbVersion.Width;
            }
            gbCalibration.Top = top;
            top = top + gbCalibration.Height + gbCalibration.Margin.Bottom;
            if (gbColorManagement.Visible)
            {
                gbColorManagement.Top = top;
                top = top + gbColorManagement.Height + gbColorManagement.Margin.Bottom;
                gbColorManagement.Width = gbVersion.Width;
            }
            gbActivationStatus.Top = top;
            top = top + gbActivationStatus.Height + gbActivationStatus.Margin.Bottom;
            gbActivationStatus.Width = gbVersion.Width;
            gbOwner.Top = top;
            top = top + gbOwner.Height + gbOwner.Margin.Bottom;
            gbOwner.Width = gbVersion.Width;
        }

        /// <summary>
        /// The text fits if it is no taller than the space left below the label's top inside a
        /// 60-pixel box. For example, with a label at Y = 27 the limit is 33: text 29 pixels high
        /// keeps FullHeight at 60, and text 45 pixels high gives 45 + 40 = 85.
        /// </summary>
        private void SetGroupBoxHeight(QUARORIOGroupBox gb, Label lbl)
        {
            int textHeight = GetTextHeight(lbl);

            if (textHeight <= _GROUPBOX_HEIGHT - lbl.Location.Y)
            {
                gb.FullHeight = _GROUPBOX_HEIGHT;
            }
            else
            {
                gb.FullHeight = textHeight + _HEIGHT;
            }
            gb.Open = gb.Open;
        }

        /// <summary>
        /// Splits the text on Environment.NewLine and measures each row wrapped to the label's
        /// width. The row heights are added, each truncated to int, so a wrapped row counts at its
        /// full wrapped height.
        /// </summary>
        private int GetTextHeight(Label lbl)
        {
            string[] strRows = lbl.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            int height = 0;
            // A Graphics is made from the label so measuring uses that label's device context; the
            // using block releases it.
            using (Graphics g = lbl.CreateGraphics())
            {
                foreach (var item in strRows)
                {
                    SizeF strSize = g.MeasureString(item, lbl.Font, lbl.Width);
                    height += (int)strSize.Height;
                }
            }
            return height;
        }

        /// <summary>
        /// Takes focus from the list for this control, which means the list itself does not hold
        /// focus.
        /// </summary>
        private void ListViewGotFocus(object sender, EventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// Returning the current display location stops the panel from auto-scrolling to a child
        /// control when that child gets focus.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {
            return DisplayRectangle.Location;
        }

        #endregion Logic
    }
}
