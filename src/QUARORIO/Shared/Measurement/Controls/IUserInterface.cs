using System;
using System.Collections.Generic;
using System.Web.UI;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement.Controls
{
    /// <summary>
    /// The user interface interface for a measurement process.
    /// Shows and updates the GUI.
    /// </summary>
    public interface IUserInterface
    {
        #region Public properties

        /// <summary>
        /// Gets or sets the Chart.
        /// </summary>
        IChart Chart { get; set; }


        /// <summary>
        /// The device whose measurements this interface displays.
        /// </summary>
        IMeasureDevice Device { get; set; }

        bool ShowSaveLoad { get; set; }

        /// <summary>
        /// True when no user watches the measurement, so messages are not shown cycling.
        /// </summary>
        bool RunningUnattended { get; }

        #endregion

        #region Methods

        /// <summary>
        /// cycling chooses how the message is shown.
        /// </summary>
        void SetStatusMessage(string statusmessage, bool cycling);

        /// <summary>
        /// Overloaded function to display an Message dialog box
        /// </summary>
        /// <param name="picture">great or okay, heynow, nogo</param>
        object ShowMessage(string text, string picture, List<Pair> message);

        /// <summary>
        /// Row-based and patch-based highlighting are separate calls, each with its own reset.
        /// </summary>
        void SetErrorRow(int row);

        void SetErrorPatch(List<IChartPatch> patches);

        void SetMeasuringPatch(List<IChartPatch> patches);

        void SetMeasuringRow(int row);

        /// <summary>
        /// Cancelled and finished are reported through separate calls.
        /// </summary>
        void MeasurementCanceled();

        void MeasurementFinished();

        void ResetMeasuringPatch();

        void ResetErrorPatch();

        void ResetDeviceInformation();

        #endregion

        #region Events

        event EventHandler<MeasurementStartedEventArgs> OnMeasurementStarted;

        #endregion
    }
}
