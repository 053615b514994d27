/*
 * Response listing per-colour ink levels. XmlSerializer cannot write the interface-typed list, so
 * the list is ignored for XML. It is exposed instead through InkSetStatusXml, which wraps each
 * entry in InterfaceSerializerFromPrnShared on write and unwraps the Node of each wrapper on read.
 * PrinterInkStatus is a plain colour and level pair that can serve as an entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.Tools.XML;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnShared.Printer
{
    [Serializable]
    public class PrinterStatusInkSet : CpResponseBase, IInkSet
    {
        #region Member variables

        private List<IInkStatus> _inkSetStatus;

        #endregion Member variables

        #region Properties

        [XmlIgnore]
        public virtual List<IInkStatus> InkSetStatus
        {
            get { return _inkSetStatus; }
            set
            {
                // Notifies on every assignment, even of the same list, while changing the list in
                // place raises nothing.
                _inkSetStatus = value;
                OnPropertyChanged("InkSetStatus");
            }
        }

        public InterfaceSerializerFromPrnShared<IInkStatus>[] InkSetStatusXml
        {
            get
            {
                if (_inkSetStatus == null)
                {
                    return null;
                }
                else
                {
                    // Builds a fresh wrapper array on each read, so editing that array does not
                    // change the underlying list.
                    return _inkSetStatus.ConvertAll<InterfaceSerializerFromPrnShared<IInkStatus>>(
                        ink => new InterfaceSerializerFromPrnShared<IInkStatus>(ink)).ToArray();
                }
            }
            set
            {

                // A null array makes the List constructor throw ArgumentNullException; this setter
                // stores the field directly and raises no change notification.
                List<InterfaceSerializerFromPrnShared<IInkStatus>> tmpList = new List<InterfaceSerializerFromPrnShared<IInkStatus>>(value);
                _inkSetStatus = tmpList.ConvertAll<IInkStatus>((InterfaceSerializerFromPrnShared<IInkStatus> serializer) => serializer.Node);
            }
        }
        #endregion
    }

    public class PrinterInkStatus : IInkStatus
    {
        #region Member variables
        private CP.Printer.InkColorEnum _color;
        private int _level;
        #endregion Member variables

        /// <summary>
        /// Constructor of empty printer ink status
        /// </summary>
        public PrinterInkStatus()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves the colour at the enum's zero value and the level
        /// at 0; this one sets both.
        /// </summary>
        public PrinterInkStatus(CP.Printer.InkColorEnum color, int level)
        {
            _color = color;
            _level = level;
        }

        #region IInkStatus Members

        public CP.Printer.InkColorEnum Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        #endregion
    }
}
