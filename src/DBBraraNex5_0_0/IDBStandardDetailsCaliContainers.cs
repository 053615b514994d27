/*
 * Link entity that joins one standard detail to one printer calibration container, holding each
 * side as a Guid key and a navigation reference.
 */
using System;

namespace DBBraraNex5_0_0
{
    /// <summary>
    /// Interface of entity class DBStandardDetailsCaliContainers.
    /// </summary>
    public interface IDBStandardDetailsCaliContainers : IGetID
    {
        Guid StandardDetailGuid { get; set; }
        IDBStandardDetails StandardDetail { get; set; }
        
        Guid CaliContainerGuid { get; set; }
        IDBPrinterCaliContainer PrinterCaliContainer { get; set; }
    }
}
