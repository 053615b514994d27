/*
 * Shows a calibration set's details as a column of collapsible group boxes under a name label. The
 * constructor only recolours the frames; Init(pools) must follow to set the localised titles and
 * prepare the print settings box. SetCaliContainer copies a CaliContainer's name, texts and rule
 * values into labels, rebuilds one label per measurement device, and passes the bindings to the
 * print settings box. Every collapse or expand, and every content rebuild, goes through
 * OnCollapseExpand to SetPositions, which restacks the boxes top to bottom. Clear puts the
 * placeholder text back and removes the generated device labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using CPTools.ProductInfo.Boundaries;

using QUARORIO.Controls;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes;
using DrawingSizeType = System.Drawing.Size;


namespace QUARORIO.CP.Details
{
    public partial class CalibrationSetFastAreaGeneral : System.Windows.Forms.UserControl
    {
        #region Properties

        public string Title
        {
            get
            {
                return lblName.Text;
            }
            set
            {
                lblName.Text = value;
            }
        }

        public string Description
        {
            set
            {
                lblDescription.Text = value;
            }
        }

        public string Version
        {
            set
            {
                lblVersion.Text = value;
            }
        }

        public string PrinterIccProfile
        {
            set
            {
                lblPrinterIccProfile.Text = value;
            }
        }

        public string MaximumAge
        {
            set
            {
                lblMaxAge.Text = value;
            }
        }

        public string MaximumDeltaEColor
        {
            set
            {
                lblMaxDeltaEColor.Text = value;
            }
        }

        public string AverageDeltaEColor
        {
            set
            {
                lblAvgDeltaEColor.Text = value;
            }
        }

        public string MaximumDeltaLBlack
        {
            set
            {
                lblMaxDeltaLBlack.Text = value;
            }
        }

        public string AverageDeltaLBlack
        {
            set
            {
                lblAvgDeltaLBlack.Text = value;
            }
        }

        /// <summary>
        /// The getter reads only the rules box, while the setter shows or hides three boxes
        /// together. SetPositions skips the hidden ICC and device boxes the next time it restacks.
        /// </summary>
        public bool ShowDetails
        {
            get
            {
                return gbPrinterCalibrationRules.Visible;
            }
            set
            {
                gbPrinterCalibrationRules.Visible = value;
                gbPrinterIccProfil.Visible = value;
                gbMeasurentDevices.Visible = value;
            }
        }

        #endregion

        public CalibrationSetFastAreaGeneral()
        {
            this.InitializeComponent();
            this.Init();
        }

        private void Init()
        {
            // These lines replace the designer's fixed LineColor with the palette's frame colour.
            // This method runs from the constructor and again from Init(pools), so it runs twice
            // when both are used.
            gbDescription.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CPGroupFrame);
            gbVersion.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CPGroupFrame);
            gbPrinterIccProfil.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CPGroupFrame);
            gbMeasurentDevices.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CPGroupFrame);
            gbPrinterCalibrationRules.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CPGroupFrame);
            gbPrintSettings.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CPGroupFrame);
        }

        /// <summary>
        /// Must be called after construction: it sets the group titles and hands the pools to the
        /// print settings box, which the constructor does not do.
        /// </summary>
        public void Init(ICPSystemPools pools)
        {
            this.Init();

            SetLocalisedStrings();

            gbPrintSettings.Init(pools);
        }

        private void SetLocalisedStrings()
        {
            gbVersion.Title = Localized.Resources.Properties.Resources.GUIElements_CalibrationSetFastAreaGeneral_Version;
            gbDescription.Title = Localized.Resources.Properties.Resources.GUIElements_CalibrationSetFastAreaGeneral_Description;
            gbPrinterIccProfil.Title = Localized.Resources.Properties.Resources.GUIElements_CalibrationSetFastAreaGeneral_PrinterICC;
            gbMeasurentDevices.Title = Localized.Resources.Properties.Resources.GUIElements_CalibrationSetFastAreaGeneral_MeasurementDevices;
            gbPrinterCalibrationRules.Title = Localized.Resources.Properties.Resources.GUIElements_CalibrationSetFastAreaGeneral_PrinterCalibrationRules;
        }

        private void OnCollapseExpand(object sender, EventArgs e)
        {
            SetPositions();
        }

        /// <summary>
        /// Generated labels copy size, font, anchor, margins and left edge from lblVersion so that
        /// they line up with the designer labels. The "removable" tag is the only way
        /// ClearGroupBoxControls can later tell them apart from the designer's own children.
        /// </summary>
        private Label GetLabel(bool removable)
        {
            return new Label()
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
        }

        private void ClearGroupBoxControls(QUARORIOGroupBox gb)
        {
            // Matches are collected first and removed afterwards, because removing inside the
            // indexed loop would shift later controls down one slot and skip them. Only a tag
            // exactly equal to "removable" qualifies; untagged designer controls stay.
            var toRemove = new List<Control>();

            for(var i = 0; i < gb.Controls.Count; ++i)
            {
                var tag = gb.Controls[i].Tag as string;
                if(!string.IsNullOrEmpty(tag))
                {
                    if(tag == "removable")
                    {
                        toRemove.Add(gb.Controls[i]);
                    }
                }
            }

            foreach(var ctr in toRemove)
            {
                gb.Controls.Remove(ctr);
            }

            // Height and FullHeight both go back to 30, so SetMeasuringDevices grows the box from
            // this base. The closing call then restacks the boxes below it.
            gb.Height = 30;
            gb.FullHeight = gb.Height;

            OnCollapseExpand(this, new EventArgs());
        }

        /// <summary>
        /// gbVersion keeps its designer position and anchors the stack. Each visible box is placed
        /// at the running y and then advances it by its height plus bottom margin. For example,
        /// version Top 40, Height 60, Margin.Bottom 3 puts the description at 103. The rules box is
        /// positioned even when it is hidden.
        /// </summary>
        private void SetPositions()
        {
            int ypos = gbVersion.Top + gbVersion.Height + gbVersion.Margin.Bottom;

            gbDescription.Top = ypos;
            ypos += gbDescription.Height + gbDescription.Margin.Bottom;

            if(gbPrinterIccProfil.Visible)
            {
                gbPrinterIccProfil.Top = ypos;
                ypos += gbPrinterIccProfil.Height + gbPrinterIccProfil.Margin.Bottom;
            }

            gbPrintSettings.Top = ypos;
            ypos += gbPrintSettings.Height + gbPrintSettings.Margin.Bottom;

            if(gbMeasurentDevices.Visible)
            {
                gbMeasurentDevices.Top = ypos;
                ypos += gbMeasurentDevices.Height + gbMeasurentDevices.Margin.Bottom;
            }

            gbPrinterCalibrationRules.Top = ypos;
            ypos += gbPrinterCalibrationRules.Height + gbPrinterCalibrationRules.Margin.Bottom;
        }

        public void SetCaliContainer(CaliContainer caliContainer)
        {
            this.Title = caliContainer.Name;
            this.Description = caliContainer.Description;
            this.Version = caliContainer.Version;

            // Only the file name of the profile path is shown: "C:\profiles\x.icc" becomes "...
            // x.icc". When PrinterICC is empty, the label keeps whatever text it had before, such
            // as the placeholder from Clear.
            if(!string.IsNullOrEmpty(caliContainer.PrinterICC))
            {
                var info = new System.IO.FileInfo(caliContainer.PrinterICC);
                this.PrinterIccProfile = string.Format("... {0}", info.Name);
            }

            var rules = caliContainer.GetCalibrationRules();

            // The rule values are formatted with ToString, so the shown text follows the current
            // culture.
            this.MaximumDeltaLBlack = rules.MaxDeltaL.ToString();
            this.MaximumDeltaEColor = rules.MaxDeltaE.ToString();
            this.AverageDeltaLBlack = rules.AverageDeltaL.ToString();
            this.AverageDeltaEColor = rules.AverageDeltaE.ToString();

            this.SetMeasuringDevices(caliContainer.GetMeasurementDevices());

            gbPrintSettings.UpdateBindings(caliContainer.Bindings);

            // This restacks the boxes after the description, device and print settings content may
            // have changed their heights.
            OnCollapseExpand(this, new EventArgs());
        }

        
        public void Clear()
        {
            this.Title = string.Empty;
            this.Description = Localized.Resources.Properties.Resources.NoMessage;
            this.Version = Localized.Resources.Properties.Resources.NoMessage;
            this.PrinterIccProfile = Localized.Resources.Properties.Resources.NoMessage;
            this.MaximumDeltaLBlack = Localized.Resources.Properties.Resources.NoMessage;
            this.MaximumDeltaEColor = Localized.Resources.Properties.Resources.NoMessage;
            this.AverageDeltaLBlack = Localized.Resources.Properties.Resources.NoMessage;
            this.AverageDeltaEColor = Localized.Resources.Properties.Resources.NoMessage;

            // The print settings box clears its own generated controls with the same base height
            // and tag that the local ClearGroupBoxControls uses.
            gbPrintSettings.ClearGroupBoxControls(30, "removable");
            ClearGroupBoxControls(gbMeasurentDevices);
        }
        

        public void SetMeasuringDevices(List<MeasurementDevice> measuringDevices)
        {
            // The Open state is captured before the rebuild and assigned back afterwards, so the
            // box ends in the state the user left it.
            bool open = gbMeasurentDevices.Open;

            // This sorts the caller's list in place, so the caller sees the new order too.
            measuringDevices.Sort(new CompareMeasurementDeviceNames());
            ClearGroupBoxControls(gbMeasurentDevices);
            foreach(MeasurementDevice measuringDevice in measuringDevices)
            {
                string deviceName = measuringDevice.DeviceTypeName;
                // A device with a UV filter gets the UV suffix through the ValueExtaInfoFormat
                // pattern.
                if(measuringDevice.UVFilter)
                {
                    deviceName = string.Format(
                        Localized.Resources.Properties.Resources.ValueExtaInfoFormat,
                        deviceName,
                        Localized.Resources.Properties.Resources.CaliSetDetailsUv
                        );
                }
                
                Label label = GetLabel(true); 
                label.Text = deviceName;
                // Each label goes one row below the control added last. If the last Top is 28, the
                // height 16 and both margins 3, the new Top is 28 + 16 + 3 + 3 = 50. The box then
                // grows by the same 22 pixels, and FullHeight follows so that reopening restores
                // the full height.
                label.Top = gbMeasurentDevices.Controls[gbMeasurentDevices.Controls.Count - 1].Top;
                label.Top += label.Height + label.Margin.Bottom + label.Margin.Top;
                gbMeasurentDevices.Controls.Add(label); 
                gbMeasurentDevices.Height += label.Height + label.Margin.Bottom + label.Margin.Top;
                gbMeasurentDevices.FullHeight = gbMeasurentDevices.Height;
            }

            gbMeasurentDevices.Open = open;
            OnCollapseExpand(this, new EventArgs());
        }
    }
}
