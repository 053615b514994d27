/*
 * Extra status response with the remaining wiper count, a custom paper number and a list of heater
 * statuses. The two int setters raise a property-change notification only when the value actually
 * changes. The list setter notifies on every assignment, even of the same list, and changes made
 * inside the list raise nothing.
 */
namespace QUARORIO.PrnShared.Epson.SCS
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using QUARORIO.CPTypes.Types;
    using QUARORIO.PrnShared.Common.CpAction;

    [Serializable]
    [XmlRoot(ElementName = "EpPrinterStatusExtra")]
    public class EpPrinterStatusExtra : CpResponseBase
    {
        private int _remainingWiper;
        private int _customPaperNo;
        [XmlArrayItem("HeaterStatus")] private List<EpStatusItemHeater> _heaterStatus;

        public int RemainingWiper
        {
            get { return _remainingWiper; }
            set
            {
                // The compare before assigning means writing the current value again raises no
                // notification.
                if (_remainingWiper != value)
                {
                    _remainingWiper = value;
                    OnPropertyChanged("RemainingWiper");
                }
            }
        }

        public int CustomPaperNo
        {
            get
            {
                return _customPaperNo;
            }
            set
            {
                if (_customPaperNo != value)
                {
                    _customPaperNo = value;
                    OnPropertyChanged("CustomPaperNo");
                }
            }
        }

        public List<EpStatusItemHeater> HeaterStatus
        {
            get
            {
                return _heaterStatus;
            }

            // There is no equality check here, so every assignment notifies, including setting
            // null or the same list again.
            set
            {
                _heaterStatus = value;
                OnPropertyChanged("HeaterStatus");
            }
        }
    }
}
