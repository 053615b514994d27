using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// What the standard pool is built from: the database, the calibration sets and the printers.
    /// </summary>
    public class StandardPoolEnvironment
    {
        public StandardPoolEnvironment(ICPDatabase db, ICaliContainerPool caliContainerPool, IPrinterPool printerPool)
        {
            Db = db;
            CaliContainerPool = caliContainerPool;
            PrinterPool = printerPool;
        }

        public ICPDatabase Db { get; private set; }

        public ICaliContainerPool CaliContainerPool { get; private set; }

        public IPrinterPool PrinterPool { get; private set; }
    }
}
