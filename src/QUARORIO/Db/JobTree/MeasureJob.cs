/*
 * Collects the measurable charts placed in a job's frames and writes them out as a single
 * MeasureJob XML block. The constructor runs every frame through ChartHolder. ChartHolder resolves
 * each image, each enabled strip and each job strip to one of two things: a chart from the shared
 * static repository (found by a numeric id, a file path or a strip type), or a list of spot
 * positions. It stores the result together with the element's absolute offset. WriteMeasureJob
 * then writes one Chart element per stored entry, with standard, profile and measure settings,
 * followed by either patch geometry with template colors or spot offsets. Charts are gathered only
 * during construction, so the list WriteMeasureJob sees is fixed by the frames passed in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTools.AutoCaliCharts;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.Types;
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools.XML;
using System.Linq;

namespace QUARORIO.Db.JobTree
{
    /// <summary>
    /// Built once from a frame list and a standard collection. Its chart list is filled in the
    /// constructor and afterwards only read by WriteMeasureJob.
    /// </summary>
    internal class MeasureJob
    {
        /// <summary>
        /// Maps each chart's StandardDetailID to a standard Guid. A result of Guid.Empty makes
        /// WriteMeasureJob use the profile file name as the StandardName.
        /// </summary>
        private readonly IStandardCollection _standards;
        /// <summary>The list of measureable charts that need to be written to the caliada xml file</summary>
        private readonly ChartHolder _chartHolder = new ChartHolder();
        
        /// <summary>Initializes a new instance of the <see cref="MeasureJob" /> class </summary>
        public MeasureJob(List<IFrame> frames, IStandardCollection standards)
        {
            // Frames are processed in list order, and charts are appended as they are found, so
            // this order becomes the order of Chart elements in the XML.
            frames.ForEach(f =>
                                {
                                    _chartHolder.AddChartsForFrame(f);
                                });
            _standards = standards;
        }

        /// <summary>
        /// If no chart was collected, nothing at all is written, not even an empty MeasureJob
        /// element. Otherwise one Chart element is written per chart that has page data or spots.
        /// calicontainerDetailID is repeated in every Chart, and defaultSpotColorMetric replaces
        /// the element's own metric only for custom spot strip charts.
        /// </summary>
        public void WriteMeasureJob(XmlTextWriterString writer, Guid calicontainerDetailID, IJob job, ColorDifferenceMetric defaultSpotColorMetric)
        {
            if (_chartHolder.Charts.Count == 0)
            {
                // no measureinfo is supported!! return
                return;
            }

            // Both names are reused across loop passes. strStandardName is reassigned for every
            // chart, and strImageName is reset to empty before each frame scan.
            string strStandardName;
            string strImageName;

            writer.WriteStartElement("MeasureJob");

            foreach (var chart in _chartHolder.Charts)
            {
                // Only the first page is serialized; any further pages are ignored.
                // TryAddChartElement stores repository charts only when they have at least one
                // page, which is what makes Pages[0] valid here.
                IDetailedChartPage pageData = null;
                if (chart.Data != null)
                {
                    pageData = chart.Data.Pages[0];
                }

                // An empty spot list counts the same as none, so such a chart falls through to the
                // skip check below.
                IList<ChartHolder.SpotHolder> pageSpots = null;
                if (chart.Spots != null && chart.Spots.Count > 0)
                {
                    pageSpots = chart.Spots;
                }

                // if both are null, we have no measure information and just continue
                if (pageData == null && pageSpots == null) 
                {
                    continue; 
                }

                // The lookup key is the standard's detail id. The Guid it returns decides which
                // StandardName is written a few lines down.
                Guid standardGuid = _standards.GetStandard(chart.Standard.StandardDetailID);

                // begin xml
                writer.WriteStartElement("Chart");
                // FrameID, ControlID and the other identifiers are written using the Guid/ID
                // default ToString format.
                writer.WriteElementString("FrameID", chart.ParentFrame.ID.ToString());
                if (pageData == null)
                {
                    // Spot charts come without chart data and so have no wedge; the empty Guid
                    // keeps the WedgeID element present for every chart.
                    writer.WriteElementString("WedgeID", Guid.Empty.ToString());
                }
                else
                {
                    writer.WriteElementString("WedgeID", pageData.WedgeID.ToString());   
                }
                writer.WriteElementString("ControlID", chart.JobElement.ID.ToString());
                writer.WriteElementString("StandardID", standardGuid.ToString());
                // Resolved before the branch because the same path is also written as Profile
                // further down.
                strStandardName = GetProfile(chart.Standard);
                // When the standard is unknown, the name falls back to the profile file name
                // without its directory, for example profiles\a.icc becomes a.icc.
                if (standardGuid == Guid.Empty)
                {
                    writer.WriteElementString("StandardName", Path.GetFileName(strStandardName));
                }
                else
                {
                    writer.WriteElementString("StandardName", chart.Standard.StandardName.ToString());
                }

                strImageName = String.Empty;
                // Every child of the frame is checked, so if the frame holds several images, the
                // name of the last one wins.
                foreach (var element in chart.ParentFrame.ReadOnlyChildsList)
                {
                    if (element is IImage img)
                    {
                        strImageName = img.Name;
                    }
                }

                // Frames without a named image fall back to the chart element's own file name,
                // again without its directory.
                if (String.IsNullOrEmpty(strImageName))
                {
                    strImageName = Path.GetFileName(chart.JobElement.FilePathName);
                }

                writer.WriteElementString("StandardVersion", chart.Standard.StandardVersion.ToString());
                writer.WriteElementString("CaliDetailID", calicontainerDetailID.ToString());
                writer.WriteElementString("ImageName", strImageName);
                writer.WriteElementString("Profile", strStandardName);
                writer.WriteElementString("ProfileType", GetProfileTypeString(chart.Standard));
                writer.WriteElementString("GamutFile", chart.MeasureConstraints.GamutFile);
                // MeasureConstraints is the element cast to IMeasureInternal and is read here for
                // every chart, so chart elements must implement that interface.
                var colorDifferenceMetric = (int)chart.MeasureConstraints.DifferenceMetric;
                //default to job settings Spot Color Metric
                if(pageData != null && pageData.ChartType == CPTypes.System.ChartType.CustomStripSpot)
                {
                    // Custom spot strip charts take the job-wide spot color metric instead of the
                    // element's own setting; the enum is written as its integer value.
                    colorDifferenceMetric = (int)defaultSpotColorMetric;
                }

                writer.WriteElementString("ColorDifferenceMetric", colorDifferenceMetric.ToString());
                writer.WriteElementString("DifferenceCalculationSpace", ((int)chart.MeasureConstraints.DifferenceCalculationSpace).ToString());
                // Invariant culture keeps the decimal separator as '.' whatever the machine locale
                // is, so the XML reads back the same everywhere.
                writer.WriteElementString("OutOfGamutLowerBoundary", chart.MeasureConstraints.OutOfGamutLowerBoundary.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteElementString("OutOfGamutUpperBoundary", chart.MeasureConstraints.OutOfGamutUpperBoundary.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // Left and Top are absolute positions: the element offset plus the frame offset,
                // summed in TryAddChartElement.
                writer.WriteElementString("Left", chart.OffsetX.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteElementString("Top", chart.OffsetY.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (pageData != null)
                {
                    // For charts with page data, the software filter comes from the element's
                    // constraints. Spot charts instead derive it from the job's printer settings
                    // in the else branch.
                    writer.WriteElementString("PreferedSoftwareFilter", chart.MeasureConstraints.PreferedSoftwareFilter.ToString());
                    writer.WriteElementString("ChartDataID", pageData.ID.ToString());
                    writer.WriteElementString("ChartType", pageData.ChartType.ToString());
                    writer.WriteElementString("TargetType", pageData.TargetType);
                    writer.WriteElementString("StartX", pageData.StartX.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("StartY", pageData.StartY.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("PatchCount", pageData.PatchCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("PatchPerRow", pageData.PatchesPerRow.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    // Rounds the row count up: PatchCount 10 with PatchesPerRow 4 gives 10/4 = 2
                    // with remainder 2, so PatchPerCol is 3. PatchesPerRow must be nonzero.
                    int patchPerCol = pageData.PatchCount/pageData.PatchesPerRow;
                    if (pageData.PatchCount%pageData.PatchesPerRow != 0)
                    {
                        patchPerCol++;
                    }
                    writer.WriteElementString("PatchPerCol", patchPerCol.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("PatchWidth", pageData.DeltaX.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("PatchHeight", pageData.DeltaY.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // bool.ToString gives "True"/"False"; lowercasing yields the XML boolean form
                    // "true"/"false".
                    writer.WriteElementString("IsHexagonal", pageData.Hexagonal.ToString().ToLowerInvariant());
                    // The Patches element is written even when the chart has no template or no
                    // fields, in which case it is left empty.
                    writer.WriteStartElement("Patches");
                    if (chart.Data.ChartTemplate != null && chart.Data.ChartTemplate.Fields != null)
                    {
                        foreach (ChartTemplate.TemplateField chartPatch in chart.Data.ChartTemplate.Fields)
                        {
                            // One element per template field, in template order. Color must hold
                            // at least four entries, because the first four are read without a
                            // length check.
                            writer.WriteStartElement("t_labResult2");
                            writer.WriteElementString("c", chartPatch.Color[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            writer.WriteElementString("m", chartPatch.Color[1].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            writer.WriteElementString("y", chartPatch.Color[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            writer.WriteElementString("k", chartPatch.Color[3].ToString(System.Globalization.CultureInfo.InvariantCulture));

                            // Channels five to eight are written as "-1.0" when missing. A
                            // four-entry CMYK color gets all four as "-1.0", while a six-entry
                            // color writes values for ch5 and ch6 and "-1.0" for ch7 and ch8.
                            if (chartPatch.Color.Length > 4)
                            {
                                writer.WriteElementString("ch5", chartPatch.Color[4].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                writer.WriteElementString("ch5", "-1.0");
                            }

                            if (chartPatch.Color.Length > 5)
                            {
                                writer.WriteElementString("ch6", chartPatch.Color[5].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                writer.WriteElementString("ch6", "-1.0");
                            }

                            if (chartPatch.Color.Length > 6)
                            {
                                writer.WriteElementString("ch7", chartPatch.Color[6].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                writer.WriteElementString("ch7", "-1.0");
                            }

                            if (chartPatch.Color.Length > 7)
                            {
                                writer.WriteElementString("ch8", chartPatch.Color[7].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                writer.WriteElementString("ch8", "-1.0");
                            }

                            writer.WriteEndElement(); // "t_labResult2"
                        }
                    }

                    writer.WriteEndElement(); // "Patches"
                }
                else if (pageSpots != null)
                {
                    //expected device is mandatory for spot charts!
                    var preferedSpotDevice = GetExcpectedMeasurementDevice(job);
                    // The filter is resolved from the job's printer XML and written as the enum
                    // name, including NotDefined when no supported device is configured.
                    writer.WriteElementString("PreferedSoftwareFilter", preferedSpotDevice.ToString());
                                        
                    // Spots are written in stored order directly inside Chart, with no wrapper
                    // element. Their offsets are written as stored, without adding the frame
                    // offset.
                    foreach (ChartHolder.SpotHolder spot in pageSpots)
                    {
                        writer.WriteStartElement("MeasureSpot");
                        writer.WriteElementString("Index", spot.Index.ToString());
                        writer.WriteElementString("OffsetX", spot.OffsetX.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteElementString("OffsetY", spot.OffsetY.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }                    
                }

                // end xml
                writer.WriteEndElement(); // "Chart"
            }

            // end xml
            writer.WriteEndElement(); // "MeasureJob"
        }

        /// <summary>
        /// Maps the configured device to a software filter. FD9 becomes FD9_DEVICE, both
        /// FS60/FS5000 variants become EyeOneIO_IL_DEVICE, both iSIS variants become EyeOne_DEVICE,
        /// and any other parsed device becomes NotDefined.
        /// </summary>
        private StandardProofControlFilter GetExcpectedMeasurementDevice(IJob job)
        {
            var retval = StandardProofControlFilter.NotDefined;
            // Returns NotDefined when the job, its color process or the printer XML is missing, when the
            // node is absent, or when the device name is not a known enum value. Malformed XML
            // makes LoadXml throw, and nothing here catches it.
            if (job != null && job.ColorProcess != null
                && !String.IsNullOrEmpty(job.ColorProcess.PrinterAdvanced))
            {
                var doc = new XmlDocument();
                doc.LoadXml(job.ColorProcess.PrinterAdvanced);
                // The absolute path matches only from the document root, and only the first
                // matching node is used. Enum.TryParse without the ignore-case flag is
                // case-sensitive. It also accepts numeric text, and a number that matches no
                // listed case reaches the default branch.
                var measureDevice = doc.SelectSingleNode("/Extra/JobSettings/ExpectedMeasurementDevice/MeasurementDevice");
                if (measureDevice != null && Enum.TryParse<InternalMeasurementDevices>(measureDevice.InnerText, out InternalMeasurementDevices dev))
                {
                    switch (dev)
                    {
                        case InternalMeasurementDevices.KONICA_MINOLTA_FD9:
                            retval = StandardProofControlFilter.FD9_DEVICE;
                            break;
                        case InternalMeasurementDevices.KONICA_MINOLTA_FS60_FS5000:
                        case InternalMeasurementDevices.KONICA_MINOLTA_FS60_FS5000_FROM_MI_SUITE:
                            retval = StandardProofControlFilter.EyeOneIO_IL_DEVICE;
                            break;

                        case InternalMeasurementDevices.XRITE_iSIS:
                        case InternalMeasurementDevices.XRITE_iSIS_FROM_MI_SUITE:
                            retval = StandardProofControlFilter.EyeOne_DEVICE;
                            break;
                        default:
                            retval = StandardProofControlFilter.NotDefined;
                            break;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Gives the short type tag written as ProfileType. Any profile type other than the three
        /// listed yields an empty string.
        /// </summary>
        private string GetProfileTypeString(IColorProcessStandard colorProcessStandard)
        {
            switch (colorProcessStandard.TypeOfProfile)
            {
                case CPTypes.ColorProcessing.ProfileType.MxProfile:
                    return "MX";
                case CPTypes.ColorProcessing.ProfileType.ICCProfile:
                    return "ICC";
                case CPTypes.ColorProcessing.ProfileType.MxnProfile:
                    return "Mxn";
            }

            return String.Empty;
        }

        /// <summary>
        /// Picks the profile path from UsedProfile according to the profile type. MX and MXN choose
        /// the dot-proof or contone profile by comparing ProofType with DotProof, ICC takes its
        /// output profile, and other types give an empty string.
        /// </summary>
        private string GetProfile(IColorProcessStandard colorProcessStandard)
        {
            string strReturn = String.Empty;
            switch (colorProcessStandard.TypeOfProfile)
            {
                case CPTypes.ColorProcessing.ProfileType.MxProfile:
                    IMX mxProfile = colorProcessStandard.UsedProfile as IMX;
                    if(colorProcessStandard.ProofType == (int)OneBitProofType.DotProof)
                    {
                        strReturn = mxProfile.DotProofProfile;
                    }
                    else
                    {
                        strReturn = mxProfile.ContoneProfile;
                    }
                    break;
                case CPTypes.ColorProcessing.ProfileType.ICCProfile:
                    strReturn = (colorProcessStandard.UsedProfile as IICC).OutputProfile;
                    break;
                case CPTypes.ColorProcessing.ProfileType.MxnProfile:
                    IMXN mxnProfile = colorProcessStandard.UsedProfile as IMXN;
                    if(colorProcessStandard.ProofType == (int)OneBitProofType.DotProof)
                    {
                        strReturn = mxnProfile.DotProofProfile;
                    }
                    else
                    {
                        strReturn = mxnProfile.ContoneProfile;
                    }
                    break;
            }

            return strReturn;
        }

        //internal Holder class for chart information
        private class ChartHolder
        {
            /// <summary>
            /// Static, so every ChartHolder shares one repository, created once per process by the
            /// static constructor.
            /// </summary>
            private static readonly ChartsRepository _repository;
            /// <summary>
            /// Marker searched for in an image's ChartIDString to recognise a database chart id
            /// written into the string itself.
            /// </summary>
            private const string _chrStr = ("_chrid_");
            /// <summary>
            /// Charts in discovery order; an element can appear more than once if it is tried more
            /// than once.
            /// </summary>
            private readonly List<Chart> _charts = new List<Chart>();

            /// <summary>Static Constructor
            /// initialized the chart repository</summary>
            static ChartHolder()
            {
                // If GetInstance throws here, the runtime turns it into a
                // TypeInitializationException, and every later use of ChartHolder fails.
                _repository = ChartsRepository.GetInstance(BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite());
            }

            /// <summary>method that adds all the charts of the frame elements 
            /// to the charts list</summary>
            /// <param name="parentFrame">a frame that should contain measurable charts</param>
            public void AddChartsForFrame(IFrame parentFrame)
            {
                // Each image is tried itself, and then every enabled strip in the same frame is
                // tried under that image's color process. With two images, each strip is therefore
                // tried twice, once per color process, while strips in a frame without an image
                // are never tried. Job strips are tried with their own color process.
                foreach (IJobElement element in parentFrame.ReadOnlyChildsList)
                {
                    IImage currImage = element as IImage;
                    if (currImage != null)
                    {
                        TryAddChartElement(currImage, currImage.ColorProcess, parentFrame);
                        foreach (IJobElement element1 in parentFrame.ReadOnlyChildsList)
                        {                            
                            IStrip strip = element1 as IStrip;

                            if (strip != null && strip.Enable)
                            {
                                TryAddChartElement(strip, currImage.ColorProcess, parentFrame);
                            }
                        }
                    }

                    IJobStrip jobStrip = element as IJobStrip;
                    if (jobStrip != null)
                    {
                        TryAddChartElement(jobStrip, jobStrip.ColorProcess, parentFrame);
                    }
                }
            }

            /// <summary>Method that adds an element if it is a measureable chart element 
            /// to the charts list. </summary>
            /// <param name="element">an element whose attributes should be checked for measureable chart</param>
            /// <param name="colorProcess">the standard that are used for this chart</param>
            private void TryAddChartElement(IJobElement element, IColorProcessStandard colorProcess, IFrame parentFrame)
            {
                // -1 means no database chart id has been found yet; every failure path below
                // resets ID to this value.
                int ID = -1;
                List<JobSpotMeasure> spotMeasures = new List<JobSpotMeasure>();

                //first chart. Check elements and channels for custom charts with database parametrized id's
                try
                {
                    // Only images are checked by ChartIDString. For example "_chrid_42_x" splits
                    // into "", "chrid", "42" and "x", so items[2] gives ID 42. Fewer than four
                    // parts leave ID at -1, and non-numeric text throws, is logged, and resets ID.
                    // The exact string "_spot_" copies the image's spot list instead.
                    if ((element as IImage) != null && !String.IsNullOrEmpty(((IImage)element).ChartIDString))
                    {
                        if (((IImage)element).ChartIDString.Contains(_chrStr))
                        {
                            String[] items = ((IImage)element).ChartIDString.Split('_');
                            if (items.Length >= 4)
                            {
                                ID = Convert.ToInt32(items[2]);
                            }
                        }
                        else if (((IImage)element).ChartIDString == "_spot_")
                        {
                            foreach (JobSpotMeasure chartPatch in ((IImage)element).SpotMeasure)
                            {
                                spotMeasures.Add(chartPatch);
                            }                                                    
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                    ID = -1;
                }

                // An empty spot list means a regular chart is wanted; a non-empty one goes to the
                // spot branch at the bottom.
                if (spotMeasures.Count <= 0)
                {
                    // Channel names are scanned only when ChartIDString gave no id.
                    if (ID == -1)
                    {
                        try
                        {
                            IEnumerable<IChannel> channels = element.Channels;
                            foreach (IChannel channel in channels ?? Enumerable.Empty<IChannel>())
                            {
                                if (channel != null)
                                {
                                    // For example "Cyan_chrid_17" splits into "Cyan", "chrid" and
                                    // "17", giving 17. Every channel that carries chrid must give
                                    // the same value; 17 on one channel and 18 on another returns
                                    // without adding the element. Channels without chrid are
                                    // ignored, and a non-numeric id or an exception while reading
                                    // a name is swallowed, leaving ID at -1.
                                    String[] items = channel.ChannelName.Split('_');

                                    if (items.Length != 0)
                                    {
                                        int indexOfPart = Array.IndexOf<String>(items, "chrid");

                                        // A chrid that is the last part, with nothing after it, is
                                        // ignored.
                                        if (indexOfPart != -1 && (indexOfPart + 1) < items.Length)
                                        {
                                            int value = Convert.ToInt32(items[indexOfPart + 1]);
                                            if (ID == -1)
                                            {
                                                ID = value;
                                            }
                                            else if (ID != value)
                                            {
                                                // not all Ids match!
                                                // this is an error since a chart can only be one
                                                // got streight to the next element in the frame
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // chart could not be found or found or impliciit chart measuring is not supported for this combination
                            // so we do not add the element
                            ID = -1;
                        }
                    }

                    // check if we have a generic custom adhoc strip or we need to add a page element
                    if (String.IsNullOrEmpty(element.FilePathName) && ID == -1)
                    {
                        // no custom chart or template chart found or referenced
                        // nothing can be returned
                        return;
                    }

                    // The lookup order is the database id when one was found, otherwise the chart
                    // file path. After that, strips fall back to a default chart picked by their
                    // strip type id.
                    IMeasureableChart measureableChart = null;
                    if (ID >= 0)
                    {
                        // if database stored chart is available 
                        _repository.GetChart(ID, out measureableChart);
                    }
                    else
                    {
                        // if in cpchart file format
                        _repository.GetChart(element.FilePathName, out measureableChart);
                    }

                    // if not in chart library try to get a find a default
                    if (measureableChart == null && element is IStrip stripChart)
                    {
                        measureableChart = _repository.GetMeasureableChartByDatabaseId(stripChart.StripTypeID);
                    }

                    // Charts that are missing or have no pages are dropped without any message;
                    // this guarantees that Pages[0] exists when the chart is written.
                    if (measureableChart != null && measureableChart.Pages != null  && measureableChart.Pages.Count > 0)
                    {
                        // The absolute offset is the element offset plus the frame offset: an
                        // element at 5.0 inside a frame at 12.5 gives 17.5.
                        double absoluteOffsetX = element.Layout.OffsetX + parentFrame.Layout.OffsetX;
                        double absoluteOffsetY = element.Layout.OffsetY + parentFrame.Layout.OffsetY;                        

                        _charts.Add(new Chart(parentFrame, element, absoluteOffsetX, absoluteOffsetY, measureableChart, colorProcess));
                    }
                }
                else
                {                 
                    // Index and offsets are copied from each spot measure as they are; only the
                    // chart's own offset is made absolute.
                    List<SpotHolder> holders = new List<SpotHolder>();

                    foreach (JobSpotMeasure chartPatch in spotMeasures)
                    {
                        holders.Add(new SpotHolder(chartPatch.Index, chartPatch.OffsetX, chartPatch.OffsetY));
                    }

                    double absoluteOffsetX = element.Layout.OffsetX + parentFrame.Layout.OffsetX;
                    double absoluteOffsetY = element.Layout.OffsetY + parentFrame.Layout.OffsetY;                    

                    _charts.Add(new Chart(parentFrame, element, absoluteOffsetX, absoluteOffsetY, holders, colorProcess));
                }                               
            }

            /// <summary>
            /// Returns the live list itself, not a copy.
            /// </summary>
            public List<Chart> Charts
            {
                get
                {
                    return _charts;
                }
            }

            /// <summary>
            /// Immutable record of one spot measurement: its index and its offsets relative to the
            /// chart element.
            /// </summary>
            public class SpotHolder
            {
                public readonly int Index;
                public readonly double OffsetX;
                public readonly double OffsetY;

                public SpotHolder(int index, double offsetX, double offsetY)
                {
                    Index = index;
                    OffsetX = offsetX;
                    OffsetY = offsetY;
                }
            }

            /// <summary>
            /// Exactly one of Data and Spots is set, depending on which constructor was used.
            /// WriteMeasureJob relies on that to choose between patch output and spot output.
            /// </summary>
            public class Chart
            {
                public IFrame       ParentFrame;
                public IJobElement  JobElement;
                public double       OffsetX;
                public double       OffsetY;
                public IMeasureableChart    Data;
                public IList<SpotHolder> Spots;
                public IMeasureInternal     MeasureConstraints;
                public IColorProcessStandard Standard;

                public Chart(IFrame frame, IJobElement element, double offsetX, double offsetY, IMeasureableChart chartData, IColorProcessStandard standard)
                {
                    ParentFrame = frame;
                    JobElement = element;
                    OffsetX = offsetX;
                    OffsetY = offsetY;
                    // Since the Data is set as reference it can't be different from the data set in the element itself
                    // Except for spot charts which are not existing pre hand and are resolved at serialization time into
                    // the pseudo stripmeasure chart, definded by its default preferedsoftwarefilter
                    Data = chartData;
                    // This is null when the element does not implement IMeasureInternal.
                    MeasureConstraints = element as IMeasureInternal;
                    Standard = standard;
                }

                public Chart(IFrame frame, IJobElement element, double offsetX, double offsetY, IList<SpotHolder> spots, IColorProcessStandard standard)
                {
                    ParentFrame = frame;
                    JobElement = element;
                    OffsetX = offsetX;
                    OffsetY = offsetY;
                    // Data stays null here, which is what sends WriteMeasureJob into the spot
                    // branch.
                    Spots = spots;
                    MeasureConstraints = element as IMeasureInternal;
                    Standard = standard;
                }
            }
        }
    }
}
