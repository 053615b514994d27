using System;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.Cz.Network.Data;

namespace QUARORIO.Cz.Publisher.Communicator
{
    /// <summary>
    /// The calls to the GalvaFen service, made with the server and credentials of the settings.
    /// A call that does not reach the service returns OFFLINE (no server address) or ERROR.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ICzCommunicator
    {
        CzResultData Send(GalvaFenSettings settings, object dataObject);

        CzResultData Download(GalvaFenSettings settings, Guid fileId, string localPath, Action<int> progress, Func<bool> isCancelled);
    }
}
