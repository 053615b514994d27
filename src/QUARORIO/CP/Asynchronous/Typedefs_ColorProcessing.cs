/*
 * Declares two delegate types: one taking a sender, a job, a database and a hold flag, the other a
 * sender and a task list.
 */
namespace QUARORIO.CP.Asynchronous
{
    #region Delegates
    public delegate void AsyncItemsCompletedSuccessfullyDelegate(object sender, QUARORIO.Caching.Interfaces.IJob job, Db.IDbCommon db, bool putOnHold);
    public delegate void MulticolorProfilesCompletedSuccessfullyDelegate(object sender, MulticolorProfileCreator.ImageMcpProfileTaskList tasks);
    #endregion Delegates
}
