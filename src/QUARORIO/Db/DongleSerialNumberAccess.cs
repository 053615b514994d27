/*
 * Static helpers read and write rows of the DongleSerialNumber table. Each one describes its
 * columns and conditions in a QUARORIOTable and hands it to a selector or accessor. Reads turn
 * field values into Guid and long through the adaption's field cast. Writes first select by ID to
 * choose between insert and update.
 */
using QUARORIO.CPTypes.Classes;
using System;
using System.Collections.Generic;
using System.Data;

namespace QUARORIO.Db {
    public static class DongleSerialNumberAccess {
        private const string DONGLE_SERIAL_NUMBER_TABLE_NAME = "DongleSerialNumber";

        /// <summary>
        /// Returns false when the select yields no data set or no rows, and leaves the caller's
        /// list as it was. Otherwise the list is replaced with a new one, in row order.
        /// </summary>
        public static bool GetDongleSerialNumbers(IDbReadonly selector, ref List<DongleSerialNumber> dongleSerialNumbers) {
            QUARORIOTable table = new QUARORIOTable(DONGLE_SERIAL_NUMBER_TABLE_NAME);
            table.AddStringColumn("ID");
            table.AddLongColumn("SerialNumber");

            DataSet set = selector.Select(table);
            if (set == null) {
                return false;
            }
            if (set.Tables[0].Rows.Count == 0) {
                return false;
            }

            var dbCast = selector.Adaption.FieldCast.Item1;
            dongleSerialNumbers = new List<DongleSerialNumber>();
            foreach (DataRow row in set.Tables[0].Rows) {
                Guid id = dbCast.Cast<Guid>(row["ID"]);
                long serialNumber = dbCast.Cast<long>(row["SerialNumber"]);

                dongleSerialNumbers.Add(new DongleSerialNumber(id, serialNumber));
            }
            return true;
        }

        public static bool GetDongleSerialNumber(IDbReadonly selector, Guid id, ref DongleSerialNumber dongleSerialNumber) {
            QUARORIOTable table = new QUARORIOTable(DONGLE_SERIAL_NUMBER_TABLE_NAME);
            table.AddStringColumn("ID");
            table.AddLongColumn("SerialNumber");
            table.AddGuidCondition("ID", id);

            DataSet set = selector.Select(table);
            if (set == null) {
                return false;
            }
            // Zero matches and duplicate matches both give false, and the ref value stays
            // unchanged.
            if (set.Tables[0].Rows.Count == 0 || set.Tables[0].Rows.Count > 1) {
                return false;
            }

            var dbCast = selector.Adaption.FieldCast.Item1;
            long serialNumber = dbCast.Cast<long>(set.Tables[0].Rows[0]["SerialNumber"]);

            dongleSerialNumber = new DongleSerialNumber(id, serialNumber);
            return true;
        }

        /// <summary>
        /// Goes through the update path, so adding an ID that already exists overwrites its serial
        /// number instead of failing.
        /// </summary>
        public static bool AddDongleSerialNumber(IDbModify accessor, DongleSerialNumber dongleSerialNumber) {
            return UpdateDongleSerialNumber(accessor, dongleSerialNumber);
        }

        public static bool UpdateDongleSerialNumber(IDbModify accessor, DongleSerialNumber dongleSerialNumber) {
            QUARORIOTable table = new QUARORIOTable(DONGLE_SERIAL_NUMBER_TABLE_NAME);
            table.AddStringColumn("ID");
            table.AddGuidCondition("ID", dongleSerialNumber.ID);

            DataSet set = accessor.Select(table);
            // Example: an ID with no row leads to an Insert of both ID and SerialNumber. An
            // existing ID leads to an Update conditioned on ID that sets only SerialNumber.
            bool insertRow = set.Tables[0].Rows.Count == 0;

            QUARORIOTable modifyTable = new QUARORIOTable(DONGLE_SERIAL_NUMBER_TABLE_NAME);

            if (insertRow) {
                modifyTable.AddStringColumn("ID", dongleSerialNumber.ID);
            }
            else {
                modifyTable.AddGuidCondition("ID", dongleSerialNumber.ID);
            }
            modifyTable.AddLongColumn("SerialNumber", dongleSerialNumber.SerialNumber);

            int status = insertRow ? accessor.Insert(modifyTable): accessor.Update(modifyTable);
            // A count of zero or less from Insert or Update is reported as false.
            if (status <= 0) {
                return false;
            }
            return true;
        }

        public static bool DeleteDongleSerialNumber(IDbModify accessor, Guid id) {
            QUARORIOTable table = new QUARORIOTable(DONGLE_SERIAL_NUMBER_TABLE_NAME);
            table.AddGuidCondition("ID", id);
            // The count returned by Delete is not checked, so the method returns true even when no
            // row had that ID.
            accessor.Delete(table);
            return true;
        }

    }
}
