using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP
{
    /// <summary>
    /// Activates and deactivates entities (printer types, media, calibration sets, standards,
    /// spot colours) in the system, and gives the checks for activated standards, spot colours and
    /// calibrations.
    /// </summary>
    public interface IEntityActivation
    {
        IStandardActivation StandardActivation { get; }

        ISpotColorActivation SpotActivation { get; }

        ICalibrationActivation CalibrationActivation { get; }

        IQuarorioResult Activate(IEntity entity);

        IQuarorioResult Activate<T>(Guid id);

        /// <summary>
        /// Activates the entities of type T with the given ids; progressHandler (may be null)
        /// reports the progress in percent.
        /// </summary>
        IQuarorioResult Activate<T>(IList<Guid> ids, EventHandler<QUARORIO.CPTypes.FileLoadService.DownloadProgressChangedEventArgs> progressHandler = null);

        /// <summary>
        /// Activates the entities of type T that are known but whose files were not downloaded.
        /// </summary>
        IQuarorioResult ActivateNotDownloaded<T>();

        IQuarorioResult Deactivate<T>(IList<Guid> ids);

        /// <summary>
        /// Tells listeners that a series of activations starts; they may hold back updates until
        /// SendActivationEndedNotification.
        /// </summary>
        void SendActivationStartedNotification();

        void SendActivationEndedNotification();
    }
}
