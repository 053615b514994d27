/*
 * Reduces a raw Mutoh status word, a set of bit flags, to one reported state. The setter passes
 * the raw value to the base property, which stores it in _status and raises a "Status" change
 * notification only when the value differs. The getter checks s_statePriority against _status on
 * every read, so the reduced state is never stored.
 */
using System;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mutoh
{
    /// <summary>
    /// Callers cannot read the raw flags through Status because this override replaces the base
    /// getter, but subclasses can still read _status directly.
    /// </summary>
    public class MutohPrinterStatusRequest : PrinterStatus
    {
        #region Fields

        /// <summary>
        /// Order sets precedence: the first entry whose bits are all set in the raw status wins, so
        /// more severe states stay earlier.
        /// </summary>
        static MutohStatusEnum[] s_statePriority = new[]
                                                       {
                                                           MutohStatusEnum.SecondaryPowerOff,
                                                           MutohStatusEnum.EmergencyStop,
                                                           MutohStatusEnum.InkNotReady,
                                                           MutohStatusEnum.StopByNoCartrige,
                                                           MutohStatusEnum.StopByInkEmpty,
                                                           MutohStatusEnum.StopByWarning,
                                                           MutohStatusEnum.Cleaning,
                                                           MutohStatusEnum.Sleeping,
                                                           MutohStatusEnum.Menu,
                                                           MutohStatusEnum.EndOfMedia,
                                                           MutohStatusEnum.Cancelling,
                                                           MutohStatusEnum.StopByPrintNotReady,
                                                           MutohStatusEnum.StopByHeadHeight,
                                                           MutohStatusEnum.Pause,
                                                           MutohStatusEnum.Drying,
                                                           MutohStatusEnum.Printing,
                                                           MutohStatusEnum.Cutting,
                                                           MutohStatusEnum.NotReady,
                                                           MutohStatusEnum.HeaterReady,
                                                           MutohStatusEnum.Ready,
                                                           MutohStatusEnum.Unknown
                                                       };

        #endregion

        #region Methods

        #endregion

        #region Properties

        /// <summary>
        /// For example, if the raw value has every bit of both Pause and Printing set, Pause is
        /// returned because it comes earlier in s_statePriority. An entry whose value is zero
        /// matches any raw value, so no entry after it could ever be returned.
        /// </summary>
        public override int Status
        {
            // Reads _status directly instead of base.Status, so the base getter is bypassed and
            // the result always comes from the priority scan.
            get
            {

                // If no entry matches, Array.Find returns the enum default, which is then the
                // reported status.
                return (int)Array.Find(s_statePriority, flag => (_status & (int)flag) == (int)flag);
            }
            set
            {
                // Stores the raw bit set; only the getter reduces it to one state.
                base.Status = value;
            }
        }

        #endregion
    }
}
