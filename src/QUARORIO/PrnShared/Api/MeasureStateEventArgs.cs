/*
 * Event data that carries a measurement state and a progress value, both set once in the
 * constructor and then read-only.
 */
using System;
using System.IO.Compression;

using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using System.Collections.Concurrent;


namespace QUARORIO.PrnShared.Api
{
    public class MeasureStateEventArgs : EventArgs
    {
        States _measureState;
        int _progress;

        public MeasureStateEventArgs(States measureState, int progress)
        {
            _measureState = measureState;
            _progress = progress;
        }

        /// <summary>
        /// Progress becomes -1 here, so a negative Progress means the state came without a progress
        /// value.
        /// </summary>
        public MeasureStateEventArgs(States measureState)
        {
            _measureState = measureState;
            _progress = -1;
        }

        public States MeasureState { get { return _measureState; } }
        public int Progress { get { return _progress; } }
    }

}
