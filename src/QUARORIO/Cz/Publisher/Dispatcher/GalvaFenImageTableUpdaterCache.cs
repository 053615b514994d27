/*
 * Remembers, per frame id, whether that frame is a GalvaFen frame, so the answer need not be
 * worked out again. Every method takes the same lock around the dictionary. TryGetInfo returns
 * false for unknown frames, Store overwrites an existing answer, and RemoveInfo ignores ids that
 * are not stored.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    class GalvaFenImageTableUpdaterCache
    {
        private readonly Dictionary<Guid, bool> _frameIsGalvafen = new Dictionary<Guid, bool>();
        private readonly object _lock = new object();

        public bool TryGetInfo(Guid frameId, out bool isGalvaFen)
        {
            lock (_lock)
            {
                return _frameIsGalvafen.TryGetValue(frameId, out isGalvaFen);
            }
        }

        public void Store(Guid frameId, bool isGalvaFen)
        {
            lock (_lock)
            {
                _frameIsGalvafen[frameId] = isGalvaFen;
            }   
        }

        public void RemoveInfo(Guid frameId)
        {
            lock (_lock)
            {
                _frameIsGalvafen.Remove(frameId);
            }
        }   
    }
}
