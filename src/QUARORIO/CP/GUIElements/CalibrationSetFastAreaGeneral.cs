/*
 * Shows a read-only summary of a calibration set in a scrollable panel: write-only properties push
 * text into designer-created labels, while measurement devices and print modes become generated
 * label rows inside collapsible group boxes. Generated rows are tagged "removable" so they can be
 * cleared before each refill, and each added row grows its box's Height and FullHeight. Whenever a
 * box changes size or is collapsed or expanded, SetPositions restacks the boxes below the version
 * box so they don't overlap. Line colours come from the product palette and titles from localized
 * resources, both applied at construction.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;

#endregion

namespace QUARORIO.CP.GUIElements
{
    public partial class CalibrationSetFastAreaGeneral : UserControl
    {
        #region Properties

        /// <summary>
        /// Hides the inherited Control.Name, so any assignment made through this type, the
        /// designer's included, sets the heading label's text rather than the control's own name.
        /// </summary>
        public string Name
        {
            get { return lblName.Text; }
            set { lblName.Text = value; }
        }

        /// <summary>
        /// The remaining properties are write-only and go straight to their labels; nothing keeps
        /// the values apart from the label text.
        /// </summary>
        public string Description
        {
            set { lblDescription.Text = value; }
        }

        public string Version
        {
            set { lblVersion.Text = value; }
        }

        public string PrinterIccProfile
        {
            set { lblPrinterIccProfile.Text = value; }
        }

        /// <summary>
        /// A null list throws from SetMeasuringDevices when it is sorted; an empty list leaves the
        /// box with no rows at its 30-pixel base height.
        /// </summary>
        public List<string> MeasurementDevices
        {
            set { SetMeasuringDevices(value); }
        }

        public string MaximumAge
        {
            set { lblMaxAge.Text = value; }
        }

        public string MaximumDeltaEColor
        {
            set { lblMaxDeltaEColor.Text = value; }
        }

        public string AverageDeltaEColor
        {
            set { lblAvgDeltaEColor.Text = value; }
        }

        public string MaximumDeltaLBlack
        {
            set { lblMaxDeltaLBlack.Text = value; }
        }

        public string AverageDeltaLBlack
        {
            set { lblAvgDeltaLBlack.Text = value; }
        }

        public string ActivationStatus
        {
            set { this.lblActivationStatus.Text = value; }
        }

        public string Owner
        {
            set { this.lblOwner.Text = value; }
        }

        #endregion

        public CalibrationSetFastAreaGeneral()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because Init touches the group boxes that
            // InitializeComponent creates.
            Init();
        }

        #region Private

        #region Init

        /// <summary>
        /// Overrides the designer's fixed line colour on each group box with the current palette's
        /// colour, then replaces the titles.
        /// </summary>
        private void Init()
        {
            gbPrintSettings.LineColor =
                ProductPalette.Current.GetColor(ProductColors.MarketSegment);

            gbDescription.LineColor =
                ProductPalette.Current.GetColor(ProductColors.MarketSegment);

            gbVersion.LineColor =
                ProductPalette.Current.GetColor(ProductColors.MarketSegment);

            gbPrinterIccProfil.LineColor =
                ProductPalette.Current.GetColor(ProductColors.MarketSegment);

            gbMeasurentDevices.LineColor =
                ProductPalette.Current.GetColor(ProductColors.MarketSegment);
            
            gbPrinterCalibrationRules.LineColor =
                ProductPalette.Current.GetColor(ProductColors.MarketSegment);

            this.gbActivationStatus.LineColor =
                ProductPalette.Current.GetColor(ProductColors.MarketSegment);

            this.gbOwner.LineColor =
                ProductPalette.Current.GetColor(ProductColors.MarketSegment);

            SetLocalisedStrings();
        }

        private void SetLocalisedStrings()
        {
            // The owner box keeps its designer title because it is not set here.
            gbVersion.Title = Resources.GUIElements_CalibrationSetFastAreaGeneral_Version;
            gbDescription.Title = Resources.GUIElements_CalibrationSetFastAreaGeneral_Description;

            gbPrinterIccProfil.Title = Resources.GUIElements_CalibrationSetFastAreaGeneral_PrinterICC;

            gbMeasurentDevices.Title = Resources.GUIElements_CalibrationSetFastAreaGeneral_MeasurementDevices;

            gbPrinterCalibrationRules.Title = Resources.GUIElements_CalibrationSetFastAreaGeneral_PrinterCalibrationRules;

            gbPrintSettings.Title = Resources.GUIElements_CalibrationSetFastAreaGeneral_PrintSettings;

            this.gbActivationStatus.Title = Resources.FastArea_ActivationStatusGroupBoxTitle;
        }

        #endregion

        #region Positions

        /// <summary>
        /// Wired to ShowHideChanged on six of the boxes, and also called directly after any code
        /// that resizes a box.
        /// </summary>
        private void OnCollapseExpand(object sender, EventArgs e)
        {
            SetPositions();
        }

        /// <summary>
        /// Copies the styling and left edge of lblVersion so generated rows line up with the static
        /// labels; the "removable" tag is what ClearGroupBoxControls looks for.
        /// </summary>
        private Label GetLabel(bool removable)
        {
            var lbl = new Label
            {
                Tag = removable ? "removable" : null,
                Width = lblVersion.Width,
                Height = lblVersion.Height,
                Font = lblVersion.Font,
                Anchor = lblVersion.Anchor,
                AutoEllipsis = lblVersion.AutoEllipsis,
                Margin = lblVersion.Margin,
                Left = lblVersion.Left,
                Visible = true
            };

            return lbl;
        }

        #endregion

        #region Add & Remove & Clear 'Removable'

        /// <summary>
        /// Rebuilds the device rows from scratch, so repeated calls replace rows instead of adding
        /// to them.
        /// </summary>
        private void SetMeasuringDevices(List<string> measuringDevices)
        {
            bool isOpen = gbMeasurentDevices.Open;

            // Sorts the caller's list in place, which changes its order for the caller as well.
            measuringDevices.Sort();
            ClearGroupBoxControls(gbMeasurentDevices);

            for (int i = 0; i < measuringDevices.Count; i++)
            {
                Label lbl = GetLabel(true);

                lbl.Text = measuringDevices[i];
                // Each row is placed relative to whatever control is currently last in the box, so
                // rows stack in the order they are added.
                lbl.Top = gbMeasurentDevices.Controls[gbMeasurentDevices.Controls.Count - 1].Top;
                // With lblVersion's height 17 and margins of 3, each row sits 23 pixels below the
                // previous one; for example, a last control at Top 28 puts this row at 51.
                lbl.Top = lbl.Top + lbl.Height + lbl.Margin.Bottom + lbl.Margin.Top;

                gbMeasurentDevices.Controls.Add(lbl);
                // The box grows by the same 23 pixels, so after ClearGroupBoxControls resets it to
                // 30, two devices give a height of 76; FullHeight follows so that expanding
                // restores this size.
                gbMeasurentDevices.Height = gbMeasurentDevices.Height + lbl.Height + lbl.Margin.Bottom + lbl.Margin.Top;
                gbMeasurentDevices.FullHeight = gbMeasurentDevices.Height;
            }

            // Restores the open or collapsed state saved before the heights were set directly.
            gbMeasurentDevices.Open = isOpen;
            OnCollapseExpand(this, new EventArgs());
        }

        private void ClearGroupBoxControls(QUARORIOGroupBox gb)
        {
            var removableControls = new List<Control>();

            // Matching controls are collected first and removed afterwards, because removing while
            // indexing through Controls would shift the indexes and skip entries.
            for (int i = 0; i < gb.Controls.Count; i++)
            {
                string tag = gb.Controls[i].Tag as string;
                if (!String.IsNullOrEmpty(tag) && tag == "removable")
                {
                    removableControls.Add(gb.Controls[i]);
                }
            }
            foreach (Control ctrl in removableControls)
            {
                gb.Controls.Remove(ctrl);
            }
            // Thirty pixels is the base height of an emptied box; the refill routines add their
            // row heights on top of it.
            gb.Height = 30;

            gb.FullHeight = gb.Height;
            OnCollapseExpand(this, new EventArgs());
        }

        #endregion

        #region SetPositions

        /// <summary>
        /// Boxes are restacked in a fixed order beneath gbVersion, and each one starts at the
        /// previous box's bottom plus that box's Margin.Bottom; lblName and gbVersion never move.
        /// For example, with gbVersion at Top 47, height 60 and Margin.Bottom 3, gbDescription goes
        /// to 110.
        /// </summary>
        private void SetPositions()
        {
            int top = gbVersion.Top + gbVersion.Height + gbVersion.Margin.Bottom;
            gbDescription.Top = top;

            top += gbDescription.Height + gbDescription.Margin.Bottom;
            gbPrinterIccProfil.Top = top;

            top += gbPrinterIccProfil.Height + gbPrinterIccProfil.Margin.Bottom;
            gbPrintSettings.Top = top;

            top += gbPrintSettings.Height + gbPrintSettings.Margin.Bottom;
            gbMeasurentDevices.Top = top;

            top += gbMeasurentDevices.Height + gbMeasurentDevices.Margin.Bottom;
            gbPrinterCalibrationRules.Top = top;

            top += gbPrinterCalibrationRules.Height + gbPrinterCalibrationRules.Margin.Bottom;
            this.gbActivationStatus.Top = top;

            top += this.gbActivationStatus.Height + this.gbActivationStatus.Margin.Bottom;
            this.gbOwner.Top = top;

            top += gbOwner.Height + gbOwner.Margin.Bottom;
        }

        #endregion

        #endregion

        #region Public

        public void SetPrintModes(ICPSystemPools pools, CaliContainer.Binding[] bindings)
        {
            // Layout is suspended while many labels are added and resized, and ResumeLayout in
            // finally runs even if a pool lookup throws.
            this.SuspendLayout();
            try
            {
                ClearGroupBoxControls(gbPrintSettings);

                // Groups the bindings by their printer and paper type hash so each printer/paper
                // pair gets one heading pair followed by its bindings.
                var hashes = new Dictionary<PrinterPaperTypeHash, List<CaliContainer.Binding>>();
                foreach (var binding in bindings)
                {
                    PrinterPaperTypeHash hash = binding.GetPrinterPaperTypeHash();
                    if (!hashes.ContainsKey(hash))
                    {
                        hashes.Add(hash, new List<CaliContainer.Binding>());
                    }

                    hashes[hash].Add(binding);
                }

                bool isOpen = gbPrintSettings.Open;
                // Each group adds a printer-type row and a paper-type row, then one row for each
                // binding, sorted by CompareBindingNames.
                foreach (PrinterPaperTypeHash hash in hashes.Keys)
                {
                    string paperTypeName = pools.PaperPool.GetPaperTypeName(hash.PaperTypeID);
                    string printerTypeName = pools.PrinterTypePool.GetPrinterTypeName(hash.PrinterTypeID);

                    SetPrinterTypeLabel(printerTypeName);
                    SetPaperTypeLabel(paperTypeName);

                    hashes[hash].Sort(new CaliContainer.CompareBindingNames());
                    foreach (var binding in hashes[hash])
                    {
                        SetBindingLabel(binding);
                    }
                }
                gbPrintSettings.Open = isOpen;

                // Restacks the boxes below, since gbPrintSettings has probably changed height.
                OnCollapseExpand(this, new EventArgs());
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// A binding row is indented 10 pixels beyond the headings, shown bold when the binding is
        /// the master, and stacked 20 pixels below the last control (height 17 plus bottom margin
        /// 3).
        /// </summary>
        private void SetBindingLabel(CaliContainer.Binding binding)
        {
            var lbl = new Label
                {
                    Tag = "removable",
                    Text = binding.Name.Replace("QUARORIO Driver - ", ""),
                    Width = lblVersion.Width,
                    Height = lblVersion.Height,
                    Font = lblVersion.Font,
                    Anchor = lblVersion.Anchor,
                    AutoEllipsis = lblVersion.AutoEllipsis,
                    Margin = lblVersion.Margin,
                    Left = lblVersion.Left + 10,
                    Top = gbPrintSettings.Controls[gbPrintSettings.Controls.Count - 1].Top
                };

            lbl.Top = lbl.Top + lbl.Height + lbl.Margin.Bottom;
            lbl.Font = (binding.IsMaster) ? new Font("Verdana", 10, FontStyle.Bold, GraphicsUnit.Pixel) : new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Pixel);

            gbPrintSettings.Controls.Add(lbl);
            gbPrintSettings.Height = gbPrintSettings.Height + lbl.Height + lbl.Margin.Bottom;
            gbPrintSettings.FullHeight = gbPrintSettings.Height;
        }

        private void SetPrinterTypeLabel(string printerTypeName)
        {
            var lbl = new Label
            {
                Tag = "removable",
                Text = Resources.GuiElemements_OutputDetail_PrinterCalibration_lblPrintModesPrintType + " " + printerTypeName,
                Width = lblVersion.Width,
                Height = lblVersion.Height,
                Font = lblVersion.Font,
                Anchor = lblVersion.Anchor,
                AutoEllipsis = lblVersion.AutoEllipsis,
                Margin = lblVersion.Margin,
                Left = lblVersion.Left,
                Top = gbPrintSettings.Controls[gbPrintSettings.Controls.Count - 1].Top
            };
            // Uses a fixed 21 rather than the label height, so each printer heading sits 24 pixels
            // below the previous row, leaving a wider gap between groups than the 20-pixel step
            // used for other rows.
            lbl.Top = lbl.Top + 21 + lbl.Margin.Bottom;
            lbl.Font = new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Pixel);

            gbPrintSettings.Controls.Add(lbl);
            gbPrintSettings.Height = gbPrintSettings.Height + lbl.Height + lbl.Margin.Bottom;
            gbPrintSettings.FullHeight = gbPrintSettings.Height;
        }

        /// <summary>
        /// The paper-type heading sits directly below its printer heading, at the same left edge
        /// and the same 20-pixel step as binding rows.
        /// </summary>
        private void SetPaperTypeLabel(string mediaTypeName)
        {
            var lbl = new Label
                {
                    Tag = "removable",
                    Text = Resources.GuiElemements_OutputDetail_PrinterCalibration_lblPrintModesMediaType + " " + mediaTypeName,
                    Width = lblVersion.Width,
                    Height = lblVersion.Height,
                    Font = lblVersion.Font,
                    Anchor = lblVersion.Anchor,
                    AutoEllipsis = lblVersion.AutoEllipsis,
                    Margin = lblVersion.Margin,
                    Left = lblVersion.Left,
                    Top = gbPrintSettings.Controls[gbPrintSettings.Controls.Count - 1].Top
                };

            lbl.Top = lbl.Top + lbl.Height + lbl.Margin.Bottom;
            lbl.Font = new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Pixel);

            gbPrintSettings.Controls.Add(lbl);
            gbPrintSettings.Height = gbPrintSettings.Height + lbl.Height + lbl.Margin.Bottom;
            gbPrintSettings.FullHeight = gbPrintSettings.Height;
        }

        #endregion

        protected override Point ScrollToControl(Control activeControl)
        {
            // Returning the current location prevents the panel from
            // scrolling to the active control when the panel loses and regains focus

            return this.DisplayRectangle.Location;
        }
    }
}
