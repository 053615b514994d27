/*
 * CRUD access to dongle serial number records keyed by Guid, hidden from COM, with writes
 * reporting success as bool.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QUARORIO.Db
{
    [ComVisibleAttribute(false)]
    public interface IDbDongleSerialNumber
    {
        List<QUARORIO.CPTypes.Classes.DongleSerialNumber> GetAllDongleSerialNumbers();
        QUARORIO.CPTypes.Classes.DongleSerialNumber GetDongleSerialNumber(Guid id);
        /// <summary>
        /// Update and add take the whole record, while delete needs only its ID.
        /// </summary>
        bool UpdateDongleSerialNumber(QUARORIO.CPTypes.Classes.DongleSerialNumber dongleSerialNumber);
        bool DeleteDongleSerialNumber(Guid id);
        bool AddDongleSerialNumber(QUARORIO.CPTypes.Classes.DongleSerialNumber dongleSerialNumber);
    }
}
