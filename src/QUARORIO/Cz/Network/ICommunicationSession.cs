using System;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.Cz.Network.Data;

namespace QUARORIO.Cz.Network
{
    /// <summary>
    /// The connection to the GalvaFen service as the controllers see it: the settings it runs
    /// with, whether the connection is broken, and the calls that go over it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ICommunicationSession
    {
        /// <summary>The settings (server, credentials, pairing) the session connects with.</summary>
        GalvaFenSettings CzAutenticationData { get; }

        /// <summary>True from a failed transmission until the next one that gets through.</summary>
        bool IsConnectionBroken { get; }

        /// <summary>ms to wait before a failed startup is tried again; grows while the connection stays broken.</summary>
        int AliveErrorWaitingTime { get; }

        void ResetSettings(GalvaFenSettings settings);

        void ResetAliveErrorWaitingTime(int errorWaitingTime);

        /// <summary>Sends the data object to the service and returns its answer.</summary>
        CzResultData Transmit(object dataObject);

        /// <summary>
        /// Downloads the file to localPath, reporting progress in percent; stops when isCancelled
        /// returns true.
        /// </summary>
        CzResultData Download(Guid fileId, string localPath, Action<int> progress, Func<bool> isCancelled);
    }
}
