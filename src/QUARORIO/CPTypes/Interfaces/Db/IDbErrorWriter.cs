namespace QUARORIO.CPTypes.Interfaces.Db
{
    /// <summary>
    /// Writes the errors an adaption reports (the provider's connection error messages) and tags
    /// them with the originator, the operation that was running when they were raised.
    /// </summary>
    public interface IDbErrorWriter
    {
        /// <summary>
        /// Sets the originator that tags the errors written on the current thread from now on.
        /// </summary>
        /// <param name="originator">name of the calling operation</param>
        void AddOriginator(string originator);

        /// <summary>
        /// Removes the originator of the current thread; later errors are written untagged.
        /// </summary>
        void ResetOriginator();
    }
}
