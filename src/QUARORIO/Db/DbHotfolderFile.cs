/*
 * Identity and status of one hotfolder file. Equals treats two instances as equal when Id, Status
 * and HotfolderID all match, and HotfolderID starts as Guid.Empty.
 */
using System;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.Db
{
    public class DbHotfolderFile : IEquatable<DbHotfolderFile>
    {
        public Guid Id;
        public FileStatus Status;
        public Guid HotfolderID = Guid.Empty;

        public bool Equals(DbHotfolderFile other)
        {
            if (this.Id != other.Id)
                return false;
            if (this.Status != other.Status)
                return false;
            if (this.HotfolderID != other.HotfolderID)
                return false;
            return true;
        }
    }
}
