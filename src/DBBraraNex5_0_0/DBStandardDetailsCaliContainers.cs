/*
 * Joins one standard detail to one IDBPrinterCaliContainer, keeping each side both as a Guid and
 * as a reference with independent setters. IGetID.ID is implemented explicitly over the same _iD
 * as the public ID.
 */
using DBBraraNex5_0_0.GeneratorAttributes;
using System;

namespace DBBraraNex5_0_0
{
    [Unchangeable]
    public class DBStandardDetailsCaliContainers : IDBStandardDetailsCaliContainers, IGetID
    {
        private Guid _iD;
        public virtual Guid ID { get => _iD; set => _iD = value; }

        private Guid _standardDetailGuid;
        public virtual Guid StandardDetailGuid { get => _standardDetailGuid; set => _standardDetailGuid = value; }
        private IDBStandardDetails _standardDetail;
        public virtual IDBStandardDetails StandardDetail { get => _standardDetail; set => _standardDetail = value; }

        /// <summary>
        /// The field is named for the printer container while the property is CaliContainerGuid;
        /// the property reads and writes this field as the Guid half of PrinterCaliContainer.
        /// </summary>
        private Guid _printerCaliContainerGuid;
        public virtual Guid CaliContainerGuid { get => _printerCaliContainerGuid; set => _printerCaliContainerGuid = value; }

        private IDBPrinterCaliContainer _printerCaliContainer;
        public virtual IDBPrinterCaliContainer PrinterCaliContainer { get => _printerCaliContainer; set => _printerCaliContainer = value; }

        Guid IGetID.ID { get => _iD; set { _iD = value; } }

    }
}
