/*
 * Translates raw Mimaki status and error values into the generic printer status types. The Status
 * getter checks the inherited raw _status bits against a fixed priority list and returns the first
 * state whose bits are all set. ErrorCode stores the raw numeric error, and Error() maps it to a
 * PrinterErrorStatus.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki
{
    public class MiPrinterStatusRequest : PrinterStatus
    {
        private int _errorStatus;
        /// <summary>
        /// The order is the priority: Array.Find returns the earliest match. If both the RemoteIdle
        /// and LeverUp bits are set, for example, RemoteIdle is reported.
        /// </summary>
        private static MiStatusEnum[] _statePriority = new[]
        { MiStatusEnum.RemoteWait, MiStatusEnum.RemoteActive,  MiStatusEnum.RemoteIdle,
          MiStatusEnum.LocalActive, MiStatusEnum.LocalIdle, MiStatusEnum.LeverUp, MiStatusEnum.NotReady };

        private PrinterErrorStatus MiError(int errorCode)
        {
            // Any code other than 1 to 6 falls through and returns this zero value.
            PrinterErrorStatus cpError = 0;

            switch (errorCode)
            {
                case 1:
                    cpError = PrinterErrorStatus.PressOrCoverOpenInk; break;
                case 2:
                    cpError = PrinterErrorStatus.InkLowerLimit; break;
                case 3:
                    cpError = PrinterErrorStatus.InkCartridge; break;
                case 4:
                    cpError = PrinterErrorStatus.InkEmpty; break;
                case 5:
                    cpError = PrinterErrorStatus.InkWaste; break;
                // Codes 5 and 6 both report InkWaste.
                case 6:
                    cpError = PrinterErrorStatus.InkWaste; break;

            }
            return cpError;
        }

        #region Accessibility Methods

        public override int Status
        {
            get
            {
                // A flag matches only when all of its bits are present in _status. When no flag
                // matches, Find returns the default MiStatusEnum value, which is then cast to int.
                var maxIndex = System.Array.Find(_statePriority, (flag) => ((_status & (int)flag) == (int)flag));
                return (int)maxIndex;
            }
            set
            {
                // Stores the raw value. Only the getter applies the priority mapping.
                base.Status = value;
            }
        }

        #endregion
        #region Methods   -------------------------------------

        public PrinterErrorStatus Error()
        {
            return MiError(_errorStatus);
        }
        #endregion

        public int ErrorCode
        {
            get { return _errorStatus; }
            set { _errorStatus = value; }
        }
    }
}
