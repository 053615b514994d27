/*
 * Fetches measurement charts from two sources: the online color service behind IOpenColorService,
 * and the local chart repository under the suite's application data path. GetOpenColorChart
 * connects, downloads the chart for a printer type under the device's measurement conditions, and
 * copies its templates and charts into a QUARORIOChart. GetChart queries the repository for one
 * fixed chart group, with all chart types and file formats, for the given device.
 */
namespace QUARORIO.Shared.Measurement
{
    using CPTypes.Interfaces;
    using MeasureStep.ChartRepository;
    using System;

    public class CaliCreationWizardChart
    {
        /// <summary>
        /// Chart group used by every repository query in GetChart.
        /// </summary>
        private const String _chartGroup = "ECI2002";
        private IOpenColorService _ocs;
        private RepositoryRoot _repositoryRoot;

        public CaliCreationWizardChart(IOpenColorService ocs, RepositoryRoot repositoryRoot)
        {
            _ocs = ocs;
            _repositoryRoot = repositoryRoot;
        }

        /// <summary>
        /// Any connection or download failure, whether reported as an error text or as a null
        /// result, throws QUARORIOMeasureStepException.
        /// </summary>
        public QUARORIOChart GetOpenColorChart(Guid printerTypeId, MeasDeviceTagInfo MeasureDevice)
        {
            String errorMessage;
            var conn = _ocs.Connect(out errorMessage);

            if (!String.IsNullOrEmpty(errorMessage))
                throw new QUARORIOMeasureStepException(errorMessage);

            // A connection can come back null without any error text; that case gets a localized
            // message instead.
            if (conn == null)
                throw new QUARORIOMeasureStepException(Properties.Resources.CCW_FinalizeError_OpenColorConnection);

            // Download chart for the printer type
            OutputConditionMeasurement outputCondition = new OutputConditionMeasurement();
            // The download is filtered by the device's measurement properties and by whether it
            // filters in software.
            outputCondition.SetDevice(MeasureDevice.MeasurementProperties, MeasureDevice.HasSWFilter);

            // The printer type is passed as the GUID in its default string format.
            var chart = conn.DownloadChart(printerTypeId.ToString(), outputCondition, out errorMessage);

            if (!String.IsNullOrEmpty(errorMessage))
                throw new QUARORIOMeasureStepException(errorMessage);

            if (chart == null)
                throw new QUARORIOMeasureStepException(Properties.Resources.CCW_FinalizeError_OpenColorConnection);

            QUARORIOChart result = new QUARORIOChart();
            result.Init(chart.Templates, chart.Charts);
            return result;
        }

        public QUARORIOChart GetChart(AvailMeasurementDevice availdev)
        {
            ChartFilter cfilter = new ChartFilter();
            cfilter.type = AvailChartType.ALL_CHARTS;
            cfilter.chartGroup = _chartGroup;
            cfilter.fileFormat = AvailFileFormat.ALL_FORMATS;
            cfilter.device = availdev;

            // A new repository is created on every call, and its result is returned unchanged.
            ChartRepository repository = ChartRepository.Create(_repositoryRoot, QUARORIO.BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite());
            QUARORIOChart chart = repository.GetChart(cfilter);
            return chart;
        }
    }
}
