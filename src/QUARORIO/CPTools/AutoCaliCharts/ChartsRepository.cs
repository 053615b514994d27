/*
 * Keeps one shared repository of chart entries loaded from a root folder: a built-in chart
 * database and a separately loaded custom one. GetInstance creates the instance and runs Init
 * once, which loads both files. The Get overloads narrow built-in entries by chart type, active
 * flag, manufacturer and paper width. The GetChart overloads and the database-id lookups turn the
 * chosen entry into a QUARORIODetailedChart and validate it with IsChartValid. File-path and
 * database-id lookups search the built-in entries first and fall back to the custom database,
 * which is re-read only when its file's last-write time moves forward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ChartData;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.CPTools.AutoCaliCharts
{
    [Log( "Charts" )]
    public class ChartsRepository : TraceBase<ChartsRepository>, IChartsRepository
    {
        /// <summary>
        /// Both file names are joined to the root path in Init, so the two databases always live
        /// side by side in one folder.
        /// </summary>
        private const string FileName = "ChartData.xml";
        private const string CustomChartsFileName = "CustomChartData.xml";
        /// <summary>
        /// Guards instance creation in GetInstance, so concurrent first callers construct the
        /// repository only once.
        /// </summary>
        private static readonly object syncRoot = new object();

        /// <summary>
        /// Volatile makes the unlocked null check in GetInstance read the field's current value
        /// rather than a cached one.
        /// </summary>
        private static volatile ChartsRepository _instance;
        private ChartDataBase _chartDataBase;
        private ChartDataXML _customChartDataBase;
        /// <summary>
        /// Holds the custom file's last-write time as of the last load; ReloadCustomChartDbIfNeeded
        /// re-reads the file only when the on-disk time is later than this value.
        /// </summary>
        private DateTime _customCharDbLastWriteTime;
        private string _customCharDbPath;

        /// <summary>
        /// Double-checked locking: rootPath is used only by the call that creates the instance, and
        /// every later call returns that instance whatever path it passes.
        /// </summary>
        public static ChartsRepository GetInstance( string rootPath )
        {
            if (_instance == null)
            {
                lock (syncRoot)
                {
                    if (_instance == null)
                    {
                        _instance = new ChartsRepository();
                        _instance.Init( rootPath );
                    }
                }
            }

            return _instance;
        }

        /// <summary>
        /// Clearing the field makes the next GetInstance build a fresh repository and run Init
        /// again, possibly with a different root.
        /// </summary>
        public static void ReleaseSingletonInstance_ForTest()
        {
            _instance = null;
        }

        private string _systemPath = string.Empty;

        private ChartsRepository()
        {
        }

        /// <summary>
        /// Replaces both databases on every call. A failed built-in load is only logged and leaves
        /// an empty database, and the custom load result is not checked.
        /// </summary>
        public void Init( string rootPath )
        {
            _systemPath = rootPath;
            _chartDataBase = new ChartDataBase();
            _customChartDataBase = new ChartDataXML();

            _customCharDbPath = Path.Combine( rootPath, CustomChartsFileName );
            // For a missing file, GetLastWriteTime returns a fixed early placeholder time instead
            // of throwing, so a custom file created later will look newer and trigger a reload.
            _customCharDbLastWriteTime = File.GetLastWriteTime( _customCharDbPath );

            if ( !_chartDataBase.Load( Path.Combine( rootPath, FileName ) ) )
            {
                Logging.LogMessage(string.Format("internal message chart file '{0}' not exist", FileName));
            }
            _customChartDataBase.Load(_customCharDbPath);
        }

        public List<ChartDataXMLEntry> Charts
        {
            get { return _chartDataBase.Entries; }
        }

        /// <summary>
        /// Each filter returns null as soon as it leaves no candidates. A device type outside the
        /// four mapped cases keeps manufacture empty, so only entries whose manufacturer is empty
        /// can match.
        /// </summary>
        public ChartDataXMLEntry Get( MeasurementDeviceType deviceType, ChartType chartType, double paperWidth )
        {
            #region check parameter and read chartData.xml
            string manufacture = string.Empty;
            switch (deviceType)
            {
                case MeasurementDeviceType.HP_EDGE2:
                    manufacture = "HP";
                    break;
                case MeasurementDeviceType.eps9600:
                    manufacture = "Epson";
                    break;
                case MeasurementDeviceType.eps9900:
                    manufacture = "Epson_ILS30";
                    break;
                case MeasurementDeviceType.Canon_VarioOptics:
                    manufacture = "Canon";
                    break;
            }

            List<ChartDataXMLEntry> chartsByChartType = Get( chartType );
            if ( chartsByChartType.Count == 0 )
            {
                return null;
            }
            List<ChartDataXMLEntry> chartsByChartTypeManager = chartsByChartType.FindAll( x => x.IsActive );// only active charts
            if ( chartsByChartTypeManager.Count == 0 )
            {
                return null;
            }

            // Manufacturer is compared case-insensitively by lowering both sides.
            List<ChartDataXMLEntry> chartsByChartTypeMan = chartsByChartTypeManager.FindAll( x => x.Manufacturer.ToLower() == manufacture.ToLower() );
            if ( chartsByChartTypeMan.Count == 0 )
            {
                return null;
            }
            
            #endregion check parameter

            //find charts that can be print without scroll.
            List<ChartDataXMLEntry> chartsByPaperWidth = chartsByChartTypeMan.FindAll( x => x.PaperWidth <= paperWidth + 0.0004 );
            
            Logger.LogMessage( string.Format( "Find Chart: Manufactor             {0}", manufacture ) );
            Logger.LogMessage( string.Format( "Find Chart: loaded paper (inch)    {0}", paperWidth.ToString() ) );

            // The width filter above allows 0.0004 of tolerance. For paper 17.0 and entries of
            // width 13, 17.0003 and 24, the candidates are 13 and 17.0003, and 17.0003 is
            // returned. For paper 10 no entry fits, and the fallback returns 13.
            double maxWidth = 0;
            ChartDataXMLEntry findChart = null;

            //if there is no chart can be print without scroll, return chart with minimum width.
            if ( chartsByPaperWidth.Count == 0 )
            {
                // Fallback picks the narrowest entry. The strict < keeps the first entry when two
                // widths tie.
                maxWidth = double.MaxValue;
                ChartDataXMLEntry minWidthChart = null;
                foreach ( ChartDataXMLEntry chart in chartsByChartTypeMan )
                {
                    if ( chart.PaperWidth < maxWidth )
                    {
                        maxWidth = chart.PaperWidth;
                        minWidthChart = chart;
                    }
                }
                return minWidthChart;
            }

            //find chart with maximum width.
            maxWidth = 0;
            findChart = null;
            // The strict > keeps the first of equal-width entries. An entry with width 0 or less
            // is never chosen here, so if every candidate has such a width the result is null.
            foreach ( ChartDataXMLEntry chart in chartsByPaperWidth )
            {
                if ( chart.PaperWidth > maxWidth )
                {
                    maxWidth = chart.PaperWidth;
                    findChart = chart;
                }
            }
            return findChart;
        }


        /// <summary>
        /// Get a prelinearisation chart.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="preLinType"></param>
        /// <param name="paperWidth"></param>
        /// <returns></returns>
        public ChartDataXMLEntry Get( MeasurementDeviceType deviceType, PreLinType preLinType, double paperWidth )
        {
            // PreLinType.None and any unmapped value return null before any lookup is done.
            ChartType chartType = ChartType.Undefined;
            switch ( preLinType )
            {
                case PreLinType.GradientRel:
                    chartType = ChartType.PreProofLegacyGradientChart;
                    break;
                case PreLinType.GradientRel20:
                    chartType = ChartType.PreProofLegacyGradientChart20Percent;
                    break;
                case PreLinType.FullToneRel:
                    chartType = ChartType.PreProofFullPrimariesChart;
                    break;
                case PreLinType.None:
                default:
                    return null;
            }
            return Get( deviceType, chartType, paperWidth );
        }

        /// <summary>
        /// Get a chart for calibration or verification.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="caliType"></param>
        /// <param name="paperWidth"></param>
        /// <returns></returns>
        public ChartDataXMLEntry Get( MeasurementDeviceType deviceType, CaliType caliType, double paperWidth )
        {
            // Any CaliType without a mapping returns null before any lookup is done.
            ChartType chartType = ChartType.Undefined;
            switch ( caliType )
            {
                case CaliType.BasicCali:
                    chartType = ChartType.CalibrationChart;
                    break;
                case CaliType.CaliAndLin:
                    chartType = ChartType.CalibrationLinearizationChart;
                    break;
                case CaliType.CaliChek:
                    chartType = ChartType.CalibrationVerificationChart;
                    break;
                default:
                    return null;
            }
            return Get( deviceType, chartType, paperWidth );
        }

        /// <summary>
        /// Searches only the built-in database and returns a new list, which is empty when no entry
        /// matches.
        /// </summary>
        public List<ChartDataXMLEntry> Get( ChartType type )
        {
            return _chartDataBase.Entries.FindAll( x => x.ChartType == type );
        }

        public IQuarorioResult GetChart( MeasurementDeviceType deviceType, CaliType caliType, double paperWidth, out IMeasureableChart chart )
        {
            ChartDataXMLEntry chartData = Get( deviceType, caliType, paperWidth );

            chart = null;

            if (chartData == null)
                return QuarorioResultFactory.GetCustomError("chart not found"); 

            return GetChart( chartData.ID.Value, out chart );
        }

        public IQuarorioResult GetChart( MeasurementDeviceType deviceType, PreLinType prelinType, double paperWidth, out IMeasureableChart chart )
        {
            ChartDataXMLEntry chartData = Get( deviceType, prelinType, paperWidth );
            chart = null;

            if (chartData == null)
                return QuarorioResultFactory.GetCustomError("chart not found");

            return GetChart( chartData.ID.Value, out chart );
        }

        /// <summary>
        /// Resolves the id to a chart name, then gathers every built-in entry with that name as the
        /// pages, in database order. Each gathered entry's SystemPath is set on the shared entry
        /// object itself. Validation runs as non-custom, so every page file must exist.
        /// </summary>
        public IQuarorioResult GetChart( int chartID, out IMeasureableChart chart )
        {
            chart = null;
            if ( chartID == -1 )
            {
                return QuarorioResultFactory.GetCustomError("invalid chart id " + chartID);
            }

            // The loop does not stop at a match, so when several entries share the id, the last
            // one's name is used.
            string chartName = string.Empty;
            foreach ( var chartData in _chartDataBase.Entries )
            {
                if ( chartID == chartData.ID )
                    chartName = chartData.Name;
            }

            //Not found
            if (string.IsNullOrEmpty(chartName))
            {
                return QuarorioResultFactory.GetCustomError("chart " + chartID + " not found");
            }
            
            QUARORIODetailedChart detailedChart = new QUARORIODetailedChart();

            // Entries with different ids but the same name all end up as pages of one chart.
            foreach ( var chartData in _chartDataBase.Entries )
            {
                if ( chartData.Name == chartName )
                {
                    chartData.SystemPath = _systemPath;
                    detailedChart.Pages.Add(chartData);
                }
            }
            if ( !IsChartValid( detailedChart, false ) )
            {
                return QuarorioResultFactory.GetCustomError("invalid chart " + chartID);
            }

            chart = detailedChart;

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// A new ChartDataXML replaces the old object instead of reloading it in place. With force
        /// set, the file is re-read even when its time has not changed.
        /// </summary>
        private void ReloadCustomChartDbIfNeeded( bool force = false )
        {
            DateTime lastWrite = File.GetLastWriteTime(_customCharDbPath);
            if (lastWrite > _customCharDbLastWriteTime || force)
            {
                _customCharDbLastWriteTime = lastWrite;
                _customChartDataBase = new ChartDataXML();
                _customChartDataBase.Load(_customCharDbPath);
            }
        }

        /// <summary>
        /// A custom-database hit sets isCustom, which makes IsChartValid skip the file-existence
        /// check for that chart.
        /// </summary>
        public IQuarorioResult GetChart( string filePath, out IMeasureableChart chart )
        {
            chart = null;

            ChartDataXMLEntry entry = SearchChart(filePath);
            bool isCustom = false;
            if ( entry == null )
            {
                ReloadCustomChartDbIfNeeded();
                entry = SearchChart( _customChartDataBase, filePath );
                if ( entry != null )
                {
                    isCustom = true;
                }
            }

            if ( entry == null )
            {
                return QuarorioResultFactory.GetCustomError("chart " + filePath + " not found");
            }

            return GetDetailedChart(entry, out chart, isCustom);
        }

        /// <summary>
        /// Uses the same order as the file-path lookup: built-in first, then the custom database
        /// after the reload check. isCustom is true only for a custom hit.
        /// </summary>
        public ChartDataXMLEntry GetByDatabaseId(Guid databaseId, out bool isCustom)
        {
            isCustom = false;
            ChartDataXMLEntry entry = _chartDataBase.GetByDatabaseId(databaseId);
            if (entry == null)
            {
                ReloadCustomChartDbIfNeeded();
                entry = _customChartDataBase.GetByDatabaseId(databaseId);
                if (entry != null)
                {
                    isCustom = true;
                }
            }
            return entry;
        }

        /// <summary>
        /// When no entry is found, GetDetailedChart leaves chart null, so this returns null. The
        /// error result is discarded.
        /// </summary>
        public IMeasureableChart GetMeasureableChartByDatabaseId(Guid databaseId)
        {
            bool isCustom;
            ChartDataXMLEntry entry = GetByDatabaseId(databaseId, out isCustom);
            IMeasureableChart chart;
            GetDetailedChart(entry, out chart, isCustom);
            return chart;
        }

        /// <summary>
        /// Checks built-in entries only and compares bare file names case-sensitively, unlike
        /// SearchChart, which lowercases names and treats .sep files specially.
        /// </summary>
        public bool IsChart(string filePath)
        {
            foreach (var entry in Charts)
            {
                string entryFile = Path.GetFileName(entry.ChartFileName);
                string reqFile = Path.GetFileName(filePath);
                if (String.Compare(entryFile, reqFile, false) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Always builds a one-page chart from the single entry and sets that entry's SystemPath
        /// before validating it.
        /// </summary>
        private IQuarorioResult GetDetailedChart(ChartDataXMLEntry chartXmlEntry, out IMeasureableChart chart, bool isCustom)
        {
            if (chartXmlEntry == null)
            {
                chart = null;
                return QuarorioResultFactory.GetCustomError("ChartDataXMLEntry cann't be null");
            }

            
            chart = new QUARORIODetailedChart();
            chartXmlEntry.SystemPath = _systemPath;
            chart.Pages.Add(chartXmlEntry);

            if (!IsChartValid(chart as QUARORIODetailedChart, isCustom))
            {
                chart = null;
                return QuarorioResultFactory.GetCustomError("invalid chart ");
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// A chart is valid only if it has at least one page and every page has a valid id. Every
        /// page's file must also exist unless isCustom is set. When there is more than one page,
        /// each page needs a page number: two pages with one PageNumber missing fail, while a
        /// single page without one passes.
        /// </summary>
        private bool IsChartValid( QUARORIODetailedChart chart, bool isCustom)
        {
            bool allPagesNumbersSet = true;

            // We must have at least one page
            if ( chart.PageNumber == 0 )
            {
                Trace( TraceLevels.Error, "Invalid number of pages: " + chart.PageNumber );
                return false;
            }

            foreach ( IDetailedChartPage page in chart.Pages )
            {
                if ( !File.Exists( page.AbsoluteChartFileName ) && !isCustom )
                {
                    Trace( TraceLevels.Error, "Chart file does not exist: " + page.AbsoluteChartFileName );
                    return false;
                }
                if ( !page.HasValidId )
                {
                    Trace( TraceLevels.Error, "Invalid Page id: " + page.ID );
                    return false;
                }
                if ( !page.PageNumber.HasValue )
                {
                    allPagesNumbersSet = false;
                }
            }

            if ( chart.PageNumber > 1 && !allPagesNumbersSet )
            {
                Trace( TraceLevels.Error,
                      "More than 1 Page in chart but without page number." );
                return false;
            }
            return true;
        }

        private ChartDataXMLEntry SearchChart( string filePath )
        {
            return SearchChart(_chartDataBase, filePath);
        }

        private ChartDataXMLEntry SearchChart( ChartDataBase databaseToSearchIn, string filePath )
        {
            // Matching ignores case and directory. A .sep request also matches any entry whose
            // extension-less name ends the request's extension-less name: "Job_Chart7.sep" matches
            // an entry for "Chart7.tif". Find returns the first match in list order.
            bool isSepFile = Path.GetExtension( filePath ).ToLower() == ".sep";
            string fileName = Path.GetFileName(filePath).ToLower();
            string fileNameNoExt = Path.GetFileNameWithoutExtension( filePath ).ToLower();

            ChartDataXMLEntry foundEntry = databaseToSearchIn.Entries.Find( entry =>
                                                                {
                                                                    if ( string.IsNullOrEmpty( entry.FilePath ) )
                                                                        return false;
                                                                    
                                                                    string chartFilePath = Path.GetFileName( entry.FilePath ).ToLower();
                                                                    string chartFilePathWithoutExt = Path.GetFileNameWithoutExtension( entry.FilePath ).ToLower();

                                                                    return chartFilePath == fileName ||
                                                                            (isSepFile && fileNameNoExt.EndsWith( chartFilePathWithoutExt ));
                                                                } );

            return foundEntry;
        }
    }
}
