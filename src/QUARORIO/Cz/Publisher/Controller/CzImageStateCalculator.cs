/*
 * Maps a print status onto one of the image states READY, WARNING, PRINT or STOP, and returns
 * UNKNOWN for any status not named in a case. The class holds no state, so the method can be
 * called from anywhere and in any order.
 */
using System;

namespace QUARORIO.Cz.Publisher.Controller
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal static class CzImageStateCalculator
    {
        /// <summary>
        /// Convert the ProofStudio print status into a Cz data image state 
        /// </summary>
        /// <param name="state">The ProofStudio print status</param>
        /// <returns>The image state used for Cz screen generation</returns>
        public static Network.Data.CzImageState CalculateCzImageState(CPTypes.PrintStatus state)
        {
            // UNKNOWN is the result for any status that matches no case below, so an unlisted
            // value yields UNKNOWN rather than an error.
            var result = Network.Data.CzImageState.UNKNOWN;

            // Cases fall through in groups. For example, osQueued and osRuningWaitingForPaper both
            // reach the first group and give READY.
            switch (state)
            {
                case CPTypes.PrintStatus.osNone:
                case CPTypes.PrintStatus.osJobStartMsg:
                case CPTypes.PrintStatus.osJobListMsg:
                case CPTypes.PrintStatus.osUnnamed_8:
                case CPTypes.PrintStatus.osQueued:
                case CPTypes.PrintStatus.osRuningWaitingForPaper:
                case CPTypes.PrintStatus.osUnnamed_17:
                case CPTypes.PrintStatus.osUnnamed_18:
                case CPTypes.PrintStatus.osUnnamed_19:
                    result = Network.Data.CzImageState.READY;
                    break;
          
                case CPTypes.PrintStatus.osJobOnMediaMsg:
                case CPTypes.PrintStatus.osErrorMissingMedia:
                case CPTypes.PrintStatus.osUnnamed_10:
                case CPTypes.PrintStatus.osRuningErrorSM:
                case CPTypes.PrintStatus.osUnnamed_14:
                case CPTypes.PrintStatus.osUnnamed_15:
                    result = Network.Data.CzImageState.WARNING;
                    break;
                case CPTypes.PrintStatus.osRuningPrinting:
                case CPTypes.PrintStatus.osUnnamed_16:
                case CPTypes.PrintStatus.osUnnamed_20:
                    result = Network.Data.CzImageState.PRINT;
                    break;
                // Cancel and finish statuses share STOP, so a caller can't tell a cancelled job
                // from a finished one by this result alone.
                case CPTypes.PrintStatus.osCancelMsg:
                case CPTypes.PrintStatus.osCancelled:
                case CPTypes.PrintStatus.osFinishedMessage:
                case CPTypes.PrintStatus.osUnnamed_21:
                    result = Network.Data.CzImageState.STOP;
                    break;
            }

            return result;
        }
    }
}
