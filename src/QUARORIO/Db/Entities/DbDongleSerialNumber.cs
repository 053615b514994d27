/*
 * Reads, adds, updates and deletes dongle serial numbers, each call wrapped in Run from
 * TransactionRepeater. Reads open a read-only access and return null when the access function
 * reports failure. Writes open a transaction, call the matching DongleSerialNumberAccess function,
 * and commit only when it returns true. When it returns false, the using block disposes the
 * transaction without Commit and the method returns false. Run is given null or false alongside
 * the work for each method.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BasicTools.Interfaces;
using BasicTools.Logging;
using QUARORIO.CPTypes.Classes;
using static QUARORIO.Db.DongleSerialNumberAccess;
using static QUARORIO.Db.TransactionRepeater;

namespace QUARORIO.Db.Entities
{
    [ComVisible(false), Log("DongleSerialNumber")]
    public class DbDongleSerialNumber : Utilities.DbEntity<DongleSerialNumber>, IDbDongleSerialNumber
    {
        public DbDongleSerialNumber(DbAccessFactory factory) : base(factory) { }

        public List<DongleSerialNumber> GetAllDongleSerialNumbers()
        {
            return Run<List<DongleSerialNumber>>((List<DongleSerialNumber>)null,
                () =>
                {
                    using (var selector = Factory.BeginReadOnlyAccess())
                    {
                        List<DongleSerialNumber> lobDongleSerialNumber = null;
                        // On false, any list the access call may have filled is dropped, so the
                        // caller sees null for both failure and no result.
                        if (!GetDongleSerialNumbers(selector, ref lobDongleSerialNumber))
                        {
                            lobDongleSerialNumber = null;
                        }
                        return lobDongleSerialNumber;
                    }
                });
        }


        public DongleSerialNumber GetDongleSerialNumber(Guid id)
        {
            return Run<DongleSerialNumber>((DongleSerialNumber)null,
                () =>
                {
                    using (var selector = Factory.BeginReadOnlyAccess())
                    {
                        DongleSerialNumber lobDongleSerialNumber = null;
                        // Qualified because the class's own GetDongleSerialNumber hides the
                        // statically imported method of the same name for an unqualified call. The
                        // same applies to Add, Update and Delete below.
                        if (!DongleSerialNumberAccess.GetDongleSerialNumber(selector, id, ref lobDongleSerialNumber))
                        {
                            lobDongleSerialNumber = null;
                        }
                        return lobDongleSerialNumber;
                    }
                });
        }

        public bool AddDongleSerialNumber(DongleSerialNumber dongleSerialNumber)
        {
            return Run<bool>(false, () =>
            {
                using (var modifier = Factory.BeginTransaction())
                {
                    // Returning before Commit leaves the transaction uncommitted when the using
                    // block disposes it.
                    if (!DongleSerialNumberAccess.AddDongleSerialNumber(modifier, dongleSerialNumber))
                    {
                        return false;
                    }
                    // Commit happens only after the access call succeeded. It must come before the
                    // return, or the change is never committed.
                    modifier.Commit();
                    return true;
                }
            });
        }

        public bool UpdateDongleSerialNumber(DongleSerialNumber dongleSerialNumber)
        {
            return Run<bool>(false, () =>
            {
                using (var modifier = Factory.BeginTransaction())
                {
                    // Same pattern as Add: commit only on success, otherwise dispose uncommitted.
                    if (!DongleSerialNumberAccess.UpdateDongleSerialNumber(modifier, dongleSerialNumber))
                    {
                        return false;
                    }
                    modifier.Commit();
                    return true;
                }
            });
        }

        public bool DeleteDongleSerialNumber(Guid id)
        {
            return Run<bool>(false, () =>
            {
                using (var modifier = Factory.BeginTransaction())
                {
                    // Delete by id follows the same commit-on-success rule.
                    if (!DongleSerialNumberAccess.DeleteDongleSerialNumber(modifier, id))
                    {
                        return false;
                    }
                    modifier.Commit();
                    return true;
                }
            });
        }
    }
}
