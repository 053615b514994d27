using System;
using System.Collections.Generic;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Shared.Measurement;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Lookups return either an entry directly or, for GetChart, an IQuarorioResult with the chart
    /// as an out value. Check the result before using the chart.
    /// </summary>
    public interface IChartsRepository
    {
        /// <summary>
        /// Gets all charts by type
        /// </summary>
        /// <param name="type">Type of the chart(Measurement or Validation), if empty {ChartType.Empty} returns all charts</param>
        /// <remarks>Such pools SHOULD NOT expose List&lt;&gt;.
        /// List&lt;&gt; is more likely to be changed that signature or arguments in method.</remarks>
        List<ChartDataXMLEntry> Get(ChartType type);

        /// <summary>
        /// Gets the chart entry by device type, linearization type and paper width
        /// </summary>
        /// <param name="deviceType">Type of the device, for which will be created chart</param>
        /// <param name="preLinType">Type of the prelinearization</param>
        /// <param name="paperWidth">Paper width, for which the prelinearization is created</param>
        /// <returns>Chart chart which is valid for these arguments</returns>
        ChartDataXMLEntry Get(MeasurementDeviceType deviceType, PreLinType preLinType, double paperWidth);

        /// <summary>
        /// Same lookup as the PreLinType overload, but keyed by calibration type instead of
        /// prelinearization type.
        /// </summary>
        ChartDataXMLEntry Get(MeasurementDeviceType deviceType, CaliType caliType, double paperWidth);


        /// <summary>
        /// Looks up by an integer chart id, unlike GetByDatabaseId, which takes the Guid database
        /// id.
        /// </summary>
        IQuarorioResult GetChart(int chartID, out IMeasureableChart chart);

        /// <summary>
        /// Gets chart for selected device type and linearization
        /// </summary>
        /// <param name="deviceType">Device type</param>
        /// <param name="prelinType">Type of the prelinarization</param>
        /// <param name="paperWidth">Width of the paper of the printer, which will be calibrated</param>
        /// <param name="chart">Outs the chart, which will be used for measuring printed strip</param>
        /// <returns>Success result or false result with reason, why the chart couldn't be obtained</returns>
        IQuarorioResult GetChart(MeasurementDeviceType deviceType, PreLinType prelinType, double paperWidth, out IMeasureableChart chart);
        /// <summary>
        /// CaliType counterpart of the PreLinType GetChart above. The same rule applies: use the
        /// out chart only when the result reports success.
        /// </summary>
        IQuarorioResult GetChart(MeasurementDeviceType deviceType, CaliType caliType, double paperWidth, out IMeasureableChart chart);

        /// <summary>
        /// Gets Chart entry by its database unique id
        /// </summary>
        /// <param name="databaseId">Database id of the chart, for which is looked for</param>
        /// <param name="isCustom">Determines whether the chart is custom or outs</param>
        /// <returns>chart entry, if none exists, null</returns>
        ChartDataXMLEntry GetByDatabaseId(Guid databaseId, out bool isCustom);

        /// <summary>
        /// Gets chart entry and parses it
        /// </summary>
        /// <param name="databaseId">Database id of the chart</param>
        /// <returns>Returns parsed IMeasureableChart interface </returns>
        IMeasureableChart GetMeasureableChartByDatabaseId(Guid databaseId);

        /// <summary>
        /// Checks whether the file is a chart, or not
        /// </summary>
        /// <param name="filePath">Path to the file, which should be checked</param>
        /// <returns>True if it's a chart, false if it's not</returns>
        bool IsChart(string filePath);

        /// <summary>
        /// Property form of the chart entries. Compare Get(ChartType.Empty), which per its doc also
        /// returns all charts.
        /// </summary>
        List<ChartDataXMLEntry> Charts { get; }
    }
}
