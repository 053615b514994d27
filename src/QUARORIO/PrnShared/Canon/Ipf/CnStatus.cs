using System;
using System.Reflection;
using FileIO = System.IO.File;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Common.Types;
using QUARORIO.PrnShared.Printer;
using QUARORIO.CP.Printer;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    #region Printer Status

    [Serializable]
    public class CnInkStatus : PrinterInkStatus
    {
        public CnInkStatus()
        { }

        public CnInkStatus(int inkId, int level)
        {
            Color = ToInkType(inkId);
            Level = level;
        }

        /// <summary>
        /// Looks up the EnumMapAttribute on the CnInkSetEnum member for this id and returns its
        /// mapped value. Without such an attribute the result is Invalid.
        /// </summary>
        private static InkColorEnum ToInkType(int inkId)
        {
            // An id with no named enum member makes ToString return the number, so GetField
            // returns null and the result is Invalid.
            CnInkSetEnum inkType = (CnInkSetEnum)inkId;

            FieldInfo field = inkType
                .GetType()
                .GetField(inkType.ToString(), BindingFlags.Static | BindingFlags.Public);
            if (field == null)
                return InkColorEnum.Invalid;

            object[] maps = field.GetCustomAttributes(true);

            foreach (Attribute attrMap in maps)
            {
                if(attrMap is EnumMapAttribute)
                    return (InkColorEnum)(int)(attrMap as EnumMapAttribute).MappedValue;
            }

            return InkColorEnum.Invalid;
        }
    };

    /// <summary>
    /// Printer Status
    /// </summary>
    /// <remarks>
    /// This class extends the Printer status to include current printer status and additional status code
    /// </remarks>
    [Serializable]
    public class CnPrinterStatus : CpResponseBase
    {
        int _printerStatus;
        int _printerTopCommonStatusCode;

        /// <summary>
        /// Printer Status
        /// </summary>
        public int PrinterStatus
        {
            get { return _printerStatus; }
            set 
            {
                // An equal value returns early, so listeners see only real changes.
                if (_printerStatus == value)
                    return;

                _printerStatus = value;
                OnPropertyChanged("PrinterStatus");
            }
        }

        /// <summary>
        /// Printer Top Common Status Code
        /// </summary>
        public int PrinterTopCommonStatusCode
        {
            get { return _printerTopCommonStatusCode; }
            set
            {
                if (_printerTopCommonStatusCode == value)
                    return;

                _printerTopCommonStatusCode = value;
                OnPropertyChanged("PrinterTopCommonStatusCode");
            }
        }
    }

    #endregion
}
