/*
 * Wraps an ICzCommunicator so every transmit or download passes through Track. Track updates the
 * shared connection state under one lock and then returns the result unchanged. _settings is
 * handed to each call and can be replaced by ResetSettings. ResetAliveErrorWaitingTime sets both
 * the base and the current waiting time and clears the broken flag, so later successful calls fall
 * back to that new base.
 */
using System;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Cz.Publisher.Communicator;

namespace QUARORIO.Cz.Network
{
    /// <summary>
    /// Keeps the settings and the connection state between the calls of all controllers and hands
    /// the calls to the communicator. A call that does not reach the service marks the connection
    /// broken and doubles the alive error waiting time (up to ten minutes); the next call that gets
    /// through clears both.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class VirtualSession : ICommunicationSession
    {
        /// <summary>
        /// 600000 milliseconds is the ten-minute cap on the doubled waiting time.
        /// </summary>
        private const int MaxAliveErrorWaitingTime = 600000;

        private readonly ICzCommunicator _communicator;
        private readonly object _lock = new object();
        private GalvaFenSettings _settings;
        /// <summary>
        /// _baseErrorWaitingTime is the value a successful call restores, while
        /// _aliveErrorWaitingTime is the current value, which may have been doubled.
        /// </summary>
        private int _baseErrorWaitingTime = 1000;
        private int _aliveErrorWaitingTime = 1000;
        /// <summary>
        /// Marked volatile so IsConnectionBroken can be read without taking _lock.
        /// </summary>
        private volatile bool _isConnectionBroken;

        public VirtualSession(ICzCommunicator communicator, GalvaFenSettings settings)
        {
            _communicator = communicator;
            // A null settings object is replaced by a default one. Since ResetSettings ignores
            // null, calls always get a non-null settings object.
            _settings = settings ?? new GalvaFenSettings();
        }

        public GalvaFenSettings CzAutenticationData
        {
            get { return _settings; }
        }

        public bool IsConnectionBroken
        {
            get { return _isConnectionBroken; }
        }

        public int AliveErrorWaitingTime
        {
            get { return _aliveErrorWaitingTime; }
        }

        public void ResetSettings(GalvaFenSettings settings)
        {
            // A null argument keeps the current settings.
            if (settings != null)
                _settings = settings;
        }

        public void ResetAliveErrorWaitingTime(int errorWaitingTime)
        {
            lock (_lock)
            {
                _baseErrorWaitingTime = errorWaitingTime;
                _aliveErrorWaitingTime = errorWaitingTime;
                _isConnectionBroken = false;
            }
        }

        public CzResultData Transmit(object dataObject)
        {
            return Track(_communicator.Send(_settings, dataObject));
        }

        public CzResultData Download(Guid fileId, string localPath, Action<int> progress, Func<bool> isCancelled)
        {
            return Track(_communicator.Download(_settings, fileId, localPath, progress, isCancelled));
        }

        private CzResultData Track(CzResultData result)
        {
            lock (_lock)
            {
                if (result.Result == CzResult.ERROR || result.Result == CzResult.OFFLINE)
                {
                    // Only a failure that follows another failure doubles the time. Starting at
                    // 1000, successive failures give 1000, 2000, 4000 and so on, so the tenth
                    // failure reaches 512000 and the eleventh is capped at 600000.
                    if (_isConnectionBroken)
                        _aliveErrorWaitingTime = Math.Min(_aliveErrorWaitingTime * 2, MaxAliveErrorWaitingTime);
                    _isConnectionBroken = true;
                }
                else
                {
                    // Any result other than ERROR or OFFLINE counts as having reached the service.
                    _isConnectionBroken = false;
                    _aliveErrorWaitingTime = _baseErrorWaitingTime;
                }
            }
            return result;
        }
    }
}
