using System;
using System.Collections.Generic;

using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// A chart made of one or more pages, with file persistence and a per-page measured event.
    /// </summary>
    public interface IChart : IChartBase
    {
        #region Properties

        /// <summary>
        /// List of chart pages (charts) associated with this chart.
        /// </summary>
        List<IChartPage> Pages { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the chart.
        /// </summary>
        /// <param name="initSettings">Initialization settings.</param>
        /// <returns>True if initialization is successfull, false otherwise.</returns>
        Boolean Init(String initSettings);

        #endregion

        /// <summary>
        /// Returns false when the file cannot be loaded; Save returns nothing.
        /// </summary>
        Boolean Load(String filename);

        void Save(String filename);

        /// <summary>
        /// Clears chart state so it can be measured again.
        /// </summary>
        void Reset();

        #region Events

        /// <summary>
        /// Raised at chart level when one of its pages has been measured.
        /// </summary>
        event EventHandler<ChartChangedEventArgs> OnPageMeasured;

        #endregion
    }
}
