/*
 * Joins one spot colour detail to one IDBPrinterCaliContainer, keeping each side both as a Guid
 * and as an object reference with separate setters. It carries no logic, and IGetID.ID is
 * implemented explicitly over the same _iD as the public ID.
 */
using DBBraraNex5_0_0.GeneratorAttributes;
using System;

namespace DBBraraNex5_0_0
{
    [Unchangeable]
    public class DBSpotColorDetailsCaliContainer: IDBSpotColorDetailsCaliContainer, IGetID
    {
        private Guid _iD;
        public virtual Guid ID { get => _iD; set => _iD = value; }

        private Guid _spotColorDetailGuid;
        public virtual Guid SpotColorDetailGuid { get => _spotColorDetailGuid; set => _spotColorDetailGuid = value; }
        private IDBSpotColorDetails _spotColorDetails;
        public virtual IDBSpotColorDetails SpotColorDetails { get => _spotColorDetails; set => _spotColorDetails = value; }

        /// <summary>
        /// Pairs with PrinterCaliContainer below; setting one does not update the other.
        /// </summary>
        private Guid _caliContainerGuid;
        public virtual Guid CaliContainerGuid { get => _caliContainerGuid; set => _caliContainerGuid = value; }

        private IDBPrinterCaliContainer _printerCaliContainer;
        public virtual IDBPrinterCaliContainer PrinterCaliContainer { get => _printerCaliContainer; set => _printerCaliContainer = value; }

        Guid IGetID.ID { get => _iD; set { _iD = value; } }

    }
}
