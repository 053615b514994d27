/*
 * Writes a measurement-chart job. Instead of pixel rows, it sends one binary block that describes
 * the drying setup, the measurement device and each chart, framed by the same escape commands as a
 * page. It also estimates drying and measuring times from the chart list. Drying settings come
 * from the advanced paper's WedgeDrying when every chart is a wedge, and from ChartDrying
 * otherwise. Multi-byte fields are byte-swapped before BinaryWriter writes them little-endian, so
 * they end up big-endian in the block.
 */
using System;
using System.IO;

using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Canon.CpAction;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.System;
using System.Collections.Generic;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    partial class CnGaroMeasure : CnGaroCustomPaper
    {
	
		bool _needsLabel;
		CnCpAdvancedPaper _advancedPaper;
		List<IcpMeasureChart> _measureCharts;
        InternalMeasurementDevices _measurementDevice;

        /// <summary>
        /// Measures the valid charts of the job, dried as the page's advanced paper says, with the
        /// measurement device of the page.
        /// </summary>
        public CnGaroMeasure(ICnPrintMode printMode, ICnPaper paper, IcpPage page, ICnData table, IcpMeasureJob measureJob)
            : base(printMode, paper, page, table)
        {
            // The charts are copied into a new list, so the times and the block are computed from
            // the charts as they were at construction.
            _needsLabel = measureJob.NeedsLabel;
            _measureCharts = new List<IcpMeasureChart>(measureJob.ValidCharts);
            // If the advanced paper is not a CnCpAdvancedPaper, this is null, and DryingTime and
            // WriteChartData then throw.
            _advancedPaper = page.HwPageSettings.HwCalisetSettings.AdvancedPaper as CnCpAdvancedPaper;
            _measurementDevice = (page.HwPageSettings as CnCpPrintJobPageHwSettings).MeasurementDevice;
        }
        
		public int DryingTime
		{
			get
			{
				ICnDrying drying = IsWedge ? this._advancedPaper.WedgeDrying : this._advancedPaper.ChartDrying;

				// With the fan off, the result is AirTime * 60; an AirTime of 2 gives 120.
				if (!drying.ActiveFan) return drying.AirTime * 60;

				int time = 0;
				// Each valid chart adds ActiveTime for every started group of six patch rows. For
				// 14 rows, (14 + 5) / 6 gives 3 groups, so an ActiveTime of 20 adds 60.
				this._measureCharts.ForEach((chart) => { time += chart.Valid ? drying.ActiveTime * ((chart.PatchCountY + 5) / 6) : 0; });
				if (drying.UseLimit) time = Math.Min(time, drying.ActiveTimeLimit);

				return time;
			}
		}

		public int MeasurementTime
		{
			get
			{
				double scanTime = 0;
                _measureCharts.ForEach( (chart) =>
                    {
                        double w = ((chart.PatchCountX * chart.PatchSizeX)); //in mm
                        // Per chart: rows × (width / 200 × 2 + 6.5) + 30. For 20 patches of 10 mm,
                        // the width is 200 mm; with 10 rows this gives 10 × 8.5 + 30 = 115. Unlike
                        // DryingTime, every chart counts, valid or not.
                        scanTime += chart.PatchCountY * ((w / 200) * 2 + 6.5) + 30; // in sec
                    });
				
				return (int) scanTime; //in sec
			}
		}

        /// <summary>
        /// Unlike the base class, this sends no processing tables, negative motion or compression
        /// mode. It closes the raster and returns to the PJL level itself.
        /// </summary>
        protected override void WriteGaroData(BinaryWriter writer)
        {
            WriteEnterGaro(writer);
            WriteReset(writer);
            WriteResolution(writer);
            WriteImageFormat(writer);
            WriteStartRaster(writer);

            WriteChartData(writer);

            WriteEndRaster(writer);
            WriteReset(writer);
            WriteEnterGaroConfig(writer);
        }

        private void WriteChartData(BinaryWriter writer)
        {
            // Dots per millimetre, for example 600 / 25.4 ≈ 23.62.
            double resMultX = this._printMode.HorizontalResolution / 25.4; //in mm
            double resMultY = this._printMode.VerticalResolution / 25.4; //in mm

            byte chartCount = (byte)this._measureCharts.Count;
            byte deviceType = this._measurementDevice == InternalMeasurementDevices.iSis2 ? (byte)1 : (byte)0;
            ICnDrying drying = IsWedge ? this._advancedPaper.WedgeDrying : this._advancedPaper.ChartDrying;
            byte fan = (byte)(drying.ActiveFan ? 1 : 0);
            byte fanLevel = (byte)drying.Level;
            short fanTargetTime = (short)drying.ActiveTime;
            int fanMaxTime = drying.UseLimit ? drying.ActiveTimeLimit : 0;
            int fanPos = (int)drying.FanPosition;
            // The one-byte field holds at most 255 s, so longer air times are capped at that value.
            byte fanDryTime = (byte)(drying.ActiveFan ? 0 : Math.Min(drying.AirTime * 60, byte.MaxValue));
            int hasLabel = this._needsLabel ? 1 : 0;

            // 44 header bytes plus 56 per chart. The header ends with the chart count at offset 40
            // and three padding bytes. Each chart record takes 4 + 28 + 6 bytes, then 18 skipped
            // bytes.
            byte[] dataBytes = new byte[44 + (56 * chartCount)];

            const byte orgChartId = 1; //first chart
            const byte orgColorId = 2; //srcRGB - no ICC applied
            const byte orgWavelengthId = 2; //UV_Off
            const byte orgColorFilterId = 0; //none
            const byte orgPolarFilterId = 0; //none

            const byte uvCutDefault = orgWavelengthId;

            // A new array is already zero, so every byte skipped by Seek below stays zero.
            dataBytes.Initialize();
            // The stream wraps the fixed buffer and cannot grow, so the writes must stay within
            // the size computed above.
            using (MemoryStream ms = new MemoryStream(dataBytes))
            using (BinaryWriter mws = new BinaryWriter(ms))
            {
                
                //write header
                ms.WriteByte(10); //chart pattern
                ms.WriteByte((byte)_machineID); //printer id
                // Offsets 2 to 7 are left zero, so the fan byte lands at offset 8.
                ms.Seek(6, SeekOrigin.Current);

                ms.WriteByte(fan);
                ms.WriteByte(fanLevel);
                // SwapShort and SwapInt put the most significant byte first in the block.
                mws.Write(SwapShort(fanTargetTime));
                mws.Write(SwapInt(fanMaxTime));
                mws.Write(SwapInt(fanPos));
                ms.WriteByte(fanDryTime);
                
                ms.Seek(3, SeekOrigin.Current); //align 4

                mws.Write(SwapInt(hasLabel));
                ms.Seek(12, SeekOrigin.Current);
                                
                //write the charts
                ms.WriteByte(chartCount);
                ms.Seek(3, SeekOrigin.Current);

                byte chartIndex = (byte)1;
                foreach (IcpMeasureChart iMc in this._measureCharts)
                {
                    // The chart origin is in dots, truncated. At 600 dpi, 10 mm becomes 236.
                    int chartposx = (int)((iMc.OffsetX + iMc.StartX) * resMultX);
                    int chartposy = (int)((iMc.OffsetY + iMc.StartY) * resMultY);

                    short patX = (short)(Math.Round(iMc.PatchSizeX * resMultX));
                    short patY = (short)(Math.Round(iMc.PatchSizeY * resMultY));

                    // Two halves of a patch pad the chart width. For an odd patX they add patX - 1
                    // dots.
                    int patX2 = patX / 2;

                    // The width is 1276 at 300 dpi, scaled by the integer ratio. 600 dpi gives
                    // 2552, and 720 dpi also gives 2552 because 720 / 300 is 2.
                    int fidW = 1276 * (this._printMode.HorizontalResolution / 300);

                    int patCount = iMc.PatchCount;
                    short patCountX = iMc.PatchCountX;
                    short patCountY = iMc.PatchCountY;
                    int w = patCountX * patX + (2 * patX2);
                    int h = patCountY * patY;

                    // The fiducial is centred horizontally on the padded chart width and placed at
                    // the chart's bottom edge.
                    int fidPosX = chartposx + ((w - fidW) / 2);
                    int fidPosY = chartposy + h;

                    byte uvCutSetting = this.GetUvCutValue(iMc.PreferedSoftwareFilter, uvCutDefault);

                    ms.WriteByte(chartIndex);
                    ms.Seek(3, SeekOrigin.Current);

                    mws.Write(SwapInt(chartposx));
                    mws.Write(SwapInt(chartposy));
                    mws.Write(SwapInt(patCount));
                    mws.Write(SwapShort(patCountX));
                    mws.Write(SwapShort(patCountY));
                    mws.Write(SwapShort(patX));
                    mws.Write(SwapShort(patY));

                    mws.Write(SwapInt(fidPosX));
                    mws.Write(SwapInt(fidPosY));
                    
                    ms.WriteByte(orgChartId);
                    ms.WriteByte(orgColorId);
                    ms.WriteByte(orgWavelengthId);
                    ms.WriteByte(orgPolarFilterId);
                    ms.WriteByte(orgColorFilterId);
                    ms.WriteByte(uvCutSetting);
                    
                    ms.Seek(18, SeekOrigin.Current);
                    chartIndex++;
                    // chartIndex is 65 after the 64th chart, so at most 64 records are written.
                    // Any further records in the buffer stay zero.
                    if (chartIndex >0x40) break;
                }
                
            }
            this.WriteData(writer, dataBytes);
        }

        /// <summary>
        /// CanonUvOff maps to 0 and CanonUvCutA to 1. Every other filter keeps the default, which
        /// here is 2.
        /// </summary>
        private byte GetUvCutValue(StandardProofControlFilter standardProofControlFilter, byte uvCutDefault)
        {
            byte uvCutSetting = uvCutDefault;
            switch (standardProofControlFilter)
            {
                case StandardProofControlFilter.CanonUvOff:
                    uvCutSetting = 0x00;
                    break;
                case StandardProofControlFilter.CanonUvCutA:
                    uvCutSetting = 0x01;
                    break;
            }
            return uvCutSetting;
        }

        private bool IsWedge
        {
            get
            {
                // TrueForAll is true on an empty list, so a job without charts uses WedgeDrying.
                return this._measureCharts.TrueForAll((chart) => (chart.ChartType == ChartType.Wedge));
            }
        }
        
        private static short SwapShort(short value)
        {
            // For example, 0x1234 becomes 0x3412.
            return (short) (((value & 0xff) << 8) | ((value >> 8) & 0xff));
        }


        private static int SwapInt(int value)
        {
            // For example, 0x12345678 becomes 0x78563412. The final mask removes the sign bits
            // that the arithmetic shift brings in for negative values.
            return ((value & 0xff) << 24) | ((value & 0xff00) << 8) | ((value & 0xff0000) >> 8) | ((int)((value >> 24)  & 0xff));
        }
    }
}
