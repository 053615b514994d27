using QUARORIO.PrnShared.Api;
using System;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    /// <summary>
    /// Canon media integration offline. Provides place holder implementation for cases 
    /// where no printer is available.
    /// </summary>
    internal class CanonSpectroOffline : ICanonSpectroServer
    {
        /// <summary>
        /// Method to return spectro state
        /// </summary>
        /// <returns>Spectro state returned from offline spectro</returns>
        public virtual SpectroState GetSpectroState() { return SpectroState.Unavailable; }

        /// <summary>
        /// Method to return spectro mode
        /// </summary>
        /// <returns>Spectro mode returned from offline spectro</returns>
        public virtual SpectroMode GetSpectroMode() { return SpectroMode.SPECTRO_OFF; }

        /// <summary>
        /// Method to return state change from Spectro State
        /// </summary>
        /// <param name="mode">SpectroMode</param>
        /// <returns>state return from ChangeSpectroMode</returns>
        public virtual int ChangeSpectroMode(SpectroMode mode) { return 1; }

        /// <summary>
        /// Method to return measurement data size
        /// </summary>
        /// <returns>MeasurementDataSize returned from offline spectro</returns>
        public virtual int GetMeasurementDataSize() { return 0; }

        /// <summary>
        /// Method to return measurement data
        /// </summary>
        /// <returns>MeasurementData returned from offline spectro</returns>
        public virtual int GetMeasurementData(nint dataBuffer, int dataSize) { return 0; }

        /// <summary>
        /// Method to return availibility of spectro
        /// </summary>
        /// <returns>Offline spectro returns false</returns>
        public virtual bool IsAvailable() { return false; }
    }
}
