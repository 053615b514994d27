using System;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Roland
{
    /// <summary>
    /// Roland printer status: the raw status bits are reduced to the state of highest priority, in
    /// the same order as for the Mutoh printers, which report the same bits.
    /// </summary>
    public class RlPrinterStatusRequest : PrinterStatus
    {
        static readonly RlStatusEnum[] s_statePriority = new[]
        {
            RlStatusEnum.SecondaryPowerOff,
            RlStatusEnum.EmergencyStop,
            RlStatusEnum.InkNotReady,
            RlStatusEnum.StopByNoCartrige,
            RlStatusEnum.StopByInkEmpty,
            RlStatusEnum.StopByWarning,
            RlStatusEnum.Cleaning,
            RlStatusEnum.Sleeping,
            RlStatusEnum.Menu,
            RlStatusEnum.EndOfMedia,
            RlStatusEnum.Cancelling,
            RlStatusEnum.StopByPrintNotReady,
            RlStatusEnum.StopByHeadHeight,
            RlStatusEnum.HeaterReady,
            RlStatusEnum.Pause,
            RlStatusEnum.Drying,
            RlStatusEnum.Printing,
            RlStatusEnum.Cutting,
            RlStatusEnum.NotReady,
            RlStatusEnum.Ready,
            RlStatusEnum.Unknown
        };

        public override int Status
        {
            get
            {
                // Without a matching state the enum default is reported.
                return (int)Array.Find(s_statePriority, flag => (_status & (int)flag) == (int)flag);
            }
            set
            {
                base.Status = value;
            }
        }

        RotaryUnitState _rotaryStatus = RotaryUnitState.NoStatus;

        /// <summary>
        /// State of the rotary unit as the status server last read it.
        /// </summary>
        public RotaryUnitState RotaryStatus
        {
            get { return _rotaryStatus; }
            set
            {
                if (_rotaryStatus != value)
                {
                    _rotaryStatus = value;
                    OnPropertyChanged("RotaryStatus");
                }
            }
        }
    }
}
