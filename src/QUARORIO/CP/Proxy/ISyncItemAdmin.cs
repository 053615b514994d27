namespace QUARORIO.CP.Proxy
{
    /// <summary>
    /// The new SyncParent adds a setter; callers holding only an ISyncItem see the getter alone.
    /// </summary>
    public interface ISyncItemAdmin : ISyncItem
    {
        /// <summary>
        /// set IgnoreProxy value.
        /// </summary>
        /// <param name="ignoreproxy"></param>
        void SetIgnoreProxy(bool ignoreproxy);

        /// <summary>
        /// do not use it. It marked for delete.
        /// </summary>
        SyncItemBase Item { get;}

        /// <summary>
        /// set or get SyncParent object.
        /// </summary>
        new SyncItemBase SyncParent { get; set;}
    }
}
