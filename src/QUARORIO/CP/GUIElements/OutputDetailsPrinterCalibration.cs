/*
 * Shows one printer's calibration details in a scrollable column of collapsible group boxes whose
 * labels are created in the designer part. Setter-only properties write values into those labels,
 * most of them behind a localized caption. The measuring-device and print-mode boxes are rebuilt
 * at runtime: labels tagged "removable" are cleared, new labels are stacked under the last child,
 * and the box grows to fit. OnCollapseExpand then restacks the boxes below the status box. Every
 * designer group box also calls it from its ShowHideChanged event, so positions follow any
 * collapse or resize.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.GUIElements
{
    public partial class OutputDetailsPrinterCalibration : UserControl
    {
        #region Properties

        /// <summary>
        /// The status icon is visible only while the value is false, so it marks an uncalibrated
        /// set; there is no getter.
        /// </summary>
        public bool IsCalibrationSetCalibrated { set { pbStatusPicture.Visible = !value; } }

        public string PrinterName { set { this.lblPrinterName.Text = value; } }

        public Image PrinterImage { set { pbPrinterPicture.BackgroundImage = value; } }

        /// <summary>
        /// Each captioned setter joins a localized caption and the value with one space, so caption
        /// "X" and value "Y" give "X Y"; a null value leaves just the caption and a trailing space.
        /// </summary>
        public string CalibrationStatus { set { lblStatus.Text = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_lblCaliStatus, value); } }
        public string LastCalibration{ set { lblLastCalibration.Text = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_lblLastCalibration, value); } }
        public string UsedMeasuringDevice { set { lblUsedMsrDevice.Text = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_lblUsedMsrDevice, value); } }
        public string NextCalibrationRequired { set { lblNextCalibrationRequired.Text = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_lblNestCalibrationRequired, value ); } }
        public string PreviousCalibrationAverageDeltaE { set { lblLastCaliAverageDeltaE.Text = string.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_Last_Calibration_Average_DeltaE, value); } }
        public string PreviousCalibrationMaxDeltaE { set { lblLastCaliMaxDeltaE.Text = string.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_Last_Calibration_Max_DeltaE, value); } }

        /// <summary>
        /// These four setters write the raw value with no caption.
        /// </summary>
        public string CalibrationSetName { set { this.lblCaliSetName.Text = value; } }
        public string CalibrationSetVersion { set { this.lblCalisetVersion.Text = value; } }
        public string CalibrationSetDescription { set { this.lblDescription.Text = value; } }
        public string PrinterIccProfile { set { this.lblPrinterIccProfile.Text = value; } }

        public string MaximumAge { set { lblMaxAge.Text = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_MaxAge, value); } }
        public string MaximumDeltaEColor { set { lblMaxDeltaEColor.Text = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_MaxDeltaEColor, value); } }
        public string AverageDeltaEColor { set { lblAvgDeltaEColor.Text = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AvgDeltaEColor, value); } }
        public string MaximumDeltaLBlack { set { lblMaxDeltaLBlack.Text = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_MaxDeltaLBlack, value); } }
        public string AverageDeltaLBlack { set { lblAvgDeltaLBlack.Text = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AvgDeltaLBlack, value); } }

        public string NextCalibration { set { lblNextCalibration.Text = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_lblCaliRules_AutoCaliScheduler_NextCalibration, value); } }
        /// <summary>
        /// This box is last in the chain that OnCollapseExpand stacks, so hiding it leaves no gap
        /// between the other boxes.
        /// </summary>
        public bool IsAutomaticCalibrationSchedulerVisible { set { gbAutomaticCalibrationScheduler.Visible = value; } }

        /// <summary>
        /// The setter sorts the caller's list in place, so the caller sees the new order; a null
        /// list throws at the sort.
        /// </summary>
        public List<string> MeasuringDevices { set { SetMeasuringDevices(value); } }
        #endregion

        #region Ctor
        public OutputDetailsPrinterCalibration()
        {
            // InitializeComponent must run before Init, because Init sets colours and titles on
            // the controls it creates.
            InitializeComponent();
            Init();
        }
        #endregion

        #region Private methods

        private void Init()
        {
            // The palette colour replaces the fixed line colours from the designer at runtime.
            pnlLine.BackColor = ProductPalette.Current.GetColor(ProductColors.ProductControlColor_34);

            gbCaliSetName.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductControlColor_34);
            gbAutomaticCalibrationScheduler.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductControlColor_34);
            gbPrinterCalibrationRules.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductControlColor_34);
            gbMeasuringDevices.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductControlColor_34);
            gbPrintModes.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductControlColor_34);
            gbPrinterIccProfile.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductControlColor_34);
            gbDescription.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductControlColor_34);
            gbCalibrationSetVersion.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductControlColor_34);
            gbCalibrationStatus.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductControlColor_34);

            // The localized titles replace the English titles set in the designer.
            SetLocalizedStrings();
        }

        private void SetLocalizedStrings()
        {
            this.gbCalibrationStatus.Title = QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_CaliStatus;
            this.gbCaliSetName.Title = QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_CalisetName;
            this.gbCalibrationSetVersion.Title = QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_CalisetVersion;
            this.gbDescription.Title = QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_CalisetDescription;
            this.gbPrinterIccProfile.Title = QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_PrinterICCProfile;
            this.gbPrintModes.Title = QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_PrintModes;
            this.gbMeasuringDevices.Title = QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_MeasuringDevices;
            this.gbPrinterCalibrationRules.Title = QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_PrinterCalibrationRules;
            this.gbAutomaticCalibrationScheduler.Title = QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_AutoCaliScheduler;
        }

        /// <summary>
        /// Places each box directly under the one before it, starting below the status box; the
        /// status box, header and picture stay where they are. For example, a status box at Top 160
        /// with Height 161 and Margin.Bottom 3 puts the next box at 324. Only gbCaliSetName is
        /// skipped when hidden; the others get a position whether visible or not. Sender and args
        /// are ignored, so the method is also called directly.
        /// </summary>
        private void OnCollapseExpand(object sender, EventArgs e)
        {
            int pos = gbCalibrationStatus.Top + gbCalibrationStatus.Height + gbCalibrationStatus.Margin.Bottom;

            if (gbCaliSetName.Visible)
            {
                gbCaliSetName.Top = pos;
                pos += gbCaliSetName.Height + gbCaliSetName.Margin.Bottom;
            }

            gbCalibrationSetVersion.Top = pos;
            pos += gbCalibrationSetVersion.Height + gbCalibrationSetVersion.Margin.Bottom;

            gbDescription.Top = pos;
            pos += gbDescription.Height + gbDescription.Margin.Bottom;

            gbPrinterIccProfile.Top = pos;
            pos += gbPrinterIccProfile.Height + gbPrinterIccProfile.Margin.Bottom;

            gbPrintModes.Top = pos;
            pos += gbPrintModes.Height + gbPrintModes.Margin.Bottom;

            gbMeasuringDevices.Top = pos;
            pos += gbMeasuringDevices.Height + gbMeasuringDevices.Margin.Bottom;

            gbPrinterCalibrationRules.Top = pos;
            pos += gbPrinterCalibrationRules.Height + gbPrinterCalibrationRules.Margin.Bottom;

            gbAutomaticCalibrationScheduler.Top = pos;
            pos += gbAutomaticCalibrationScheduler.Height + gbAutomaticCalibrationScheduler.Margin.Bottom;
        }

        private void SetMeasuringDevices(List<string> measuringDevices)
        {
            // Open is read before the rebuild and written back afterwards, once Height and
            // FullHeight hold the new values.
            bool isExpanded = gbMeasuringDevices.Open;

            measuringDevices.Sort();
            
            // Clearing drops the earlier device labels and resets the box height to 30 before the
            // new labels are added.
            ClearGroupBoxControls(gbMeasuringDevices);
            
            for(int i=0; i<measuringDevices.Count; ++i)
            {
                Label lbl = new Label();
                lbl.Tag = "removable";
                lbl.Text = measuringDevices[i];
                lbl.Width = lblStatus.Width;
                lbl.Height = lblStatus.Height;
                lbl.Font = lblStatus.Font;
                lbl.Anchor = lblStatus.Anchor;
                lbl.AutoEllipsis = lblStatus.AutoEllipsis;
                lbl.Margin = lblStatus.Margin;
                lbl.Left = lblStatus.Left;
                // Each new label goes one step below whatever control is currently last in the
                // box. With lblStatus values (Height 22, margins 3 and 3), a last child at Top 29
                // puts the new label at 29 + 22 + 6 = 57.
                lbl.Top = gbMeasuringDevices.Controls[gbMeasuringDevices.Controls.Count-1].Top;
                lbl.Top += lbl.Height + lbl.Margin.Bottom + lbl.Margin.Top;


                gbMeasuringDevices.Controls.Add(lbl);
                // The box grows by the same 28-pixel step for each device, so two devices raise it
                // from 30 to 86; FullHeight is kept equal to Height.
                gbMeasuringDevices.Height += lbl.Height + lbl.Margin.Bottom + lbl.Margin.Top;
                gbMeasuringDevices.FullHeight = gbMeasuringDevices.Height;
            }

            gbMeasuringDevices.Open = isExpanded;
            // The box height has changed, so the boxes below it are restacked.
            OnCollapseExpand(this, new EventArgs());
        }

        /// <summary>
        /// Removes only labels tagged "removable", so designer labels with no tag stay. Matches are
        /// collected first and removed afterwards, because removing inside the index loop would
        /// shift the remaining indices and skip controls. The height is then reset to 30 whatever
        /// remains, and the boxes are restacked.
        /// </summary>
        private void ClearGroupBoxControls(QUARORIO.Controls.QUARORIOGroupBox gb)
        {
            List<Control> controlsToremove = new List<Control>();
            for (int i=0; i< gb.Controls.Count; ++i)
            {
                string tag = gb.Controls[i].Tag as string;
                if (!string.IsNullOrEmpty(tag) && tag == "removable")
                {
                    controlsToremove.Add(gb.Controls[i]);
                }
            }

            foreach(Control ctrl in controlsToremove)
            {
                gb.Controls.Remove(ctrl);
            }

            gb.Height = 30;
            gb.FullHeight = gb.Height;
            OnCollapseExpand(this, new EventArgs());
        }

        /// <summary>
        /// Groups the bindings by paper type and keeps only those whose printer type matches the
        /// given printer. For each paper type it adds a media header and then one label per binding
        /// in comparer order, then restores Open and restacks.
        /// </summary>
        public void SetPrintModes(ICPSystemPools pools, CaliContainer.Binding[] bindings, PrinterBase printer)
        {
            ClearGroupBoxControls(gbPrintModes);
            // Keys are paper type ids; each list holds the matching bindings in their input order
            // until it is sorted below.
            Dictionary<Guid, List<CaliContainer.Binding>> media = new Dictionary<Guid, List<CaliContainer.Binding>>();

            foreach(var binding in bindings)
            {
                if (binding.PrinterType != printer.PrinterTypeID)
                    continue;

                if(!media.ContainsKey(binding.PaperType))
                {
                    media.Add(binding.PaperType, new List<CaliContainer.Binding>());
                }

                media[binding.PaperType].Add(binding);
            }

            // Open is saved here, after the clear and before labels are added, and assigned again
            // once all labels exist.
            bool groupIsOpen = gbPrintModes.Open;
            foreach(var keyMedia in media.Keys)
            {
                PaperTypeClass paperTypeClass = pools.PaperPool.GetPaperType(keyMedia);
                // The new paper name is used only when the printer's media flag is set and that
                // name is non-empty; otherwise the original name is shown.
                string mediaTypeName = printer.Media.NewPaperNameInUse && !string.IsNullOrEmpty(paperTypeClass.NewPaperName) ? paperTypeClass.NewPaperName : paperTypeClass.OrgPaperName;
                SetPaperTypeLabel(mediaTypeName);
                // The order of binding labels under each header comes from CompareBindingNames.
                media[keyMedia].Sort(new CaliContainer.CompareBindingNames());
                foreach(var binding in media[keyMedia])
                {
                    SetBindingLabel(binding);
                }
            }
            gbPrintModes.Open = groupIsOpen;
            OnCollapseExpand(this, new EventArgs());
        }

        private void SetBindingLabel(CaliContainer.Binding binding)
        {
            Label lblbinding = new Label();
            lblbinding.Tag = "removable";
            // A fixed driver-name prefix is removed from the display text; names without it are
            // unchanged.
            lblbinding.Text = binding.Name.Replace("QUARORIO Driver - ", "");
            lblbinding.Width = lblStatus.Width;
            // Binding rows use a fixed height of 17 and sit 10 pixels to the right of the headers,
            // so they read as entries under their media type.
            lblbinding.Height = 17;
            lblbinding.Font = lblStatus.Font;
            lblbinding.Anchor = lblStatus.Anchor;
            lblbinding.AutoEllipsis = lblStatus.AutoEllipsis;
            lblbinding.Margin = lblStatus.Margin;
            lblbinding.Left = lblStatus.Left + 10;
            lblbinding.Top = gbPrintModes.Controls[gbPrintModes.Controls.Count - 1].Top;
            // The step adds Margin.Bottom only, giving 17 + 3 = 20, so a previous control at Top
            // 57 puts this label at 77.
            lblbinding.Top += lblbinding.Height + lblbinding.Margin.Bottom;
            // This replaces the font copied from lblStatus earlier; master bindings are bold and
            // all others regular.
            lblbinding.Font = binding.IsMaster ? new Font("Verdana", 10, FontStyle.Bold, GraphicsUnit.Pixel) : new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Pixel);

            gbPrintModes.Controls.Add(lblbinding);
            // The box grows by the same 20-pixel step used for placement, and FullHeight follows
            // Height.
            gbPrintModes.Height += lblbinding.Height + lblbinding.Margin.Bottom;
            gbPrintModes.FullHeight = gbPrintModes.Height;
        }

        /// <summary>
        /// Adds one media-type header at lblStatus's indent. Its step is 22 + 3 = 25, so each
        /// header takes more room than a binding row.
        /// </summary>
        private void SetPaperTypeLabel(string mediaTypeName)
        {
            Label lblMediaType = new Label();
            lblMediaType.Tag = "removable";
            lblMediaType.Text = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.GuiElemements_OutputDetail_PrinterCalibration_lblPrintModesMediaType, mediaTypeName);
            lblMediaType.Width = lblStatus.Width;
            lblMediaType.Height = lblStatus.Height;
            lblMediaType.Font = lblStatus.Font;
            lblMediaType.Anchor = lblStatus.Anchor;
            lblMediaType.AutoEllipsis = lblStatus.AutoEllipsis;
            lblMediaType.Margin = lblStatus.Margin;
            lblMediaType.Left = lblStatus.Left;
            lblMediaType.Top = gbPrintModes.Controls[gbPrintModes.Controls.Count - 1].Top;
            lblMediaType.Top += lblMediaType.Height + lblMediaType.Margin.Bottom;
            // This replaces the font copied from lblStatus two steps earlier with a fixed 10-pixel
            // regular Verdana.
            lblMediaType.Font = new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Pixel);

            gbPrintModes.Controls.Add(lblMediaType);
            gbPrintModes.Height += lblMediaType.Height + lblMediaType.Margin.Bottom;
            gbPrintModes.FullHeight = gbPrintModes.Height;

        }

        #endregion
    }
}
