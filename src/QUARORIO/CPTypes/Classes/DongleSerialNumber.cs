using System;

namespace QUARORIO.CPTypes.Classes
{
    /// <summary>
    /// Wraps the serial number and the dongle ID
    /// </summary>
    [Serializable]
    public class DongleSerialNumber
    {
        /// <summary>
        /// Values not passed to a constructor keep their defaults: serial number 0 and ID
        /// Guid.Empty.
        /// </summary>
        private long _serialNumber;
        private Guid _id;

        /// <summary>
        /// Initializes the instance
        /// </summary>
        public DongleSerialNumber() { }
        /// <summary>
        /// Initializes the instance to the specified serial number
        /// </summary>
        /// <param name="serialNumber">The value of the serial number</param>
        public DongleSerialNumber(long serialNumber)
        {
            // Only the serial number is set here; ID stays Guid.Empty.
            this._serialNumber = serialNumber;
        }
        /// <summary>
        /// Initializes the instance to the specified serial number and dongle id
        /// </summary>
        /// <param name="id">The dongle id</param>
        /// <param name="serialNumber">The value of the serial number</param>
        public DongleSerialNumber(Guid id, long serialNumber)
        {
            this._id = id;
            this._serialNumber = serialNumber;
        }
        /// <summary>
        /// Gets or sets the dongle id
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set { this._id = value; }
        }
        /// <summary>
        /// Gets or sets the serial number
        /// </summary>
        public long SerialNumber
        {
            get { return _serialNumber; }
            set { this._serialNumber = value; }
        }
    }
}
