/*
 * Response that holds a printer's raw integer status with change notification. It also offers a
 * reflection helper that maps a status value of any comparable type T to a PrinterStatusEnum and a
 * PrinterErrorStatus. The helper reads the mapping from the StatusMapAttribute on whichever public
 * static field of T equals the value.
 */
using System;
using System.Linq;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api.Printer;


namespace QUARORIO.PrnShared.Printer
{
    public class PrinterStatus : CpResponseBase, IPrinterStatus
    {
        /// <summary>
        /// Printer state codes as the status servers report them (4: ready and idle).
        /// </summary>
        public enum States
        {
            Ready = 4
        }

        #region Member variables

        protected int _status;

        #endregion Member variables

        #region Properties

        public virtual int Status
        {
            get { return _status; }
            // Notifies through the inherited OnPropertyChanged only on a real change, so assigning
            // the same code twice notifies once.
            set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged("Status");
                }
            }
        }


        /// <summary>
        /// Convert from status to printer status and error. It searches for the field matching the status and reads its StatusMapAttribute
        /// </summary>
        public static void ConvertStatus<T>(T status, ref PrinterStatusEnum printerStatus, ref PrinterErrorStatus printerError) where T:IComparable
        {
            // For an enum T, each member is one public static field; the equality test sits inside
            // the attribute loop, so a field with no custom attributes is never matched.
            foreach (System.Reflection.FieldInfo fi in typeof(T).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                object[] attrs = fi.GetCustomAttributes(false);

                foreach (object attr in attrs)
                {
                    // For example, with an enum member Busy = 2 carrying a StatusMapAttribute,
                    // passing Busy matches here and that attribute's two values are copied out.
                    if (status.CompareTo((T)fi.GetValue(null)) != 0)
                    {
                        continue;
                    }

                    // Only the first attribute of the matching field is used; if it is not a
                    // StatusMapAttribute, a default-constructed one supplies both outputs.
                    StatusMapAttribute status_map = attr as StatusMapAttribute;
                    if (null == status_map)
                        status_map = new StatusMapAttribute();

                    printerStatus = status_map.PrinterStatus;
                    printerError = status_map.PrinterError;
                    return;
                }
            }

            // When nothing matches, both outputs are set to their zero defaults, overwriting what
            // the caller passed in.
            printerStatus = default(PrinterStatusEnum);
            printerError = default(PrinterErrorStatus);
        }
        #endregion Properties
    }
}
