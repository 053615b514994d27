/*
 * Adds and removes file-moved rows. Each method builds an ExtraDAL statement for the executor's
 * Adaption and hands it to the executor. Both methods return nothing but true.
 */
using System;

namespace QUARORIO.Db.FileMovedTo
{
    //Storing and Deleting.
    internal class FileMoved2Writer
    {
        public static bool Write(IDbModify executor, string OldName, string NewName)
        {
            executor.Insert(ExtraDAL.FileMovedWrite(executor.Adaption, OldName, NewName));
            return true;
        }

        public static bool Delete(IDbModify executor, Guid rowID)
        {
            executor.Delete(ExtraDAL.FileMovedDelete(executor.Adaption, rowID));
            return true;
        }
    }
}
