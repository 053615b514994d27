namespace QUARORIO.CPTypes.Transactions
{
    /// <summary>
    /// Delegates shared by the transaction manager and the tree bundlers that subscribe to it.
    /// </summary>
    public static class GlobalDefs
    {
        public static class Transactions
        {
            /// <summary>
            /// Raised when the transaction called name starts; the handler's result is passed back.
            /// </summary>
            public delegate QuarorioResult.IQuarorioResult TranscationStarted(string name);

            /// <summary>
            /// Raised when the transaction called name is committed.
            /// </summary>
            public delegate QuarorioResult.IQuarorioResult TranscationCommitted(string name);
        }
    }
}
