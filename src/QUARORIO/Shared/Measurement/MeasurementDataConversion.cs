/*
 * Converts measurement data between chart pages and patches, measurement data wrappers,
 * two-dimensional double arrays and arrays of t_labResult and t_Statistic records. The static
 * GetMeasurementData overloads build a MeasurementDataWrapper: the illumination, observer, filter
 * and device type come from a page, and each row is filled with CMYK position values, measured Lab
 * values and, where present, spectral values. GetLabs and GetLab read the device-specific result
 * back out of such a wrapper. The instance side wraps a MeasurementDataWrapper2 built from XML and
 * returns colors, Lab, CMYK and the stored conditions per index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using QUARORIO;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.ColorDomain;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.MeasureStep;
using QUARORIO.Shared;
using QUARORIO.Shared.Colors;
using QUARORIO.Measurement;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Class provides converting a double-dimensional array to 
    /// jagged one containing t_labResult data
    /// </summary>
    public class MeasurementDataConversion
    {        
        /// <summary>
        /// Set only by the XML constructor. None of the static members use it, so only the instance
        /// methods read it.
        /// </summary>
        private MeasurementDataWrapper2 _dataWrapper;

        /// <summary>
        /// Merges all pages into one wrapper through GetMeasurementData(List) and asks it for the
        /// result table of the given device type. Each 7-column row then becomes one t_labResult,
        /// so the output follows page order and, within a page, patch order.
        /// </summary>
        public static t_labResult[] GetLabs(List<IChartPage> pages, DeviceType devType)
        {
            return GetLabs(GetMeasurementData(pages).GetResult((int)devType));
        }

        /// <summary>
        /// Converts a two-dimensional (rows*14) array to 
        /// an array of t_Statistic
        /// </summary>
        /// <param name="pResults"> 14-columns two-dimensional array </param>
        /// <returns> array of t_Statistic </returns>
        public static t_Statistic[] GetStats(double[,] pResults)
        {
            // Length of a two-dimensional array counts every element, so dividing by 14 gives the
            // row count when each row has 14 columns. A 5x14 array has Length 70, which yields
            // five records.
            t_Statistic[] lTab = new t_Statistic[pResults.Length / 14];

            for (int i = 0; i < pResults.Length / 14; i++)
            {
                // Columns 0-3 fill the i_ fields, 4-7 the col_ fields, 8-10 tar_l, tar_a and
                // tar_b, and 11-13 cur_l, cur_a and cur_b.
                lTab[i].i_c     = pResults[ i, 0];
                lTab[i].i_m     = pResults[ i, 1];
                lTab[i].i_y     = pResults[ i, 2];
                lTab[i].i_k     = pResults[ i, 3];
                lTab[i].col_c   = pResults[ i, 4];
                lTab[i].col_m   = pResults[ i, 5];
                lTab[i].col_y   = pResults[ i, 6];
                lTab[i].col_k   = pResults[ i, 7];
                lTab[i].tar_l   = pResults[ i, 8];
                lTab[i].tar_a   = pResults[ i, 9];
                lTab[i].tar_b   = pResults[ i, 10];
                lTab[i].cur_l   = pResults[ i, 11];
                lTab[i].cur_a   = pResults[ i, 12];
                lTab[i].cur_b   = pResults[ i, 13];
            }

           return lTab;
        }

        public static t_labResult[] GetLabs(double[,] values)
        {
            // Counts rows the same way as GetStats but with 7 columns: a 3x7 array has Length 21,
            // which gives three records.
            t_labResult[] labData = new t_labResult[values.Length / 7];
            for (int i = 0; i < values.Length / 7; i++)
            {
                // Columns 0-2 go to L, a and b, and columns 3-6 go to c, m, y and k. SetLabs
                // writes the same layout, so the two methods convert back and forth.
                labData[i].L    = values[i,0];
                labData[i].a    = values[i,1];
                labData[i].b    = values[i,2];
                labData[i].c    = values[i,3];
                labData[i].m    = values[i,4];
                labData[i].y    = values[i,5];
                labData[i].k    = values[i,6];
            }
            return labData;
        }

        /// <summary>
        /// Used to convert t_labResult array to a double-dimensional array.
        /// </summary>
        /// <param name="measValues">Raw measurement results.</param>
        /// <returns>Double-dimensional array of LAB values.</returns>
        public static double[,] SetLabs(t_labResult[] measValues)
        {
            // The result has one row per input record and always 7 columns, the layout
            // GetLabs(double[,]) expects. An empty input gives a 0x7 array.
            double[,] result = new double[measValues.Length, 7];
            for (int i = 0; i < measValues.Length; i++)
            { // rows of matrix
                result[i, 0] = measValues[i].L;
                result[i, 1] = measValues[i].a;
                result[i, 2] = measValues[i].b;
                result[i, 3] = measValues[i].c;
                result[i, 4] = measValues[i].m;
                result[i, 5] = measValues[i].y;
                result[i, 6] = measValues[i].k;
            }
            return result;
        }

        /// <summary>
        /// Builds a one-row wrapper for this patch and reads row 0 for the requested device type.
        /// Only the first three returned values go into the BraraNexLab. An unmeasured page throws
        /// InvalidOperationException from GetMeasurementData.
        /// </summary>
        public static BraraNexLab GetLab(IChartPage page, IChartPatch patch, DeviceType devType)
        {
            double[] labs = GetMeasurementData(page, patch).GetLab(0, (int)devType);
            return new BraraNexLab(labs[0], labs[1], labs[2]);
        }

        /// <summary>
        /// Passes the XML straight to the wrapper constructor; nothing here checks it.
        /// </summary>
        public static MeasurementDataWrapper GetMeasurementData(string xml)
        {
            return new MeasurementDataWrapper(xml);
        }

        public static MeasurementDataWrapper GetMeasurementData(IChartPage page, IChartPatch patch)
        {
            // The conditions come from the page and are cast to ushort. The list overload passes
            // illumination and observer as strings instead.
            MeasurementDataWrapper data = new MeasurementDataWrapper(
                (ushort)page.Illumination,
                (ushort)page.Observer,
                (ushort)page.Filter,
                (int)page.MeasurementDeviceType,
                true);
            // The wrapper is created before this check, but an unmeasured page throws, so no
            // partly built wrapper is returned.
            if (!page.Measured)
            {
                throw new InvalidOperationException("Chart Page not measured!");
            }

            // The spectral layout is taken from the patch passed in, and that patch's spectrum
            // fills row 0.
            BraraNexSpectrum spec = patch.MeasuredSpectrumColor;

            // Without a spectrum, only the row count is set up and no spectral row is written.
            // Otherwise this spectrum's channel count, start, step and range define the spectral
            // layout.
            if (spec == null)
            {
                data.InitData(1);
            }
            else
            {
                data.InitData(1, spec.Channels.Count, spec.Start, spec.Step, spec.Range);
                data.SetSpectrumResults(0, GetSpectrum(spec));
            }

            // Row 0 receives the patch's C, M, Y and K position values and its measured L, a and
            // b, each looked up by channel name.
            data.SetCmykResults(0, patch.PositionColor["C"], patch.PositionColor["M"],
                                   patch.PositionColor["Y"], patch.PositionColor["K"]);
            data.SetLabResults(0, patch.MeasuredLabColor["L"], patch.MeasuredLabColor["a"],
                                  patch.MeasuredLabColor["b"]);
            return data;
        }

        /// <summary>
        /// Creates a one-row wrapper that holds only the given conditions and, if present, a
        /// spectrum. No CMYK or Lab values are set here, and a null spectrum leaves row 0 without
        /// spectral data.
        /// </summary>
        public static MeasurementDataWrapper GetMeasurementData(string illumination, string observer, ushort filter,
                                    int measurementDeviceType, BraraNexSpectrum spectrum)
        {
            MeasurementDataWrapper data = new MeasurementDataWrapper(
                illumination,
                observer,
                filter,
                measurementDeviceType,
                true);

            if (spectrum == null)
            {
                data.InitData(1);
            }
            else
            {
                data.InitData(1, spectrum.Channels.Count, spectrum.Start, spectrum.Step, spectrum.Range);
                data.SetSpectrumResults(0, GetSpectrum(spectrum));
            }
            return data;
        }


        public static MeasurementDataWrapper GetMeasurementData(List<IChartPage> pages)
        {
            // The first pass counts patches across all pages so the wrapper can be sized once. For
            // pages with 3 and 2 patches, numPatches is 5.
            int numPatches = 0;
            foreach (IChartPage page in pages)
            {
                foreach (IChartPatch patch in page.Patches)
                {
                    numPatches++;
                }
            }

            // The first page alone supplies the illumination, observer, filter, device type and
            // optional device name for the whole set; the conditions of later pages are never
            // read. An empty list throws ArgumentOutOfRangeException here from the List indexer.
            IChartPage firstPage = pages[0];
            MeasurementDataWrapper data = new MeasurementDataWrapper(
                firstPage.Illumination.ToString(),
                firstPage.Observer.ToString(),
                (ushort)firstPage.Filter,
                (int)firstPage.MeasurementDeviceType,
                true);

            if (!String.IsNullOrEmpty(firstPage.DeviceName))
            {
                data.SetDescription(firstPage.DeviceName);
            }

            // The spectral layout is fixed by the first patch of the first page. If that patch has
            // no spectrum, InitData gets only the row count, even when later patches carry one.
            BraraNexSpectrum spec = firstPage.Patches[0].MeasuredSpectrumColor;

            if (spec == null)
            {
                data.InitData(numPatches);
            }
            else
            {
                data.InitData(numPatches, spec.Channels.Count, spec.Start, spec.Step, spec.Range);
            }

            // resCounter is the wrapper row where the current page starts. With pages of 3 and 2
            // patches, the first page fills rows 0-2 and the second rows 3-4, and i - resCounter
            // maps each row back to the page's own patch index.
            int resCounter = 0;
            foreach (IChartPage page in pages)
            {
                // Each page is checked only when it is reached. An unmeasured page therefore
                // throws after earlier pages have already been written, and the wrapper is never
                // returned.
                if (!page.Measured)
                {
                    throw new InvalidOperationException("Chart Page not measured!");
                }

                for (int i = resCounter; i < resCounter + page.Patches.Count; i++)
                {
                    IChartPatch patch = page.Patches[i - resCounter];

                    data.SetCmykResults(i, patch.PositionColor["C"],
                                    patch.PositionColor["M"], patch.PositionColor["Y"], patch.PositionColor["K"]);

                    data.SetLabResults(i, patch.MeasuredLabColor["L"],
                                       patch.MeasuredLabColor["a"], patch.MeasuredLabColor["b"]);
                    // Spectral values are written only for patches that carry a spectrum; other
                    // rows get no spectral call.
                    spec = patch.MeasuredSpectrumColor;
                    if (spec != null)
                    {
                        data.SetSpectrumResults(i, GetSpectrum(spec));
                    }
                }
                // Moves the start row past this page's patches so the next page continues directly
                // after them.
                resCounter += page.Patches.Count;
            }
            return data;
        }

        /// <summary>
        /// Reads the spectrum's value for each channel in the order of its Channels list, so index
        /// s of the result belongs to channel s.
        /// </summary>
        private static double[] GetSpectrum(BraraNexSpectrum spectrum)
        {
            double[] specValues = new double[spectrum.Channels.Count];
            for (int s = 0; s < spectrum.Channels.Count; s++)
            {
                specValues[s] = spectrum[spectrum.Channels[s]];
            }
            return specValues;
        }

        /// <summary>
        /// The keys are just the positions 0, 1, 2 and so on, formatted with the invariant culture,
        /// one per spectral value at that row. A 31-value spectrum yields "0" through "30", not
        /// wavelengths.
        /// </summary>
        public static ReadOnlyCollection<string> GetSpectrumKeys(MeasurementDataWrapper data, int index)
        {
            double[] specValues = data.GetSpectrum(index);
            string[] keys = new string[specValues.Length];

            for (int s = 0; s < specValues.Length; s++)
            {
                keys[s] = Convert.ToString(s, NumberFormatInfo.InvariantInfo);
            }
            return new ReadOnlyCollection<string>(keys);
        }

        /// <summary>
        /// Does no work itself; every instance getter below delegates to the
        /// MeasurementDataWrapper2 built from this XML.
        /// </summary>
        public MeasurementDataConversion(string xml)
        {
            _dataWrapper = new MeasurementDataWrapper2(xml);
        }

        /// <summary>
        /// List of color definitions
        /// </summary>
        /// <param name="index">Index of the measurement.</param>
        /// <returns>List of colors at given position.</returns>
        public List<ColorVal> GetIndex(int index)
        {
            List<ColorVal> colors = new List<ColorVal>();

            // Indexes 0 to 7 of this array are read, so it must hold at least eight values or the
            // indexing throws.
            double[] values = _dataWrapper.GetIndex(index);

            colors.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.Cyan, values[0]));      // C
            colors.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.Magenta, values[1]));   // M
            colors.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.Yellow, values[2]));    // Y
            colors.Add(new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.Black, values[3]));     // K

            // Values 4-7 are added as spot colors named Channel_5 to Channel_8 only when they are
            // not negative, so a negative entry leaves that channel out. For 20, 40, 0, 10, 55,
            // -1, -1, -1 the list has five entries: C, M, Y, K and Channel_5.
            if (values[4] >= 0)
            {
                ColorVal cv = new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.Spotcolor, values[4]);
                cv.SpotcolorName = "Channel_5";
                colors.Add(cv);                          // 5
            }
            if (values[5] >= 0)
            {
                ColorVal cv = new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.Spotcolor, values[5]);
                cv.SpotcolorName = "Channel_6";
                colors.Add(cv);                          // 6
            }
            if (values[6] >= 0)
            {
                ColorVal cv = new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.Spotcolor, values[6]);
                cv.SpotcolorName = "Channel_7";
                colors.Add(cv);                          // 7
            }
            if (values[7] >= 0)
            {
                ColorVal cv = new ColorVal(QUARORIO.BasicTypes.Types.ChannelType.Spotcolor, values[7]);
                cv.SpotcolorName = "Channel_8";                
                colors.Add(cv);                          // 8
            }
            return colors;
        }

        /// <summary>
        /// Uses the device type stored in the wrapper itself, unlike the static GetLab, which takes
        /// it as an argument.
        /// </summary>
        public double[] GetLab(int index)
        {
            return _dataWrapper.GetLab(index, (int)_dataWrapper.GetDeviceType());
        }

        public double[] GetCmyk(int index)
        {
            return _dataWrapper.GetCmyk(index);
        }

        public int GetSize()
        {
            return _dataWrapper.GetSize();
        }

        /// <summary>
        /// These getters return the wrapper's stored conditions as ushort values without converting
        /// them.
        /// </summary>
        public ushort GetObserver()
        {
            return _dataWrapper.GetObserver();
        }

        public ushort GetIllumination()
        {
            return _dataWrapper.GetIllumination();
        }

        public ushort GetFilter()
        {
            return _dataWrapper.GetFilter();
        }

        public ushort GetDeviceType()
        {
            return _dataWrapper.GetDeviceType();
        }

    }
    
}
