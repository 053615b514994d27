/*
 * Runs async items: Init takes a database and a flag to resume items from backup, ExecuteItem
 * returns an item ID through its out parameter, CancelItemExecution and GetWorkItem look items up
 * by that ID, and ShutDown takes a flag for backing items up.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;

namespace QUARORIO.CPTypes.Asynchronous
{
    public interface ISyncAsyncManager
    {
        IQuarorioResult Init(bool startItemsExecutionFromBackup, IDbCommon db);
        IQuarorioResult ShutDown(bool makeAsynchItemsBackup);

        IQuarorioResult ExecuteItem(IAsyncItem asynchItem, out int itemID);
        event HashIDCreated OnHashIDCreated;

        IQuarorioResult CancelItemExecution(int itemID);
        IAsyncItem GetWorkItem(int itemID);
    }
}
